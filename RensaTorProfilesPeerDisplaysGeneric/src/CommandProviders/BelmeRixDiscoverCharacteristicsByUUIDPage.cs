/*
 * Builds the command page for discovering characteristics by UUID, which takes a handle range plus
 * a UUID. The constructor hands a fixed command name and the resource page name to the base page,
 * enables cancellation and calls PopulatePage. PopulatePage adds start handle, end handle and
 * UUID, in that order, through three virtual methods. Each descriptor gets a category made by
 * formatting ParameterCategoryFormat with this page's name, so all three carry the same category
 * text. The two handle descriptors differ only in their texts and their final flag: false for the
 * start and true for the end.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Discover Characteristics by UUID commands.
    /// </summary>
    internal class BelmeRixDiscoverCharacteristicsByUUIDPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixDiscoverCharacteristicsByUUIDPage()
            : base("Discover Characteristics by UUID", TelbeVoResource.DiscoverCharacteristicsByUUIDPageName)
        {
            // Cancellation support is set before PopulatePage, so it is in place before any
            // parameter is added.
            this.SupportsCancellation = true;
            // Because PopulatePage is virtual and runs inside the constructor, an override in a
            // derived class executes before that class's constructor body has run.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // The UUID comes after both range bounds; overriding any one of the three Add methods
            // replaces just that parameter and leaves the order of the rest.
            AddStartHandleParam();
            AddEndHandleParam();
            AddUUIDParam();
        }

        /// <summary>
        /// Method to add the start handle parameter.
        /// </summary>
        protected virtual void AddStartHandleParam()
        {
            // String.Format throws a FormatException if ParameterCategoryFormat refers to any
            // index above zero, since only the page name is supplied as an argument.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Start Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                        TelbeVoResource.DiscoverCharacteristicsByUUIDPageName),
                                                          TelbeVoResource.StartHandleParamLocalizedName,
                                                          TelbeVoResource.DiscoverCharacteristicsByUUIDStartHandleParamDesc, 
                                                          false));
        }

        /// <summary>
        /// Method to add the end handle parameter.
        /// </summary>
        protected virtual void AddEndHandleParam()
        {
            // This is the same descriptor type as the start handle, with end-handle resource texts
            // and true instead of false as the last argument.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("End Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                        TelbeVoResource.DiscoverCharacteristicsByUUIDPageName),
                                                          TelbeVoResource.EndHandleParamLocalizedName,
                                                          TelbeVoResource.DiscoverCharacteristicsByUUIDEndHandleParamDesc, 
                                                          true));
        }

        /// <summary>
        /// Method to add the UUID parameter.
        /// </summary>
        protected virtual void AddUUIDParam()
        {
            // The UUID uses its own descriptor type, which takes only the fixed name, category,
            // localized name and description, with no trailing flag.
            this.AddCommandParameter(new BelmeRixAttrUUIDParamDesc("UUID",
                                                        String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                      TelbeVoResource.DiscoverCharacteristicsByUUIDPageName),
                                                        TelbeVoResource.DiscoverCharacteristicsByUUIDParamUUIDLocalizedName,
                                                        TelbeVoResource.DiscoverCharacteristicsByUUIDParamUUIDDesc));
        }

        #endregion
    }
}
