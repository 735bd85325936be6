/*
 * Links each named config page to a pair of delegates: one copies the current MasterGapSettings
 * values into that page's property bag, and the other reads the bag back and either raises
 * framework commands or writes straight into the settings. The constructor creates the provider
 * group and then registers five page names, so the group exists before any delegate searches it
 * through TryGetPropBag. LoadConfigSettings and ApplyConfigSettings walk every bag of every
 * provider in the group and dispatch by the bag's InsensitiveName, skipping bags with no
 * registered name. Every delegate catches its own exceptions and logs them, so a failing page does
 * not stop the pages after it.
 */
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Action = RensaTor.Common.Compatibility.Net20.Action;

namespace RensaTor.Profiles.GenericProfile
{
    //Implements the logic to customize config settings
    internal class CyneRenConfigProviderGroupController : IBelmeRixConfigProviderGroupController
    {
        /// <summary>
        /// Holds the load and apply delegates for one page; the private setters mean both are fixed
        /// once in the constructor.
        /// </summary>
        private class _Helper
        {
            public Action LoadConfigSettingsDelegate { get; private set; }
            public Action ApplyConfigSettingsDelegate { get; private set; }

            public _Helper(Action loadConfigSettingsDelegate, Action applyConfigSettingsDelegate)
            {
                LoadConfigSettingsDelegate = loadConfigSettingsDelegate;
                ApplyConfigSettingsDelegate = applyConfigSettingsDelegate;
            }
        }

        #region Fields

        //config provider group that is registered with the host
        private CyneRenConfigProviderGroup m_configProviderGroup;
        //maintains delegates for each config provider page
        private Dictionary<string, _Helper> m_configPageDelegateMap;
        //back reference to profile controller
        private CyneRen              m_profileController;
        /// <summary>
        /// Used only by the apply delegates, which send each change as a RaiseCommand call with
        /// this controller as the sender.
        /// </summary>
        private JalriDex                   m_framework;

        #endregion Fields

        /// <summary>
        /// Read through the profile controller on every access rather than cached, so each delegate
        /// sees whatever settings object the controller holds at call time.
        /// </summary>
        private BelmeRixMasterGapSettings MasterGapSettings
        {
            get { return m_profileController.MasterGapSettings; }
        }

        /// <summary>
        /// Fetched from the current app on each use and may be null, which is why LogException
        /// checks it before writing.
        /// </summary>
        private NorleNo.Common.Base.CyStsMsgMgr CurrentMsgMgr { get { return CyApp.GetCurrentApp().MessageManager; } }

        #region Constructor

        /// <summary>
        /// The group must be assigned before InitController, because the delegates registered there
        /// search it when they run.
        /// </summary>
        public CyneRenConfigProviderGroupController(CyneRen profileController, JalriDex framework)
        {
            m_configProviderGroup = new CyneRenConfigProviderGroup(profileController);
            
            // Created before InitController fills it; Dictionary.Add throws on a duplicate key, so
            // the handlers can be registered only once per instance.
            m_configPageDelegateMap = new Dictionary<string, _Helper>();
            m_profileController = profileController;
            m_framework = framework;
            InitController();
        }

        #endregion Constructor

        #region Private

        /// <summary>
        /// Each name registered here must equal the InsensitiveName of a property bag exactly, or
        /// LoadConfigSettings and ApplyConfigSettings never reach its delegates.
        /// </summary>
        private void InitController()
        {
            AddDeviceSettingsPageHandlers();
            AddConnectionParametersPageHandlers();
            AddScanParametersPageHandlers();
            AddDeviceSecurityPageHandlers();
            AddOthersPageHandlers();
        }

        /// <summary>
        /// Writes the message and then the stack trace as two log lines; when no message manager is
        /// available, the exception is dropped without any output.
        /// </summary>
        private void LogException(Exception e)
        {
            if (CurrentMsgMgr != null)
            {
                CurrentMsgMgr.LogFileWriteLine(e.Message);
                CurrentMsgMgr.LogFileWriteLine(e.StackTrace);
            }
        }

