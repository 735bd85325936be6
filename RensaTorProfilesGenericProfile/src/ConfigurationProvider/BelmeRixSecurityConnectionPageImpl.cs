/*
 * Defines a configuration page for secure-connection settings with one settings group. The group
 * holds a single key setting named Secure Connection OOB Rand, and the page supplies a custom view
 * bound to the profile.
 */
using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile.GUI;
using System.Windows.Forms;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    #region Class BelmeRixSecureConnectionPage
    internal class BelmeRixSecureConnectionPage : BelmeRixConfigPage
    {
        public BelmeRixSecureConnectionPage( CyneRen4Dot2 profile ) :
            base( "Secure Connection", CyneRenResource.SecureConnectionPageName )
        {
            // PopulatePage runs before m_profile is assigned. The group it adds does not use the
            // profile, which only CustomUI reads later.
            PopulatePage();
            m_profile = profile;
        }

        public override UserControl CustomUI
        {
            get
            {
                // Each read builds a new view instance for the stored profile.
                return new BelmeRixSecureConnectionPageView( m_profile );
            }
        }

        protected virtual void PopulatePage()
        {
            AddSecureConnectionSettingsGroup();
        }

        protected virtual void AddSecureConnectionSettingsGroup()
        {
            AddSettingsGroup( new BelmeRixSecureConnectionSettingsGroup() );
        }

        private CyneRen4Dot2 m_profile;
    }
    #endregion

    #region Class BelmeRixSecureConnectionSettingsGroup
    class BelmeRixSecureConnectionSettingsGroup : BelmeRixSettingsGroup
    {
        public BelmeRixSecureConnectionSettingsGroup()
        {
            PopulateSettings();
        }

        protected virtual void PopulateSettings()
        {
            AddRandomNumberSetting();
        }

        protected virtual void AddRandomNumberSetting()
        {
            // The group keeps no reference to this descriptor and only registers it through
            // AddSetting.
            AddSetting( new BelmeRixKeyParamDesc( "Secure Connection OOB Rand",
                                               CyneRenResource.SecureConnectionPageName,
                                               CyneRenResource.SecureConnectionOobRandParamName,
                                               CyneRenResource.SecureConnectionOobRandParamDesc,
                                               16 ) );
        }        
    }
    #endregion //BelmeRixSecureConnectionSettingsGroup
}
