/*
 * Describes a BelmeRixAutoLocalBdAddrType setting limited to a fixed set of values. It is built
 * like BelmeRixAutoLocalBdAddrTypePropDesc, with the same converter and flag, but it defaults to
 * RandomBdAddr. It also lists its allowed values through ProtectedValues and refuses reset. The
 * constructor's display texts are stored and returned through the protected overrides.
 */
using System.Collections;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    class BelmeRixAutoLocalRandomBdAddrTypePropDesc : BelmeRixParamDesc
    {
        private readonly string m_insenstiveName;
        private readonly string m_protectedCategory;
        private readonly string m_protectedName;
        private readonly string m_protectedDescription;

        public BelmeRixAutoLocalRandomBdAddrTypePropDesc(string insensitiveName, string category, string name, string description)
            : base(typeof(BelmeRixAutoLocalBdAddrType), ProtectDefaultValue, null,
                   new BelmeRixAutoLocalBdAddrTypeConverter(), null, true, insensitiveName)
        {
            m_insenstiveName = insensitiveName;
            m_protectedCategory = category;
            m_protectedName = name;
            m_protectedDescription = description;
        }

        /// <summary>
        /// Reset is refused for every component, whatever its current value.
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
            get
            {
                // A new array is built on each read, so no caller holds a shared copy. The third
                // entry is default(BelmeRixAutoLocalBdAddrType), the enum's zero value.
                BelmeRixAutoLocalBdAddrType[] ret = { BelmeRixAutoLocalBdAddrType.RandomBdAddr,
                                                   BelmeRixAutoLocalBdAddrType.OwnRpaPublic,
                                                   default(BelmeRixAutoLocalBdAddrType)};
                return ret;
            }
        }

        protected static object ProtectDefaultValue
        {
            get { return BelmeRixAutoLocalBdAddrType.RandomBdAddr; }
        }
    }
}
