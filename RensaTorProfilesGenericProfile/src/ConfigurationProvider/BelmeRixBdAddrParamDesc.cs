/*
 * Describes a device address setting stored as a ulong. The base BelmeRixParamDesc is given a
 * BelmeRixBdAddrConverter for text and a validator that callers may supply. Three constructors
 * chain into one: the shortest adds ProtectDefaultValue and a new BelmeRixBdAddrValidator's
 * Validator, the next adds only the default, and the last accepts any default value. Reset is
 * refused, and the stored display texts are returned through the protected overrides.
 */
namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    /// <summary>
    /// Property-grid descriptor for a device address held as a ulong, shown and parsed through
    /// BelmeRixBdAddrConverter, with a fixed default when none is given.
    /// </summary>
    public class BelmeRixBdAddrParamDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        /// <summary>
        /// Uses the class default address and a fresh BelmeRixBdAddrValidator, so callers need pass
        /// only the display texts.
        /// </summary>
        public BelmeRixBdAddrParamDesc(string insensitiveName, string category, string name, string description)
            : this(insensitiveName, category, name, description, ProtectDefaultValue, new BelmeRixBdAddrValidator().Validator)
        {
        }

        /// <summary>
        /// This constructor is for callers who bring their own validator but still want the class
        /// default address.
        /// </summary>
        public BelmeRixBdAddrParamDesc(string insensitiveName, string category, string name, string description, global::RensaTor.Common.Base.CyPropValidator validator)
            : this(insensitiveName, category, name, description, ProtectDefaultValue, validator)
        {
        }

        /// <summary>
        /// defaultValue is passed to the base as given; nothing here checks that it matches the
        /// ulong value type.
        /// </summary>
        public BelmeRixBdAddrParamDesc(string insensitiveName, string category, string name, string description, object defaultValue, global::RensaTor.Common.Base.CyPropValidator validator)
            : base(typeof(ulong), defaultValue, null,
                   new BelmeRixBdAddrConverter(), validator, false,insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        /// <summary>
        /// Reset is refused for every component, whichever constructor built the descriptor.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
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

        protected static object ProtectDefaultValue
        {
            // The ul suffix makes the literal a ulong, matching the value type passed to the base.
            get { return 0xA050504320ul; }
        }
    }
}
