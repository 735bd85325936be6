/*
 * Defines one parameter object per GATT client command, and each passes the name of its
 * BelmeRixAutoGattClientCommand value to BelmeRixAutoCommandBase, so CommandID becomes that name,
 * for example "READ_CHARACTERISTIC_VALUE". Every class has a constructor that takes raw handles,
 * offsets, UUIDs or bytes. Most also have a constructor that takes a service, characteristic or
 * characteristic value object, pulls the handle (or handle and end handle) from it and chains to
 * the raw one. Properties have private setters, so they are fixed once built, but most arrays and
 * lists are stored as passed rather than copied. Handle ranges and UUIDs are passed through
 * without checks.
 */
namespace RensaTor.Automation
{
    /// <summary>
    /// Finds primary services that match one UUID.
    /// </summary>
    public class BelmeRixAutoDiscoverPrimaryServicesByUUIDInfo : BelmeRixAutoCommandBase
    {
        /// <summary>
        /// Set once by the constructor and kept as the same object the caller passed; a null UUID
        /// is accepted because nothing checks it.
        /// </summary>
        public RensaTor.Automation.IBelmeRixAutoUUID PrimaryServiceUUID
        { get; private set; }

        public BelmeRixAutoDiscoverPrimaryServicesByUUIDInfo(RensaTor.Automation.IBelmeRixAutoUUID primaryServiceUuid)
            : base(BelmeRixAutoGattClientCommand.DISCOVER_PRIMARY_SERVICES_BY_UUID.ToString())
        {
            this.PrimaryServiceUUID = primaryServiceUuid;
        }

    }

    public class BelmeRixAutoFindIncludedServiceInfo : BelmeRixAutoCommandBase
    {
        /// <summary>
        /// Lower bound of the handle range to search; together with EndHandle it is stored exactly
        /// as given.
        /// </summary>
        public ushort StartHandle { get; private set; }
        public ushort EndHandle { get; private set; }
        /// <summary>
        /// The range is not validated here, so a start greater than the end is kept as is.
        /// </summary>
        public BelmeRixAutoFindIncludedServiceInfo(ushort startHandle, ushort endHandle)
            : base(BelmeRixAutoGattClientCommand.FIND_INCLUDED_SERVICES.ToString())
        {
            this.StartHandle = startHandle;
            this.EndHandle = endHandle;
        }

        /// <summary>
        /// Searches the handle range of the given service. The service must not be null.
        /// </summary>
        public BelmeRixAutoFindIncludedServiceInfo(IBelmeRixAutoBlePrimaryService primaryService)
            : this(primaryService.Handle, primaryService.EndHandle)
        { }
    }

    public class BelmeRixAutoDiscoverAllServiceCharacteristicInfo : BelmeRixAutoCommandBase
    {
        public ushort StartHandle { get; private set; }
        public ushort EndHandle { get; private set; }
        /// <summary>
        /// Raw range form; the service constructor chains here, so a service at 0x0010 ending at
        /// 0x001F gives StartHandle 0x0010 and EndHandle 0x001F.
        /// </summary>
        public BelmeRixAutoDiscoverAllServiceCharacteristicInfo(ushort startHandle, ushort endHandle)
            : base(BelmeRixAutoGattClientCommand.DISCOVER_ALL_CHARACTERISTICS.ToString())
        {
            this.StartHandle = startHandle;
            this.EndHandle = endHandle;
        }
        /// <summary>
        /// Searches from the service handle up to its end handle.
        /// </summary>
        public BelmeRixAutoDiscoverAllServiceCharacteristicInfo(IBelmeRixAutoBleService service)
            : this(service.Handle, service.EndHandle)
        { }
    }

    /// <summary>
    /// Searches by characteristic UUID over a handle range, while the command above returns every
    /// characteristic in the range.
    /// </summary>
    public class BelmeRixAutoDiscoverCharacteristicsByUUIDInfo : BelmeRixAutoCommandBase
    {
        public RensaTor.Automation.IBelmeRixAutoUUID UUID { get; private set; }
        public ushort StartHandle { get; private set; }
        public ushort EndHandle { get; private set; }
        /// <summary>
        /// The UUID is kept as passed, and the range bounds are stored without checks.
        /// </summary>
        public BelmeRixAutoDiscoverCharacteristicsByUUIDInfo(RensaTor.Automation.IBelmeRixAutoUUID uuid, ushort startHandle, ushort endHandle)
            : base(BelmeRixAutoGattClientCommand.DISCOVER_CHARACTERISTICS_BY_UUID.ToString())
        {
            this.UUID = uuid;
            this.StartHandle = startHandle;
            this.EndHandle = endHandle;
        }
        /// <summary>
        /// Takes the range from the service; a null service throws while Handle is read in the
        /// chained call.
        /// </summary>
        public BelmeRixAutoDiscoverCharacteristicsByUUIDInfo(RensaTor.Automation.IBelmeRixAutoUUID uuid, IBelmeRixAutoBleService service)
            : this(uuid, service.Handle, service.EndHandle)
        { }
    }

