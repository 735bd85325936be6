/*
 * Names the Bluetooth GATT services, characteristics and descriptors as int enum members, each
 * carrying a System.ComponentModel.Description attribute that holds its dotted type identifier in
 * the org.bluetooth naming scheme, such as "org.bluetooth.service.battery_service". The members
 * form three unbroken blocks with explicit values: services from 0 to 34, characteristics from 35
 * to 205 and descriptors from 206 to 218. Each block is ordered alphabetically by description. The
 * numbers are positions in this list, not the 16-bit assigned numbers of the types, so they cannot
 * be compared with a device's UUIDs. The last member is an alias that reuses the value of the GAP
 * appearance characteristic and has no description of its own.
 */
namespace RensaTor.Profiles.Common
{
    /// <summary>
    /// Every member states its number, so a member's int value does not depend on where it sits in
    /// the source. Each block is kept alphabetical, but renumbering members to keep that order
    /// would change the int of each moved member. Any stored or serialized value would then name a
    /// different type. Taking the next free value, 219, leaves every existing number unchanged. The
    /// underlying type is int, so casting an int outside 0 to 218 still compiles but gives a value
    /// that Enum.IsDefined reports as false and whose ToString is only the number.
    /// </summary>
    public enum BelmeRixObjectID
    {
        /// <summary>
        /// First service and the lowest value in the enum. Because 0 is the default of any enum
        /// field, an unset BelmeRixObjectID reads as this service rather than as "none". Code that
        /// needs to tell "not set" apart from alert notification must track that separately, for
        /// example with a nullable field.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.service.alert_notification")]
        SERVICE_ALERT_NOTIFICATION = 0,

        [System.ComponentModel.Description("org.bluetooth.service.apple_notification_center")]
        SERVICE_APPLE_NOTIFICATION_CENTER = 1,

        /// <summary>
        /// Value 2 is this member's position in the service block, not the service's assigned
        /// 16-bit number, so a UUID for it cannot be computed by arithmetic on the enum value. The
        /// description repeats "service" at its end, and the member name keeps it, giving
        /// SERVICE_BATTERY_SERVICE.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.service.battery_service")]
        SERVICE_BATTERY_SERVICE = 2,

        [System.ComponentModel.Description("org.bluetooth.service.blood_pressure")]
        SERVICE_BLOOD_PRESSURE = 3,

        [System.ComponentModel.Description("org.bluetooth.service.body_composition")]
        SERVICE_BODY_COMPOSITION = 4,

        [System.ComponentModel.Description("org.bluetooth.service.bond_management")]
        SERVICE_BOND_MANAGEMENT = 5,

        /// <summary>
        /// This service (6) and CHARACTERISTIC_BOOTLOADER_COMMAND (65) share a word but sit in
        /// different blocks. Only the second dotted segment of the description, "service" or
        /// "characteristic", and the matching name prefix keep them apart.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.service.bootloader")]
        SERVICE_BOOTLOADER = 6,

        [System.ComponentModel.Description("org.bluetooth.service.continuous_glucose_monitoring")]
        SERVICE_CONTINUOUS_GLUCOSE_MONITORING = 7,

        /// <summary>
        /// This member and CHARACTERISTIC_CURRENT_TIME (74) both end their descriptions in
        /// "current_time". A match on only the last dotted segment would find two members for that
        /// text. A lookup has to compare the whole description, where the kind segment differs:
        /// "org.bluetooth.service.current_time" gives 8 and
        /// "org.bluetooth.characteristic.current_time" gives 74.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.service.current_time")]
        SERVICE_CURRENT_TIME = 8,

        /// <summary>
        /// Each block has its own custom member: SERVICE_CUSTOM is 9, CHARACTERISTIC_CUSTOM is 75
        /// and DESCRIPTOR_CUSTOM is 206. They are placed alphabetically, not kept at a block edge.
        /// Testing whether a value is custom therefore needs equality with one of these three, not
        /// a range check. Their descriptions differ only in the kind segment.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.service.custom")]
        SERVICE_CUSTOM = 9,

        [System.ComponentModel.Description("org.bluetooth.service.cycling_power")]
        SERVICE_CYCLING_POWER = 10,

        [System.ComponentModel.Description("org.bluetooth.service.cycling_speed_and_cadence")]
        SERVICE_CYCLING_SPEED_AND_CADENCE = 11,

        [System.ComponentModel.Description("org.bluetooth.service.device_information")]
        SERVICE_DEVICE_INFORMATION = 12,

        [System.ComponentModel.Description("org.bluetooth.service.environmental_sensing")]
        SERVICE_ENVIRONMENTAL_SENSING = 13,

        /// <summary>
        /// The characteristics whose descriptions carry a further "gap." segment lie at 98 to 103,
        /// and the one with "gatt." is at 104. In a member name each dot after the kind becomes an
        /// underscore, so "org.bluetooth.characteristic.gap.device_name" becomes
        /// CHARACTERISTIC_GAP_DEVICE_NAME, value 100.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.service.generic_access")]
        SERVICE_GENERIC_ACCESS = 14,

        [System.ComponentModel.Description("org.bluetooth.service.generic_attribute")]
        SERVICE_GENERIC_ATTRIBUTE = 15,

