/*
 * Describes a single 16-bit setting that is shown and typed as hexadecimal. The base
 * BelmeRixParamDesc is given the ushort value type, a default of zero, no editor and a
 * NumberHexConverter<ushort>. That converter's parameterless constructor writes values as "0x"
 * followed by four digits. The constructor's display texts are stored and handed back through the
 * protected overrides.
 */
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    public class BelmeRixAttrValueOffsetParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAttrValueOffsetParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(ushort), ProtectedDefault, null,
                   new NumberHexConverter<ushort>(), null, false,insensitiveName)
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

        protected static object ProtectedDefault
        {
            // The zero is boxed as ushort, so the default has the same type as the ushort values
            // NumberHexConverter<ushort> produces when it parses text.
            get { return (ushort)0; }
        }
    }
}
