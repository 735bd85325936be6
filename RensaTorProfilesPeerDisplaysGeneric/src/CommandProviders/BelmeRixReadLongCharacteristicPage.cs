/*
 * Builds the command page for reading long characteristic values, which takes an attribute handle
 * and an offset. The constructor passes a fixed command name and the resource page name to the
 * base page, enables cancellation and then calls PopulatePage. PopulatePage adds the handle
 * parameter before the offset parameter, each through its own virtual method. Both descriptors
 * receive the same category text, formatted from this page's name.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Read Long Characteristic commands.
    /// </summary>
    internal class BelmeRixReadLongCharacteristicPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixReadLongCharacteristicPage()
            : base("Read Long Characteristic Values", TelbeVoResource.ReadLongCharacteristicValuesPageName)
        {
            // Cancellation is turned on before PopulatePage, so it holds while the parameters are
            // added.
            this.SupportsCancellation = true;
            // PopulatePage is virtual and called from here, so a derived override runs before the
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
            // The handle is added first and the offset second.
            AddAttrHandleParam();
            AddOffsetParam();
        }

        /// <summary>
        /// Method to add the attribute handle parameter.
        /// </summary>
        protected virtual void AddAttrHandleParam()
        {
            // The handle descriptor takes false as its last argument, the same value the start
            // handle gets on the range-based pages.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Attribute Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                        TelbeVoResource.ReadLongCharacteristicValuesPageName),
                                                          TelbeVoResource.AttrHandleParamLocalizedName,
                                                          TelbeVoResource.ReadLongCharacteristicValuesAttrHandleParamDesc, 
                                                          false));
        }

        /// <summary>
        /// Method to add the offset parameter.
        /// </summary>
        protected virtual void AddOffsetParam()
        {
            // The offset has its own descriptor type, with no trailing flag. Its category is
            // formatted from the same page name as the handle, so both share one category text.
            this.AddCommandParameter(new BelmeRixAttrValueOffsetParamDesc("Offset",
                                                              String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                            TelbeVoResource.ReadLongCharacteristicValuesPageName),
                                                              TelbeVoResource.OffsetParamLocalizedName,
                                                              TelbeVoResource.ReadLongCharacteristicValuesOffsetParamDesc));
        }

        #endregion
    }
}
