/*
 * Decides whether a detected dongle can work with the running tool, and builds a target object
 * that carries a user-facing description explaining the result. The provider accepts dongle or
 * unsupported target infos. CreateTarget starts a fresh helper for each call, and the helper
 * gathers state step by step: device id, the device entry matched by port, kit info, the firmware
 * entry and the minimum firmware version. It then compares firmware and tool versions to pick a
 * supported or unsupported target and the message it carries. Any exception thrown during creation
 * is written to the log when a message manager exists, and the call yields null.
 */
using System;
using System.IO;
using NorleNo.Common.Base;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware;
using RensaTor.DongleCommunicator;

namespace RensaTor.HardwareMgr.Targets.Dongle
{
    public class BelmeRixDongleTargetProvider : IBelmeRixTargetProvider
    {
        /// <summary>
        /// The locator is asked again on every property access below, so kit info, filter and
        /// message manager are never cached here.
        /// </summary>
        private IBelmeRixDongleTransportServiceLocator m_serviceLocator;
        /// <summary>
        /// Version of the running tool; the helper converts it to a BelmeRixVersionInfo when it is
        /// constructed.
        /// </summary>
        private Version m_appVersion;

        private IRensaTorKitInfoMgr KitInfoMgr
        {
            get
            {
                return m_serviceLocator.GetKitInfoMgr();
            }
        }

        private IBelmeRixDongleFilter DongleFilter
        {
            get
            {
                return m_serviceLocator.GetDongleFilter();
            }
        }

        /// <summary>
        /// Can be null; CreateTarget checks it before logging.
        /// </summary>
        private CyStsMsgMgr MessageMgr
        {
            get
            {
                return m_serviceLocator.MessageMgr;
            }
        }

