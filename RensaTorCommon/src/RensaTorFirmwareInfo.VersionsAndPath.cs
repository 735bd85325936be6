namespace RensaTor.Common
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RensaTorFirmwareInfo
    {
        
        private string versionField;
        
        private string minimumHardwareVersionField;
        
        private string maximumHardwareVersionField;
        
        private string minimumRensaTorVersionField;
        
        private string recommendedRensaTorVersionField;
        
        private string pathField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MinimumHardwareVersion
        {
            get
            {
                return this.minimumHardwareVersionField;
            }
            set
            {
                this.minimumHardwareVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MaximumHardwareVersion
        {
            get
            {
                return this.maximumHardwareVersionField;
            }
            set
            {
                this.maximumHardwareVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string MinimumRensaTorVersion
        {
            get
            {
                return this.minimumRensaTorVersionField;
            }
            set
            {
                this.minimumRensaTorVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecommendedRensaTorVersion
        {
            get
            {
                return this.recommendedRensaTorVersionField;
            }
            set
            {
                this.recommendedRensaTorVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Path
        {
            get
            {
                return this.pathField;
            }
            set
            {
                this.pathField = value;
            }
        }
    }
}
