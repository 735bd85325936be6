/*
 * Builds the command page for writing a long characteristic value, which takes an attribute
 * handle, an offset and a value. The constructor passes a fixed command name and the resource page
 * name to the base page, enables cancellation and then calls PopulatePage. PopulatePage adds
 * handle, offset and value in that order through three virtual methods, so each can be replaced
 * separately. Every descriptor gets the same category text, formatted from this page's name.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Write Long Characteristic Value commands.
    /// </summary>
    internal class BelmeRixWriteLongCharacteristicPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixWriteLongCharacteristicPage()
            : base("Write Long Characteristic Value", TelbeVoResource.WriteLongCharacteristicValuePageName)
        {
            // Cancellation is enabled before PopulatePage, so it is set before any parameter is
            // added.
            this.SupportsCancellation = true;
            // PopulatePage is virtual and called from here, so an override in a derived class
            // executes before that class's constructor body.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // The offset sits between the handle and the value; overriding one Add method replaces
            // only that parameter and keeps the others in place.
            AddAttrHandleParam();
            AddOffsetParam();
            AddValueParam();
        }

        /// <summary>
        /// Method to add the Attribute Handle parameter.
        /// </summary>
        protected virtual void AddAttrHandleParam()
        {
            // The handle descriptor takes false as its last argument. String.Format throws a
            // FormatException if ParameterCategoryFormat uses an index above zero.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Attribute Handle", 
                                                              string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                            TelbeVoResource.WriteLongCharacteristicValuePageName),
                                                              TelbeVoResource.AttrHandleParamLocalizedName,
                                                              TelbeVoResource.WriteLongCharacteristicValueAttrHandleParamDesc,
                                                              false));
        }

        /// <summary>
        /// Method to add the Offset parameter.
        /// </summary>
        protected virtual void AddOffsetParam()
        {
            // The offset uses its own descriptor type, which has no trailing flag. Its description
            // resource is WriteLongCharacteristicValueParamValueDesc.
            this.AddCommandParameter(new BelmeRixAttrValueOffsetParamDesc("Offset",
                                                              string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                            TelbeVoResource.WriteLongCharacteristicValuePageName),
                                                              TelbeVoResource.OffsetParamLocalizedName,
                                                              TelbeVoResource.WriteLongCharacteristicValueParamValueDesc));
        }

        /// <summary>
        /// Method to add the Value parameter.
        /// </summary>
        protected virtual void AddValueParam()
        {
            // The value descriptor takes no trailing flag. Its description resource is the same
            // one the offset descriptor is given.
            this.AddCommandParameter(new BelmeRixAttrValueParamDesc("Value", 
                                                             string.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                           TelbeVoResource.WriteLongCharacteristicValuePageName),
                                                             TelbeVoResource.ValueParamLocalizedName,
                                                             TelbeVoResource.WriteLongCharacteristicValueParamValueDesc));
        }

        #endregion
    }
}
