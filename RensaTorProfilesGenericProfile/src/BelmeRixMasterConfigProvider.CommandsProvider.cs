/*
 * Builds and keeps the master-side configuration pages for a Bluetooth profile, as named property
 * bags: device, scan, connection, security and others. It subscribes to the profile controller's
 * connection events. The local public address, random address and random-address-type fields
 * become read-only while a connection is initiated or established, and editable again after it is
 * rejected, cancelled or terminated. It validates hand-entered random addresses against the
 * selected random address type. When that type changes, it either raises a GenerateBdAddr command
 * or restores the stored address. Generated addresses arrive back through the BdAddrGenerated
 * event. Some fields on the security and others pages are linked, so one field changing updates
 * another.
 */
using System;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common;
using RensaTor.Common.Base;
using System.ComponentModel;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.Automation;
using RensaTor.Profiles.GenericProfile.GUI;

namespace RensaTor.Profiles.GenericProfile 
{
    internal class BelmeRixMasterConfigProvider : CyneRenConfigProvider
    {
        #region Member Variables

        /// <summary>
        /// Kept as fields because handlers and the validation delegate reach them after the page is
        /// built. They are assigned only inside the Add…Page methods.
        /// </summary>
        BelmeRixBdAddrTypeParamDesc m_scanOwnBdAddrParamDesc;

        BelmeRixBdAddrTypeParamDesc m_connectionOwnBdAddrTypeParamDesc;

        BelmeRixBdAddrParamDesc m_localRandomBdAddrParamDesc;

        BelmeRixAutoLocalRandomBdAddrTypePropDesc m_localRandomBdAddrTypeParamDesc;

        BelmeRixBdAddrParamDesc m_localPublicBdAddrParamDesc;

