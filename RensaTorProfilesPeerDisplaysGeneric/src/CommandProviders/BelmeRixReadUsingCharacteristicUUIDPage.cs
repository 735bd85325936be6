/*
 * Builds the command page for reading by characteristic UUID, which takes a start handle, an end
 * handle and a UUID. The constructor passes a fixed command name and the resource page name to the
 * base page and calls PopulatePage. PopulatePage adds the three parameters in that order through
 * virtual methods, so each can be replaced on its own. Unlike the discovery pages with the same
 * parameters, this constructor never sets SupportsCancellation, so the page keeps whatever value
 * the base class gives it. All three descriptors share a category formatted from this page's name.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Read Using Characteristic UUID commands.
    /// </summary>
    internal class BelmeRixReadUsingCharacteristicUUIDPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixReadUsingCharacteristicUUIDPage()
            : base("Read Using Characteristic UUID", TelbeVoResource.ReadUsingCharacteristicUUIDPageName)
        {
            // PopulatePage is virtual and called from the constructor, so an override in a derived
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
            // Range bounds come first, start then end, and the UUID last.
            AddStartHandleParam();
            AddEndHandleParam();
            AddUUIDParam();
        }

        /// <summary>
        /// Method to add the start handle parameter.
        /// </summary>
        protected virtual void AddStartHandleParam()
        {
            // The category string is ParameterCategoryFormat filled with the page name.
            // String.Format throws a FormatException if that format uses an index above zero.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Start Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                        TelbeVoResource.ReadUsingCharacteristicUUIDPageName),
                                                          TelbeVoResource.StartHandleParamLocalizedName,
                                                          TelbeVoResource.ReadUsingCharacteristicUUIDStartHandleParamDesc, 
                                                          false));
        }

        /// <summary>
        /// Method to add the end handle parameter.
        /// </summary>
        protected virtual void AddEndHandleParam()
        {
            // This uses the same descriptor type as the start handle, but with end-handle texts
            // and true in place of false as the final argument.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("End Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                        TelbeVoResource.ReadUsingCharacteristicUUIDPageName),
                                                          TelbeVoResource.EndHandleParamLocalizedName,
                                                          TelbeVoResource.ReadUsingCharacteristicUUIDEndHandleParamDesc, 
                                                          true));
        }

        /// <summary>
        /// Method to add the UUID parameter.
        /// </summary>
        protected virtual void AddUUIDParam()
        {
            // The UUID descriptor takes no trailing flag, only the fixed name, category, localized
            // name and description. Its texts come from resources specific to this page rather
            // than the shared handle names.
            this.AddCommandParameter(new BelmeRixAttrUUIDParamDesc("UUID",
                                                        String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                      TelbeVoResource.ReadUsingCharacteristicUUIDPageName),
                                                        TelbeVoResource.ReadUsingCharacteristicUUIDParamUUIDLocalizedName,
                                                        TelbeVoResource.ReadUsingCharacteristicUUIDParamUUIDDesc));
        }

        #endregion
    }
}
