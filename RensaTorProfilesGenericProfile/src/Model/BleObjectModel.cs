using RensaTor.Common.Datatypes;
using System;
using System.Collections.Generic;
using System.Text;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common;
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Class that represents an Attribute
    /// </summary>
    [Serializable]
    public class BelmeRixAttribute : MarshalByRefObject, IBelmeRixAutoBleAttr
    {
        /// <summary>
        /// Attribute UUID
        /// </summary>
        protected readonly IBelmeRixAutoUUID m_uuid;

        /// <summary>
        /// Attribute Handle
        /// </summary>
        protected readonly UInt16 m_handle;

        /// <summary>
        /// Attribute Property
        /// </summary>
        protected BelmeRixAutoBleAttrProperty m_property;

        /// <summary>
        /// Attribute Value
        /// </summary>
        protected byte[] m_value;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="uuid">UUID</param>
        /// <param name="handle">Handle</param>
        public BelmeRixAttribute(UInt16 handle, IBelmeRixAutoUUID uuid) : this(handle, uuid, BelmeRixAutoBleAttrProperty.NotDefined, new byte[0])
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="uuid">UUID</param>
        /// <param name="handle">Handle</param>
        /// <param name="value">Value</param>
        public BelmeRixAttribute(UInt16 handle, IBelmeRixAutoUUID uuid, params byte[] value) : this(handle, uuid, BelmeRixAutoBleAttrProperty.NotDefined, value)
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="uuid">UUID</param>
        /// <param name="handle">Handle</param>
        /// <param name="property">Property</param>
        public BelmeRixAttribute(UInt16 handle, IBelmeRixAutoUUID uuid, BelmeRixAutoBleAttrProperty property) : this(handle, uuid, property, new byte[0])
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uuid">UUID</param>
        /// <param name="handle">Handle</param>
        /// <param name="property">Property</param>
        /// <param name="value">Value</param>
        public BelmeRixAttribute(UInt16 handle, IBelmeRixAutoUUID uuid, BelmeRixAutoBleAttrProperty property, params byte[] value)
        {
            m_handle = handle;
            m_uuid = uuid;
            m_property = property;
            // The array passed in is stored as the value without being copied, so changing it
            // afterwards changes this attribute's value.
            m_value = value;
        }

        /// <summary>
        /// UUID
        /// </summary>
        public IBelmeRixAutoUUID UUID
        {
            get { return m_uuid; }
        }

        /// <summary>
        /// Handle of this Attribute
        /// </summary>
        public UInt16 Handle
        {
            get { return m_handle; }
        }

        /// <summary>
        /// Value of this attribute
        /// </summary>
        public byte[] Value
        {
            get { return m_value; }
            // The setter also stores the caller's array as-is. A null value is accepted here and
            // would only fail later, in code that reads Value.Length.
            set { m_value = value; }
        }

        /// <summary>
        /// Get Property for this attribute
        /// </summary>
        public BelmeRixAutoBleAttrProperty Property
        {
            get { return m_property; }
        }
    }

    /// <summary>
    /// Class that represets a characteristic descriptor
    /// </summary>
    public class BelmeRixCharacteristicDescriptor : BelmeRixAttribute, IBelmeRixAutoBleCharacteristicDescriptor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handle">Handle</param>
        /// <param name="uuid">UUID</param>
        /// <param name="property">Property</param>
        public BelmeRixCharacteristicDescriptor(UInt16 handle, IBelmeRixAutoUUID uuid, BelmeRixAutoBleAttrProperty property)
            : base(handle, uuid, property)
        {
        }
    }

    /// <summary>
    /// Class that represents a characteristic value
    /// </summary>
    public class BelmeRixCharacteristicValueAttribute : BelmeRixAttribute, IBelmeRixAutoBleCharacteristicValue
    {
        /// <summary>
        /// Handle to the Characteristic
        /// </summary>
        private BelmeRixCharacteristicAttribute m_characteristic;

        /// <summary>
        /// Handle to the Characteristic
        /// </summary>
        public BelmeRixCharacteristicAttribute Characteristic
        {
            get { return m_characteristic; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handle">Handle</param>
        /// <param name="uuid">UUID</param>
        /// <param name="property">Property</param>
        public BelmeRixCharacteristicValueAttribute(BelmeRixCharacteristicAttribute characteristic, 
            UInt16 handle, IBelmeRixAutoUUID uuid, BelmeRixAutoBleAttrProperty property)
            : base(handle, uuid, property)
        {
            m_characteristic = characteristic;
        }
    }

    /// <summary>
    /// Class that represents a Characteristic
    /// </summary>
    public class BelmeRixCharacteristicAttribute : BelmeRixAttribute, IBelmeRixAutoBleCharacteristic
    {
        /// <summary>
        /// Handle of the Characteristic Value
        /// </summary>
        private BelmeRixCharacteristicValueAttribute m_characteristicValue;

        /// <summary>
        /// List of Characteristic descriptors
        /// </summary>
        private List<IBelmeRixAutoBleCharacteristicDescriptor> m_descriptors;

        /// <summary>
        /// End Handle
        /// </summary>
        public UInt16 EndHandle
        {
            get;
            set;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="characteristicHandle">Characteristic Handle</param>
        /// <param name="valueHandle">Value Handle</param>
        /// <param name="property">Property</param>
        /// <param name="uuid">UUID</param>
        public BelmeRixCharacteristicAttribute(UInt16 characteristicHandle, UInt16 valueHandle,
            BelmeRixAutoBleAttrProperty property, IBelmeRixAutoUUID uuid)
            : base(characteristicHandle, new BelmeRixUUID(MelreLinUtils.UUID_CHARACTERISTIC))
        {
            m_descriptors = new List<IBelmeRixAutoBleCharacteristicDescriptor>();
            // The value attribute must exist before PopulateValue runs, because the declaration
            // bytes are built from its properties, handle and UUID.
            m_characteristicValue = new BelmeRixCharacteristicValueAttribute(this, valueHandle, uuid, property);
            PopulateValue();
        }

        /// <summary>
        /// Add a characteristic Descriptor
        /// </summary>
        /// <param name="descriptor">Descriptor</param>
        public void AddCharacteristicDescriptor(IBelmeRixAutoBleCharacteristicDescriptor descriptor)
        {
            if (descriptor != null)
            {
                m_descriptors.Add(descriptor);
            }
        }

        /// <summary>
        /// Populate the value for the Characteristic field
        /// </summary>
        private void PopulateValue()
        {
            // Byte 0 is the property byte, so the handle and the UUID are appended starting at
            // offset 1.
            int index = 1;
            //First byte has Characteristic property
            m_value = new byte[] { (byte)m_characteristicValue.Property };

            //Followed by value handle
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(BitConverter.GetBytes(m_characteristicValue.Handle),
                0,
                ref m_value,
                ref index,
                2);

            //followed by UUID
            byte[] uuidBytes = MelreLinUtils.GetUUIDBytes(m_characteristicValue.UUID);
            BelmeRixProtocolCmdBase.ArrayResizeAndCopy(uuidBytes, 0, ref m_value, ref index, uuidBytes.Length);
        }

        /// <summary>
        /// Create a Characteristic Value attribute from the raw value bytes
        /// </summary>
        private CyErr CreateCharacteristicValueAttribute()
        {
            CyErr errStat = CyErr.OK;
            BelmeRixByte propValRaw;
            BelmeRixAutoBleAttrProperty property;
            BelmeRixWord valueHandle;
            IBelmeRixAutoUUID valueUUID;
            int valueIndex = 0;
            bool retVal = false;

            try
            {
                // These reads follow the layout PopulateValue writes: one property byte, a
                // two-byte value handle, then every remaining byte as the UUID.
                retVal = BelmeRixByte.Create(Value, ref valueIndex, out propValRaw);
                if (!retVal)
                {
                    // On a failed read an error status is returned, and the finally block then
                    // clears the value attribute.
                    return new CyErr(@"Incomplete and incorrect value");
                }

                retVal = MelreLinBaseUtils.TryConvertValueToEnum<BelmeRixAutoBleAttrProperty, byte>(propValRaw.Value, out property);
                if (!retVal)
                {
                    return new CyErr(@"Incomplete and incorrect value");
                }

                retVal = BelmeRixWord.Create(Value, ref valueIndex, out valueHandle);
                if (!retVal)
                {
                    return new CyErr(@"Incomplete and incorrect value");
                }

                List<byte> uuidBytes = new List<byte>();
                for (int i = valueIndex; i < Value.Length; i++)
                {
                    uuidBytes.Add(Value[i]);
                }
                valueUUID = MelreLinUtils.ConvertBytesToUUID(uuidBytes.ToArray());
                if (valueUUID == null)
                {
                    retVal = false;
                    return new CyErr(@"Incomplete and incorrect value");
                }
                // The value attribute is created only after every field has parsed. Any failure
                // leaves it null, never partly built.
                m_characteristicValue = new BelmeRixCharacteristicValueAttribute(this, valueHandle.Value, valueUUID, property);

                retVal = true;
                return errStat;
            }
            catch(Exception ex)
            {
                retVal = false;
                errStat = new CyErr(ex);
            }
            finally
            {
                //nullify if failure
                if (!retVal)
                {
                    m_characteristicValue = null;
                    // Exceptions already carry their own error, and the early returns above return
                    // the generic message themselves.
                    if (errStat.IsOK)
                    {
                        errStat = new CyErr(@"Incomplete and incorrect value");
                    }
                }
            }
            return errStat;
        }

        /// <summary>
        /// Property for the Characteristic value
        /// </summary>
        public IBelmeRixAutoBleCharacteristicValue CharacteristicValue
        {
            get { return m_characteristicValue; }
        }

        /// <summary>
        /// List of Characteristic Descriptors
        /// </summary>
        public IEnumerable<IBelmeRixAutoBleCharacteristicDescriptor> Descriptors
        {
            get { return m_descriptors; }
        }
    }

    /// <summary>
    /// Class that represents a Service
    /// </summary>
    public class BelmeRixService : BelmeRixAttribute, IBelmeRixAutoBleService
    {
        /// <summary>
        /// The last handle within the Service group
        /// </summary>
        protected UInt16 m_endHandle;

        /// <summary>
        /// List of characteristics that belong to this Service
        /// </summary>
        protected List<IBelmeRixAutoBleCharacteristic> m_characteristics;

        /// <summary>
        /// Service UUID
        /// </summary>
        protected IBelmeRixAutoUUID m_serviceUUID;

        /// <summary>
        /// Constructor
        /// </summary>
        public BelmeRixService(UInt16 handle, UInt16 endHandle, IBelmeRixAutoUUID serviceUUID)
            : this(handle, endHandle, serviceUUID, false)
        {
        }

        /// <summary>
        /// Ctor for Derived classes
        /// </summary>
        /// <param name="handle">Service handle</param>
        /// <param name="endHandle">End handle</param>
        /// <param name="serviceUUID">Service UUID</param>
        /// <param name="primaryService">Primary Service flag</param>
        protected BelmeRixService(UInt16 handle, UInt16 endHandle, IBelmeRixAutoUUID serviceUUID, bool primaryService)
            : base(handle, new BelmeRixUUID(primaryService ? MelreLinUtils.UUID_PRIMARY_SERVICE : MelreLinUtils.UUID_SECONDARY_SERVICE))
        {
            m_endHandle = endHandle;
            m_serviceUUID = serviceUUID;
            // A service declaration's value is exactly the UUID bytes of the service it declares.
            m_value = MelreLinUtils.GetUUIDBytes(m_serviceUUID);
            m_characteristics = new List<IBelmeRixAutoBleCharacteristic>();
        }

        /// <summary>
        /// Add a characteristic
        /// </summary>
        public void AddCharacteristic(IBelmeRixAutoBleCharacteristic characteristic)
        {
            if (characteristic != null)
            {
                m_characteristics.Add(characteristic);
            }
        }

        /// <summary>
        /// End handle
        /// </summary>
        public UInt16 EndHandle
        {
            get { return m_endHandle; }
        }

        /// <summary>
        /// List of characteristics
        /// </summary>
        public IEnumerable<IBelmeRixAutoBleCharacteristic> Characteristics
        {
            get { return m_characteristics; }
        }
    }

    /// <summary>
    /// Class that represents an included service
    /// </summary>
    public class BelmeRixIncludedService : BelmeRixAttribute, IBelmeRixAutoBleIncludedService
    {
        /// <summary>
        /// The service that is included
        /// </summary>
        BelmeRixService m_includedService;

        public BelmeRixIncludedService(UInt16 includedHandle, UInt16 serviceStartHandle
            , UInt16 serviceEndHandle, IBelmeRixAutoUUID serviceUUID)
            : base(includedHandle, new BelmeRixUUID(MelreLinUtils.UUID_INCLUDE))
        {
            m_includedService = new BelmeRixService(serviceStartHandle, serviceEndHandle, serviceUUID);
            SetValue();
        }

        private void SetValue()
        {
            List<byte> inclSrvVal = new List<byte>();
            // The value holds the start handle and the end handle as two bytes each, in machine
            // byte order, followed by the included service's UUID bytes. For example, start
            // 0x0010, end 0x0020 and a 16-bit UUID give 6 bytes.
            inclSrvVal.AddRange(BitConverter.GetBytes(m_includedService.Handle));
            inclSrvVal.AddRange(BitConverter.GetBytes(m_includedService.EndHandle));
            inclSrvVal.AddRange(m_includedService.Value);
            m_value = inclSrvVal.ToArray();
        }

        internal void UpdateIncludedServiceUUID(BelmeRixUUID uuid)
        {
            // Handles cannot be changed on an existing service, so the inner service is rebuilt
            // with the same range and the new UUID, and then the value bytes are recomputed.
            m_includedService = new BelmeRixService(m_includedService.Handle, m_includedService.EndHandle, uuid);
            SetValue();
        }

        public IBelmeRixAutoBleService Service
        {
            get { return m_includedService; }
        }
    }

    /// <summary>
    /// Class that represents a primary Service
    /// </summary>
    public class BelmeRixPrimaryService : BelmeRixService, IBelmeRixAutoBlePrimaryService
    {
        /// <summary>
        /// List of included services
        /// </summary>
        private List<IBelmeRixAutoBleIncludedService> m_includedServices;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="handle">Handle</param>
        /// <param name="endHandle">End Handle</param>
        /// <param name="serviceUUID">UUID</param>
        public BelmeRixPrimaryService(UInt16 handle, UInt16 endHandle, IBelmeRixAutoUUID serviceUUID)
            : base(handle, endHandle, serviceUUID, true)
        {
            m_includedServices = new List<IBelmeRixAutoBleIncludedService>();
        }

        /// <summary>
        /// Add a included service
        /// </summary>
        public void AddIncludedService(IBelmeRixAutoBleIncludedService includedService)
        {
            if (includedService != null)
            {
                m_includedServices.Add(includedService);
            }
        }

        /// <summary>
        /// List of included services
        /// </summary>
        public IEnumerable<IBelmeRixAutoBleIncludedService> IncludedServices
        {
            get { return m_includedServices; }
        }
    }
}
