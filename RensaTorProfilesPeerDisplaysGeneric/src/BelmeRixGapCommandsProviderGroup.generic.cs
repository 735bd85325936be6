/*
 * Builds a command group with one property page, whose four values are the minimum connection
 * interval, the maximum connection interval, the latency and the supervision timeout. The
 * constructor passes the display name to the base class and then adds the page to the inherited
 * m_pages map, keyed by the page's insensitive name. This group creates no command providers for
 * any tag data.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Exceptions;
using RensaTor.Common.Hardware;
using RensaTor.Profiles.GenericProfile;
using System.Collections.Generic;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// Description: CommandsProviderGroup for BelmeRixGapCommandsProvider
    /// </summary>
    public class BelmeRixGapCommandsProviderGroup : BelmeRixCommandsProviderGroup
    {
        #region Constructor
        public BelmeRixGapCommandsProviderGroup() : base(Resource1.GapCommandsProviderGroupDisplayName)
        {
            AddPages();
        }

        private void AddPages()
        {
            AddUpdateConnectionParametersPage();
        }

        private void AddUpdateConnectionParametersPage()
        {
            // The second argument is the same literal the controller uses as its delegate key and
            // as the property descriptor name, so a change here must be matched there.
            CyPropBag gapCommandsPropBag = new CyPropBag(Resource1.GapUpdateConnectionParametersLocalizedPageName,
                "Update Connection Parameters");

            gapCommandsPropBag.AddProp(new BelmeRixConnectionIntervalMinPropDesc(Resource1.GapUpdateConnectionParametersLocalizedPageName));
            gapCommandsPropBag.AddProp(new BelmeRixConnectionIntervalMaxPropDesc(Resource1.GapUpdateConnectionParametersLocalizedPageName));
            gapCommandsPropBag.AddProp(new BelmeRixConnectionLatencyPropDesc(Resource1.GapUpdateConnectionParametersLocalizedPageName));
            gapCommandsPropBag.AddProp(new BelmeRixConnectionSupervisionTimeoutPropDesc(Resource1.GapUpdateConnectionParametersLocalizedPageName));

            // The key is the bag's insensitive name, so callers that look up this page must use
            // that form of the name.
            m_pages.Add(gapCommandsPropBag.InsensitiveName, gapCommandsPropBag);
        }
        #endregion

        #region BelmeRixCommandsProviderGroup Overload
        protected override IEnumerable<BelmeRixCommandsProvider> GetNewCommandProviders(object tagData)
        {
            // Returns an empty list rather than null, so callers can enumerate it without a check;
            // this group offers its command only through its page.
            return new List<BelmeRixCommandsProvider>();
        }

        #endregion
    }
}
