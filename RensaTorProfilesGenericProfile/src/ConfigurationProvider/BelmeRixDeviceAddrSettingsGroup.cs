/*
 * Keeps a CyneRen profile's local Bluetooth address settings in step with the profile's connection
 * state and generated addresses. The constructor subscribes to profile events, then creates the
 * settings through the virtual PopulateSettings, then hooks the random-type setting's change
 * event. A connection that is initiated or established makes the public, random and random-type
 * settings read-only. A rejection, cancellation or termination makes them editable again. Changing
 * the random type either reuses the profile's current random address or raises a command to
 * generate a new one, and a validator checks a typed random address against the selected type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using RensaTor.Common;
using RensaTor.Common.Datatypes;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;
using Automation = RensaTor.Automation;
using RensaTor.Automation;
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile.ConfigurationProvider
{
    internal class BelmeRixDeviceAddrSettingsGroup : BelmeRixSettingsGroup
    {
        #region Constructors

        /// <summary>
        /// The order matters: SetupSettingsEventHandlers subscribes to m_randomBdAddrTypeSetting,
        /// which exists only after PopulateSettings. Because PopulateSettings is virtual, a derived
        /// override runs here before the derived constructor body does.
        /// </summary>
        public BelmeRixDeviceAddrSettingsGroup(CyneRen profile)
        {
            m_profile = profile;

            SetupEventHandlers();
            PopulateSettings();
            SetupSettingsEventHandlers();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Each private m_profile_* handler below only forwards to a virtual method of the same
        /// name, so derived groups change the reaction by overriding that method while this single
        /// subscription stays in place.
        /// </summary>
        private void SetupEventHandlers()
        {
            m_profile.BdAddrGenerated += new EventHandler<BelmeRixGeneratedBdAddrEventArgs>(m_profile_BdAddrGenerated);
            m_profile.ConnectionInitiated += new EventHandler(m_profile_ConnectionInitiated);
            m_profile.ConnectionEstablished += new EventHandler<BelmeRixConnectionEstablishedEventArgs>(m_profile_ConnectionEstablished);
            m_profile.ConnectionCancelled += new EventHandler<BelmeRixConnectionCancelledEventArgs>(m_profile_ConnectionCancelled);
            m_profile.ConnectionTerminated += new EventHandler<BelmeRixConnectionTerminatedEventArgs>(m_profile_ConnectionTerminated);
            m_profile.ConnectionRequestRejected += new EventHandler<BelmeRixConnectionRequestRejectedEventArgs>(m_profile_ConnectionRequestRejected);
        }

        void m_profile_ConnectionRequestRejected(object sender, BelmeRixConnectionRequestRejectedEventArgs e)
        {
            ConnectionRequestRejected(sender, e);
        }

        /// <summary>
        /// A rejected request unlocks the address settings, the same as a cancellation or a
        /// termination does.
        /// </summary>
        protected virtual void ConnectionRequestRejected(object sender, BelmeRixConnectionRequestRejectedEventArgs e)
        {
            ChangeSettingsStatus(true);
        }

        void m_profile_ConnectionTerminated(object sender, BelmeRixConnectionTerminatedEventArgs e)
        {
            ConnectionTerminated(sender, e);
        }

        protected virtual void ConnectionTerminated(object sender, BelmeRixConnectionTerminatedEventArgs e)
        {
            ChangeSettingsStatus(true);
        }

        void m_profile_ConnectionCancelled(object sender, BelmeRixConnectionCancelledEventArgs e)
        {
            ConnectionCancelled(sender, e);
        }

        public virtual void ConnectionCancelled(object sender, BelmeRixConnectionCancelledEventArgs e)
        {
            ChangeSettingsStatus(true);
        }

        void m_profile_ConnectionEstablished(object sender, BelmeRixConnectionEstablishedEventArgs e)
        {
            ConnectionEstablished(sender, e);
        }

        /// <summary>
        /// The settings lock on initiation and stay locked once the connection is established,
        /// until one of the three unlocking events arrives.
        /// </summary>
        protected virtual void ConnectionEstablished(object sender, BelmeRixConnectionEstablishedEventArgs e)
        {
            ChangeSettingsStatus(false);
        }

        void m_profile_ConnectionInitiated(object sender, EventArgs e)
        {
            ConnectionInitiated(sender, e);
        }

        protected virtual void ConnectionInitiated(object sender, EventArgs e)
        {
            ChangeSettingsStatus(false);
        }

        void m_profile_BdAddrGenerated(object sender, BelmeRixGeneratedBdAddrEventArgs e)
        {
            BdAddrGenerated(sender, e);
        }

        /// <summary>
        /// Only the generated address's BluetoothDeviceAddress number is written, with this group
        /// as the component. The random-type setting is left unchanged.
        /// </summary>
        protected virtual void BdAddrGenerated(object sender, BelmeRixGeneratedBdAddrEventArgs e)
        {
            m_randomBdAddrSetting.SetValue(this, e.GeneratedBdAddr.BluetoothDeviceAddress);
        }

        /// <summary>
        /// enable = true clears read-only on all three settings and false sets it, so
        /// PopulateSettings overrides must create all three. The identity setting's lock is set
        /// only by the random-type change handler.
        /// </summary>
        private void ChangeSettingsStatus(bool enable)
        {
            m_publicBdAddrSetting.SetReadOnly(!enable);
            m_randomBdAddrSetting.SetReadOnly(!enable);
            m_randomBdAddrTypeSetting.SetReadOnly(!enable);
        }

        #endregion

        #region Populate Settings

        /// <summary>
        /// Derived groups may add fewer settings; the Rdk group leaves out the identity setting.
        /// </summary>
        protected virtual void PopulateSettings()
        {
            AddPublicAddrSetting();
            AddRandomAddrAndTypeSettings();
            AddIdentityAddressSetting();
        }

        protected virtual void SetupSettingsEventHandlers()
        {
            SetupRandomAddrTypeSettingEventHandlers();
        }

        protected virtual void AddPublicAddrSetting()
        {
            m_publicBdAddrSetting = new BelmeRixBdAddrParamDesc("Public Address",
                                    CyneRenResource.LocalBluetoothDeviceAddressCategoryName,
                                    CyneRenResource.LocalPublicBDAddrLocalizedName,
                                    CyneRenResource.LocalPublicBDAddrParamDesc);

            this.AddSetting(m_publicBdAddrSetting);
        }

        /// <summary>
        /// The type setting is created first. The address validator reads that setting's current
        /// value.
        /// </summary>
        protected virtual void AddRandomAddrAndTypeSettings()
        {
            AddRandomAddrTypeSetting();
            AddRandomAddrSetting();
        }

        /// <summary>
        /// This is a BelmeRixBdAddrTypeParamDesc, so it holds an address type, not an address. The
        /// random-type handler resets it to PUBLIC_ADDR for any type other than static.
        /// </summary>
        protected virtual void AddIdentityAddressSetting()
        {
            m_idAddrSetting = new BelmeRixBdAddrTypeParamDesc("Identity Address",
                                    CyneRenResource.LocalBluetoothDeviceAddressCategoryName,
                                    CyneRenResource.IdAddrParamName,
                                    CyneRenResource.IdAddrParamDesc);

            this.AddSetting(m_idAddrSetting);
        }

        private void AddRandomAddrTypeSetting()
        {
            m_randomBdAddrTypeSetting = new BelmeRixAutoLocalRandomBdAddrTypePropDesc("Random Address type",
                CyneRenResource.LocalBluetoothDeviceAddressCategoryName,
                CyneRenResource.LocalRandomBDAddrTypeLocalizedName,
                CyneRenResource.LocalRandomBDAddrTypeParamDesc);

            this.AddSetting(m_randomBdAddrTypeSetting);
        }

        private void AddRandomAddrSetting()
        {
            m_randomBdAddrSetting = new BelmeRixBdAddrParamDesc("Random Address",
                CyneRenResource.LocalBluetoothDeviceAddressCategoryName,
                CyneRenResource.LocalRandomBDAddrLocalizedName,
                CyneRenResource.LocalRandomBDAddrParamDesc,
                new RensaTor.Common.Base.CyPropValidator(m_randomBdAddrSetting_Validator));

            this.AddSetting(m_randomBdAddrSetting);
        }

        #endregion

        #region Settings Validators

        /// <summary>
        /// Returns true only when the address is at most 48 bits, classifies as the selected random
        /// type and, for static or non-resolvable types, lies in that type's CyneRenUtils range.
        /// Otherwise it returns false and sets msg. The value must be a boxed UInt64 because it is
        /// unboxed directly.
        /// </summary>
        private bool m_randomBdAddrSetting_Validator(PropertyDescriptor pd, object value, out string msg)
        {
            UInt64 newBdAddr;
            bool retVal;

            msg = string.Empty;
            retVal = false;

            newBdAddr = (UInt64)value;
            // 281474976710655 is 2^48 - 1, so for example 0x1000000000000 (2^48) fails with
            // ErrMsgBdAddrInvalid.
            if ((newBdAddr < 0) || (newBdAddr > 281474976710655))
            {
                msg = CyneRenResource.ErrMsgBdAddrInvalid;
                retVal = false;
            }
            else
            {
                //Get actual BdAddrType
                global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType actualBdAddrType = global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_NON_RESOLVABLE_PRIVATE;

                // The value is wrapped as a RANDOM_ADDR address and classified, which replaces the
                // initial RANDOM_NON_RESOLVABLE_PRIVATE in every case.
                actualBdAddrType = MelreLinUtils.GetLocalBdAddrType
                    (new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDR, newBdAddr));

                global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType configurationBdAddrType =
                    (global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType)m_randomBdAddrTypeSetting.GetValue(m_randomBdAddrTypeSetting);
                
                // When the types differ, only the non-resolvable and static types get a message.
                // With any other selected type, msg stays empty while the result is still false.
                if (actualBdAddrType != configurationBdAddrType)
                {
                    if (configurationBdAddrType == global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_NON_RESOLVABLE_PRIVATE)
                    {
                        msg = CyneRenResource.ErrMsgInvalidRandomNonResolvableAddr;
                    }
                    else if(configurationBdAddrType == global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_STATIC)
                    {
                        msg = CyneRenResource.ErrMsgInvalidRandomStaticAddr;
                    }

                    retVal = false;
                }
                else
                {
                    // The types match here. Static and non-resolvable addresses must also fall
                    // within their min/max range, while a resolvable private address skips both
                    // checks and reaches true.
                    retVal = false;

                    if (configurationBdAddrType == global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_NON_RESOLVABLE_PRIVATE)
                    {
                        if ((newBdAddr < CyneRenUtils.RANDOM_NON_RESOLVABLE_ADDR_RANGE_MIN) ||
                            (newBdAddr > CyneRenUtils.RANDOM_NON_RESOLVABLE_ADDR_RANGE_MAX))
                        {
                            msg = CyneRenResource.ErrMsgInvalidRandomNonResolvableAddr;
                            return false;
                        }
                    }

                    if (configurationBdAddrType == global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_STATIC)
                    {
                        if ((newBdAddr < CyneRenUtils.RANDOM_STATIC_ADDR_RANGE_MIN) ||
                            (newBdAddr > CyneRenUtils.RANDOM_STATIC_ADDR_RANGE_MAX))
                        {
                            msg = CyneRenResource.ErrMsgInvalidRandomStaticAddr;
                            return false;
                        }
                    }

                    retVal = true;
                }
            }

            return retVal;
        }

        #endregion

        #region General Event Handlers

        /// <summary>
        /// Handles the random addr type changed event.
        /// </summary>
        /// <param name="pd">The pd.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="oldValue">The old value.</param>
        private void HandleRandomAddrTypeChangedEvent(RensaTor.Common.Base.CyPropDescriptor pd, object newValue, object oldValue)
        {
            // Both values are unboxed directly, so they must be BelmeRixAutoLocalBdAddrType values,
            // never null.
            global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType oldLocalBdAddrType =
                (global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType)oldValue;

            global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType newLocalBdAddrType =
                (global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType)newValue;

            // Without a profile or its MasterGapSettings, nothing is updated, including the
            // identity setting below.
            if (m_profile != null)
            {
                if (m_profile.MasterGapSettings != null)
                {
                    // Update Address if RandomAddrType has been changed
                    if (oldLocalBdAddrType != newLocalBdAddrType)
                    { 
                        // The random address becomes read-only for the resolvable private type and
                        // editable for the others.
                        m_randomBdAddrSetting.SetReadOnly(newLocalBdAddrType ==
                            global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_RESOLVABLE_PRIVATE);

                        //Get actual BdAddrType
                        global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType actualBdAddrType = MelreLinUtils.GetLocalBdAddrType(
                            m_profile.MasterGapSettings.LocalRandomBdAddr);

                        // If the profile's current random address already classifies as the new
                        // type, it is copied into the setting. Otherwise a GenerateBdAddr command
                        // is raised, carrying the type's enum value as a byte and the IRK. For
                        // example, switching to RANDOM_STATIC while LocalRandomBdAddr classifies
                        // as non-resolvable raises the command. In that branch the setting is not
                        // written here, since only BdAddrGenerated writes a generated address into
                        // it.
                        if (newLocalBdAddrType != actualBdAddrType)
                        {
                            // Generate new BDA
                            JalriDex.MainFramework.RaiseCommand(CyneRenCommands.GenerateBdAddr, this, new BelmeRixCommandClickedEventArgs(
                                CyneRenCommands.GenerateBdAddr, new RensaTor.Common.Hardware.BelmeRixCmdGenerateBdAddr(
                                    new RensaTor.Common.Datatypes.BelmeRixByte((byte)newLocalBdAddrType),
                                    new RensaTor.Common.Datatypes.BelmeRixData<byte>(m_profile.MasterGapSettings.SecurityKeyInfo.IRK))));

                        }
                        else
                        {
                            m_randomBdAddrSetting.SetValue(this, m_profile.MasterGapSettings.LocalRandomBdAddr.BluetoothDeviceAddress);
                        }
                    }

                    // Identity Address is editable only for RANDOM_STATIC type.
                    bool bHideIdentityAddress = false;
                    // This runs even when the old and new types are equal. For a non-static type
                    // the identity setting is reset to PUBLIC_ADDR and then locked; RANDOM_STATIC
                    // unlocks it and keeps its value.
                    if (newLocalBdAddrType != global::RensaTor.Automation.BelmeRixAutoLocalBdAddrType.RANDOM_STATIC)
                    {
                        bHideIdentityAddress = true;
                    }

                    // The setting is null in groups that leave it out, such as the Rdk group.
                    if (m_idAddrSetting != null)
                    {
                        if (bHideIdentityAddress)
                        {
                            m_idAddrSetting.SetValue(this, RensaTor.Automation.BelmeRixAutoBdAddrType.PUBLIC_ADDR);
                        }
                        m_idAddrSetting.SetReadOnly(bHideIdentityAddress);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the up random addr type setting event handlers.
        /// </summary>
        private void SetupRandomAddrTypeSettingEventHandlers()
        {
            m_randomBdAddrTypeSetting.ValueChangedEvent += 
                new RensaTor.Common.Base.CyPropChangedEvent(HandleRandomAddrTypeChangedEvent);
        }

        #endregion

        #region Data members

        /// <summary>
        /// These fields are protected so derived groups can replace them or set them to null.
        /// m_idAddrSetting may be null; the other three are expected to be set once
        /// PopulateSettings has run.
        /// </summary>
        protected BelmeRixParamDesc m_publicBdAddrSetting;
        protected BelmeRixParamDesc m_randomBdAddrSetting;
        protected BelmeRixParamDesc m_randomBdAddrTypeSetting; 
        protected BelmeRixParamDesc m_idAddrSetting;
        /// <summary>
        /// The profile whose events drive this group, and whose MasterGapSettings supply the
        /// current random address and the IRK.
        /// </summary>
        protected CyneRen m_profile;

        #endregion
    }
}
