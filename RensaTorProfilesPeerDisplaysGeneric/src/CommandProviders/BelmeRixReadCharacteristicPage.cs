#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Read Characteristic commands.
    /// </summary>
    internal class BelmeRixReadCharacteristicPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixReadCharacteristicPage()
            : base("Read Characteristic Value", TelbeVoResource.ReadCharacteristicValuePageName)
        {
            // This page does not set SupportsCancellation, so it keeps whatever value the base
            // class gives it. PopulatePage is virtual and runs before any derived constructor
            // body.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // A single handle is the only input on this page, with no range and no offset.
            AddAttrHandleParam();
        }

        /// <summary>
        /// Method to add the Attribute Handle parameter.
        /// </summary>
        protected virtual void AddAttrHandleParam()
        {
            // The category string is built from ReadCharacteristicValuePageName, the same resource
            // passed to the base constructor. The last argument is false, as for the other
            // single-handle parameters.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Attribute Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.ReadCharacteristicValuePageName),
                                                          TelbeVoResource.AttrHandleParamLocalizedName,
                                                          TelbeVoResource.ReadCharacteristicValueAttrHandleParamDesc,
                                                          false));
        }

        #endregion
    }
}
