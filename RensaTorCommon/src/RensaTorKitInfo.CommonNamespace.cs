namespace RensaTor.Common
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RensaTorKitInfo
    {
        
        private RensaTorFirmwareInfo[] firmwaresField;
        
        private string kitNameField;
        
        private string kitVersionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Firmware", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public RensaTorFirmwareInfo[] Firmwares
        {
            get
            {
                return this.firmwaresField;
            }
            set
            {
                this.firmwaresField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string KitName
        {
            get
            {
                return this.kitNameField;
            }
            set
            {
                this.kitNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string KitVersion
        {
            get
            {
                return this.kitVersionField;
            }
            set
            {
                this.kitVersionField = value;
            }
        }
    }
}
