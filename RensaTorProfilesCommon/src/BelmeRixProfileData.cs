/*
 * Builds a lazily created catalogue of BLE profiles, services, characteristics and descriptors
 * from XML resources, and supplies the GATT constants and XML helpers around it. The first
 * GetInstance call runs the constructor, which walks the string-to-BelmeRixObjectID map from
 * MelreLinUtils. For each string it fetches XML through BelmeRixProfileResource.GetXml, picks the
 * object kind by prefix in GetBleObjectType, and deserializes it with one of the shared static
 * serializers. GetBleObjectsByType later filters that dictionary by kind using the same map. The
 * serialization helpers catch errors and return empty text or default values instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace RensaTor.Profiles.Common
{
    public class BelmeRixProfileData
    {
        //---------------------------------------
        // Singleton implementation
        //---------------------------------------
        // Private constructor.    
        private BelmeRixProfileData()
        {
            // All resource XML is loaded here, once, because the constructor only runs through
            // GetInstance's first call.
            FillBleObjects();
        }

        // Creates singleton instance.
        public static BelmeRixProfileData GetInstance()
        {
            // Lazy creation, so the loading cost falls on the first caller; later calls return the
            // same instance and its already filled dictionary.
            if (m_instance == null)
            {
                m_instance = new BelmeRixProfileData();
            }

            return m_instance;
        }

        //---------------------------------------
        // Constants
        //---------------------------------------
        #region Constants
        public const string BLUETOOTH_BASE_UUID = "0000000000001000800000805F9B34FB";
        /// <summary>
        /// These ids follow the "org.bluetooth.&lt;kind&gt;." pattern that GetBleObjectPrefix
        /// builds, so GetBleObjectType classifies GATT_SERVICE_ID as SERVICE and
        /// DEVICE_NAME_CHARACTERISTIC_ID as CHARACTERISTIC.
        /// </summary>
        public const string CUSTOM_PROFILE_ID = "org.bluetooth.profile.custom";
        public const string GATT_SERVICE_ID = "org.bluetooth.service.generic_attribute";
        public const string GAP_SERVICE_ID = "org.bluetooth.service.generic_access";
        public const string DEVICE_NAME_CHARACTERISTIC_ID = "org.bluetooth.characteristic.gap.device_name";
        public const string HID_REPORT_CHAR_ID = "org.bluetooth.characteristic.report_map";

        public const int UUID_16BIT_STRING_LENGTH = 4;
        public const int UUID_32BIT_STRING_LENGTH = 8;
        public const int UUID_128BIT_STRING_LENGTH = 32;

        /// <summary>
        /// Two hex digits make one byte, so the 4, 8 and 32 character forms give 2, 4 and 16 bytes.
        /// </summary>
        public const int UUID_16BIT_BYTE_LENGTH = UUID_16BIT_STRING_LENGTH / 2;
        public const int UUID_32BIT_BYTE_LENGTH = UUID_32BIT_STRING_LENGTH / 2;
        public const int UUID_128BIT_BYTE_LENGTH = UUID_128BIT_STRING_LENGTH / 2;
        
        public const int UUID_16BIT_START_INDEX = 4;
        public const int UUID_32BIT_START_INDEX = 0;

        public const int FIELD_LENGTH_MIN = 0;
        public const int FIELD_LENGTH_MAX = 0xFF;

        public const int SERVICE_FIRST_ID_INDEX = 6;

		public const int DEVICE_ADDRESS_BYTE_LENGTH = 6;

        /// <summary>
        /// Bluetooth expresses these timings as integer counts of a unit. For example, a raw
        /// connection interval of 6 gives 6 × 1.25 = 7.5 ms, which is CONN_INTERVAL_RANGE_MIN, and
        /// 3200 gives 4000 ms, the maximum. A raw timeout of 10 gives 10 × 10 = 100 ms, which is
        /// CONN_TIMEOUT_MIN.
        /// </summary>
        public const double TIME_INTERVAL_MULT_ADV_SCAN = 0.625; // ms
        public const double TIME_INTERVAL_MULT_CONN = 1.25; // ms
        public const double TIME_MULT_CONN_TIMEOUT = 10;    // ms

        public const double ADV_INTERVAL_MIN_FAST = 20; // ms
        public const double ADV_INTERVAL_MAX_FAST = 30; // ms
        public const double ADV_INTERVAL_MIN_REDUCED = 1000; // ms
        public const double ADV_INTERVAL_MAX_REDUCED = 2500; // ms

        /// <summary>
        /// In 0.625 ms units, 4 × 0.625 = 2.5 ms and 16384 × 0.625 = 10240 ms bound both the scan
        /// interval and the scan window.
        /// </summary>
        public const double SCAN_INTERVAL_MIN_FAST = 2.5; // ms
        public const double SCAN_INTERVAL_MAX_FAST = 10240;   // ms
        public const double SCAN_INTERVAL_FAST = 30;    // ms
        public const double SCAN_INTERVAL_MIN_REDUCED = 1280; // ms
        public const double SCAN_INTERVAL_MAX_REDUCED = 2560; // ms

        public const double SCAN_WINDOW_MIN = 2.5;    // ms
        public const double SCAN_WINDOW_MAX = 10240;  // ms
        public const double SCAN_WINDOW_FAST = 30;     // ms
        public const double SCAN_WINDOW_REDUCED = 1125; // ms

        public const double CONN_INTERVAL_RANGE_MIN = 7.5;   // ms
        public const double CONN_INTERVAL_RANGE_MAX = 4000;  // ms

        public const int SLAVE_LATENCY_MIN = 0;
        public const int SLAVE_LATENCY_MAX = 500;
        public const int SLAVE_LATENCY_DEFAULT = 0;

        public const double CONN_TIMEOUT_MIN = 100;  // ms
        public const double CONN_TIMEOUT_MAX = 32000; // ms
        public const double CONN_TIMEOUT_DEFAULT = 10000; // ms

        public const sbyte TX_POWER_MIN = -127;    // dBm
        public const sbyte TX_POWER_MAX = 127;     // dBm

        public const sbyte LOCAL_NAME_MIN = 1;
        public const sbyte LOCAL_NAME_MAX = 30;
        #endregion

        #region Constants Field

        /// <summary>
        /// GATT attribute type values: 0x2800 to 0x2803 are declaration types and 0x2900 to 0x2905
        /// are descriptor types.
        /// </summary>
        public const UInt16 UUID_PRIMARY_SERVICE = 0x2800;

        public const UInt16 UUID_SECONDARY_SERVICE = 0x2801;

        public const UInt16 UUID_INCLUDE = 0x2802;

        public const UInt16 UUID_CHARACTERISTIC = 0x2803;

        public const UInt16 UUID_CHAR_EXT_PROPERTIES = 0x2900;

        public const UInt16 UUID_CHAR_USER_DESC = 0x2901;

        public const UInt16 UUID_CLIENT_CHAR_CONFIG_DESC = 0x2902;

        public const UInt16 UUID_SERVER_CHAR_CONFIG_DESC = 0x2903;

        public const UInt16 UUID_CHAR_FORMAT_DESC = 0x2904;

        public const UInt16 UUID_CLIENT_CHAR_CONFIG_AGGR_FORMAT_DESC = 0x2905;

        #endregion

        #region Custom Constants

        /// <summary>
        /// Fixed positions 0, 1 and 2 for the client, server and client-server custom roles.
        /// </summary>
        public const int CUSTOM_ROLE_CLIENT_INDEX = 0;
        public const int CUSTOM_ROLE_SERVER_INDEX = 1;
        public const int CUSTOM_ROLE_CLIENT_SERVER_INDEX = 2;

        #endregion

        #region BelmeRixObjects

        /// <summary>
        /// Returns the live dictionary, so changes made by callers affect every user of the
        /// singleton. Values can be null for objects whose XML did not deserialize.
        /// </summary>
        public Dictionary<BelmeRixObjectID, ICyBaseBleObject> BleObjects
        {
            get { return m_bleObjects; }
        }

        private Dictionary<BelmeRixObjectID, ICyBaseBleObject> m_bleObjects = new Dictionary<BelmeRixObjectID, ICyBaseBleObject>();

        #endregion

        #region Methods

        /// <summary>
        /// Tests every enum value in declaration order and returns the first whose prefix starts
        /// the id. PROFILE is the result when nothing matches. Because the prefixes have no
        /// trailing dot, "org.bluetooth.service.x" matches SERVICE through "org.bluetooth.service".
        /// </summary>
        public static CyEBleOblectType GetBleObjectType(string id)
        {
            CyEBleOblectType type = CyEBleOblectType.PROFILE;
            string bleObjectPrefix;

            foreach (CyEBleOblectType bleObjType in Enum.GetValues(typeof(CyEBleOblectType)))
            {
                bleObjectPrefix = GetBleObjectPrefix(bleObjType);

                if (id.StartsWith(bleObjectPrefix))
                {
                    type = bleObjType;
                    break;
                }
            }

            return type;
        }

        public static string GetBleObjectPrefix(CyEBleOblectType bleObjectType)
        {
            // For example, PROFILE yields "org.bluetooth.profile". Enum values without a case
            // yield only the bare "org.bluetooth." text.
            string result = "org.bluetooth.";

            switch (bleObjectType)
            {
                case CyEBleOblectType.PROFILE:
                    result += "profile";
                    break;
                case CyEBleOblectType.SERVICE:
                    result += "service";
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    result += "characteristic";
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    result += "descriptor";
                    break;
                default:
            		/*Do nothing*/
                    break;
            }

            return result;
        }

        private void FillBleObjects()
        {
            // Clearing first means a repeated fill starts empty. Add throws if two strings in the
            // map give the same BelmeRixObjectID.
            BleObjects.Clear();

            Dictionary<string, BelmeRixObjectID> dict = RensaTor.Common.MelreLinUtils.GetEnumWithDescriptionAsDictionary<BelmeRixObjectID>();
            ICyBaseBleObject bleObject;

            // One entry is added per BelmeRixObjectID value that has a description, keyed by its enum
            // value. An object whose XML fails to deserialize is stored as null, not skipped.
            foreach (string bleObjectId in dict.Keys)
            {
                bleObject = LoadBleObject(bleObjectId);
                BleObjects.Add(dict[bleObjectId], bleObject);
            }
        }

        /// <summary>
        /// Rebuilds the string map on every call instead of caching it. The result follows the
        /// map's key order and may contain null entries.
        /// </summary>
        public List<ICyBaseBleObject> GetBleObjectsByType(CyEBleOblectType objType)
        {
            List<ICyBaseBleObject> objectsList = new List<ICyBaseBleObject>();
            Dictionary<string, BelmeRixObjectID> dict = RensaTor.Common.MelreLinUtils.GetEnumWithDescriptionAsDictionary<BelmeRixObjectID>();
            CyEBleOblectType bleObjType;

            foreach (string bleObjectId in dict.Keys)
            {
                bleObjType = GetBleObjectType(bleObjectId);

                if (bleObjType == objType)
                {
                    objectsList.Add(BleObjects[dict[bleObjectId]]);
                }
            }

            return objectsList;
        }

        private ICyBaseBleObject LoadBleObject(string id)
        {
            // GetXml throws if no resource exists under the converted name, so every mapped id
            // needs matching XML.
            string xml = BelmeRixProfileResource.GetXml(id);

            CyEBleOblectType type = GetBleObjectType(id);
            ICyBaseBleObject bleObj = null;

            // Each kind uses its own cached serializer. A kind outside the four cases leaves the
            // result null.
            switch (type)
            {
                case CyEBleOblectType.PROFILE:
                    bleObj = Deserialize<CyProfile>(xml, m_serializerCyProfile);
                    break;
                case CyEBleOblectType.SERVICE:
                    bleObj = Deserialize<CyService>(xml, m_serializerCyService);
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    bleObj = Deserialize<CyCharacteristic>(xml, m_serializerCyCharacteristic);
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    bleObj = Deserialize<CyDescriptor>(xml, m_serializerCyDescriptor);
                    break;
                default:
                    // do nothing 
                    break;
            }

            return bleObj;
        }

        /// <summary>
        /// Primary and PrimarySingleInstance map to 0x2800, while Secondary and PrimaryOfSecondary
        /// map to 0x2801, with the matching resource text written to comment. Any other value
        /// returns 0 and leaves comment as the caller passed it.
        /// </summary>
        public static UInt16 GetServiceDeclarationUUID(CyEServiceDeclaration serviceDeclaration, ref string comment)
        {
            UInt16 uuid = 0;

            switch (serviceDeclaration)
            {
                case CyEServiceDeclaration.PrimarySingleInstance:
                case CyEServiceDeclaration.Primary:
                    uuid = UUID_PRIMARY_SERVICE;
                    comment = RensaTor.Profiles.Common.ResourceXML.CommentPrimaryService;
                    break;
                case CyEServiceDeclaration.Secondary:
                case CyEServiceDeclaration.PrimaryOfSecondary:
                    uuid = UUID_SECONDARY_SERVICE;
                    comment = RensaTor.Profiles.Common.ResourceXML.CommentSecondaryService;
                    break;
                default:
                    uuid = 0;
                    break;
            }

            return uuid;
        }

        #endregion

        #region Static Methods

        #region Serialization / Deserialization

        /// <summary>
        /// Builds a new serializer on every call. The overload below lets callers pass one of the
        /// cached static serializers instead.
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            return Serialize(obj, serializer);
        }

        public static string Serialize<T>(T obj, XmlSerializer serializer)
        {
            string xml = "";

            using (StringWriter sw = new StringWriter())
            {
                try
                {
                    // Every exception is swallowed here.
                    serializer.Serialize(sw, obj);
                }
                catch
                {
                    //Stop exceptions leaking from this class
                }
                // Whatever the writer holds is returned even after a failure, which may be empty
                // or partial XML.
                xml = sw.ToString();
            }

            return xml;
        }

        public static T Deserialize<T>(string serializedXml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            return Deserialize<T>(serializedXml, serializer);
        }

        /// <summary>
        /// XmlSerializer reports malformed XML as InvalidOperationException, so such input yields
        /// default(T), which is null for classes. Other exceptions propagate, including an
        /// InvalidCastException when the serializer's type does not fit T.
        /// </summary>
        public static T Deserialize<T>(string serializedXml, XmlSerializer serializer)
        {
            T tObj = default(T);

            using (StringReader sr = new StringReader(serializedXml))
            {
                try
                {
                    tObj = (T)serializer.Deserialize(sr);
                }
                catch (InvalidOperationException)
                {
                    //Ignore exception - return default value.
                }
            }
            return tObj;

        }

        #endregion

        //---------------------------------------
        // Private part
        //---------------------------------------
        #region Private

        // BLE profiles data instance.
        private static BelmeRixProfileData m_instance = null;

        /// <summary>
        /// Each serializer is built once for its type and shared by all calls, which avoids the
        /// cost of constructing XmlSerializer repeatedly. LoadBleObject relies on these already
        /// existing when the singleton is first created.
        /// </summary>
        public static readonly XmlSerializer m_serializerCyProfile = new XmlSerializer(typeof(CyProfile));
        public static readonly XmlSerializer m_serializerCyProfileRole = new XmlSerializer(typeof(CyProfileRole));
        public static readonly XmlSerializer m_serializerCyService = new XmlSerializer(typeof(CyService));
        public static readonly XmlSerializer m_serializerCyCharacteristic = new XmlSerializer(typeof(CyCharacteristic));
        public static readonly XmlSerializer m_serializerCyDescriptor = new XmlSerializer(typeof(CyDescriptor));

        #endregion Private
        #endregion Static Methods
    }

    public static class BelmeRixProfileResource
    {
        #region Static member

        /// <summary>
        /// Resource names cannot contain dots or hyphens, so both become underscores:
        /// "org.bluetooth.service.generic_access" looks up "org_bluetooth_service_generic_access".
        /// </summary>
        public static string GetXml(string name)
        {
            // When no resource has that name, GetObject returns null and the ToString call throws
            // NullReferenceException.
            return RensaTor.Profiles.Common.ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
        }
        #endregion Static member
    }
}