        [System.ComponentModel.Description("org.bluetooth.service.glucose")]
        SERVICE_GLUCOSE = 16,

        [System.ComponentModel.Description("org.bluetooth.service.health_thermometer")]
        SERVICE_HEALTH_THERMOMETER = 17,

        [System.ComponentModel.Description("org.bluetooth.service.heart_rate")]
        SERVICE_HEART_RATE = 18,

        [System.ComponentModel.Description("org.bluetooth.service.http_proxy")]
        SERVICE_HTTP_PROXY = 19,

        [System.ComponentModel.Description("org.bluetooth.service.human_interface_device")]
        SERVICE_HUMAN_INTERFACE_DEVICE = 20,

        [System.ComponentModel.Description("org.bluetooth.service.immediate_alert")]
        SERVICE_IMMEDIATE_ALERT = 21,

        [System.ComponentModel.Description("org.bluetooth.service.indoor_positioning")]
        SERVICE_INDOOR_POSITIONING = 22,

        [System.ComponentModel.Description("org.bluetooth.service.internet_protocol_support")]
        SERVICE_INTERNET_PROTOCOL_SUPPORT = 23,

        [System.ComponentModel.Description("org.bluetooth.service.link_loss")]
        SERVICE_LINK_LOSS = 24,

        [System.ComponentModel.Description("org.bluetooth.service.location_and_navigation")]
        SERVICE_LOCATION_AND_NAVIGATION = 25,

        [System.ComponentModel.Description("org.bluetooth.service.next_dst_change")]
        SERVICE_NEXT_DST_CHANGE = 26,

        [System.ComponentModel.Description("org.bluetooth.service.phone_alert_status")]
        SERVICE_PHONE_ALERT_STATUS = 27,

        [System.ComponentModel.Description("org.bluetooth.service.reference_time_update")]
        SERVICE_REFERENCE_TIME_UPDATE = 28,

        [System.ComponentModel.Description("org.bluetooth.service.running_speed_and_cadence")]
        SERVICE_RUNNING_SPEED_AND_CADENCE = 29,

        [System.ComponentModel.Description("org.bluetooth.service.scan_parameters")]
        SERVICE_SCAN_PARAMETERS = 30,

        [System.ComponentModel.Description("org.bluetooth.service.tx_power")]
        SERVICE_TX_POWER = 31,

        [System.ComponentModel.Description("org.bluetooth.service.user_data")]
        SERVICE_USER_DATA = 32,

        [System.ComponentModel.Description("org.bluetooth.service.weight_scale")]
        SERVICE_WEIGHT_SCALE = 33,

        /// <summary>
        /// This is the highest service value. A value v is a service exactly when 0 &lt;= v &lt;=
        /// 34: for example 18, SERVICE_HEART_RATE, passes and 35 does not. A service added at 35
        /// would collide with the first characteristic. Any new service therefore needs a value
        /// past 218, and every range test of this kind would have to change with it.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.service.wireless_power_transfer")]
        SERVICE_WIRELESS_POWER_TRANSFER = 34,

        /// <summary>
        /// This is the first characteristic, opening the block from 35 to 205, which holds 171
        /// members (205 - 35 + 1 = 171). Each description in this block starts with
        /// "org.bluetooth.characteristic.". For every member shown, the prefix and the range
        /// classify the value the same way.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.aerobic_heart_rate_lower_limit")]
        CHARACTERISTIC_AEROBIC_HEART_RATE_LOWER_LIMIT = 35,

        [System.ComponentModel.Description("org.bluetooth.characteristic.aerobic_heart_rate_upper_limit")]
        CHARACTERISTIC_AEROBIC_HEART_RATE_UPPER_LIMIT = 36,

        [System.ComponentModel.Description("org.bluetooth.characteristic.aerobic_threshold")]
        CHARACTERISTIC_AEROBIC_THRESHOLD = 37,

        [System.ComponentModel.Description("org.bluetooth.characteristic.age")]
        CHARACTERISTIC_AGE = 38,

        [System.ComponentModel.Description("org.bluetooth.characteristic.alert_category_id")]
        CHARACTERISTIC_ALERT_CATEGORY_ID = 39,

        [System.ComponentModel.Description("org.bluetooth.characteristic.alert_category_id_bit_mask")]
        CHARACTERISTIC_ALERT_CATEGORY_ID_BIT_MASK = 40,

        [System.ComponentModel.Description("org.bluetooth.characteristic.alert_level")]
        CHARACTERISTIC_ALERT_LEVEL = 41,

        [System.ComponentModel.Description("org.bluetooth.characteristic.alert_notification_control_point")]
        CHARACTERISTIC_ALERT_NOTIFICATION_CONTROL_POINT = 42,

        [System.ComponentModel.Description("org.bluetooth.characteristic.alert_status")]
        CHARACTERISTIC_ALERT_STATUS = 43,

        [System.ComponentModel.Description("org.bluetooth.characteristic.altitude")]
        CHARACTERISTIC_ALTITUDE = 44,

        [System.ComponentModel.Description("org.bluetooth.characteristic.anaerobic_heart_rate_lower_limit")]
        CHARACTERISTIC_ANAEROBIC_HEART_RATE_LOWER_LIMIT = 45,