        CyneRen m_profileController;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// Shortcut to the static JalriDex.MainFramework, used to raise framework commands such as
        /// GenerateBdAddr.
        /// </summary>
        JalriDex MainFramework { get { return JalriDex.MainFramework; } }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Handlers are attached before the pages exist. Each handler first looks up the "Device
        /// Configuration" page with TryGetValue, and does nothing if the page is not yet there.
        /// </summary>
        public BelmeRixMasterConfigProvider(CyneRen profileController)
            : base("Master Configuration", Resource1.MasterConfigProviderName)
        {
            m_profileController = profileController;
            m_profileController.BdAddrGenerated += new EventHandler<BelmeRixGeneratedBdAddrEventArgs>(m_profileController_BdAddrGenerated);
            m_profileController.ConnectionInitiated += new EventHandler(m_profileController_ConnectionInitiated);
            m_profileController.ConnectionEstablished += new EventHandler<BelmeRixConnectionEstablishedEventArgs>(m_profileController_ConnectionEstablished);
            m_profileController.ConnectionCancelled += new EventHandler<BelmeRixConnectionCancelledEventArgs>(m_profileController_ConnectionCancelled);
            m_profileController.ConnectionTerminated += new EventHandler<BelmeRixConnectionTerminatedEventArgs>(m_profileController_ConnectionTerminated);
            m_profileController.ConnectionRequestRejected += new EventHandler<BelmeRixConnectionRequestRejectedEventArgs>(m_profileController_ConnectionRequestRejected);

            InitConfigProvider();
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// A rejected connection request leaves no connection, so the local address fields are
        /// unlocked again.
        /// </summary>
        void m_profileController_ConnectionRequestRejected(object sender, BelmeRixConnectionRequestRejectedEventArgs e)
        {
            this.UpdateDeviceSettingsPageStatus(true);
        }

        void m_profileController_ConnectionTerminated(object sender, BelmeRixConnectionTerminatedEventArgs e)
        {
            this.UpdateDeviceSettingsPageStatus(true);
        }

        void m_profileController_ConnectionCancelled(object sender, BelmeRixConnectionCancelledEventArgs e)
        {
            this.UpdateDeviceSettingsPageStatus(true);
        }

        /// <summary>
        /// Initiated and established both lock the address fields, so they cannot be edited while a
        /// connection is pending or live.
        /// </summary>
        void m_profileController_ConnectionEstablished(object sender, BelmeRixConnectionEstablishedEventArgs e)
        {
            this.UpdateDeviceSettingsPageStatus(false);
        }

        void m_profileController_ConnectionInitiated(object sender, EventArgs e)
        {
            this.UpdateDeviceSettingsPageStatus(false);
        }

        #endregion Event Handlers

        #region Methods

        /// <summary>
        /// The order of these calls sets the order in which pages are added to this provider.
        /// </summary>
        private void InitConfigProvider()
        {
            AddDeviceSettingsPage();
            AddScanParameterSettingsPage();
            AddConnectionParameterSettingsPage();
            AddDeviceSecuritySettingsPage();
            AddOthersPage();
        }

        /// <summary>
        /// Writes a newly generated random address into the Random Address field and refreshes the
        /// visible grid, if one exists. This is how a GenerateBdAddr command raised by the
        /// type-change handler ends up in the UI. Any exception is swallowed, so the event raiser
        /// never sees it.
        /// </summary>
        void m_profileController_BdAddrGenerated(object sender, BelmeRixGeneratedBdAddrEventArgs e)
        {
            try
            {
                CyPropBag propBag = null;
                if (this.TryGetValue("Device Configuration", out propBag))
                {
                    MelreLinUtils.SafeUpdateUI(delegate
                    {
                        m_localRandomBdAddrParamDesc.SetValue(this, e.GeneratedBdAddr.BluetoothDeviceAddress);
                        if (propBag.ActiveGrid != null)
                        {
                            propBag.ActiveGrid.Refresh();
                        }
                    });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Locks or unlocks the public address, random address and random-address-type fields
        /// together. The grid is refreshed so the read-only state shows at once, and exceptions are
        /// swallowed as in the generated-address handler.
        /// </summary>
        private void UpdateDeviceSettingsPageStatus(bool enable)
        {
            try
            {
                CyPropBag deviceSettingsPage = null;

                if (this.TryGetValue("Device Configuration", out deviceSettingsPage))
                {
                    MelreLinUtils.SafeUpdateUI(delegate
                    {
                        m_localPublicBdAddrParamDesc.SetReadOnly(!enable);

                        m_localRandomBdAddrParamDesc.SetReadOnly(!enable);

                        m_localRandomBdAddrTypeParamDesc.SetReadOnly(!enable);

                        if (deviceSettingsPage.ActiveGrid != null)
                        {
                            deviceSettingsPage.ActiveGrid.Refresh();
                        }
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the device page. The random-address validator reads the random-address-type
        /// field, so that field is created first. The ValueChanged handler is attached only after
        /// both address fields exist.
        /// </summary>
        private void AddDeviceSettingsPage()
        {
            CyPropBag deviceSettingsPage = new BelmeRixCommandParamBag("Device Configuration", Resource1.DeviceSettingsPageName);
            deviceSettingsPage.AddProp(new BelmeRixDeviceIoCapabilitiesPropDesc());

            m_localPublicBdAddrParamDesc = new BelmeRixBdAddrParamDesc("Public Address", Resource1.LocalBluetoothDeviceAddressCategoryName,
                Resource1.LocalPublicBDAddrLocalizedName, Resource1.LocalPublicBDAddrParamDesc);
            deviceSettingsPage.AddProp(m_localPublicBdAddrParamDesc);

            m_localRandomBdAddrTypeParamDesc = new BelmeRixAutoLocalRandomBdAddrTypePropDesc("Random Address type", Resource1.LocalBluetoothDeviceAddressCategoryName,
                Resource1.LocalRandomBDAddrTypeLocalizedName, Resource1.LocalRandomBDAddrTypeParamDesc);
            deviceSettingsPage.AddProp(m_localRandomBdAddrTypeParamDesc);

            m_localRandomBdAddrParamDesc = new BelmeRixBdAddrParamDesc("Random Address", Resource1.LocalBluetoothDeviceAddressCategoryName,
                Resource1.LocalRandomBDAddrLocalizedName, Resource1.LocalRandomBDAddrParamDesc, delegate(PropertyDescriptor pd, object value, out String msg)
                {
                    bool result = false;
                    msg = String.Empty;
                    // Rejects anything wider than 48 bits. For example, 0x1000000000000 fails with
                    // ErrMsgBdAddrInvalid.
                    UInt64 addr = (UInt64)value;
                    if (addr < 0x00UL || addr > 0x00FFFFFFFFFFFFUL)
                    {
                        msg = Resource1.ErrMsgBdAddrInvalid;
                        result = false;
                    }
                    else
                    {
                        // Classifies the entered address with MelreLinUtils.GetLocalBdAddrType and
                        // compares it with the type currently selected in the grid. A mismatch
                        // fails with a message specific to the selected type. For any other type
                        // the message stays empty.
                        BelmeRixAutoLocalBdAddrType actualLocalRandomAddrType = MelreLinUtils.GetLocalBdAddrType(new BelmeRixBdAddr(BelmeRixAutoBdAddrType.Random, addr));
                        BelmeRixAutoLocalBdAddrType selectedLocalRandomAddrType = (BelmeRixAutoLocalBdAddrType)m_localRandomBdAddrTypeParamDesc.GetValue(m_localRandomBdAddrTypeParamDesc);
                        if (actualLocalRandomAddrType != selectedLocalRandomAddrType)
                        {
                            if (selectedLocalRandomAddrType == BelmeRixAutoLocalBdAddrType.RandomNonResolvable)
                            {
                                msg = Resource1.ErrMsgInvalidRandomNonResolvableAddr;
                            }
                            else if (selectedLocalRandomAddrType == BelmeRixAutoLocalBdAddrType.RandomStatic)
                            {
                                msg = Resource1.ErrMsgInvalidRandomStaticAddr;
                            }
                            result = false;
                        }
                        else
                        {
                            // result stays false through the range checks below, so each early
                            // return reports failure. Only an address that passes its check
                            // reaches true. For example, 0xC00000000000 with RandomStatic selected
                            // is below 0xC00000000001 and is rejected.
                            result = false;
                            if (selectedLocalRandomAddrType == BelmeRixAutoLocalBdAddrType.RandomNonResolvable)
                            {
                                //Check if address is within range [0x000000000001, 0x3FFFFFFFFFFE]
                                if (addr < 0x000000000001UL || addr > 0x3FFFFFFFFFFEUL)
                                {
                                    msg = Resource1.ErrMsgInvalidRandomNonResolvableAddr;
                                    return result;
                                }
                            }
                            if (selectedLocalRandomAddrType == BelmeRixAutoLocalBdAddrType.RandomStatic)
                            {
                                //Check if address is in range [0xC00000000001, 0xFFFFFFFFFFFE]
                                if (addr < 0xC00000000001UL || addr > 0xFFFFFFFFFFFEUL)
                                {
                                    msg = Resource1.ErrMsgInvalidRandomStaticAddr;
                                    return result;
                                }
                            }
                            result = true;
                        }
                    }
                    return result;
                });
            deviceSettingsPage.AddProp(m_localRandomBdAddrParamDesc);

            // Runs when the random address type changes to a different value. Selecting Public
            // makes the Random Address field read-only. If the stored local random address does
            // not match the new type, a GenerateBdAddr command is raised with the type's byte
            // value. Otherwise the stored address is shown again. Nothing happens while the
            // controller or its MasterGapSettings is null.
            m_localRandomBdAddrTypeParamDesc.ValueChangedEvent += delegate(CyPropDescriptor pd, object newValue, object oldValue)
            {
                BelmeRixAutoLocalBdAddrType actualAddrType = (BelmeRixAutoLocalBdAddrType)oldValue;
                BelmeRixAutoLocalBdAddrType selectedAddrType = (BelmeRixAutoLocalBdAddrType)newValue;

                if (m_profileController != null && m_profileController.MasterGapSettings != null && actualAddrType != selectedAddrType)
                {
                    m_localRandomBdAddrParamDesc.SetReadOnly(selectedAddrType == BelmeRixAutoLocalBdAddrType.Public);

                    BelmeRixAutoLocalBdAddrType localRandomAddrType = MelreLinUtils.GetLocalBdAddrType(m_profileController.MasterGapSettings.LocalRandomBdAddr);
                    if (selectedAddrType != localRandomAddrType)
                    {
                        MainFramework.RaiseCommand(CyneRenCommands.GenerateBdAddr, this,
                            new BelmeRixCommandClickedEventArgs(CyneRenCommands.GenerateBdAddr, new BelmeRixCmdGenerateBdAddr(new BelmeRixByte((byte)selectedAddrType))));
                    }
                    else
                    {
                        m_localRandomBdAddrParamDesc.SetValue(this, m_profileController.MasterGapSettings.LocalRandomBdAddr.BluetoothDeviceAddress);
                    }

                    if (deviceSettingsPage.ActiveGrid != null)
                    {
                        deviceSettingsPage.ActiveGrid.Refresh();
                    }
                }
            };
            // The handlers find this page by the name "Device Configuration", so that name and the
            // key used here must stay in step.
            this.Add(deviceSettingsPage.InsensitiveName, deviceSettingsPage);
        }

        /// <summary>
        /// Besides the Own BD Address Type field, every connection field is a self-contained
        /// descriptor. Their order here is the order they are added to the page.
        /// </summary>
        private void AddConnectionParameterSettingsPage()
        {
            CyPropBag connectionParameterSettingsPage = new BelmeRixCommandParamBag("Connection", Resource1.ConnectionParameterSettingsLocalizedName);

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionIntervalMinPropDesc());

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionIntervalMaxPropDesc());


            m_connectionOwnBdAddrTypeParamDesc = new BelmeRixBdAddrTypeParamDesc("Connection Own BD Address Type", Resource1.ConnectionParameterSettingsLocalizedName,
                Resource1.OwnBdAddrTypeLocalizedName, Resource1.OwnBdAddrTypeDesc);
            connectionParameterSettingsPage.AddProp(m_connectionOwnBdAddrTypeParamDesc);

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionLatencyPropDesc());

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionSupervisionTimeoutPropDesc());

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionMinCeLengthPropDesc());

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionMaxCeLengthPropDesc());

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionInitiatorFilterPolicyPropDesc());

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionScanIntervalPropDesc());

            connectionParameterSettingsPage.AddProp(new BelmeRixConnectionScanWindowPropDesc());


            this.Add(connectionParameterSettingsPage.InsensitiveName, connectionParameterSettingsPage);
        }

        /// <summary>
        /// Only the Own BD Address Type field is kept in a field. The other scan settings are added
        /// as self-contained descriptors.
        /// </summary>
        private void AddScanParameterSettingsPage()
        {
            CyPropBag scanParameterSettingsPage = new BelmeRixCommandParamBag("Scan", Resource1.ScanParametersPageLocalizedName);

            scanParameterSettingsPage.AddProp(new BelmeRixScanTypePropDesc());

            scanParameterSettingsPage.AddProp(new BelmeRixScanIntervalPropDesc());

            scanParameterSettingsPage.AddProp(new BelmeRixScanWindowPropDesc());

            m_scanOwnBdAddrParamDesc = new BelmeRixBdAddrTypeParamDesc("Scan Own BD Address Type", Resource1.ScanParametersPageLocalizedName,
                Resource1.ScanOwnBdAddrTypeLocalizedName, Resource1.ScanOwnBdAddrTypeParamDesc);
            scanParameterSettingsPage.AddProp(m_scanOwnBdAddrParamDesc);

            scanParameterSettingsPage.AddProp(new BelmeRixScanProcedureTypePropDesc());

            scanParameterSettingsPage.AddProp(new BelmeRixScanFilterPolicyPropDesc());

            scanParameterSettingsPage.AddProp(new BelmeRixScanTimeoutPropDesc());

            scanParameterSettingsPage.AddProp(new BelmeRixScanDuplicateFilterPolicyPropDesc());

            this.Add(scanParameterSettingsPage.InsensitiveName, scanParameterSettingsPage);
        }

        private void AddDeviceSecuritySettingsPage()
        {
            CyPropBag securitySettingsPage = new BelmeRixCommandParamBag("Security", Resource1.SecurityParametersPageName);

            BelmeRixSecurityModePropDesc securityModeProp = new BelmeRixSecurityModePropDesc();

            BelmeRixSecurityLevelPropDesc securityLevelProp = new BelmeRixSecurityLevelPropDesc();

            // A new security mode is handed to the level field through SetLevelForMode, so the
            // level follows the selected mode.
            securityModeProp.ValueChangedEvent += delegate(CyPropDescriptor pd, object newValue, object oldValue)
            {
                BelmeRixAutoSecurityMode securityMode = (BelmeRixAutoSecurityMode)newValue;

                securityLevelProp.SetLevelForMode(securityMode);
            };

            securitySettingsPage.AddProp(securityModeProp);

            securitySettingsPage.AddProp(securityLevelProp);

            securitySettingsPage.AddProp(new BelmeRixAutoBondingPropDesc());

            securitySettingsPage.AddProp(new BelmeRixSecurityEncryptionKeySizeParamDesc());

            this.Add(securitySettingsPage.InsensitiveName, securitySettingsPage);
        }

        /// <summary>
        /// Pairs each enable flag with the value it controls. The GATT MTU size can be edited only
        /// while MTU exchange is enabled. The connection parameter update response can be edited
        /// only while sending that response is enabled.
        /// </summary>
        private void AddOthersPage()
        {
            CyPropBag othersPage = new BelmeRixCommandParamBag("Others", Resource1.OthersPageName);
            BelmeRixExchangeGattMtuSizeParamDesc exchangeGattMtuSizePropDesc = new BelmeRixExchangeGattMtuSizeParamDesc();
            BelmeRixGattMtuSizeParamDesc gattMtuSizePropDesc = new BelmeRixGattMtuSizeParamDesc();
            BelmeRixNegotiatedGattMtuSizeParamDesc negotiatedGattMtuSizePropDesc = new BelmeRixNegotiatedGattMtuSizeParamDesc();

            exchangeGattMtuSizePropDesc.ValueChangedEvent += delegate(CyPropDescriptor pd, object newValue, object oldValue)
            {
                // The new value is cast to bool, so this descriptor must produce boolean values.
                // The grid is refreshed so the read-only change shows at once.
                bool exchangeGattMtuSizeEnabled = (bool)newValue;
                gattMtuSizePropDesc.SetReadOnly(!exchangeGattMtuSizeEnabled);
                if (othersPage.ActiveGrid != null)
                {
                    othersPage.ActiveGrid.Refresh();
                }
            };

            othersPage.AddProp(exchangeGattMtuSizePropDesc);

            othersPage.AddProp(gattMtuSizePropDesc);

            othersPage.AddProp(negotiatedGattMtuSizePropDesc);

            BelmeRixEnableConnectionParameterUpdateResponseParamDesc connParamUpdateRspEnabledPropDesc = new BelmeRixEnableConnectionParameterUpdateResponseParamDesc();
            BelmeRixConnectionParameterUpdateResponseParamDesc connectionParameterUpdateResponsePropDesc = new BelmeRixConnectionParameterUpdateResponseParamDesc();

            connParamUpdateRspEnabledPropDesc.ValueChangedEvent += delegate(CyPropDescriptor pd, object newValue, object oldValue)
            {
                // Same pattern as the MTU exchange flag: turning this off makes the response field
                // read-only.
                bool connectionParameterUpdateResponseEnabled = (bool)newValue;
                connectionParameterUpdateResponsePropDesc.SetReadOnly(!connectionParameterUpdateResponseEnabled);
                if (othersPage.ActiveGrid != null)
                {
                    othersPage.ActiveGrid.Refresh();
                }
            };

            othersPage.AddProp(connParamUpdateRspEnabledPropDesc);

            othersPage.AddProp(connectionParameterUpdateResponsePropDesc);

            this.Add(othersPage.InsensitiveName, othersPage);
        }
        #endregion Methods
    }
}
