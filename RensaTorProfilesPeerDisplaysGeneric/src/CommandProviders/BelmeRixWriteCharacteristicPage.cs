/*
 * Builds the command page for writing a characteristic value, which takes an attribute handle and
 * a value. The constructor passes a fixed command name and the resource page name to the base page
 * and calls PopulatePage. PopulatePage adds the handle and then the value through two virtual
 * methods. SupportsCancellation is left untouched, so it keeps the base class's value. Both
 * parameters share a category formatted from this page's name.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Write Characteristic value commands.
    /// </summary>
    internal class BelmeRixWriteCharacteristicPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixWriteCharacteristicPage()
            : base("Write Characteristic Value", TelbeVoResource.WriteCharacteristicValuePageName)
        {
            // PopulatePage is virtual and called during construction, so an override in a derived
            // class runs before that class's constructor body.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // The attribute handle is added before the value.
            AddAttrHandleParam();
            AddValueParam();
        }

        /// <summary>
        /// Method to add the Attribute Handle parameter.
        /// </summary>
        protected virtual void AddAttrHandleParam()
        {
            // The category is ParameterCategoryFormat with the page name substituted. The trailing
            // false matches the flag the other single-handle pages pass.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Attribute Handle",
                                                              string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                            TelbeVoResource.WriteCharacteristicValuePageName),
                                                              TelbeVoResource.AttrHandleParamLocalizedName,
                                                              TelbeVoResource.WriteCharacteristicValueAttrHandleParamDesc,
                                                              false));
        }

        /// <summary>
        /// Method to add the Value parameter.
        /// </summary>
        protected virtual void AddValueParam()
        {
            // The value descriptor has no trailing flag. It reuses the shared localized value name
            // with a description resource specific to this page.
            this.AddCommandParameter(new BelmeRixAttrValueParamDesc("Value", 
                                                             string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                           TelbeVoResource.WriteCharacteristicValuePageName),
                                                             TelbeVoResource.ValueParamLocalizedName,
                                                             TelbeVoResource.WriteCharacteristicValueParamValueDesc));
        }

        #endregion
    }
}
