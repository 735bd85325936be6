/*
 * Builds the command page for a signed write of a characteristic value without response, which
 * takes an attribute handle and a value. The constructor passes a fixed command name and the
 * resource page name to the base page and calls PopulatePage. PopulatePage adds the handle and
 * then the value through two virtual methods. SupportsCancellation is not set here, so it keeps
 * the base class's value. Both descriptors get a category formatted from this page's name.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Signed Write Characteristic without Response commands.
    /// </summary>
    internal class BelmeRixSignedWriteCharacteristicWithoutResponsePage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixSignedWriteCharacteristicWithoutResponsePage()
            : base("Signed Write Characteristic Value Without Response", TelbeVoResource.SignedWriteCharacteristicValueWithoutResponsePageName)
        {
            // PopulatePage is virtual and runs inside the constructor, so a derived override
            // executes before the derived constructor body.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // The handle is added before the value; overriding either Add method replaces only
            // that parameter.
            AddAttrHandleParam();
            AddValueParam();
        }

        /// <summary>
        /// Method to add the Attribute Handle parameter.
        /// </summary>
        protected virtual void AddAttrHandleParam()
        {
            // The handle descriptor takes false as its last argument. Its localized name is the
            // shared AttrHandleParamLocalizedName, while the description resource is specific to
            // this page.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Attribute Handle", 
                                                              string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                            TelbeVoResource.SignedWriteCharacteristicValueWithoutResponsePageName),
                                                              TelbeVoResource.AttrHandleParamLocalizedName, 
                                                              TelbeVoResource.SignedWriteCharacteristicValueWithoutResponseAttrhandleParamDesc, 
                                                              false));
        }

        /// <summary>
        /// Method to add the Value parameter.
        /// </summary>
        protected virtual void AddValueParam()
        {
            // The value descriptor takes no trailing flag. Its localized name is the shared
            // ValueParamLocalizedName, paired with a description specific to this page.
            this.AddCommandParameter(new BelmeRixAttrValueParamDesc("Value",
                                                             string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                           TelbeVoResource.SignedWriteCharacteristicValueWithoutResponsePageName),
                                                             TelbeVoResource.ValueParamLocalizedName, 
                                                             TelbeVoResource.SignedWriteCharacteristicValueWithoutResponseValueParamDesc));
        }

        #endregion
    }
}