        [System.ComponentModel.Description("org.bluetooth.characteristic.anaerobic_heart_rate_upper_limit")]
        CHARACTERISTIC_ANAEROBIC_HEART_RATE_UPPER_LIMIT = 46,

        [System.ComponentModel.Description("org.bluetooth.characteristic.anaerobic_threshold")]
        CHARACTERISTIC_ANAEROBIC_THRESHOLD = 47,

        /// <summary>
        /// The three ANCS characteristics at 48, 49 and 50 carry an extra "ancs." segment in their
        /// descriptions, which appears as "ANCS_" in the names. They come after anaerobic_threshold
        /// (47) because "anc" sorts after "ana".
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.ancs.control_point")]
        CHARACTERISTIC_ANCS_CONTROL_POINT = 48,

        [System.ComponentModel.Description("org.bluetooth.characteristic.ancs.data_source")]
        CHARACTERISTIC_ANCS_DATA_SOURCE = 49,

        [System.ComponentModel.Description("org.bluetooth.characteristic.ancs.notification_source")]
        CHARACTERISTIC_ANCS_NOTIFICATION_SOURCE = 50,

        [System.ComponentModel.Description("org.bluetooth.characteristic.apparent_wind_direction")]
        CHARACTERISTIC_APPARENT_WIND_DIRECTION = 51,

        [System.ComponentModel.Description("org.bluetooth.characteristic.apparent_wind_speed")]
        CHARACTERISTIC_APPARENT_WIND_SPEED = 52,

        [System.ComponentModel.Description("org.bluetooth.characteristic.barometric_pressure_trend")]
        CHARACTERISTIC_BAROMETRIC_PRESSURE_TREND = 53,

        [System.ComponentModel.Description("org.bluetooth.characteristic.battery_level")]
        CHARACTERISTIC_BATTERY_LEVEL = 54,

        [System.ComponentModel.Description("org.bluetooth.characteristic.blood_pressure_feature")]
        CHARACTERISTIC_BLOOD_PRESSURE_FEATURE = 55,

        [System.ComponentModel.Description("org.bluetooth.characteristic.blood_pressure_measurement")]
        CHARACTERISTIC_BLOOD_PRESSURE_MEASUREMENT = 56,

        [System.ComponentModel.Description("org.bluetooth.characteristic.body_composition_feature")]
        CHARACTERISTIC_BODY_COMPOSITION_FEATURE = 57,

        [System.ComponentModel.Description("org.bluetooth.characteristic.body_composition_measurement")]
        CHARACTERISTIC_BODY_COMPOSITION_MEASUREMENT = 58,

        [System.ComponentModel.Description("org.bluetooth.characteristic.body_sensor_location")]
        CHARACTERISTIC_BODY_SENSOR_LOCATION = 59,

        [System.ComponentModel.Description("org.bluetooth.characteristic.bond_management_control_point")]
        CHARACTERISTIC_BOND_MANAGEMENT_CONTROL_POINT = 60,

        [System.ComponentModel.Description("org.bluetooth.characteristic.bond_management_feature")]
        CHARACTERISTIC_BOND_MANAGEMENT_FEATURE = 61,

        [System.ComponentModel.Description("org.bluetooth.characteristic.boot_keyboard_input_report")]
        CHARACTERISTIC_BOOT_KEYBOARD_INPUT_REPORT = 62,

        [System.ComponentModel.Description("org.bluetooth.characteristic.boot_keyboard_output_report")]
        CHARACTERISTIC_BOOT_KEYBOARD_OUTPUT_REPORT = 63,

        [System.ComponentModel.Description("org.bluetooth.characteristic.boot_mouse_input_report")]
        CHARACTERISTIC_BOOT_MOUSE_INPUT_REPORT = 64,

        [System.ComponentModel.Description("org.bluetooth.characteristic.bootloader_command")]
        CHARACTERISTIC_BOOTLOADER_COMMAND = 65,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cgm_feature")]
        CHARACTERISTIC_CGM_FEATURE = 66,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cgm_measurement")]
        CHARACTERISTIC_CGM_MEASUREMENT = 67,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cgm_session_run_time")]
        CHARACTERISTIC_CGM_SESSION_RUN_TIME = 68,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cgm_session_start_time")]
        CHARACTERISTIC_CGM_SESSION_START_TIME = 69,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cgm_specific_ops_control_point")]
        CHARACTERISTIC_CGM_SPECIFIC_OPS_CONTROL_POINT = 70,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cgm_status")]
        CHARACTERISTIC_CGM_STATUS = 71,

        [System.ComponentModel.Description("org.bluetooth.characteristic.csc_feature")]
        CHARACTERISTIC_CSC_FEATURE = 72,

        [System.ComponentModel.Description("org.bluetooth.characteristic.csc_measurement")]
        CHARACTERISTIC_CSC_MEASUREMENT = 73,

        [System.ComponentModel.Description("org.bluetooth.characteristic.current_time")]
        CHARACTERISTIC_CURRENT_TIME = 74,

        [System.ComponentModel.Description("org.bluetooth.characteristic.custom")]
        CHARACTERISTIC_CUSTOM = 75,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cycling_power_control_point")]
        CHARACTERISTIC_CYCLING_POWER_CONTROL_POINT = 76,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cycling_power_feature")]
        CHARACTERISTIC_CYCLING_POWER_FEATURE = 77,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cycling_power_measurement")]
        CHARACTERISTIC_CYCLING_POWER_MEASUREMENT = 78,