    public class BelmeRixAutoDiscoverAllCharacteristicDescriptorsInfo : BelmeRixAutoCommandBase
    {
        public ushort StartHandle { get; private set; }
        public ushort EndHandle { get; private set; }
        /// <summary>
        /// Bounds are stored unchecked; the characteristic constructor chains here with the
        /// characteristic's Handle and EndHandle.
        /// </summary>
        public BelmeRixAutoDiscoverAllCharacteristicDescriptorsInfo(ushort startHandle, ushort endHandle)
            : base(BelmeRixAutoGattClientCommand.DISCOVER_ALL_CHARACTERISTIC_DESCRIPTORS.ToString())
        {
            this.StartHandle = startHandle;
            this.EndHandle = endHandle;
        }
        /// <summary>
        /// Descriptors are searched within the characteristic's range, from its handle up to its
        /// end handle.
        /// </summary>
        public BelmeRixAutoDiscoverAllCharacteristicDescriptorsInfo(IBelmeRixAutoBleCharacteristic characteristic)
            : this(characteristic.Handle, characteristic.EndHandle)
        { }
    }

    public class BelmeRixAutoReadCharacteristicValueInfo : BelmeRixAutoCommandBase
    {
        public ushort CharacteristicValueHandle { get; private set; }
        /// <summary>
        /// A single value handle identifies the attribute to read, so no range is needed.
        /// </summary>
        public BelmeRixAutoReadCharacteristicValueInfo(ushort characteristicValueHandle)
            : base(BelmeRixAutoGattClientCommand.READ_CHARACTERISTIC_VALUE.ToString())
        {
            this.CharacteristicValueHandle = characteristicValueHandle;
        }

        /// <summary>
        /// Takes only the handle from the characteristic value.
        /// </summary>
        public BelmeRixAutoReadCharacteristicValueInfo(IBelmeRixAutoBleCharacteristicValue characteristicValue)
            : this(characteristicValue.Handle)
        { }
    }

    /// <summary>
    /// Reads by UUID over a range rather than by one handle; the service overload fills the range
    /// from the service's Handle and EndHandle.
    /// </summary>
    public class BelmeRixAutoReadUsingCharacteristicUUIDInfo : BelmeRixAutoCommandBase
    {
        public RensaTor.Automation.IBelmeRixAutoUUID UUID { get; private set; }
        public ushort StartHandle { get; private set; }
        public ushort EndHandle { get; private set; }
        public BelmeRixAutoReadUsingCharacteristicUUIDInfo(RensaTor.Automation.IBelmeRixAutoUUID uuid, ushort startHandle, ushort endHandle)
            : base(BelmeRixAutoGattClientCommand.READ_USING_CHARACTERISTIC_UUID.ToString())
        {
            this.UUID = uuid;
            this.StartHandle = startHandle;
            this.EndHandle = endHandle;
        }
        public BelmeRixAutoReadUsingCharacteristicUUIDInfo(RensaTor.Automation.IBelmeRixAutoUUID uuid, IBelmeRixAutoBleService service)
            : this(uuid, service.Handle, service.EndHandle)
        { }
    }

    public class BelmeRixAutoReadLongCharacteristicValueInfo : BelmeRixAutoCommandBase
    {
        public ushort CharacteristicValueHandle { get; private set; }
        /// <summary>
        /// Being a ushort, the start position can be anywhere from 0 to 65535 bytes into the value.
        /// </summary>
        public ushort Offset { get; private set; }
        /// <summary>
        /// The offset is where the long read starts inside the value.
        /// </summary>
        public BelmeRixAutoReadLongCharacteristicValueInfo(ushort characteristicValueHandle, ushort offset)
            : base(BelmeRixAutoGattClientCommand.READ_LONG_CHARACTERISTIC_VALUES.ToString())
        {
            this.CharacteristicValueHandle = characteristicValueHandle;
            this.Offset = offset;
        }

