/*
 * Builds the command page for discovering all characteristics, which takes a start handle and an
 * end handle. The constructor passes a fixed command name and the resource page name to the base
 * page, turns on cancellation support and then calls PopulatePage. PopulatePage adds the two
 * handle parameters through separate virtual methods, so a subclass can replace either one or the
 * whole list. Both descriptors get the same category text, made from this page's name.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

#endregion

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Class to provide the control for the Discover All Characteristics commands.
    /// </summary>
    internal class BelmeRixDiscoverAllCharacteristicsPage : BelmeRixCommandPage
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BelmeRixDiscoverAllCharacteristicsPage()
            : base("Discover All Characteristics", TelbeVoResource.DiscoverAllCharacteristicsPageName)
        {
            // Cancellation is switched on before PopulatePage runs, so it is already set when the
            // parameters are added.
            this.SupportsCancellation = true;
            // PopulatePage is virtual and is called from the constructor, so an override in a
            // derived class runs before that class's own constructor body and cannot rely on
            // anything that body sets.
            PopulatePage();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to populate the command parameters onto the page.
        /// </summary>
        protected virtual void PopulatePage()
        {
            // The start handle is added first and the end handle second; overriding one Add method
            // changes only that parameter.
            AddStartHandleParam();
            AddEndHandleParam();
        }

        /// <summary>
        /// Method to add the start handle parameter.
        /// </summary>
        protected virtual void AddStartHandleParam()
        {
            // The category is ParameterCategoryFormat with the page name substituted. The trailing
            // false is the only argument besides the texts that differs from the end handle's
            // descriptor.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("Start Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                        TelbeVoResource.DiscoverAllCharacteristicsPageName),
                                                          TelbeVoResource.StartHandleParamLocalizedName,
                                                          TelbeVoResource.DiscoverAllCharacteristicsStartHandleParamDesc,
                                                          false));
        }

        /// <summary>
        /// Method to add the end handle parameter.
        /// </summary>
        protected virtual void AddEndHandleParam()
        {
            // This uses the same descriptor type as the start handle, with end-handle texts and
            // true as the last argument.
            this.AddCommandParameter(new BelmeRixAttrHandleParamDesc("End Handle",
                                                          String.Format(TelbeVoResource.ParameterCategoryFormat,
                                                                        TelbeVoResource.DiscoverAllCharacteristicsPageName),
                                                          TelbeVoResource.EndHandleParamLocalizedName,
                                                          TelbeVoResource.DiscoverAllCharacteristicsEndHandleParamDesc,
                                                          true));
        }

        #endregion
    }
}