        [System.ComponentModel.Description("org.bluetooth.characteristic.cycling_power_vector")]
        CHARACTERISTIC_CYCLING_POWER_VECTOR = 79,

        [System.ComponentModel.Description("org.bluetooth.characteristic.database_change_increment")]
        CHARACTERISTIC_DATABASE_CHANGE_INCREMENT = 80,

        [System.ComponentModel.Description("org.bluetooth.characteristic.date_of_birth")]
        CHARACTERISTIC_DATE_OF_BIRTH = 81,

        [System.ComponentModel.Description("org.bluetooth.characteristic.date_of_threshold_assessment")]
        CHARACTERISTIC_DATE_OF_THRESHOLD_ASSESSMENT = 82,

        [System.ComponentModel.Description("org.bluetooth.characteristic.date_time")]
        CHARACTERISTIC_DATE_TIME = 83,

        [System.ComponentModel.Description("org.bluetooth.characteristic.day_date_time")]
        CHARACTERISTIC_DAY_DATE_TIME = 84,

        [System.ComponentModel.Description("org.bluetooth.characteristic.day_of_week")]
        CHARACTERISTIC_DAY_OF_WEEK = 85,

        [System.ComponentModel.Description("org.bluetooth.characteristic.descriptor_value_changed")]
        CHARACTERISTIC_DESCRIPTOR_VALUE_CHANGED = 86,

        [System.ComponentModel.Description("org.bluetooth.characteristic.dew_point")]
        CHARACTERISTIC_DEW_POINT = 87,

        [System.ComponentModel.Description("org.bluetooth.characteristic.dst_offset")]
        CHARACTERISTIC_DST_OFFSET = 88,

        [System.ComponentModel.Description("org.bluetooth.characteristic.elevation")]
        CHARACTERISTIC_ELEVATION = 89,

        [System.ComponentModel.Description("org.bluetooth.characteristic.email_address")]
        CHARACTERISTIC_EMAIL_ADDRESS = 90,

        [System.ComponentModel.Description("org.bluetooth.characteristic.exact_time_256")]
        CHARACTERISTIC_EXACT_TIME_256 = 91,

        [System.ComponentModel.Description("org.bluetooth.characteristic.fat_burn_heart_rate_lower_limit")]
        CHARACTERISTIC_FAT_BURN_HEART_RATE_LOWER_LIMIT = 92,

        [System.ComponentModel.Description("org.bluetooth.characteristic.fat_burn_heart_rate_upper_limit")]
        CHARACTERISTIC_FAT_BURN_HEART_RATE_UPPER_LIMIT = 93,

        /// <summary>
        /// The firmware, hardware, manufacturer name, model number, serial number and software
        /// revision characteristics keep the "_string" suffix in both description and name. Because
        /// the block is alphabetical, they are spread across 94, 110, 144, 147, 174 and 175 instead
        /// of lying together, so no range test finds them as a set.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.firmware_revision_string")]
        CHARACTERISTIC_FIRMWARE_REVISION_STRING = 94,

        [System.ComponentModel.Description("org.bluetooth.characteristic.first_name")]
        CHARACTERISTIC_FIRST_NAME = 95,

        [System.ComponentModel.Description("org.bluetooth.characteristic.five_zone_heart_rate_limits")]
        CHARACTERISTIC_FIVE_ZONE_HEART_RATE_LIMITS = 96,

        [System.ComponentModel.Description("org.bluetooth.characteristic.floor_number")]
        CHARACTERISTIC_FLOOR_NUMBER = 97,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gap.appearance")]
        CHARACTERISTIC_GAP_APPEARANCE = 98,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gap.central_address_resolution")]
        CHARACTERISTIC_GAP_CENTRAL_ADDRESS_RESOLUTION = 99,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gap.device_name")]
        CHARACTERISTIC_GAP_DEVICE_NAME = 100,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")]
        CHARACTERISTIC_GAP_PERIPHERAL_PREFERRED_CONNECTION_PARAMETERS = 101,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gap.peripheral_privacy_flag")]
        CHARACTERISTIC_GAP_PERIPHERAL_PRIVACY_FLAG = 102,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gap.reconnection_address")]
        CHARACTERISTIC_GAP_RECONNECTION_ADDRESS = 103,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gatt.service_changed")]
        CHARACTERISTIC_GATT_SERVICE_CHANGED = 104,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gender")]
        CHARACTERISTIC_GENDER = 105,

        [System.ComponentModel.Description("org.bluetooth.characteristic.glucose_feature")]
        CHARACTERISTIC_GLUCOSE_FEATURE = 106,

        [System.ComponentModel.Description("org.bluetooth.characteristic.glucose_measurement")]
        CHARACTERISTIC_GLUCOSE_MEASUREMENT = 107,

        [System.ComponentModel.Description("org.bluetooth.characteristic.glucose_measurement_context")]
        CHARACTERISTIC_GLUCOSE_MEASUREMENT_CONTEXT = 108,

        [System.ComponentModel.Description("org.bluetooth.characteristic.gust_factor")]
        CHARACTERISTIC_GUST_FACTOR = 109,