        /// <summary>
        /// Only the value's Handle is taken, and the offset goes through unchanged, so offset 22
        /// starts the read at byte 22.
        /// </summary>
        public BelmeRixAutoReadLongCharacteristicValueInfo(IBelmeRixAutoBleCharacteristicValue characteristicValue, ushort offset)
            : this(characteristicValue.Handle, offset)
        { }
    }

    public class BelmeRixAutoReadMultipleCharacteristicValuesInfo : BelmeRixAutoCommandBase
    {
        /// <summary>
        /// Holds the handles in request order; when built from raw handles it is the caller's own
        /// array, so later edits to that array show here.
        /// </summary>
        public ushort[] CharacteristicValueHandles { get; private set; }

        /// <summary>
        /// A null array is turned into an empty array, so CharacteristicValueHandles is never null.
        /// </summary>
        public BelmeRixAutoReadMultipleCharacteristicValuesInfo(params ushort[] characteristicValueHandles)
            : base(BelmeRixAutoGattClientCommand.READ_MULTIPLE_CHARACTERISTIC_VALUES.ToString())
        {
            // Null only arrives when a caller passes an explicit null for the params array; a call
            // with no arguments gives an empty array and skips this branch.
            if (characteristicValueHandles == null)
            {
                CharacteristicValueHandles = new ushort[0];
                // Returning early keeps the empty array and skips the assignment below.
                return;
            }
            this.CharacteristicValueHandles = characteristicValueHandles;
        }

        /// <summary>
        /// Handles are copied in the same order as the values. A null element throws when its
        /// Handle is read.
        /// </summary>
        public BelmeRixAutoReadMultipleCharacteristicValuesInfo(params IBelmeRixAutoBleCharacteristicValue[] characteristicValues)
            : base(BelmeRixAutoGattClientCommand.READ_MULTIPLE_CHARACTERISTIC_VALUES.ToString())
        {
            // Checking before the loop keeps a null argument from throwing in foreach.
            if (characteristicValues == null)
            {
                CharacteristicValueHandles = new ushort[0];
                return;
            }

            // Sized to the exact count, so values with handles 0x0003 and 0x0007 give the new
            // array {0x0003, 0x0007}, which is not shared with the caller.
            ushort[] handles = new ushort[characteristicValues.Length];
            // The counter advances in step with foreach, so each handle lands at its value's
            // index.
            int i = 0;
            foreach (IBelmeRixAutoBleCharacteristicValue val in characteristicValues)
                handles[i++] = val.Handle;
            CharacteristicValueHandles = handles;
        }
    }

    public class BelmeRixAutoCharacteristicValueWriteWithoutResponseInfo : BelmeRixAutoCommandBase
    {
        public ushort CharacteristicValueHandle { get; private set; }
        /// <summary>
        /// Stored by reference; calling with no bytes gives an empty array, while an explicit null
        /// stays null.
        /// </summary>
        public byte[] Value { get; private set; }
        public BelmeRixAutoCharacteristicValueWriteWithoutResponseInfo(ushort characteristicValueHandle, params byte[] value)
            : base(BelmeRixAutoGattClientCommand.WRITE_WITHOUT_RESPONSE.ToString())
        {
            this.CharacteristicValueHandle = characteristicValueHandle;
            this.Value = value;
        }

        /// <summary>
        /// The value's Handle is read before the chained constructor runs, so a null
        /// characteristicValue throws there.
        /// </summary>
        public BelmeRixAutoCharacteristicValueWriteWithoutResponseInfo(IBelmeRixAutoBleCharacteristicValue characteristicValue, params byte[] value)
            : this(characteristicValue.Handle, value)
        { }
    }

    /// <summary>
    /// Has the same fields as the write without response above; only the command name passed to the
    /// base differs.
    /// </summary>
    public class BelmeRixAutoWriteCharacteristicValueInfo : BelmeRixAutoCommandBase
    {
        public ushort CharacteristicValueHandle { get; private set; }
        public byte[] Value { get; private set; }
        /// <summary>
        /// The handle and bytes are stored as given, and the array is not copied.
        /// </summary>
        public BelmeRixAutoWriteCharacteristicValueInfo(ushort characteristicValueHandle, params byte[] value)
            : base(BelmeRixAutoGattClientCommand.WRITE_CHARACTERISTIC_VALUE.ToString())
        {
            this.CharacteristicValueHandle = characteristicValueHandle;
            this.Value = value;
        }

        public BelmeRixAutoWriteCharacteristicValueInfo(IBelmeRixAutoBleCharacteristicValue characteristicValue, params byte[] value)
            : this(characteristicValue.Handle, value)
        { }
    }

