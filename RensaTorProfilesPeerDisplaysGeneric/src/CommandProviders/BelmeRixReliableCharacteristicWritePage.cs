#region Using Directives

using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;
#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Reliable Characteristic Value Write commands.
    /// </summary>
    internal class BelmeRixReliableCharacteristicWritePage : BelmeRixCommandPage
    {

        #region Construction
        /// <summary>
        /// Default constructor.
        /// </summary>        
        public BelmeRixReliableCharacteristicWritePage() 
            : base("Reliable Characteristic Value Writes", TelbeVoResource.ReliableCharacteristicValueWritesPageName)
        {
            // This page is cancellable and enabled before PopulatePage runs.
            SupportsCancellation = true;
            // PopulatePage is virtual and runs before any derived constructor body.
            PopulatePage();
        }

        #endregion

        #region Implementation
        
        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>        
        protected virtual void PopulatePage()
        {            
            // The page has one composite parameter, with no separate handle, offset or value
            // parameters.
            AddValueInfoParam();
        }

        /// <summary>
        /// Method to add the Value Info parameter.
        /// </summary>        
        protected virtual void AddValueInfoParam()
        {
            // The descriptor is built with no arguments, so this page passes it no name, category
            // or description.
            this.AddCommandParameter(new BelmeRixGattReliableCharacteristicValueWriteInfoParamDesc());
        }
        #endregion
    }
}
