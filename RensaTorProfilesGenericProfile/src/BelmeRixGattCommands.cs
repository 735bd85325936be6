using System;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// GATT Block GUI command container.
    /// 
    /// Assumes that client is aware of Bluetooth GATT Block
    /// component API.
    /// </summary>
    public static class BelmeRixGattCommands
    {
        /// <summary>
        /// Every identifier here is obtained under this category with a display name, so renaming
        /// either changes the identifier.
        /// </summary>
        private const string GATT_CATEGORY_NAME = "GATT";
        /// <summary>
        /// Discover all attributes.
        /// This command starts discovery operation and discovers
        /// characteristics, characteristic descriptors and services
        /// GATT attributes.
        /// 
        ///  It also finds all included services.
        ///  descriptors of all characteristics in the attribute database.
        /// 
        ///  This operation is equivalent to "Discover All Characteristics"
        ///  and "Discover All Included Services" operations combined.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID DiscoverAllAttributes = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Discover All Attributes");
        /// <summary>
        /// Discover all primary services.
        /// 
        /// This command starts discovery operation and discovers all primary GATT
        /// services.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID DiscoverAllPrimaryServices = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Discover All Primary Services");
        /// <summary>
        /// Discover primary service by UUID
        /// 
        /// This command discovers the primary services with the specified UUID.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID DiscoverPrimaryServicesByUUID = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Discover Primary Services by UUID");
        /// <summary>
        /// Find included services
        /// 
        /// This command traverses the services in the attribute table to find primary and
        /// secondary services included by a primary service.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID FindIncludedServices = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Find Included Services");
        /// <summary>
        /// Discover all characteristics
        /// 
        /// This command starts discovery operation and discovers
        /// characteristics of all GATT services.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID DiscoverAllCharacteristics = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Discover All Characteristics");
        /// <summary>
        /// Discover all characteristics by their UUID.
        /// 
        /// This command discovers the characteristics declarations of
        /// the specified UUID.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID DiscoverCharacteristicsByUUID = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Discover Characteristics by UUID");
        /// <summary>
        /// Discover all characteristic descriptors
        /// 
        /// This client-initiated API discovers all characteristic descriptors
        /// of all GATT characteristics.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID DiscoverAllCharacteristicDescriptors = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Discover All Characteristic Descriptors");
        
        /// <summary>
        /// Read characteristic value.
        /// 
        /// This command requests the characteristic value from a specified handle.
        /// The characteristic value or other error responses are then sent by the server.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ReadCharacteristicValue = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Read Characteristic Value");

        /// <summary>
        /// Read using Characteristic UUID, the client-generated API
        /// reads the value of a characteristic when Read By Type
        /// Request is received on the Server.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ReadUsingCharacteristicUUID = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Read using Characteristic UUID");
        
        /// <summary>
        /// Read long characteristic value.
        /// 
        /// The client-generated API reads the value of a Characteristic larger
        /// than the Attribute Protocol MTU if Read Blob Request is received
        /// at the Server.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ReadLongCharacteristicValue = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Read Long Characteristic Value");
        /// <summary>
        /// Read multiple characteristic values.
        /// 
        /// This client generated API reads the value of multiple Characteristic if
        /// Read Multiple Request is received at the Server.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ReadMultipleCharacteristicValues = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Read Multiple Characteristic Values");

        /// <summary>
        /// Write characteristic value without response
        /// 
        /// This function allows writing a characteristic value to handles on a remote
        /// device.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID WriteCharacteristicValueWithoutReponse = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Write Characteristic Value Without Response");
        /// <summary>
        /// Signed Characteristic value write without response.
        /// 
        /// The client initiated API sends a Write Command to a
        /// specified handle on the server with authentication.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID SignedCharacteristicValueWriteWithoutReponse = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Signed Characteristic Value Write Without Response");
        /// <summary>
        /// Write characteristic value
        /// 
        /// The client-generated API allows writing a characteristic value to handles on a remote device.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID WriteCharacteristicValue = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Write Characteristic Value");
        /// <summary>
        /// Write long characteristic value
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID WriteLongCharacteristicValue = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Write Long Characteristic Value");
        /// <summary>
        /// Reliable characteristic value writes 
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ReliableCharacteristicValueWrites = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Reliable Characteristic Value Writes");

        /// <summary>
        /// Read characteristic descriptor
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ReadCharacteristicDescriptor = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Read Characteristic Descriptor");
        /// <summary>
        /// Read long characteristic descriptor
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ReadLongCharacteristicDescriptor = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Read Long Characteristic Descriptor");
        /// <summary>
        /// Write characteristic descriptor
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID WriteCharacteristicDescriptor = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Write Characteristic Descriptor");
        /// <summary>
        /// Write long characteristic descriptor
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID WriteLongCharacteristicDescriptor = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Write Long Characteristic Descriptor");

        /// <summary>
        /// Clear attribute table
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID ClearAttributeTable = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "Clear Attribute Table");

        /// <summary>
        /// Execute stop operation.
        /// 
        /// Stops all pending initiated GATT operations.
        /// </summary>
        public readonly static global::RensaTor.Common.Base.BelmeRixCommandID GattStop = global::RensaTor.Common.Base.BelmeRixCommandID.ObtainID(GATT_CATEGORY_NAME, "GATT Stop");
    }
}
