// Stands in for the BLE peripherals in radio range of the dongle: each advertises (advertising data
// and scan response), holds a GATT database (services, included services, characteristics,
// descriptors, values and CCCDs), pairs with a passkey, listens on L2CAP PSMs and, on one of them,
// runs the bootloader service that the firmware update writes its packets to.
using System;
using System.Collections.Generic;
using System.Text;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;

namespace RensaTor.Stubs.Dongle
{
    /// <summary>A GATT service of a simulated peripheral.</summary>
    public class BelmeRixStandInService
    {
        public ushort Handle;
        public ushort EndHandle;
        public BelmeRixUUID Uuid;
        public readonly List<BelmeRixStandInService> Includes = new List<BelmeRixStandInService>();
        public readonly List<ushort> IncludeHandles = new List<ushort>();
        public readonly List<BelmeRixStandInCharacteristic> Characteristics = new List<BelmeRixStandInCharacteristic>();
    }

    /// <summary>A GATT characteristic of a simulated peripheral.</summary>
    public class BelmeRixStandInCharacteristic
    {
        public const byte PROP_READ = 0x02;
        public const byte PROP_WRITE_WITHOUT_RESPONSE = 0x04;
        public const byte PROP_WRITE = 0x08;
        public const byte PROP_NOTIFY = 0x10;
        public const byte PROP_INDICATE = 0x20;
        public const byte PROP_SIGNED_WRITE = 0x40;

        public ushort DeclarationHandle;
        public ushort ValueHandle;
        public byte Properties;
        public BelmeRixUUID Uuid;
        public byte[] Value;
        public bool NeedsEncryption;
        /// <summary>Handle of the CCCD, 0 when it has none.</summary>
        public ushort CccdHandle;
        public readonly List<BelmeRixStandInDescriptor> Descriptors = new List<BelmeRixStandInDescriptor>();
        /// <summary>
        /// Called when the host writes the value; returns the value the peripheral notifies back,
        /// or null for none.
        /// </summary>
        public Func<byte[], byte[]> OnWrite;

        /// <summary>The CCCD value: bit 0 notifications, bit 1 indications.</summary>
        public ushort Cccd
        {
            get
            {
                foreach (var d in Descriptors)
                {
                    if (d.Handle == CccdHandle && d.Value.Length >= 2)
                    {
                        return BitConverter.ToUInt16(d.Value, 0);
                    }
                }
                return 0;
            }
        }
    }

    /// <summary>A GATT characteristic descriptor of a simulated peripheral.</summary>
    public class BelmeRixStandInDescriptor
    {
        public ushort Handle;
        public BelmeRixUUID Uuid;
        public byte[] Value;
        public bool Writable;
    }

    /// <summary>
    /// A simulated peripheral.
    /// </summary>
    public class BelmeRixStandInPeripheral
    {
        public const ushort PRIMARY_SERVICE_UUID = 0x2800;
        public const ushort INCLUDE_UUID = 0x2802;
        public const ushort CHARACTERISTIC_UUID = 0x2803;
        public const ushort USER_DESCRIPTION_UUID = 0x2901;
        public const ushort CCCD_UUID = 0x2902;

        /// <summary>The bootloader service, 00060000-F8CE-11E4-ABF4-0002A5D5C51B.</summary>
        public static readonly byte[] BOOTLOADER_SERVICE_UUID = new byte[] { 0x1B, 0xC5, 0xD5, 0xA5, 0x02, 0x00, 0xF4, 0xAB, 0xE4, 0x11, 0xCE, 0xF8, 0x00, 0x00, 0x06, 0x00 };

        /// <summary>The bootloader characteristic, 00060001-F8CE-11E4-ABF4-0002A5D5C51B.</summary>
        public static readonly byte[] BOOTLOADER_CHARACTERISTIC_UUID = new byte[] { 0x1B, 0xC5, 0xD5, 0xA5, 0x02, 0x00, 0xF4, 0xAB, 0xE4, 0x11, 0xCE, 0xF8, 0x01, 0x00, 0x06, 0x00 };

        private ushort m_nextHandle = 1;

