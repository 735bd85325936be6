#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Read Multiple Characteristic commands.
    /// </summary>
    internal class BelmeRixReadMultipleCharacteristicPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixReadMultipleCharacteristicPage()
            : base("Read Multiple Characteristic Values", TelbeVoResource.ReadMultipleCharacteristicValuesPageName)
        {
            // SupportsCancellation is not set here. PopulatePage is virtual and runs before any
            // derived constructor body.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // This page has one list parameter instead of separate handle parameters.
            AddAttrHandleListParam();
        }

        /// <summary>
        /// Method to add the attribute handle list parameter.
        /// </summary>
        protected virtual void AddAttrHandleListParam()
        {
            // All handles are entered through this one list descriptor, under a category built
            // from ReadMultipleCharacteristicValuesPageName.
            this.AddCommandParameter(new BelmeRixAttrHandleListParamDesc("Attribute Handles", 
                                                                string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                              TelbeVoResource.ReadMultipleCharacteristicValuesPageName),
                                                                TelbeVoResource.ReadMultipleCharacteristicHandlesAttrHandleParamLocalizedName,
                                                                TelbeVoResource.ReadMultipleCharacteristicHandlesAttrHandleParamDesc));
        }

        #endregion
    }
}
