using System;
using RensaTor.Automation;
using System.ComponentModel;
using RensaTor.Common.Datatypes;
using System.Drawing.Design;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Describes a 16-bit attribute handle parameter shown in hexadecimal. Its default depends on
    /// whether the handle ends or starts a range.
    /// </summary>
    public class BelmeRixAttrHandleParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        /// <summary>
        /// endHandle only picks the default value. The editor and validator are both null, so any
        /// ushort is accepted.
        /// </summary>
        public BelmeRixAttrHandleParamDesc(string insensitiveName, string category, string name, string description, bool endHandle)
            : base(typeof(ushort), ProtectedDefault(endHandle), null, new NumberHexConverter<ushort>(), null, false,
                    insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        /// <summary>
        /// A single handle (not one end of a range) defaults like a start handle.
        /// </summary>
        public BelmeRixAttrHandleParamDesc(string insensitiveName, string category, string name, string description)
            : this(insensitiveName, category, name, description, false)
        {
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        /// <summary>
        /// Returning null means no fixed list of choices is offered, so the value is typed in
        /// freely.
        /// </summary>
        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// An end handle defaults to 0xFFFF and a start handle to 0x0001, which together cover the
        /// whole handle range by default.
        /// </summary>
        protected static object ProtectedDefault(bool endHandle)
        {
            return endHandle ? (ushort) 0xFFFF : (ushort) 0x0001; 
        }
    }

    /// <summary>
    /// Describes a UUID parameter edited as text, using the string editor and a UUID converter.
    /// </summary>
    public class BelmeRixAttrUUIDParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrUUIDParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixUUID), ProtectedDefault, 
                        TypeDescriptor.GetEditor(typeof(string), typeof(UITypeEditor)), new BelmeRixUUIDTypeConverter(), null, false, insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }

        protected override System.Collections.ICollection ProtectedValues
        {
            get { return null; }
        }

        /// <summary>
        /// A new BelmeRixUUID is built each time it is read, so no instance is shared. The default is
        /// the 16-bit value 0x2800.
        /// </summary>
        protected static BelmeRixUUID ProtectedDefault
        {
            get { return new BelmeRixUUID((ushort)0x2800); }
        }
    }

    /// <summary>
    /// Describes the address type of a peer device. It defaults to Public and passes true to the
    /// base as its sixth constructor argument.
    /// </summary>
    public class BelmeRixBdAddrTypeParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixBdAddrTypeParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixAutoBdAddrType), ProtectDefaultValue, null, new BelmeRixBdAddrTypeEnumConverter(), null, true,
                    insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        protected override string ProtectedCategory
        {
            get { return m_protectedCategory; }
        }

        protected override string ProtectedName
        {
            get { return m_protectedName; }
        }

        protected override string ProtectedDesc
        {
            get { return m_protectedDescription; }
        }
        protected static object ProtectDefaultValue
        {
            get { return BelmeRixAutoBdAddrType.Public; }
        }
    }
}
