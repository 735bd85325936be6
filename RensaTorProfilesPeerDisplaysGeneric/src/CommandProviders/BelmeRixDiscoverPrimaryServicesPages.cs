/*
 * Defines send-command pages for service discovery, included-service lookup and the GAP
 * connection-parameter update. Each page passes an insensitive name to its base constructor, and
 * that name is the key the executor provider uses to find its builder. Each page then adds the
 * parameter descriptors whose insensitive names the builder reads.
 */
using System;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    /// <summary>
    /// Command page class for Discover All Primary Services operation; the command takes no
    /// parameters.
    /// </summary>
    internal class BelmeRixDiscoverPrimaryServicesPage : BelmeRixCommandPage
    {
        public BelmeRixDiscoverPrimaryServicesPage()
            : base("Discover All Primary Services", TelbeVoResource.DiscoverAllPrimaryServicesPageName)
        {
            // Discovery pages allow a running command to be stopped. The page has no parameters,
            // since the executor builds this command from the connection alone.
            SupportsCancellation = true;
        }
    }

    /// <summary>
    /// Command page class for Discover Primary Services By UUID operation.
    /// </summary>
    internal class BelmeRixDiscoverPrimaryServicesByUUIDPage : BelmeRixCommandPage
    {
        public BelmeRixDiscoverPrimaryServicesByUUIDPage()
            : base("Discover Primary Services By UUID", TelbeVoResource.DiscoverPrimaryServicesByUUIDPageName)
        {
            SupportsCancellation = true;
            // The insensitive name "UUID" is the name the executor's Uuid helper reads.
            AddCommandParameter(new BelmeRixAttrUUIDParamDesc("UUID",
                String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.DiscoverPrimaryServicesByUUIDPageName),
                TelbeVoResource.DiscoverPrimaryServicesByUUIDParamUUID,
                TelbeVoResource.DiscoverPrimaryServicesByUUIDParamUUIDDesc));
        }
    }

    /// <summary>
    /// Command page class for Find Included Services operation.
    /// </summary>
    internal class BelmeRixFindIncludedServicesPage : BelmeRixCommandPage
    {
        public BelmeRixFindIncludedServicesPage()
            : base("Find Included Services", TelbeVoResource.FindIncludedServicesPageName)
        {
            SupportsCancellation = true;
            // "Start Handle" and "End Handle" must match the names the executor passes to Word
            // when it builds the command.
            AddCommandParameter(new BelmeRixAttrHandleParamDesc("Start Handle",
                String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.FindIncludedServicesPageName),
                TelbeVoResource.StartHandleParamLocalizedName,
                TelbeVoResource.FindIncludedServicesStartHandleParamDesc,
                false));
            AddCommandParameter(new BelmeRixAttrHandleParamDesc("End Handle",
                String.Format(TelbeVoResource.ParameterCategoryFormat, TelbeVoResource.FindIncludedServicesPageName),
                TelbeVoResource.EndHandleParamLocalizedName,
                TelbeVoResource.FindIncludedServicesEndHandleParamDesc,
                true));
        }
    }

    /// <summary>
    /// Command page class for the GAP Update Connection Parameters operation.
    /// </summary>
    internal class BelmeRixUpdateConnectionParametersPage : BelmeRixCommandPage
    {
        /// <summary>
        /// SupportsCancellation is never set here, so it stays false for this page.
        /// </summary>
        public BelmeRixUpdateConnectionParametersPage()
            : base("Update Connection Parameters", TelbeVoResource.GapUpdateConnectionParametersLocalizedPageName)
        {
            // The executor reads Connection Interval Minimum, Connection Interval Maximum,
            // Connection Latency and Connection Supervision Timeout. These four descriptors have
            // to carry those insensitive names, or the lookup returns null and building the
            // command fails.
            AddCommandParameter(new BelmeRixConnectionIntervalMinPropDesc(TelbeVoResource.GapUpdateConnectionParametersLocalizedPageName));
            AddCommandParameter(new BelmeRixConnectionIntervalMaxPropDesc(TelbeVoResource.GapUpdateConnectionParametersLocalizedPageName));
            AddCommandParameter(new BelmeRixConnectionLatencyPropDesc(TelbeVoResource.GapUpdateConnectionParametersLocalizedPageName));
            AddCommandParameter(new BelmeRixConnectionSupervisionTimeoutPropDesc(TelbeVoResource.GapUpdateConnectionParametersLocalizedPageName));
        }
    }
}