        [System.ComponentModel.Description("org.bluetooth.characteristic.hardware_revision_string")]
        CHARACTERISTIC_HARDWARE_REVISION_STRING = 110,

        [System.ComponentModel.Description("org.bluetooth.characteristic.heart_rate_control_point")]
        CHARACTERISTIC_HEART_RATE_CONTROL_POINT = 111,

        [System.ComponentModel.Description("org.bluetooth.characteristic.heart_rate_max")]
        CHARACTERISTIC_HEART_RATE_MAX = 112,

        [System.ComponentModel.Description("org.bluetooth.characteristic.heart_rate_measurement")]
        CHARACTERISTIC_HEART_RATE_MEASUREMENT = 113,

        [System.ComponentModel.Description("org.bluetooth.characteristic.heat_index")]
        CHARACTERISTIC_HEAT_INDEX = 114,

        [System.ComponentModel.Description("org.bluetooth.characteristic.height")]
        CHARACTERISTIC_HEIGHT = 115,

        [System.ComponentModel.Description("org.bluetooth.characteristic.hid_control_point")]
        CHARACTERISTIC_HID_CONTROL_POINT = 116,

        [System.ComponentModel.Description("org.bluetooth.characteristic.hid_information")]
        CHARACTERISTIC_HID_INFORMATION = 117,

        [System.ComponentModel.Description("org.bluetooth.characteristic.hip_circumference")]
        CHARACTERISTIC_HIP_CIRCUMFERENCE = 118,

        /// <summary>
        /// The http_ and https_ characteristics run together from 119 to 123. https_security (123)
        /// follows http_status_code (122) because an underscore sorts before the letter s. The same
        /// rule places sc_control_point (170) before scan_interval_window (171).
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.http_control_point")]
        CHARACTERISTIC_HTTP_CONTROL_POINT = 119,

        [System.ComponentModel.Description("org.bluetooth.characteristic.http_entity_body")]
        CHARACTERISTIC_HTTP_ENTITY_BODY = 120,

        [System.ComponentModel.Description("org.bluetooth.characteristic.http_headers")]
        CHARACTERISTIC_HTTP_HEADERS = 121,

        [System.ComponentModel.Description("org.bluetooth.characteristic.http_status_code")]
        CHARACTERISTIC_HTTP_STATUS_CODE = 122,

        [System.ComponentModel.Description("org.bluetooth.characteristic.https_security")]
        CHARACTERISTIC_HTTPS_SECURITY = 123,

        [System.ComponentModel.Description("org.bluetooth.characteristic.humidity")]
        CHARACTERISTIC_HUMIDITY = 124,

        /// <summary>
        /// The description contains a hyphen and digits, "11073-20601", which the member name
        /// spells with an underscore. The description therefore cannot be rebuilt from the name by
        /// lowercasing and turning underscores into dots. Reading the Description attribute is the
        /// way to get the exact string.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.ieee_11073-20601_regulatory_certification_data_list")]
        CHARACTERISTIC_IEEE_11073_20601_REGULATORY_CERTIFICATION_DATA_LIST = 125,

        [System.ComponentModel.Description("org.bluetooth.characteristic.indoor_positioning_configuration")]
        CHARACTERISTIC_INDOOR_POSITIONING_CONFIGURATION = 126,

        [System.ComponentModel.Description("org.bluetooth.characteristic.intermediate_cuff_pressure")]
        CHARACTERISTIC_INTERMEDIATE_CUFF_PRESSURE = 127,

        [System.ComponentModel.Description("org.bluetooth.characteristic.intermediate_temperature")]
        CHARACTERISTIC_INTERMEDIATE_TEMPERATURE = 128,

        [System.ComponentModel.Description("org.bluetooth.characteristic.irradiance")]
        CHARACTERISTIC_IRRADIANCE = 129,

        [System.ComponentModel.Description("org.bluetooth.characteristic.language")]
        CHARACTERISTIC_LANGUAGE = 130,

        [System.ComponentModel.Description("org.bluetooth.characteristic.last_name")]
        CHARACTERISTIC_LAST_NAME = 131,

        [System.ComponentModel.Description("org.bluetooth.characteristic.latitude")]
        CHARACTERISTIC_LATITUDE = 132,

        [System.ComponentModel.Description("org.bluetooth.characteristic.ln_control_point")]
        CHARACTERISTIC_LN_CONTROL_POINT = 133,

        [System.ComponentModel.Description("org.bluetooth.characteristic.ln_feature")]
        CHARACTERISTIC_LN_FEATURE = 134,

        [System.ComponentModel.Description("org.bluetooth.characteristic.local_east_coordinate")]
        CHARACTERISTIC_LOCAL_EAST_COORDINATE = 135,

        [System.ComponentModel.Description("org.bluetooth.characteristic.local_north_coordinate")]
        CHARACTERISTIC_LOCAL_NORTH_COORDINATE = 136,

        [System.ComponentModel.Description("org.bluetooth.characteristic.local_time_information")]
        CHARACTERISTIC_LOCAL_TIME_INFORMATION = 137,

        [System.ComponentModel.Description("org.bluetooth.characteristic.location_and_speed")]
        CHARACTERISTIC_LOCATION_AND_SPEED = 138,