        //Handlers to restore default values and loading current value of config settings page items
        private void AddDeviceSettingsPageHandlers()
        {
            // Property keys in both delegates are matched as exact strings against the bag, so
            // renaming one on the page means changing it here too.
            m_configPageDelegateMap.Add("Device Configuration",
                new _Helper(delegate()
                {
                    // Load side: if no bag with this name exists, nothing is written and no error
                    // is logged.
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Device Configuration", out propBag))
                        {
                            propBag.SetPropertyValue("Device IO Capabilites", MasterGapSettings.DeviceIoCapabilities);
                            propBag.SetPropertyValue("Public Address", MasterGapSettings.LocalPublicBdAddr.BluetoothDeviceAddress);
                            // The type shown for the random address is derived from the stored
                            // random address itself rather than read from a separate setting.
                            BelmeRixAutoLocalBdAddrType localBdAddrType = MelreLinUtils.GetLocalBdAddrType(MasterGapSettings.LocalRandomBdAddr);
                            propBag.SetPropertyValue("Random Address type", localBdAddrType);
                            propBag.SetPropertyValue("Random Address", MasterGapSettings.LocalRandomBdAddr.BluetoothDeviceAddress);
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                },
                delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Device Configuration", out propBag))
                        {
                            object value;
                            // All four values are unboxed before any command is raised, so a
                            // missing or wrongly typed value throws here and the catch below
                            // ensures that no command is sent for this page.
                            propBag.GetPropertyObject("Device IO Capabilites", out value);
                            BelmeRixAutoDeviceIoCapabilities deviceIoCap = (BelmeRixAutoDeviceIoCapabilities)value;
                            propBag.GetPropertyObject("Public Address", out value);
                            ulong publicBdAddr = (ulong)value;
                            propBag.GetPropertyObject("Random Address type", out value);
                            // The page holds the local address-type enum, which is converted back
                            // to the general address type the set-address command needs.
                            BelmeRixAutoBdAddrType randomBdAddrType = MelreLinUtils.ConvertToBdAddrType((BelmeRixAutoLocalBdAddrType)value);
                            propBag.GetPropertyObject("Random Address", out value);
                            ulong randomBdAddr = (ulong)value;

                            // Unlike the other command-raising pages, this one compares each value
                            // with the stored setting and raises a command only for values that
                            // differ; for example, an unchanged IO capability sends nothing.
                            if (deviceIoCap != MasterGapSettings.DeviceIoCapabilities)
                            {
                                m_framework.RaiseCommand(CyneRenCommands.SetDeviceIoCapabilities, this,
                                    new BelmeRixCommandClickedEventArgs(CyneRenCommands.SetDeviceIoCapabilities, new BelmeRixCmdSetDeviceIoCapabilities(new BelmeRixByte((byte)deviceIoCap))));
                            }

                            // When no public address is stored, the page value is not sent at all.
                            if (MasterGapSettings.LocalPublicBdAddr != null && publicBdAddr != MasterGapSettings.LocalPublicBdAddr.BluetoothDeviceAddress)
                            {
                                m_framework.RaiseCommand(CyneRenCommands.SetLocalBdAddr, this,
                                    new BelmeRixCommandClickedEventArgs(CyneRenCommands.SetLocalBdAddr, new BelmeRixCmdSetLocalBDAddr(new BelmeRixBdAddr(BelmeRixAutoBdAddrType.Public, publicBdAddr))));
                            }

                            // The random address is sent with the type chosen on the page, so it
                            // can raise a second SetLocalBdAddr command in the same apply after
                            // the public one.
                            if (MasterGapSettings.LocalRandomBdAddr != null && randomBdAddr != MasterGapSettings.LocalRandomBdAddr.BluetoothDeviceAddress)
                            {
                                m_framework.RaiseCommand(CyneRenCommands.SetLocalBdAddr, this,
                                    new BelmeRixCommandClickedEventArgs(CyneRenCommands.SetLocalBdAddr, new BelmeRixCmdSetLocalBDAddr(new BelmeRixBdAddr(randomBdAddrType, randomBdAddr))));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }));
        }

        /// <summary>
        /// Connection page: loads ten connection settings and, on apply, sends them together as one
        /// SetConnectionParameters command.
        /// </summary>
        private void AddConnectionParametersPageHandlers()
        {
            m_configPageDelegateMap.Add("Connection",
                new _Helper(delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Connection", out propBag))
                        {
                            propBag.SetPropertyValue("Connection Interval Minimum", MasterGapSettings.MinimumConnectionInterval);
                            propBag.SetPropertyValue("Connection Interval Maximum", MasterGapSettings.MaximumConnectionInterval);
                            propBag.SetPropertyValue("Connection Minimum CE Length", MasterGapSettings.MinimumCeLength);
                            propBag.SetPropertyValue("Connection Maximum CE Length", MasterGapSettings.MaximumCeLength);
                            propBag.SetPropertyValue("Connection Own BD Address Type", MasterGapSettings.ConnectionInitiatorBdAddrType);
                            propBag.SetPropertyValue("Connection Supervision Timeout", MasterGapSettings.ConnectionSupervisionTimeout);
                            propBag.SetPropertyValue("Connection Latency", MasterGapSettings.SlaveLatency);
                            propBag.SetPropertyValue("Connection Initiator Filter Policy", MasterGapSettings.ConnectionInitiatorFilterPolicy);
                            // These two keys have the same names as two on the Scan page but map
                            // to the connection-specific scan settings; there is no clash because
                            // each lookup is limited to one bag.
                            propBag.SetPropertyValue("Scan Interval", MasterGapSettings.ConnectionScanInterval);
                            propBag.SetPropertyValue("Scan Window", MasterGapSettings.ConnectionScanWindow);
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                },
                delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Connection", out propBag))
                        {
                            object value;
                            // Every value is unboxed to the exact type it was stored with; a
                            // ushort stored as an int, for example, would throw
                            // InvalidCastException and be logged instead of applied.
                            propBag.GetPropertyObject("Connection Interval Minimum", out value);
                            ushort connectionIntervalMin = (ushort)value;
                            propBag.GetPropertyObject("Connection Interval Maximum", out value);
                            ushort connectionIntervalMax = (ushort)value;
                            propBag.GetPropertyObject("Connection Minimum CE Length", out value);
                            ushort minCELen = (ushort)value;
                            propBag.GetPropertyObject("Connection Maximum CE Length", out value);
                            ushort maxCeLen = (ushort)value;
                            propBag.GetPropertyObject("Connection Own BD Address Type", out value);
                            BelmeRixAutoBdAddrType connectionOwnBdAddrType = (BelmeRixAutoBdAddrType)value;
                            propBag.GetPropertyObject("Connection Supervision Timeout", out value);
                            ushort connectionSupervisionTimeout = (ushort)value;
                            propBag.GetPropertyObject("Connection Latency", out value);
                            ushort connectionLatency = (ushort)value;
                            propBag.GetPropertyObject("Connection Initiator Filter Policy", out value);
                            BelmeRixAutoConnectionInitiatorFilterPolicy connectionInitFilterPolicy = (BelmeRixAutoConnectionInitiatorFilterPolicy)value;
                            propBag.GetPropertyObject("Scan Interval", out value);
                            ushort scanInterval = (ushort)value;
                            propBag.GetPropertyObject("Scan Window", out value);
                            ushort scanWindow = (ushort)value;

                            // The command carries every field, changed or not; its argument order
                            // follows the command constructor (scan interval, window, filter
                            // policy, peer address, own address type, interval min and max,
                            // latency, timeout, CE length min and max), not the page order.
                            RensaTor.Common.Compatibility.Net20.Action changed = delegate()
                            {
                                m_framework.RaiseCommand(CyneRenCommands.SetConnectionParameters, this,
                                    new BelmeRixCommandClickedEventArgs(CyneRenCommands.SetConnectionParameters,
                                                                                      new BelmeRixCmdSetConnectionParameters(new BelmeRixWord(scanInterval),
                                                                                                                              new BelmeRixWord(scanWindow),
                                                                                                                              new BelmeRixByte((byte)connectionInitFilterPolicy),
                                                                                                                              new BelmeRixBdAddr(BelmeRixAutoBdAddrType.Public, (ulong)0),//wont be used
                                                                                                                              new BelmeRixByte((byte)connectionOwnBdAddrType),
                                                                                                                              new BelmeRixWord(connectionIntervalMin),
                                                                                                                              new BelmeRixWord(connectionIntervalMax),
                                                                                                                              new BelmeRixWord(connectionLatency),
                                                                                                                              new BelmeRixWord(connectionSupervisionTimeout),
                                                                                                                              new BelmeRixWord(minCELen),
                                                                                                                              new BelmeRixWord(maxCeLen))));
                            };

                            // Runs at once, so each call of this apply delegate raises exactly one
                            // command; whether the delegate runs at all is decided in
                            // ApplyConfigSettings.
                            changed();
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }));
        }

        private void AddScanParametersPageHandlers()
        {
            // Scan page: mirrors eight scan settings and, on apply, sends them all as one
            // SetScanParameters command.
            m_configPageDelegateMap.Add("Scan",
                new _Helper(delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Scan", out propBag))
                        {
                            // The value stored as ScanProcedureType is shown under "Scan
                            // Procedure" and comes back as a discovery type on apply.
                            propBag.SetPropertyValue("Scan Type", MasterGapSettings.ScanType);
                            propBag.SetPropertyValue("Scan Interval", MasterGapSettings.ScanInterval);
                            propBag.SetPropertyValue("Scan Window", MasterGapSettings.ScanWindow);
                            propBag.SetPropertyValue("Scan Procedure", MasterGapSettings.ScanProcedureType);
                            propBag.SetPropertyValue("Scan Own BD Address Type", MasterGapSettings.ScanOwnBdAddrType);
                            propBag.SetPropertyValue("Scan Filter Policy", MasterGapSettings.ScanInitiatorFilterPolicy);
                            propBag.SetPropertyValue("Scan Timeout", MasterGapSettings.ScanTimeout);
                            propBag.SetPropertyValue("Duplicate Filter Policy", MasterGapSettings.ScanDuplicateFilteringPolicy);
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                },
                delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Scan", out propBag))
                        {
                            object value;
                            propBag.GetPropertyObject("Scan Type", out value);
                            BelmeRixAutoScanType scanType = (BelmeRixAutoScanType)value;
                            propBag.GetPropertyObject("Scan Interval", out value);
                            ushort scanInterval = (ushort)value;
                            propBag.GetPropertyObject("Scan Window", out value);
                            ushort scanWindow = (ushort)value;
                            propBag.GetPropertyObject("Scan Procedure", out value);
                            BelmeRixAutoDiscoveryType discoveryType = (BelmeRixAutoDiscoveryType)value;
                            propBag.GetPropertyObject("Scan Own BD Address Type", out value);
                            BelmeRixAutoBdAddrType scanOwnBdAddrType = (BelmeRixAutoBdAddrType)value;
                            propBag.GetPropertyObject("Scan Filter Policy", out value);
                            BelmeRixAutoScanInitiatorFilterPolicy scanFilterPolicy = (BelmeRixAutoScanInitiatorFilterPolicy)value;
                            propBag.GetPropertyObject("Scan Timeout", out value);
                            // The page's timeout value goes into the command's duration field
                            // unchanged.
                            ushort scanDuration = (ushort)value;
                            propBag.GetPropertyObject("Duplicate Filter Policy", out value);
                            BelmeRixAutoScanDuplicateFilterPolicy duplicateFilterPolicy = (BelmeRixAutoScanDuplicateFilterPolicy)value;

                            // Field order is discovery type, scan type, interval, window, own
                            // address type, filter policy, duration, duplicate policy; it follows
                            // the BelmeRixCmdSetScanParameters constructor, not the page order.
                            RensaTor.Common.Compatibility.Net20.Action changed = delegate()
                            {
                                m_framework.RaiseCommand(CyneRenCommands.SetScanParameters, this,
                                    new BelmeRixCommandClickedEventArgs(CyneRenCommands.SetScanParameters,
                                                                             new BelmeRixCmdSetScanParameters(new BelmeRixByte((byte)discoveryType),
                                                                                                           new BelmeRixByte((byte)scanType),
                                                                                                           new BelmeRixWord(scanInterval),
                                                                                                           new BelmeRixWord(scanWindow),
                                                                                                           new BelmeRixByte((byte)scanOwnBdAddrType),
                                                                                                           new BelmeRixByte((byte)scanFilterPolicy),
                                                                                                           new BelmeRixWord(scanDuration),
                                                                                                           new BelmeRixByte((byte)duplicateFilterPolicy))));
                            };

                            // Raises the command on every run of this delegate, even if only one
                            // of the eight fields was edited.
                            changed();
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }));
        }

        private void AddDeviceSecurityPageHandlers()
        {
            // Security page: shows mode, level, bonding and key size, and on apply sends them as
            // one SetLocalDeviceSecurity command.
            m_configPageDelegateMap.Add("Security",
                new _Helper(delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Security", out propBag))
                        {
                            propBag.SetPropertyValue("Security Mode", MasterGapSettings.SecurityMode);
                            propBag.SetPropertyValue("Security Level", MasterGapSettings.SecurityLevel);
                            propBag.SetPropertyValue("Bonding", MasterGapSettings.Bonding);
                            propBag.SetPropertyValue("Encryption Key Size", MasterGapSettings.EncryptionKeySize);
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                },
                delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Security", out propBag))
                        {
                            object value;
                            propBag.GetPropertyObject("Security Mode", out value);
                            BelmeRixAutoSecurityMode securityMode = (BelmeRixAutoSecurityMode)value;
                            propBag.GetPropertyObject("Security Level", out value);
                            BelmeRixAutoSecurityLevel securityLevel = (BelmeRixAutoSecurityLevel)value;
                            propBag.GetPropertyObject("Bonding", out value);
                            BelmeRixAutoBondingModes bondingMode = (BelmeRixAutoBondingModes)value;
                            propBag.GetPropertyObject("Encryption Key Size", out value);
                            // The key size must be stored in the bag as a boxed byte; any other
                            // numeric type fails the unboxing cast and the page is not applied.
                            byte keySize = (byte)value;

                            // Mode and level are two page fields but travel as one byte made by
                            // MelreLinUtils.GetSecurityValue, so the command has a single security
                            // field plus bonding and key size.
                            RensaTor.Common.Compatibility.Net20.Action changed = delegate()
                            {
                                m_framework.RaiseCommand(CyneRenCommands.SetLocalDeviceSecurity, this,
                                    new BelmeRixCommandClickedEventArgs(CyneRenCommands.SetLocalDeviceSecurity,
                                                                             new BelmeRixCmdSetLocalDeviceSecurity(
                                                                                new BelmeRixByte(MelreLinUtils.GetSecurityValue(securityMode, securityLevel)),
                                                                                new BelmeRixByte((byte)bondingMode),
                                                                                new BelmeRixByte(keySize),
                                                                                new BelmeRixByte((byte)0))));//not required for command
                            };

                            // Invoked immediately, so one apply run sends exactly one security
                            // command.
                            changed();
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }));
        }

        private void AddOthersPageHandlers()
        {
            // Others page: on apply this writes directly into MasterGapSettings and raises no
            // command, so changes here only update the stored settings.
            m_configPageDelegateMap.Add("Others",
                new _Helper(delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Others", out propBag))
                        {
                            propBag.SetPropertyValue("GATT MTU Size", MasterGapSettings.GattMtuSize);
                            propBag.SetPropertyValue("Exchange GATT MTU Size", MasterGapSettings.EnableGattMtuExchange);
                            // ushort.MaxValue marks a size that has not been negotiated and is
                            // shown as the not-applicable text; any other value appears as its
                            // number, e.g. 247 becomes "247".
                            string negotiatedGattMtuSize = Resource1.NegotiatedGattMtuSizeNotApplicable;
                            if (MasterGapSettings.NegotiatedGattMtuSize != ushort.MaxValue)
                                negotiatedGattMtuSize = MasterGapSettings.NegotiatedGattMtuSize.ToString();
                            propBag.SetPropertyValue("Negotiated GATT MTU Size", negotiatedGattMtuSize);
                            propBag.SetPropertyValue("Enable Connection Parameter Update Response", MasterGapSettings.AutoL2CapConnectionParameterUpdateResponse);
                            propBag.SetPropertyValue("Connection Parameter Update Response", MasterGapSettings.L2CapConnectionParameterUpdateResponse);
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                },
                delegate()
                {
                    try
                    {
                        CyPropBag propBag;
                        if (TryGetPropBag("Others", out propBag))
                        {
                            object value;
                            propBag.GetPropertyObject("GATT MTU Size", out value);
                            // The negotiated size is not read back here; it is display-only and
                            // changes only through the settings themselves.
                            MasterGapSettings.GattMtuSize = (ushort)value;
                            propBag.GetPropertyObject("Exchange GATT MTU Size", out value);
                            MasterGapSettings.EnableGattMtuExchange = (bool)value;
                            propBag.GetPropertyObject("Enable Connection Parameter Update Response", out value);
                            MasterGapSettings.AutoL2CapConnectionParameterUpdateResponse = (bool)value;
                            propBag.GetPropertyObject("Connection Parameter Update Response", out value);
                            MasterGapSettings.L2CapConnectionParameterUpdateResponse = (BelmeRixAutoUpdateConnectionParametersResponse)value;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }));
        }

        /// <summary>
        /// Searches the providers in the group's enumeration order and stops at the first that
        /// holds a bag with this name, so if two providers share a page name, only the first one's
        /// bag is ever read or written.
        /// </summary>
        private bool TryGetPropBag(string insensitiveConfigPageName, out CyPropBag bag)
        {
            bool rv = false;
            bag = null;
            // With no group, the result is false and bag stays null; callers test the result and
            // skip the page.
            if (m_configProviderGroup != null)
            {
                foreach (var kvp in m_configProviderGroup)
                {
                    if (kvp.Value.TryGetValue(insensitiveConfigPageName, out bag))
                    {
                        rv = true;
                        break;
                    }
                }
            }
            // When nothing matched, callers must not use bag; every caller here checks the result
            // first.
            return rv;
        }

        #endregion Private

        #region Public

        /// <summary>
        /// Returns the same group instance the delegates search, so pages the host builds from it
        /// are the bags read and written here.
        /// </summary>
        public BelmeRixCommandsProviderGroup ConfigProviderGroup
        {
            get { return m_configProviderGroup; }
        }

        /// <summary>
        /// Resets the displayed values in a config page to their default values
        /// </summary>
        /// <param name="insensitiveConfigPageName">
        /// config page name to reset to default
        /// </param>
        public void RestoreDefaults(string insensitiveConfigPageName)
        {
            // An unknown page name does nothing; a matched page has each property reset that
            // reports it can be, with this controller passed as the component, and properties that
            // can't reset keep their values.
            CyPropBag propBag;
            if (TryGetPropBag(insensitiveConfigPageName, out propBag))
            {
                // Only the displayed values change here; nothing reaches the device or the
                // settings until ApplyConfigSettings later runs that page's apply delegate.
                foreach (CyPropDescriptor pd in propBag.Properties)
                {
                    if (((PropertyDescriptor)pd).CanResetValue(this))
                        ((PropertyDescriptor)pd).ResetValue(this);
                }
            }
        }

        /// <summary>
        /// Causes the values displayed in the config pages to be updated 
        /// with values from profile controller's db.
        /// </summary>
        public void LoadConfigSettings()
        {
            // Walks every bag in every provider and runs the load delegate registered under the
            // bag's name; that delegate looks its bag up again by name, so the bag it fills is the
            // first match from TryGetPropBag.
            _Helper script;
            foreach (KeyValuePair<string, BelmeRixCommandsProvider> kvp in m_configProviderGroup)
            {
                foreach (CyPropBag propBag in kvp.Value.Values)
                {
                    // Bags whose names were never registered are skipped without any message.
                    if (m_configPageDelegateMap.TryGetValue(propBag.InsensitiveName, out script))
                        script.LoadConfigSettingsDelegate();
                }
            }
        }

        /// <summary>
        /// Values displayed in config pages of a device is applied to the device
        /// </summary>
        /// <param name="forceApply">
        /// applies the values even when none of them has changed
        /// </param>
        public void ApplyConfigSettings(bool forceApply)
        {
            // Each bag is checked on its own, so one apply call can send commands for some pages
            // and skip others.
            _Helper script;
            foreach (KeyValuePair<string, BelmeRixCommandsProvider> kvp in m_configProviderGroup)
            {
                foreach (CyPropBag propBag in kvp.Value.Values)
                {
                    // A page is applied if forced, if automation is active, or if any of its
                    // values changed; e.g. with forceApply false and automation off, an edited
                    // Connection page sends its command while an untouched Scan page sends
                    // nothing.
                    if (forceApply || JalriDex.MainFramework.AutomationHost.AutomationActive || propBag.HaveAnyValuesChanged())
                    {
                        // A bag that passes the check but has no registered name is still skipped,
                        // with no error.
                        if (m_configPageDelegateMap.TryGetValue(propBag.InsensitiveName, out script))
                            script.ApplyConfigSettingsDelegate();
                    }
                }
            }
        }

        #endregion Public
    }
}