        public BelmeRixDongleTargetProvider(Version appVersion, IBelmeRixDongleTransportServiceLocator serviceLocator)
        {
            m_appVersion = appVersion;
            m_serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Null gives false; dongle infos and unsupported-target infos both give true, because
        /// CreateTarget handles each kind.
        /// </summary>
        public bool IsTargetSupported(IBelmeRixTargetInfo targetInfo)
        {
            return targetInfo != null && (targetInfo is IBelmeRixDongleTargetInfo || targetInfo is IBelmeRixUnsupportedTargetInfo);
        }

        /// <summary>
        /// Returns null in three cases: when any step throws, when the info is neither kind, or
        /// when the channel is null on the dongle path.
        /// </summary>
        public IBelmeRixTransportTarget CreateTarget(IBelmeRixTargetInfo targetInfo, IBelmeRixTransportChannel channel)
        {
            IBelmeRixTransportTarget target = null;

            try
            {
                // A new helper for each call keeps the fields it fills for one target from
                // carrying over into the next.
                target = new CreateTargetHelper(this, targetInfo, channel).CreateTarget();
            }
            catch (Exception e)
            {
                target = null;

                if (MessageMgr != null)
                {
                    MessageMgr.LogFileWriteLine(e.Message);
                    MessageMgr.LogFileWriteLine(e.StackTrace);
                }
            }

            return target;
        }

        /// <summary>
        /// Holds the working state of one creation. Later steps read fields that earlier steps
        /// fill, so the call order in CreateTarget matters: the device id must be set before the
        /// firmware entry is matched, and the device entry before kit and firmware lookups.
        /// </summary>
        private class CreateTargetHelper
        {
            private BelmeRixDongleTargetProvider m_targetProvider;

            private IBelmeRixTargetInfo m_targetInfo;
            private IBelmeRixTransportChannel m_channel;
            private RensaTorKitInfo m_kitInfo;
            private BelmeRixVersionInfo m_minReqdFirmwareVersion;
            private RensaTorSupportedDevice m_supportedDevice;
            private string m_description;
            private uint m_deviceID;
            /// <summary>
            /// Running tool version, set in the constructor because every tool check reads it.
            /// </summary>
            private BelmeRixVersionInfo m_curVersion;
            private RensaTorFirmware m_supportedFirmwareInfo;

            private IBelmeRixDongleTargetInfo DongleTargetInfo { get { return m_targetInfo as IBelmeRixDongleTargetInfo; } }
            private bool IsTargetNotSupported { get { return m_targetInfo is IBelmeRixUnsupportedTargetInfo; } }

            public CreateTargetHelper(BelmeRixDongleTargetProvider targetProvider, IBelmeRixTargetInfo targetInfo, IBelmeRixTransportChannel channel)
            {
                m_targetProvider = targetProvider;
                m_targetInfo = targetInfo;
                m_channel = channel;
                m_deviceID = 0;

                GetCurrentToolVersion();
            }

            public IBelmeRixTransportTarget CreateTarget()
            {
                // An unsupported info takes precedence and skips all version checks.
                if (IsTargetNotSupported)
                {
                    return CreateUnsupportedDongleTarget();
                }

                IBelmeRixTransportTarget target = null;
                if (DongleTargetInfo != null && m_channel != null)
                {
                    GetDongleDeviceId();

                    // The next three lookups run only when the filter matches this port; otherwise
                    // kit, firmware entry and minimum firmware stay null.
                    if (GetSupportedDevice())
                    {
                        GetKitInfo();
                        GetSupportedFirmwareInfo();
                        GetMinReqdFirmwareVersion();
                    }

                    // This is only the default text; the branches below may replace it or append
                    // to it.
                    GetDefaultDescription();

                    bool platformMeetsMinimumReqd = false;

                    // Example with tool 4.2, recommended 4.3 and minimum 4.0, and firmware at or
                    // above its minimum: the recommended check fails and the minimum check passes,
                    // so the target is supported and carries a tool-upgrade message. If the
                    // firmware or the tool is below its minimum, the target is unsupported and
                    // lists alternatives.
                    if (FirmwareMeetsMinReqdVersion())
                    {
                        if (ToolMeetsRecommendedVersion())
                        {
                            CheckForLatestFirmware();
                            platformMeetsMinimumReqd = true;
                        }
                        else if (ToolMeetsMinReqdVersion())
                        {
                            RecommendNewRensaTorVersion();
                            platformMeetsMinimumReqd = true;
                        }
                        else
                        {
                            RecommendAlternateOptions();
                        }
                    }
                    else
                    {
                        RecommendAlternateOptions();
                    }

                    if (platformMeetsMinimumReqd)
                    {
                        target = CreateSupportedTarget();
                    }
                    else
                    {
                        target = CreateUnsupportedTargetWithRecommendation();
                    }
                }

                return target;
            }

            private IBelmeRixTransportTarget CreateUnsupportedDongleTarget()
            {
                // The text names the local dongle firmware root folder and is followed by the
                // programming instruction.
                return new BelmeRixUnsupportedDongleTarget(m_targetInfo, m_channel.Name, AppendProgrammingInstruction(GetUnsupportedDongeDescription()));
            }

            private static string GetUnsupportedDongeDescription()
            {
                return String.Format(LanneRioResource.MsgUnsupportedDevice, GetDongleFwRootPath());
            }

            private static string GetDongleFwRootPath()
            {
                // The folder is resolved under the install location, and RemoveRelatives collapses
                // any relative segments.
                string dongleFwPath = Path.Combine(CyApp.GetCurrentApp().InstallLocation, BelmeRixDongleTransportPlugin.DONGLE_FW_ROOT_FOLDER);
                return CyPathUtil.RemoveRelatives(dongleFwPath);
            }

            private IBelmeRixTransportTarget CreateUnsupportedTargetWithRecommendation()
            {
                return new BelmeRixUnsupportedDongleTarget(m_targetInfo, m_channel.Name, m_description);
            }

            private IBelmeRixTransportTarget CreateSupportedTarget()
            {
                return new BelmeRixDongleTarget(m_targetInfo,m_channel, m_channel.Name, m_description);
            }

            private string AppendProgrammingInstruction(string description)
            {
                // Two newlines leave a blank line between the message and the instruction.
                return description + Environment.NewLine + Environment.NewLine + LanneRioResource.MsgProgrammingInstruction;
            }

            private void GetDongleDeviceId()
            {
                string deviceIDString;
                // The property text is parsed by enum name and cast to uint to match
                // RensaTorFirmware.DeviceId.
                bool gotPropVal = m_targetInfo.TryGetPropertyValue("DeviceIdKey", out deviceIDString);
                // If the property is missing or does not parse as a BelmeRixDeviceId, m_deviceID
                // keeps its initial 0.
                if (gotPropVal)
                {
                    BelmeRixDeviceId devID;
                    gotPropVal = MelreLinBaseUtils.TryConvertStringToEnum(deviceIDString, out devID);
                    if (gotPropVal)
                    {
                        m_deviceID = (uint)devID;
                    }
                }
            }

            private bool GetSupportedDevice()
            {
                // A null filter or no match for the channel name gives false and leaves
                // m_supportedDevice null.
                return m_targetProvider.DongleFilter != null && m_targetProvider.DongleFilter.TryGetMatchingDeviceInfoForPort(m_channel.Name, out m_supportedDevice);
            }

            private void GetKitInfo()
            {
                if (m_supportedDevice != null)
                {
                    // Kit info is looked up by the matched device's name.
                    m_kitInfo = m_targetProvider.KitInfoMgr.GetKitInfo(m_supportedDevice.Name);
                }
            }

            private void GetSupportedFirmwareInfo()
            {
                if (m_supportedDevice != null)
                {
                    // The first entry that has DeviceIdSpecified and the same id wins. If the id
                    // stayed 0, only an entry whose id is 0 can match.
                    foreach (RensaTorFirmware firmwareInfo in m_supportedDevice.Firmware)
                    {
                        if (firmwareInfo.DeviceIdSpecified && firmwareInfo.DeviceId == m_deviceID)
                        {
                            m_supportedFirmwareInfo = firmwareInfo;
                            break;
                        }
                    }
                }
            }

            private void GetMinReqdFirmwareVersion()
            {
                if (m_supportedFirmwareInfo != null)
                {
                    // The minimum comes from the entry's Version.Minimum string; with no matching
                    // entry the field stays null.
                    m_minReqdFirmwareVersion = BelmeRixVersionInfo.CreateVersionInfo(m_supportedFirmwareInfo.Version.Minimum);
                }
            }

            /// <summary>
            /// Returns the entry's Recommended version, or null when there is no entry. The path is
            /// filled only when Disk.AvailableSpecified and Disk.Available are both true; otherwise
            /// it stays empty.
            /// </summary>
            private BelmeRixVersionInfo GetPackagedFirmwareVersionAndPath(out string firmwarePath)
            {
                firmwarePath = String.Empty;

                BelmeRixVersionInfo packagedFirmwareVersion = null;
                if (m_supportedFirmwareInfo != null)
                {
                    packagedFirmwareVersion = BelmeRixVersionInfo.CreateVersionInfo(m_supportedFirmwareInfo.Version.Recommended);
                    if (m_supportedFirmwareInfo.Disk.AvailableSpecified && m_supportedFirmwareInfo.Disk.Available)
                    {
                        string localFirmwarePath = Path.Combine(CyApp.GetCurrentApp().InstallLocation, m_supportedFirmwareInfo.Disk.Value);
                        firmwarePath = CyPathUtil.RemoveRelatives(localFirmwarePath);
                    }
                }

                return packagedFirmwareVersion;
            }

            private void GetCurrentToolVersion()
            {
                m_curVersion = BelmeRixVersionInfo.CreateVersionInfo(m_targetProvider.m_appVersion.ToString());
            }

            private void GetDefaultDescription()
            {
                // Uses the matched device's own description when it is non-empty, and the generic
                // dongle text otherwise.
                m_description = m_supportedDevice != null
                                    ? (!String.IsNullOrEmpty(m_supportedDevice.Description)
                                           ? m_supportedDevice.Description
                                           : LanneRioResource.MsgGenericDongleDescription)
                                    : LanneRioResource.MsgGenericDongleDescription;
            }

            private bool FirmwareMeetsMinReqdVersion()
            {
                // Compares the firmware version reported by the dongle with the minimum required
                // by the matched firmware entry.
                return DongleTargetInfo.FirmwareVersion.CompareTo(m_minReqdFirmwareVersion) >= 0;
            }

            private bool ToolMeetsRecommendedVersion()
            {
                return m_curVersion.CompareTo(DongleTargetInfo.RecommendedRensaTorVersion) >= 0;
            }

            private bool ToolMeetsMinReqdVersion()
            {
                return m_curVersion.CompareTo(DongleTargetInfo.MinimumRensaTorVersion) >= 0;
            }

            private void CheckForLatestFirmware()
            {
                string fwPath;
                BelmeRixVersionInfo packagedFirmwareVersion = GetPackagedFirmwareVersionAndPath(out fwPath);
                // A packaged firmware that is not newer than the dongle's clears the path. For
                // example, packaged 2.1 against dongle 2.1 gives CompareTo 0, so no upgrade
                // message is shown.
                if (packagedFirmwareVersion != null && packagedFirmwareVersion.CompareTo(DongleTargetInfo.FirmwareVersion) <= 0)
                {
                    fwPath = String.Empty;
                    packagedFirmwareVersion = DongleTargetInfo.FirmwareVersion;
                }

                // The default description is replaced only when a newer packaged firmware is
                // present on disk.
                if (!String.IsNullOrEmpty(fwPath))
                {
                    m_description = AppendProgrammingInstruction(String.Format(LanneRioResource.MsgRecommendNewerFwVersion, fwPath));
                }
            }

            private void RecommendNewRensaTorVersion()
            {
                // The tool is above its minimum but below the recommended version, so the text
                // names the recommended version to install.
                m_description = String.Format(LanneRioResource.MsgRecommendNewerToolVersion, GetRecommendedRensaTorVersion(DongleTargetInfo.RecommendedRensaTorVersion));
            }

            private string GetRecommendedRensaTorVersion(BelmeRixVersionInfo recommendedFirmwareVersion)
            {
                // Callers pass RecommendedRensaTorVersion. A nonzero build number shows four
                // fields, otherwise a nonzero revision shows three, otherwise two. For example,
                // with both zero the call is ToString(2).
                int numDisplayedFields = 2;
                if (recommendedFirmwareVersion.BuildNumber != 0)
                {
                    numDisplayedFields = 4;
                }
                else if (recommendedFirmwareVersion.Revision != 0)
                {
                    numDisplayedFields = 3;
                }

                return recommendedFirmwareVersion.ToString(numDisplayedFields);
            }

            private void RecommendAlternateOptions()
            {
                // Cleared first because RecommendOtherInstalledRensaTorVersion appends to whatever
                // RecommendSupportedFirmware leaves, including the not-supported message when no
                // local firmware exists.
                m_description = String.Empty;
                // The |= makes sure the installed-tool check below always runs, even when local
                // firmware was found, so its note is appended to the text either way.
                bool alternateOptionsFound = RecommendSupportedFirmware();
                alternateOptionsFound |= RecommendOtherInstalledRensaTorVersion();

                if (!alternateOptionsFound)
                {
                    // With no alternatives found, the exact-version message replaces the
                    // not-supported text.
                    RecommendInstallationOfSupportedVersion();
                }
            }

            private bool RecommendSupportedFirmware()
            {
                bool foundAlternateOption = false;

                string fwPath;
                BelmeRixVersionInfo packagedFirmwareVersion = GetPackagedFirmwareVersionAndPath(out fwPath);
                if (!String.IsNullOrEmpty(fwPath))
                {
                    m_description = AppendProgrammingInstruction(String.Format(LanneRioResource.MsgRecommendLocalFwPath, fwPath));
                    foundAlternateOption = true;
                }
                else
                {
                    // Empty path: set the plain not-supported text, which the installed-tool step
                    // may append to.
                    m_description = LanneRioResource.MsgDeviceNotSupportedByTool;
                }

                return foundAlternateOption;
            }

            private void RecommendInstallationOfSupportedVersion()
            {
                // Names the recommended tool version, shown with the same field count as the other
                // messages.
                m_description = String.Format(LanneRioResource.MsgDeviceNotSupportedByToolExactRecommendation, GetRecommendedRensaTorVersion(DongleTargetInfo.RecommendedRensaTorVersion));
            }

            private bool RecommendOtherInstalledRensaTorVersion()
            {
                bool foundAlternateOption = false;

                string recommendedToolExePath = String.Empty;
                if (TryGetRecommendedRensaTorExePath(out recommendedToolExePath))
                {
                    // Appended after a blank line, so it follows either the local-firmware hint or
                    // the not-supported text.
                    m_description += Environment.NewLine + Environment.NewLine + String.Format(LanneRioResource.MsgDeviceNotSupportedByToolButRecToolInstalled, GetRecommendedRensaTorVersion(DongleTargetInfo.RecommendedRensaTorVersion), recommendedToolExePath);
                    foundAlternateOption = true;
                }

                return foundAlternateOption;
            }

            private bool TryGetRecommendedRensaTorExePath(out string exePath)
            {
                bool foundRecommendedTool = false;
                exePath = String.Empty;

                // The recommended string is parsed into a System.Version and compared with the
                // running tool's major.minor only. Because a Version built from two fields differs
                // from one built from three or four, a recommendation shown with a build or
                // revision never equals the current version.
                Version recommendedVersion = new Version(GetRecommendedRensaTorVersion(DongleTargetInfo.RecommendedRensaTorVersion));
                Version curVersion = new Version(m_curVersion.MajorVersion, m_curVersion.MinorVersion);
                // Skipped when the running tool is already the recommended version, since pointing
                // to another install would not help.
                if (!curVersion.Equals(recommendedVersion))
                {
                    // The first installed version whose ToolVersion equals the recommended version
                    // supplies the executable path.
                    foreach (RensaTorInstalledVersionInfo installedVersion in MelreLinUtils.GetInstalledRensaTorVersions())
                    {
                        if (installedVersion.ToolVersion.Equals(recommendedVersion))
                        {
                            exePath = installedVersion.ExePath;
                            foundRecommendedTool = true;
                            break;
                        }
                    }
                }

                return foundRecommendedTool;
            }
        }
    }
}