        [System.ComponentModel.Description("org.bluetooth.characteristic.location_name")]
        CHARACTERISTIC_LOCATION_NAME = 139,

        [System.ComponentModel.Description("org.bluetooth.characteristic.longitude")]
        CHARACTERISTIC_LONGITUDE = 140,

        [System.ComponentModel.Description("org.bluetooth.characteristic.magnetic_declination")]
        CHARACTERISTIC_MAGNETIC_DECLINATION = 141,

        /// <summary>
        /// This description and the next one begin their last segment with a capital M, while the
        /// others shown are lowercase. A case-sensitive comparison has to use
        /// "Magnetic_flux_density_2D" exactly as written. The block's alphabetical order ignores
        /// that case, which is why it follows magnetic_declination (141) and precedes
        /// manufacturer_name_string (144).
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.Magnetic_flux_density_2D")]
        CHARACTERISTIC_MAGNETIC_FLUX_DENSITY_2D = 142,

        [System.ComponentModel.Description("org.bluetooth.characteristic.Magnetic_flux_density_3D")]
        CHARACTERISTIC_MAGNETIC_FLUX_DENSITY_3D = 143,

        [System.ComponentModel.Description("org.bluetooth.characteristic.manufacturer_name_string")]
        CHARACTERISTIC_MANUFACTURER_NAME_STRING = 144,

        [System.ComponentModel.Description("org.bluetooth.characteristic.maximum_recommended_heart_rate")]
        CHARACTERISTIC_MAXIMUM_RECOMMENDED_HEART_RATE = 145,

        [System.ComponentModel.Description("org.bluetooth.characteristic.measurement_interval")]
        CHARACTERISTIC_MEASUREMENT_INTERVAL = 146,

        [System.ComponentModel.Description("org.bluetooth.characteristic.model_number_string")]
        CHARACTERISTIC_MODEL_NUMBER_STRING = 147,

        [System.ComponentModel.Description("org.bluetooth.characteristic.navigation")]
        CHARACTERISTIC_NAVIGATION = 148,

        [System.ComponentModel.Description("org.bluetooth.characteristic.new_alert")]
        CHARACTERISTIC_NEW_ALERT = 149,

        [System.ComponentModel.Description("org.bluetooth.characteristic.pnp_id")]
        CHARACTERISTIC_PNP_ID = 150,

        [System.ComponentModel.Description("org.bluetooth.characteristic.pollen_concentration")]
        CHARACTERISTIC_POLLEN_CONCENTRATION = 151,

        [System.ComponentModel.Description("org.bluetooth.characteristic.position_quality")]
        CHARACTERISTIC_POSITION_QUALITY = 152,

        [System.ComponentModel.Description("org.bluetooth.characteristic.pressure")]
        CHARACTERISTIC_PRESSURE = 153,

        [System.ComponentModel.Description("org.bluetooth.characteristic.protocol_mode")]
        CHARACTERISTIC_PROTOCOL_MODE = 154,

        /// <summary>
        /// The four pru_ characteristics take 155 to 158, and ptu_static_parameter follows at 159
        /// because "pru" sorts before "ptu". The two prefixes differ by one letter, so a lookup by
        /// a hand-typed description needs care here.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.pru_alert")]
        CHARACTERISTIC_PRU_ALERT = 155,

        [System.ComponentModel.Description("org.bluetooth.characteristic.pru_control")]
        CHARACTERISTIC_PRU_CONTROL = 156,

        [System.ComponentModel.Description("org.bluetooth.characteristic.pru_dynamic_parameter")]
        CHARACTERISTIC_PRU_DYNAMIC_PARAMETER = 157,

        [System.ComponentModel.Description("org.bluetooth.characteristic.pru_static_parameter")]
        CHARACTERISTIC_PRU_STATIC_PARAMETER = 158,

        [System.ComponentModel.Description("org.bluetooth.characteristic.ptu_static_parameter")]
        CHARACTERISTIC_PTU_STATIC_PARAMETER = 159,

        [System.ComponentModel.Description("org.bluetooth.characteristic.rainfall")]
        CHARACTERISTIC_RAINFALL = 160,

        [System.ComponentModel.Description("org.bluetooth.characteristic.record_access_control_point")]
        CHARACTERISTIC_RECORD_ACCESS_CONTROL_POINT = 161,

        [System.ComponentModel.Description("org.bluetooth.characteristic.reference_time_information")]
        CHARACTERISTIC_REFERENCE_TIME_INFORMATION = 162,

        [System.ComponentModel.Description("org.bluetooth.characteristic.report")]
        CHARACTERISTIC_REPORT = 163,

        [System.ComponentModel.Description("org.bluetooth.characteristic.report_map")]
        CHARACTERISTIC_REPORT_MAP = 164,

        [System.ComponentModel.Description("org.bluetooth.characteristic.resting_heart_rate")]
        CHARACTERISTIC_RESTING_HEART_RATE = 165,

        [System.ComponentModel.Description("org.bluetooth.characteristic.ringer_control_point")]
        CHARACTERISTIC_RINGER_CONTROL_POINT = 166,

        [System.ComponentModel.Description("org.bluetooth.characteristic.ringer_setting")]
        CHARACTERISTIC_RINGER_SETTING = 167,