        public string Name { get; private set; }
        public BelmeRixBdAddr Address { get; private set; }
        public byte Rssi { get; private set; }
        public byte[] AdvertisingData { get; private set; }
        public byte[] ScanResponseData { get; private set; }
        /// <summary>IO capabilities: 0 display only, 1 display yes/no, 2 keyboard only, 3 none, 4 keyboard and display.</summary>
        public byte IoCapabilities { get; private set; }
        /// <summary>The passkey this peripheral shows on its display, or types on its keyboard.</summary>
        public uint Passkey { get; private set; }
        public ushort MaxMtu { get; private set; }
        public readonly List<BelmeRixStandInService> Services = new List<BelmeRixStandInService>();
        /// <summary>The L2CAP PSMs this peripheral accepts credit based connections on.</summary>
        public readonly List<ushort> Psms = new List<ushort>();
        /// <summary>The bootloader that answers the packets written to the bootloader characteristic.</summary>
        public BelmeRixStandInBootloader Bootloader { get; private set; }

        private BelmeRixStandInPeripheral(string name, BelmeRixBdAddr address, byte rssi, byte ioCapabilities, uint passkey)
        {
            Name = name;
            Address = address;
            Rssi = rssi;
            IoCapabilities = ioCapabilities;
            Passkey = passkey;
            MaxMtu = 247;
        }

        /// <summary>
        /// The peripherals in range of the dongle with the given device id.
        /// </summary>
        public static List<BelmeRixStandInPeripheral> CreatePeripherals(uint deviceId)
        {
            var peripherals = new List<BelmeRixStandInPeripheral>();

            // A: a display-only sensor with a battery, a read/write/notify value, a long value and
            // the bootloader service.
            var a = new BelmeRixStandInPeripheral("Stand-in Peripheral A", new BelmeRixBdAddr(BelmeRixAutoBdAddrType.PUBLIC_ADDRESS, 0x00A050AA0000UL + deviceId), 0xC4, 0x00, 123456);
            a.AddService(new BelmeRixUUID((ushort)0x1800));
            a.AddCharacteristic(new BelmeRixUUID((ushort)0x2A00), BelmeRixStandInCharacteristic.PROP_READ, Encoding.UTF8.GetBytes(a.Name));
            a.AddCharacteristic(new BelmeRixUUID((ushort)0x2A01), BelmeRixStandInCharacteristic.PROP_READ, new byte[] { 0x00, 0x00 });
            a.AddService(new BelmeRixUUID((ushort)0x1801));
            a.AddCharacteristic(new BelmeRixUUID((ushort)0x2A05), BelmeRixStandInCharacteristic.PROP_INDICATE, new byte[] { 0x01, 0x00, 0xFF, 0xFF });
            var battery = a.AddService(new BelmeRixUUID((ushort)0x180F));
            a.AddCharacteristic(new BelmeRixUUID((ushort)0x2A19), BelmeRixStandInCharacteristic.PROP_READ | BelmeRixStandInCharacteristic.PROP_NOTIFY, new byte[] { 100 });
            var custom = a.AddService(new BelmeRixUUID((ushort)0xFFF0));
            a.AddInclude(custom, battery);
            a.AddCharacteristic(new BelmeRixUUID((ushort)0xFFF1),
                BelmeRixStandInCharacteristic.PROP_READ | BelmeRixStandInCharacteristic.PROP_WRITE | BelmeRixStandInCharacteristic.PROP_WRITE_WITHOUT_RESPONSE |
                BelmeRixStandInCharacteristic.PROP_NOTIFY | BelmeRixStandInCharacteristic.PROP_INDICATE | BelmeRixStandInCharacteristic.PROP_SIGNED_WRITE,
                new byte[] { 0x01, 0x02, 0x03, 0x04 });
            a.AddDescriptor(new BelmeRixUUID((ushort)USER_DESCRIPTION_UUID), Encoding.UTF8.GetBytes("Value"), true);
            var longValue = new byte[100];
            for (int i = 0; i < longValue.Length; i++)
            {
                longValue[i] = (byte)i;
            }
            a.AddCharacteristic(new BelmeRixUUID((ushort)0xFFF2), BelmeRixStandInCharacteristic.PROP_READ | BelmeRixStandInCharacteristic.PROP_WRITE, longValue);
            a.AddDescriptor(new BelmeRixUUID((ushort)USER_DESCRIPTION_UUID), Encoding.UTF8.GetBytes("Long value of one hundred bytes"), true);
            // Readable only over an encrypted link.
            a.AddCharacteristic(new BelmeRixUUID((ushort)0xFFF3), BelmeRixStandInCharacteristic.PROP_READ, new byte[] { 0x5A }).NeedsEncryption = true;
            a.AddService(new BelmeRixUUID(BOOTLOADER_SERVICE_UUID));
            a.Bootloader = new BelmeRixStandInBootloader();
            a.AddCharacteristic(new BelmeRixUUID(BOOTLOADER_CHARACTERISTIC_UUID),
                BelmeRixStandInCharacteristic.PROP_WRITE | BelmeRixStandInCharacteristic.PROP_WRITE_WITHOUT_RESPONSE | BelmeRixStandInCharacteristic.PROP_NOTIFY,
                new byte[0]).OnWrite = a.Bootloader.HandlePacket;
            a.Psms.Add(0x0080);
            a.SetAdvertisement(new BelmeRixUUID[] { new BelmeRixUUID((ushort)0x180F), new BelmeRixUUID((ushort)0xFFF0) }, 0x06);
            peripherals.Add(a);

            // B: a heart rate sensor without display or keyboard, on a random static address.
            var b = new BelmeRixStandInPeripheral("Stand-in Peripheral B", new BelmeRixBdAddr(BelmeRixAutoBdAddrType.RANDOM_ADDRESS, 0xC1A050BB0000UL + deviceId), 0xB5, 0x03, 0);
            b.AddService(new BelmeRixUUID((ushort)0x1800));
            b.AddCharacteristic(new BelmeRixUUID((ushort)0x2A00), BelmeRixStandInCharacteristic.PROP_READ, Encoding.UTF8.GetBytes(b.Name));
            b.AddService(new BelmeRixUUID((ushort)0x180D));
            b.AddCharacteristic(new BelmeRixUUID((ushort)0x2A37), BelmeRixStandInCharacteristic.PROP_NOTIFY, new byte[] { 0x00, 72 });
            b.AddCharacteristic(new BelmeRixUUID((ushort)0x2A38), BelmeRixStandInCharacteristic.PROP_READ, new byte[] { 0x01 });
            b.Psms.Add(0x0081);
            b.SetAdvertisement(new BelmeRixUUID[] { new BelmeRixUUID((ushort)0x180D) }, 0x06);
            peripherals.Add(b);

            return peripherals;
        }