    /// <summary>
    /// Carries an Offset as well as the handle and bytes, so it can name where in the value the
    /// write starts.
    /// </summary>
    public class BelmeRixAutoWriteLongCharacteristicValueInfo : BelmeRixAutoCommandBase
    {
        public ushort CharacteristicValueHandle { get; private set; }
        public ushort Offset { get; private set; }
        public byte[] Value { get; private set; }
        /// <summary>
        /// Value is written starting at the given offset and is stored by reference.
        /// </summary>
        public BelmeRixAutoWriteLongCharacteristicValueInfo(ushort characteristicValueHandle, ushort offset, params byte[] value)
            : base(BelmeRixAutoGattClientCommand.WRITE_LONG_CHARACTERISTIC_VALUE.ToString())
        {
            this.CharacteristicValueHandle = characteristicValueHandle;
            this.Offset = offset;
            this.Value = value;
        }

        public BelmeRixAutoWriteLongCharacteristicValueInfo(IBelmeRixAutoBleCharacteristicValue characteristicValue, ushort offset, params byte[] value)
            : this(characteristicValue.Handle, offset, value)
        { }
    }

    /// <summary>
    /// Its fields match the plain write without response, and nothing here computes a signature;
    /// only the command name differs.
    /// </summary>
    public class BelmeRixAutoSignedCharacteristicValueWriteWithoutResponseInfo : BelmeRixAutoCommandBase
    {
        public ushort CharacteristicValueHandle { get; private set; }
        public byte[] Value { get; private set; }

        public BelmeRixAutoSignedCharacteristicValueWriteWithoutResponseInfo(ushort characteristicValueHandle, params byte[] value)
            : base(BelmeRixAutoGattClientCommand.SIGNED_CHARACTERISTIC_VALUE_WRITE_WITHOUT_RESPONSE.ToString())
        {
            this.CharacteristicValueHandle = characteristicValueHandle;
            this.Value = value;
        }

        public BelmeRixAutoSignedCharacteristicValueWriteWithoutResponseInfo(IBelmeRixAutoBleCharacteristicValue characteristicValue, params byte[] value)
            : this(characteristicValue.Handle, value)
        { }
    }

    /// <summary>
    /// Reliable writes as three parallel lists. Item i of each list describes one write, and their
    /// lengths are not checked against each other here.
    /// </summary>
    public class BelmeRixAutoReliableCharacteristicValueWritesInfo : BelmeRixAutoCommandBase
    {
        /// <summary>
        /// Entry i pairs with Offsets[i] and Values[i] to describe one write.
        /// </summary>
        public System.Collections.Generic.List<ushort> CharacteristicValueHandles { get; private set; }
        /// <summary>
        /// Offsets are bytes here, while the single long write uses ushort offsets.
        /// </summary>
        public System.Collections.Generic.List<byte> Offsets { get; private set; }
        public System.Collections.Generic.List<byte[]> Values { get; private set; }

        /// <summary>
        /// All three lists are stored as given, with no copying, null checks or length matching.
        /// </summary>
        public BelmeRixAutoReliableCharacteristicValueWritesInfo(System.Collections.Generic.List<ushort> characteristicValueHandles, System.Collections.Generic.List<byte> offsets, System.Collections.Generic.List<byte[]> values)
            : base(BelmeRixAutoGattClientCommand.RELIABLE_WRITES.ToString())
        {
            this.CharacteristicValueHandles = characteristicValueHandles;
            this.Offsets = offsets;
            this.Values = values;
        }

        /// <summary>
        /// Starts from an empty handle list and adds one handle per value. A null list leaves no
        /// handles, while the offset and value lists are kept as given.
        /// </summary>
        public BelmeRixAutoReliableCharacteristicValueWritesInfo(System.Collections.Generic.List<IBelmeRixAutoBleCharacteristicValue> characteristicValues, System.Collections.Generic.List<byte> offsets, System.Collections.Generic.List<byte[]> values)
            : this(new System.Collections.Generic.List<ushort>(), offsets, values)
        {
            // Returning here keeps the empty list made by the chained call, so
            // CharacteristicValueHandles is not null on this path.
            if (characteristicValues == null)
                return;
            // Handles are appended in list order so they line up by index with offsets and values;
            // a null element throws when its Handle is read.
            foreach (IBelmeRixAutoBleCharacteristicValue val in characteristicValues)
                CharacteristicValueHandles.Add(val.Handle);
        }
    }
}
