/*
 * Abstract commands provider that keeps the two names given to its constructor and returns them
 * unchanged from the InsensitiveName and LocalizedName overrides, leaving the rest of the provider
 * to subclasses.
 */
namespace RensaTor.Profiles.GenericProfile
{
    internal abstract class CyneRenConfigProvider : BelmeRixCommandsProvider
    {
        private readonly string m_insensitiveName;
        private readonly string m_localizedName;

        protected CyneRenConfigProvider(string insensitiveName, string name)
        {
            m_insensitiveName = insensitiveName;
            m_localizedName = name;
        }

        #region Overrides of BelmeRixCommandsProvider

        public override string InsensitiveName
        {
            get { return m_insensitiveName; }
        }

        public override string LocalizedName
        {
            get
            {
                return m_localizedName;
            }
        }
        #endregion
    }
}