        #region GATT database building

        private BelmeRixStandInService AddService(BelmeRixUUID uuid)
        {
            var service = new BelmeRixStandInService { Handle = m_nextHandle++, Uuid = uuid };
            service.EndHandle = service.Handle;
            Services.Add(service);
            return service;
        }

        private void AddInclude(BelmeRixStandInService service, BelmeRixStandInService included)
        {
            service.Includes.Add(included);
            service.IncludeHandles.Add(m_nextHandle++);
            service.EndHandle = (ushort)(m_nextHandle - 1);
        }

        private BelmeRixStandInCharacteristic AddCharacteristic(BelmeRixUUID uuid, byte properties, byte[] value)
        {
            var service = Services[Services.Count - 1];
            var characteristic = new BelmeRixStandInCharacteristic
            {
                DeclarationHandle = m_nextHandle++,
                Properties = properties,
                Uuid = uuid,
                Value = value
            };
            characteristic.ValueHandle = m_nextHandle++;
            service.Characteristics.Add(characteristic);
            service.EndHandle = characteristic.ValueHandle;
            if ((properties & (BelmeRixStandInCharacteristic.PROP_NOTIFY | BelmeRixStandInCharacteristic.PROP_INDICATE)) != 0)
            {
                characteristic.CccdHandle = AddDescriptor(new BelmeRixUUID(CCCD_UUID), new byte[] { 0x00, 0x00 }, true).Handle;
            }
            return characteristic;
        }

