/*
 * Describes a setting chosen from BelmeRixAutoLocalBdAddrType. The base BelmeRixParamDesc is given
 * no editor, a BelmeRixAutoLocalBdAddrTypeConverter for text and true for the flag that the list,
 * offset and address descriptors here pass as false. The default is OwnBdAddr. The constructor's
 * display texts are stored and returned through the protected overrides.
 */
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Descriptor for the local address type, picked from a fixed enum through
    /// BelmeRixAutoLocalBdAddrTypeConverter.
    /// </summary>
    class BelmeRixAutoLocalBdAddrTypePropDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAutoLocalBdAddrTypePropDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixAutoLocalBdAddrType), ProtectDefaultValue, null,
                   new BelmeRixAutoLocalBdAddrTypeConverter(),null, true, insensitiveName)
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
            // No restricted choice list is given here, while
            // BelmeRixAutoLocalRandomBdAddrTypePropDesc narrows the same enum to three values
            // through this property.
            get { return null; }
        }

        protected static object ProtectDefaultValue
        {
            get { return BelmeRixAutoLocalBdAddrType.OwnBdAddr; }
        }
    }
}