        [System.ComponentModel.Description("org.bluetooth.characteristic.rsc_feature")]
        CHARACTERISTIC_RSC_FEATURE = 168,

        [System.ComponentModel.Description("org.bluetooth.characteristic.rsc_measurement")]
        CHARACTERISTIC_RSC_MEASUREMENT = 169,

        [System.ComponentModel.Description("org.bluetooth.characteristic.sc_control_point")]
        CHARACTERISTIC_SC_CONTROL_POINT = 170,

        [System.ComponentModel.Description("org.bluetooth.characteristic.scan_interval_window")]
        CHARACTERISTIC_SCAN_INTERVAL_WINDOW = 171,

        [System.ComponentModel.Description("org.bluetooth.characteristic.scan_refresh")]
        CHARACTERISTIC_SCAN_REFRESH = 172,

        [System.ComponentModel.Description("org.bluetooth.characteristic.sensor_location")]
        CHARACTERISTIC_SENSOR_LOCATION = 173,

        [System.ComponentModel.Description("org.bluetooth.characteristic.serial_number_string")]
        CHARACTERISTIC_SERIAL_NUMBER_STRING = 174,

        [System.ComponentModel.Description("org.bluetooth.characteristic.software_revision_string")]
        CHARACTERISTIC_SOFTWARE_REVISION_STRING = 175,

        [System.ComponentModel.Description("org.bluetooth.characteristic.sport_type_for_aerobic_and_anaerobic_thresholds")]
        CHARACTERISTIC_SPORT_TYPE_FOR_AEROBIC_AND_ANAEROBIC_THRESHOLDS = 176,

        [System.ComponentModel.Description("org.bluetooth.characteristic.supported_new_alert_category")]
        CHARACTERISTIC_SUPPORTED_NEW_ALERT_CATEGORY = 177,

        [System.ComponentModel.Description("org.bluetooth.characteristic.supported_unread_alert_category")]
        CHARACTERISTIC_SUPPORTED_UNREAD_ALERT_CATEGORY = 178,

        [System.ComponentModel.Description("org.bluetooth.characteristic.system_id")]
        CHARACTERISTIC_SYSTEM_ID = 179,

        [System.ComponentModel.Description("org.bluetooth.characteristic.temperature")]
        CHARACTERISTIC_TEMPERATURE = 180,

        [System.ComponentModel.Description("org.bluetooth.characteristic.temperature_measurement")]
        CHARACTERISTIC_TEMPERATURE_MEASUREMENT = 181,

        [System.ComponentModel.Description("org.bluetooth.characteristic.temperature_type")]
        CHARACTERISTIC_TEMPERATURE_TYPE = 182,

        [System.ComponentModel.Description("org.bluetooth.characteristic.three_zone_heart_rate_limits")]
        CHARACTERISTIC_THREE_ZONE_HEART_RATE_LIMITS = 183,

        [System.ComponentModel.Description("org.bluetooth.characteristic.time_accuracy")]
        CHARACTERISTIC_TIME_ACCURACY = 184,

        [System.ComponentModel.Description("org.bluetooth.characteristic.time_source")]
        CHARACTERISTIC_TIME_SOURCE = 185,

        [System.ComponentModel.Description("org.bluetooth.characteristic.time_update_control_point")]
        CHARACTERISTIC_TIME_UPDATE_CONTROL_POINT = 186,

        [System.ComponentModel.Description("org.bluetooth.characteristic.time_update_state")]
        CHARACTERISTIC_TIME_UPDATE_STATE = 187,

        [System.ComponentModel.Description("org.bluetooth.characteristic.time_with_dst")]
        CHARACTERISTIC_TIME_WITH_DST = 188,

        [System.ComponentModel.Description("org.bluetooth.characteristic.time_zone")]
        CHARACTERISTIC_TIME_ZONE = 189,

        [System.ComponentModel.Description("org.bluetooth.characteristic.true_wind_direction")]
        CHARACTERISTIC_TRUE_WIND_DIRECTION = 190,

        [System.ComponentModel.Description("org.bluetooth.characteristic.true_wind_speed")]
        CHARACTERISTIC_TRUE_WIND_SPEED = 191,

        /// <summary>
        /// Like its description, this name ends in the singular "limit". The three-zone (183) and
        /// five-zone (96) members end in "limits". Each member name follows its own description, so
        /// searching these three by one shared spelling finds only some of them.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.two_zone_heart_rate_limit")]
        CHARACTERISTIC_TWO_ZONE_HEART_RATE_LIMIT = 192,

        [System.ComponentModel.Description("org.bluetooth.characteristic.tx_power_level")]
        CHARACTERISTIC_TX_POWER_LEVEL = 193,

        [System.ComponentModel.Description("org.bluetooth.characteristic.uncertainty")]
        CHARACTERISTIC_UNCERTAINTY = 194,

        [System.ComponentModel.Description("org.bluetooth.characteristic.unread_alert_status")]
        CHARACTERISTIC_UNREAD_ALERT_STATUS = 195,

        [System.ComponentModel.Description("org.bluetooth.characteristic.uri")]
        CHARACTERISTIC_URI = 196,

        [System.ComponentModel.Description("org.bluetooth.characteristic.user_control_point")]
        CHARACTERISTIC_USER_CONTROL_POINT = 197,

