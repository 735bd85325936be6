/*
 * Links the GAP command group's property page to a framework command. The constructor creates the
 * group and fills a map from page name to a delegate. Execute looks up the name and runs that
 * delegate. The delegate reads the four connection values from the group, wraps them with the
 * peer's connection handle into a command object and raises it through the framework. Execute
 * returns false when no entry matches or when any property read fails.
 */
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// Description: Controller for BelmeRixGapCommandsProviderGroup class.
    /// </summary>
    internal class BelmeRixGapCommandsProviderGroupController : IBelmeRixCommandsProviderGroupController
    {
        #region Constructor
        /// <summary>
        /// Init must run after the group and the map exist, because it writes into the map and the
        /// delegate it stores reads the group later.
        /// </summary>
        public BelmeRixGapCommandsProviderGroupController(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo,
            JalriDex framework)
        {
            m_peerDeviceInfo = peerDeviceInfo;
            m_framework = framework;

            m_gapCommandsProviderGroup = new BelmeRixGapCommandsProviderGroup();
            m_commandPageNameDelegateMap = new System.Collections.Generic.Dictionary<string, Func<bool>>();
            Init();
        }

        private void Init()
        {
            AddUpdateConnectionParametersPageDelegate();
        }

        private void AddUpdateConnectionParametersPageDelegate()
        {
            // Dictionary's default comparer is case-sensitive, so Execute must receive this exact
            // string. Registering the same key a second time would throw ArgumentException.
            m_commandPageNameDelegateMap.Add("Update Connection Parameters", () =>
                {
                    bool status = false;

                    if (m_gapCommandsProviderGroup != null)
                    {
                        object tempPropValue;

                        status = m_gapCommandsProviderGroup.GetPropertyObject(null, // null pageName means across pages
                                propDescriptorName: "Update Connection Parameters",
                                propertyName: "Connection Interval Minimum",
                                Value: out tempPropValue);

                        // Each read returns at its first failure, so a command is never raised
                        // with values that were only partly read.
                        if (!status) { return status; }

                        // Unboxing requires the stored object to be exactly a ushort; a boxed int
                        // or any other type throws InvalidCastException instead of returning
                        // false.
                        ushort conIntervalMin = (ushort)tempPropValue;

                        status = m_gapCommandsProviderGroup.GetPropertyObject(null, // null pageName means across pages
                                propDescriptorName: "Update Connection Parameters",
                                propertyName: "Connection Interval Maximum",
                                Value: out tempPropValue);

                        if (!status) { return status; }

                        ushort conIntervalMax = (ushort)tempPropValue;

                        status = m_gapCommandsProviderGroup.GetPropertyObject(null, // null pageName means across pages
                                propDescriptorName: "Update Connection Parameters",
                                propertyName: "Connection Latency",
                                Value: out tempPropValue);

                        if (!status) { return status; }

                        ushort conLatency = (ushort)tempPropValue;

                        status = m_gapCommandsProviderGroup.GetPropertyObject(null, // null pageName means across pages
                                propDescriptorName: "Update Connection Parameters",
                                propertyName: "Connection Supervision Timeout",
                                Value: out tempPropValue);

                        if (!status) { return status; }

                        ushort conSupervisionTimeout = (ushort)tempPropValue;

                        // The command constructor takes its words by position: handle, minimum
                        // interval, maximum interval, latency, timeout. Swapping any of them sends
                        // wrong values without an error.
                        m_framework.RaiseCommand(BelmeRixGapCommands.UpdateConnectionParameters, this,
                            new BelmeRixCommandClickedEventArgs(BelmeRixGapCommands.UpdateConnectionParameters,
                                new BelmeRixCmdUpdateConnectionParameters(
                                    new Common.Datatypes.BelmeRixWord(m_peerDeviceInfo.ConnectionHandle), // Use the interface as UI doesn't know about it so always has updates
                                    new Common.Datatypes.BelmeRixWord(conIntervalMin),
                                    new Common.Datatypes.BelmeRixWord(conIntervalMax),
                                    new Common.Datatypes.BelmeRixWord(conLatency),
                                    new Common.Datatypes.BelmeRixWord(conSupervisionTimeout))));
                    }

                    // At this point status is true only if all four reads succeeded; raising the
                    // command does not change it.
                    return status;
                }
                );
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gives the UI the group whose page it edits; the values edited there are the ones the
        /// delegate reads when Execute runs.
        /// </summary>
        public BelmeRixCommandsProviderGroup CommandsProviderGroup
        {
            get { return m_gapCommandsProviderGroup; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false for an unknown page name. A null name throws ArgumentNullException from
        /// Dictionary.TryGetValue.
        /// </summary>
        public bool Execute(string insensitivePageName)
        {
            bool status = false;

            Func<bool> commandDelegate = null;

            if (m_commandPageNameDelegateMap.TryGetValue(insensitivePageName, out commandDelegate))
            {
                status = commandDelegate();
            }

            return status;
        }
        #endregion

        #region Fields
        private IBelmeRixConnectedPeerDeviceInfo m_peerDeviceInfo;
        private JalriDex m_framework;
        private BelmeRixGapCommandsProviderGroup m_gapCommandsProviderGroup = null;
        /// <summary>
        /// Maps each page name to the delegate that raises that page's command; it is filled once,
        /// in the constructor.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Func<bool>> m_commandPageNameDelegateMap;
        #endregion
    }
}