        private BelmeRixStandInDescriptor AddDescriptor(BelmeRixUUID uuid, byte[] value, bool writable)
        {
            var service = Services[Services.Count - 1];
            var characteristic = service.Characteristics[service.Characteristics.Count - 1];
            var descriptor = new BelmeRixStandInDescriptor { Handle = m_nextHandle++, Uuid = uuid, Value = value, Writable = writable };
            characteristic.Descriptors.Add(descriptor);
            service.EndHandle = descriptor.Handle;
            return descriptor;
        }

        /// <summary>
        /// Builds the advertising data (flags, complete local name, service UUIDs) and the scan
        /// response (TX power level, and the local name again).
        /// </summary>
        private void SetAdvertisement(IEnumerable<BelmeRixUUID> serviceUuids, byte flags)
        {
            var adv = new List<byte> { 0x02, 0x01, flags };
            var uuids = new List<byte>();
            foreach (var uuid in serviceUuids)
            {
                uuids.AddRange(BitConverter.GetBytes(uuid.UUID16));
            }
            adv.Add((byte)(uuids.Count + 1));
            adv.Add(0x03);
            adv.AddRange(uuids);
            byte[] name = Encoding.UTF8.GetBytes(Name);
            var scanResponse = new List<byte> { 0x02, 0x0A, 0x00 };
            scanResponse.Add((byte)(name.Length + 1));
            scanResponse.Add(0x09);
            scanResponse.AddRange(name);
            AdvertisingData = adv.ToArray();
            ScanResponseData = scanResponse.ToArray();
        }

        #endregion

        #region GATT database lookup

        /// <summary>All characteristics of all services, in handle order.</summary>
        public IEnumerable<BelmeRixStandInCharacteristic> Characteristics
        {
            get
            {
                foreach (var service in Services)
                {
                    foreach (var characteristic in service.Characteristics)
                    {
                        yield return characteristic;
                    }
                }
            }
        }

        /// <summary>The characteristic whose value has the given handle, or null.</summary>
        public BelmeRixStandInCharacteristic FindCharacteristicByValueHandle(ushort handle)
        {
            foreach (var characteristic in Characteristics)
            {
                if (characteristic.ValueHandle == handle)
                {
                    return characteristic;
                }
            }
            return null;
        }

        /// <summary>The descriptor with the given handle and its characteristic, or null.</summary>
        public BelmeRixStandInDescriptor FindDescriptor(ushort handle, out BelmeRixStandInCharacteristic owner)
        {
            owner = null;
            foreach (var characteristic in Characteristics)
            {
                foreach (var descriptor in characteristic.Descriptors)
                {
                    if (descriptor.Handle == handle)
                    {
                        owner = characteristic;
                        return descriptor;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Every attribute in the handle range with its type, in handle order, as the find
        /// information procedure lists them.
        /// </summary>
        public List<KeyValuePair<ushort, BelmeRixUUID>> GetAttributeTypes(ushort start, ushort end)
        {
            var list = new List<KeyValuePair<ushort, BelmeRixUUID>>();
            foreach (var service in Services)
            {
                list.Add(new KeyValuePair<ushort, BelmeRixUUID>(service.Handle, new BelmeRixUUID(PRIMARY_SERVICE_UUID)));
                foreach (var include in service.IncludeHandles)
                {
                    list.Add(new KeyValuePair<ushort, BelmeRixUUID>(include, new BelmeRixUUID(INCLUDE_UUID)));
                }
                foreach (var characteristic in service.Characteristics)
                {
                    list.Add(new KeyValuePair<ushort, BelmeRixUUID>(characteristic.DeclarationHandle, new BelmeRixUUID(CHARACTERISTIC_UUID)));
                    list.Add(new KeyValuePair<ushort, BelmeRixUUID>(characteristic.ValueHandle, characteristic.Uuid));
                    foreach (var descriptor in characteristic.Descriptors)
                    {
                        list.Add(new KeyValuePair<ushort, BelmeRixUUID>(descriptor.Handle, descriptor.Uuid));
                    }
                }
            }
            return list.FindAll(a => a.Key >= start && a.Key <= end);
        }

        #endregion
    }
}
