/*
 * A parameter descriptor for the own address type. The base constructor receives the enum type,
 * the default value PublicBdAddr, the enum converter and the insensitive name. Category, name and
 * description are stored at construction, and the protected overrides return them unchanged.
 */
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Descriptor for an own address type (public, random, or a resolvable private address with
    /// either as fallback), picked through BelmeRixAutoOwnBdAddrTypeEnumConverter.
    /// </summary>
    internal class BelmeRixAutoOwnBdAddrTypeParamDesc : BelmeRixParamDesc
    {
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAutoOwnBdAddrTypeParamDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixAutoOwnBdAddrType), ProtectDefaultValue, null,
                   new BelmeRixAutoOwnBdAddrTypeEnumConverter(), null, true, insensitiveName)
        {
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
            // Supplies no fixed list of values.
            get { return null; }
        }

        /// <summary>
        /// Static because the base constructor call reads it before the instance exists, and a
        /// constructor initializer cannot use instance members.
        /// </summary>
        protected static object ProtectDefaultValue
        {
            get { return BelmeRixAutoOwnBdAddrType.PublicBdAddr; }
        }
    }
}
