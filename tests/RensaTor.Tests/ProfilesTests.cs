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

            foreach (var field in typeof(BelmeRixObjectID).GetFields().Where(f => f.IsLiteral))
            {
                var desc = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (desc == null)
                    continue;   // an alias spelling
                var id = (BelmeRixObjectID)field.GetValue(null);

                ICyBaseBleObject obj = data.BleObjects[id];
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
                    Assert.Equal(CyEItemsChoiceType.Format, fields[0].ItemsElementName[0]);
                    Assert.IsType<CyEFormats>(fields[0].Items[0]);
                }
            }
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
            Assert.Equal(uuids.Count, uuids.Distinct(StringComparer.OrdinalIgnoreCase).Count());
            Assert.DoesNotContain("2800", uuids);
            Assert.DoesNotContain("2803", uuids);

            var appearance = (CyCharacteristic)data.BleObjects[BelmeRixObjectID.APPEARANCE_CHARACTERISTIC];
            var values = (CyEnumerationWithReserved)appearance.Value[0].Items[1];
            Assert.Contains(values.Enumeration, e => e.key == "961" && e.value == "Keyboard");
            Assert.All(values.Enumeration, e => ushort.Parse(e.key));
        }

        [Fact]
        public void ObjectTypeFollowsTheIdPrefix()
        {
            Assert.Equal(CyEBleOblectType.SERVICE, BelmeRixProfileData.GetBleObjectType("org.bluetooth.service.heart_rate"));
            Assert.Equal(CyEBleOblectType.DESCRIPTOR, BelmeRixProfileData.GetBleObjectType("org.bluetooth.descriptor.valid_range"));
            Assert.Equal(CyEBleOblectType.PROFILE, BelmeRixProfileData.GetBleObjectType("com.example.other"));

            string comment = "kept";
            Assert.Equal(0x2801, BelmeRixProfileData.GetServiceDeclarationUUID(CyEServiceDeclaration.PrimaryOfSecondary, ref comment));
            Assert.Equal("Secondary Service Declaration", comment);
        }
    }
}
