/*
 * Tests the shared profile data singleton and the host profile manager through their public
 * behaviour. ProfileDataTests reads every constant of the object-ID enum by reflection and uses
 * its Description attribute as the expected type string. It then checks the object found for that
 * ID, its kind and the format of its first value field, and pins a few UUIDs, appearance values
 * and helper results. ProfileMgrTests plugs minimal fake Info, Profile and Provider classes into
 * the manager. A provider's flag decides whether its info is offered, and each Profile returns a
 * settable closing result and records its disposal, so the tests can watch selection, events,
 * closing and disposal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using RensaTor.Profiles.Common;
using Xunit;

namespace RensaTor.Tests
{
    public class ProfileDataTests
    {
        [Fact]
        public void EveryObjectIdResolvesToItsDefinition()
        {
            var data = BelmeRixProfileData.GetInstance();

            // IsLiteral keeps the enum's named constants and drops the value__ instance field that
            // every enum type carries.
            foreach (var field in typeof(BelmeRixObjectID).GetFields().Where(f => f.IsLiteral))
            {
                var desc = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (desc == null)
                    continue;   // an alias spelling
                var id = (BelmeRixObjectID)field.GetValue(null);

                ICyBaseBleObject obj = data.BleObjects[id];
                // The description is passed as the message so that a failure names the entry.
                Assert.True(obj != null, desc.Description);
                Assert.Equal(desc.Description, obj.type);
                Assert.False(string.IsNullOrEmpty(obj.name), desc.Description);

                var kind = BelmeRixProfileData.GetBleObjectType(desc.Description);
                if (kind == CyEBleOblectType.SERVICE)
                {
                    Assert.IsType<CyService>(obj);
                }
                else
                {
                    // The generic profile maps each characteristic and descriptor UUID to the
                    // format of its first value field.
                    var fields = kind == CyEBleOblectType.CHARACTERISTIC ? ((CyCharacteristic)obj).Value : ((CyDescriptor)obj).Value;
                    // ItemsElementName and Items are read as parallel arrays: the element name at
                    // index 0 says what Items[0] holds.
                    Assert.Equal(CyEItemsChoiceType.Format, fields[0].ItemsElementName[0]);
                    Assert.IsType<CyEFormats>(fields[0].Items[0]);
                }
            }
            // The loop only checks from the enum side, so the fixed count also catches dictionary
            // entries that no described enum member reaches.
            Assert.Equal(219, data.BleObjects.Count);
        }

        [Fact]
        public void StandardUuidsAndAppearanceValuesAreThere()
        {
            var data = BelmeRixProfileData.GetInstance();

            Assert.Equal("180F", data.BleObjects[BelmeRixObjectID.SERVICE_BATTERY_SERVICE].uuid);
            Assert.Equal("2A19", data.BleObjects[BelmeRixObjectID.CHARACTERISTIC_BATTERY_LEVEL].uuid);
            Assert.Equal("2902", data.BleObjects[BelmeRixObjectID.DESCRIPTOR_GATT_CLIENT_CHARACTERISTIC_CONFIGURATION].uuid);

            // UUIDs are unique, and none is a declaration UUID the generic profile adds itself.
            var uuids = data.BleObjects.Values.Select(o => o.uuid).Where(u => u != "").ToList();
            // The comparison ignores case, so "2a19" and "2A19" would count as a duplicate.
            Assert.Equal(uuids.Count, uuids.Distinct(StringComparer.OrdinalIgnoreCase).Count());
            Assert.DoesNotContain("2800", uuids);
            Assert.DoesNotContain("2803", uuids);

            var appearance = (CyCharacteristic)data.BleObjects[BelmeRixObjectID.APPEARANCE_CHARACTERISTIC];
            // Items[1] of the first value field holds the list of appearance values.
            var values = (CyEnumerationWithReserved)appearance.Value[0].Items[1];
            // Keys are decimal strings, so Keyboard is "961".
            Assert.Contains(values.Enumeration, e => e.key == "961" && e.value == "Keyboard");
            // ushort.Parse throws for any key that is not a decimal number from 0 to 65535, which
            // fails Assert.All.
            Assert.All(values.Enumeration, e => ushort.Parse(e.key));
        }

        [Fact]
        public void ObjectTypeFollowsTheIdPrefix()
        {
            Assert.Equal(CyEBleOblectType.SERVICE, BelmeRixProfileData.GetBleObjectType("org.bluetooth.service.heart_rate"));
            Assert.Equal(CyEBleOblectType.DESCRIPTOR, BelmeRixProfileData.GetBleObjectType("org.bluetooth.descriptor.valid_range"));
            // An ID with none of the known prefixes comes back as PROFILE.
            Assert.Equal(CyEBleOblectType.PROFILE, BelmeRixProfileData.GetBleObjectType("com.example.other"));

            string comment = "kept";
            // The ref argument is overwritten with the declaration's name, so "kept" must not
            // survive.
            Assert.Equal(0x2801, BelmeRixProfileData.GetServiceDeclarationUUID(CyEServiceDeclaration.PrimaryOfSecondary, ref comment));
            Assert.Equal("Secondary Service Declaration", comment);
        }
    }
}

namespace RensaTor.Tests
{
    using RensaTor.Automation;
    using RensaTor.Common.Base;
    using RensaTor.Common.Hardware;
    using RensaTor.Framework;
    using RensaTor.ProfileMgr;

    public class ProfileMgrTests
    {
        class Info : IBelmeRixProfileInfo
        {
            public string Name { get { return "test"; } }
            public string Description { get { return ""; } }
            public IBelmeRixAutoProfileInfo CreateAutomationProxy() { return null; }
        }

        /// <summary>
        /// The fields are public so a test can set the closing answer and read whether Dispose ran.
        /// </summary>
        class Profile : IBelmeRixProfile
        {
            public CyClosingResult ClosingResult = CyClosingResult.Ok;
            public bool Disposed;
            public IBelmeRixTransportTarget Target;
            public void Init(JalriDex framework) { }
            public IBelmeRixProfileView View { get { return null; } }
            public CyClosingResult Closing() { return ClosingResult; }
            public void Closed() { }
            public IBelmeRixAutoProfile CreateAutomationProxy() { return null; }
            public void Dispose() { Disposed = true; }
        }

        class Provider : IBelmeRixProfileProvider
        {
            private readonly bool m_supported;
            private readonly Info m_info = new Info();
            public Provider(bool supported) { m_supported = supported; }
            public IBelmeRixProfileInfo ProfileInfo { get { return m_info; } }
            public bool IsTargetSupported(IBelmeRixTransportTarget target) { return m_supported; }
            public IBelmeRixProfile CreateProfile(IBelmeRixTransportTarget target) { return new Profile { Target = target }; }
        }

        [Fact]
        public void OffersTheProfilesOfTheProvidersThatSupportTheTarget()
        {
            BelmeRixHostProfileMgr mgr = new BelmeRixHostProfileMgr();
            Provider yes = new Provider(true), no = new Provider(false);
            mgr.AddProfileProvider(yes);
            // Adding yes twice still gives a single entry at the check below.
            mgr.AddProfileProvider(yes);
            mgr.AddProfileProvider(no);

            IList<IBelmeRixProfileInfo> infos = mgr.GetSupportedProfilesInfo(null);
            Assert.Same(yes.ProfileInfo, Assert.Single(infos));
            Assert.IsType<Profile>(mgr.CreateProfile(null, infos[0]));
            // This Info has the same Name "test" but is a different instance, and it gets null, so
            // the lookup is not by name.
            Assert.Null(mgr.CreateProfile(null, new Info()));

            mgr.RemoveProfileProvider(yes);
            // One removal empties the list even though yes was added twice.
            Assert.Empty(mgr.GetSupportedProfilesInfo(null));
        }

        [Fact]
        public void SelectingAProfileRaisesProfileChangedAndClosingAsksIt()
        {
            BelmeRixHostProfileMgr mgr = new BelmeRixHostProfileMgr();
            // With nothing selected, Closing answers Ok.
            Assert.Equal(CyClosingResult.Ok, mgr.Closing());

            var changes = new List<BelmeRixProfileChangedEventArgs>();
            mgr.ProfileChanged += (s, e) => changes.Add(e);
            Profile first = new Profile(), second = new Profile { ClosingResult = CyClosingResult.Cancel };

            Assert.True(mgr.SelectProfile(first).IsOK);
            // Selecting the profile already held raises no event, so three calls give only two
            // changes.
            Assert.True(mgr.SelectProfile(first).IsOK);
            Assert.True(mgr.SelectProfile(second).IsOK);
            Assert.Equal(2, changes.Count);
            // changes[1] is the switch from first to second.
            Assert.Same(first, changes[1].OldProfile);
            Assert.Same(second, changes[1].NewProfile);

            // The selected profile decides whether the application may close.
            Assert.Equal(CyClosingResult.Cancel, mgr.Closing());

            // A failing handler comes back as an error; the selection has changed.
            mgr.ProfileChanged += (s, e) => { throw new InvalidOperationException("handler failed"); };
            // The handler's exception does not escape; SelectProfile returns it as a failed CyErr.
            CyErr err = mgr.SelectProfile(null);
            Assert.False(err.IsOK);
            // The selection was already made before the handler threw.
            Assert.Null(mgr.SelectedProfile);

            // The manager disposes the profile it holds.
            mgr.SelectProfile(first);
            // first is the profile held at this point.
            mgr.Dispose();
            Assert.True(first.Disposed);
            // second was replaced earlier and is not disposed by the manager's Dispose.
            Assert.False(second.Disposed);
        }
    }
}
