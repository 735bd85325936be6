/*
 * Builds the command page for writing a characteristic value without response, which takes an
 * attribute handle and a value. The constructor passes a fixed command name and the resource page
 * name to the base page and calls PopulatePage. PopulatePage adds the handle and then the value
 * through two virtual methods that a subclass may override one at a time. SupportsCancellation is
 * not set here, so the base class's value stays. Both descriptors share a category formatted from
 * this page's name.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Write Characteristic without Response commands.
    /// </summary>
    internal class BelmeRixWriteCharacteristicWithoutResponsePage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixWriteCharacteristicWithoutResponsePage()
            : base("Write Characteristic Value Without Response", TelbeVoResource.WriteCharacteristicValueWithoutResponsePageName)
        {
            // PopulatePage is virtual and called from the constructor, so a derived override runs
            // before the derived constructor body.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // The handle is added first and the value second.
            AddAttrHandleParam();
            AddValueParam();
        }

        /// <summary>
        /// Method to add the Attribute Handle parameter.
        /// </summary>
        protected virtual void AddAttrHandleParam()
        {
            // The handle descriptor gets false as its last argument. The shared localized handle
            // name is paired with a description resource specific to this page.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Attribute Handle", 
                                                              string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                            TelbeVoResource.WriteCharacteristicValueWithoutResponsePageName),
                                                              TelbeVoResource.AttrHandleParamLocalizedName, 
                                                              TelbeVoResource.WriteCharacteristicValueWithoutResponseAttrhandleParamDesc, 
                                                              false));
        }

        /// <summary>
        /// Method to add the Value parameter.
        /// </summary>
        protected virtual void AddValueParam()
        {
            // The value descriptor takes no trailing flag. Its category is formatted from the same
            // page name as the handle, so both carry one category text.
            this.AddCommandParameter(new BelmeRixAttrValueParamDesc("Value",
                                                             string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                           TelbeVoResource.WriteCharacteristicValueWithoutResponsePageName),
                                                             TelbeVoResource.ValueParamLocalizedName, 
                                                             TelbeVoResource.WriteCharacteristicValueWithoutResponseValueParamDesc));
        }

        #endregion
    }
}