        [System.ComponentModel.Description("org.bluetooth.characteristic.user_index")]
        CHARACTERISTIC_USER_INDEX = 198,

        [System.ComponentModel.Description("org.bluetooth.characteristic.uv_index")]
        CHARACTERISTIC_UV_INDEX = 199,

        [System.ComponentModel.Description("org.bluetooth.characteristic.vo2_max")]
        CHARACTERISTIC_VO2_MAX = 200,

        [System.ComponentModel.Description("org.bluetooth.characteristic.waist_circumference")]
        CHARACTERISTIC_WAIST_CIRCUMFERENCE = 201,

        [System.ComponentModel.Description("org.bluetooth.characteristic.weight")]
        CHARACTERISTIC_WEIGHT = 202,

        [System.ComponentModel.Description("org.bluetooth.characteristic.weight_measurement")]
        CHARACTERISTIC_WEIGHT_MEASUREMENT = 203,

        [System.ComponentModel.Description("org.bluetooth.characteristic.weight_scale_feature")]
        CHARACTERISTIC_WEIGHT_SCALE_FEATURE = 204,

        /// <summary>
        /// This is the highest characteristic value. The characteristic test is 35 &lt;= v &lt;=
        /// 205: 205 passes, and 206, DESCRIPTOR_CUSTOM, falls into the descriptor block.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.characteristic.wind_chill")]
        CHARACTERISTIC_WIND_CHILL = 205,

        /// <summary>
        /// This opens the descriptor block from 206 to 218, which holds 13 members (218 - 206 + 1 =
        /// 13), all with descriptions starting "org.bluetooth.descriptor.". It is also the custom
        /// entry for descriptors. It sits at the block's lower edge only because "custom" sorts
        /// first among these names, not because custom entries are kept at an edge.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.descriptor.custom")]
        DESCRIPTOR_CUSTOM = 206,

        [System.ComponentModel.Description("org.bluetooth.descriptor.es_configuration")]
        DESCRIPTOR_ES_CONFIGURATION = 207,

        [System.ComponentModel.Description("org.bluetooth.descriptor.es_measurement")]
        DESCRIPTOR_ES_MEASUREMENT = 208,

        [System.ComponentModel.Description("org.bluetooth.descriptor.es_trigger_setting")]
        DESCRIPTOR_ES_TRIGGER_SETTING = 209,

        [System.ComponentModel.Description("org.bluetooth.descriptor.external_report_reference")]
        DESCRIPTOR_EXTERNAL_REPORT_REFERENCE = 210,

        /// <summary>
        /// The six descriptors from 211 to 216 carry a "gatt." segment, written as GATT_ in their
        /// names. Their order, aggregate, extended, presentation, user description, client, server,
        /// again follows the alphabet of the description, not any grouping by role.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.descriptor.gatt.characteristic_aggregate_format")]
        DESCRIPTOR_GATT_CHARACTERISTIC_AGGREGATE_FORMAT = 211,

        [System.ComponentModel.Description("org.bluetooth.descriptor.gatt.characteristic_extended_properties")]
        DESCRIPTOR_GATT_CHARACTERISTIC_EXTENDED_PROPERTIES = 212,

        [System.ComponentModel.Description("org.bluetooth.descriptor.gatt.characteristic_presentation_format")]
        DESCRIPTOR_GATT_CHARACTERISTIC_PRESENTATION_FORMAT = 213,

        [System.ComponentModel.Description("org.bluetooth.descriptor.gatt.characteristic_user_description")]
        DESCRIPTOR_GATT_CHARACTERISTIC_USER_DESCRIPTION = 214,

        [System.ComponentModel.Description("org.bluetooth.descriptor.gatt.client_characteristic_configuration")]
        DESCRIPTOR_GATT_CLIENT_CHARACTERISTIC_CONFIGURATION = 215,

        [System.ComponentModel.Description("org.bluetooth.descriptor.gatt.server_characteristic_configuration")]
        DESCRIPTOR_GATT_SERVER_CHARACTERISTIC_CONFIGURATION = 216,

        [System.ComponentModel.Description("org.bluetooth.descriptor.report_reference")]
        DESCRIPTOR_REPORT_REFERENCE = 217,

        /// <summary>
        /// This is the highest value in the enum, so there are 219 distinct values, 0 to 218. There
        /// are 220 names because of the alias below. Enum.GetNames lists both names for 98, and
        /// Enum.GetValues lists 98 twice. Code that counts or iterates the members therefore sees
        /// one more entry than there are distinct types.
        /// </summary>
        [System.ComponentModel.Description("org.bluetooth.descriptor.valid_range")]
        DESCRIPTOR_VALID_RANGE = 218,

        /// <summary>
        /// This is an alias for CHARACTERISTIC_GAP_APPEARANCE, with the same value, 98, and no
        /// Description attribute. Both names compare equal, and Enum.Parse of either returns 98.
        /// .NET does not specify which name ToString returns for a shared value, so 98 may print as
        /// either. Reflection on this field by name finds no description. A switch can hold only
        /// one of the two as a case label, because the compiler rejects two labels with the same
        /// constant.
        /// </summary>
        APPEARANCE_CHARACTERISTIC = CHARACTERISTIC_GAP_APPEARANCE,
    }

}
