using System.Xml.Serialization;

namespace RensaTor.Profiles.Common
{
    #region enums

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "descriptor_requirements")]
    public enum CyEDescriptorRequirements
    {

        /// <remarks/>
        if_multiple_service_instances,

        /// <remarks/>
        if_notify_or_indicate_supported,

        /// <remarks/>
        if_characteristic_write_supported,

        /// <remarks/>
        if_broadcast_supported,

        /// <remarks/>
        if_multiple_characteristics_implemented,

        /// <remarks/>
        if_characteristic_supported,

        /// <remarks/>
        Mandatory,

        /// <remarks/>
        Optional,
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "characteristic_security")]
    public enum CyECharacteristicSecurity
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Unauthenticated Read")]
        UnauthenticatedRead,

        /// <remarks/>
        Authentication,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("Writable With Authentication")]
        WritableWithAuthentication,

        /// <remarks/>
        Encryption,

        /// <remarks/>
        EncryptionWrite,
    }


    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "gap_role")]
    public enum CyEGapRoleBase
    {

        /// <remarks/>
        Peripheral = 1,

        /// <remarks/>
        Central = 2,

        /// <remarks/>
        PeripheralAndCentral = 3,

        /// <remarks/>
        Broadcaster = 4,

        /// <remarks/>
        Observer = 8,
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "configuration_type")]
    public enum CyEConfigurationType
    {

        /// <remarks/>
        must_support_one_of,

        /// <remarks/>
        if_any_supported_all_must_be_supported,

        /// <remarks/>
        must_support_target_if_supported,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false, AnonymousType = true, TypeName = "ItemsChoiceType")]
    public enum CyEItemsChoiceType
    {

        /// <remarks/>
        AdditionalValues,

        /// <remarks/>
        BinaryExponent,

        /// <remarks/>
        BitField,

        /// <remarks/>
        DecimalExponent,

        /// <remarks/>
        Description,

        /// <remarks/>
        Enumerations,

        /// <remarks/>
        Format,

        /// <remarks/>
        Maximum,

        /// <remarks/>
        Minimum,

        /// <remarks/>
        Multiplier,

        /// <remarks/>
        Reference,

        /// <remarks/>
        Unit,

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        format = Format,
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "Formats")]
    public enum CyEFormats
    {

        /// <remarks/>
        boolean,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2bit")]
        Item2bit,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("4bit")]
        Item4bit,

        /// <remarks/>
        nibble,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("8bit")]
        Item8bit,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("16bit")]
        Item16bit,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("24bit")]
        Item24bit,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("32bit")]
        Item32bit,

        /// <remarks/>
        uint8,

        /// <remarks/>
        uint12,

        /// <remarks/>
        uint16,

        /// <remarks/>
        uint24,

        /// <remarks/>
        uint32,

        /// <remarks/>
        uint40,

        /// <remarks/>
        uint48,

        /// <remarks/>
        uint64,

        /// <remarks/>
        uint128,

        /// <remarks/>
        sint8,

        /// <remarks/>
        sint12,

        /// <remarks/>
        sint16,

        /// <remarks/>
        sint24,

        /// <remarks/>
        sint32,

        /// <remarks/>
        sint48,

        /// <remarks/>
        sint64,

        /// <remarks/>
        sint128,

        /// <remarks/>
        float32,

        /// <remarks/>
        float64,

        /// <remarks/>
        SFLOAT,

        /// <remarks/>
        FLOAT,

        /// <remarks/>
        duint16,

        /// <remarks/>
        utf8s,

        /// <remarks/>
        utf16s,

        /// <remarks/>
        characteristic,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("struct")]
        struct_t,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("reg-cert-data-list")]
        regcertdatalist,

        /// <remarks/>
        gatt_uuid,

        /// <remarks/>
        variable,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("sint16 Array[]")]
        sint16_array,

        /// <remarks/>
        uint8_array,

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        E_BOOLEAN = boolean
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "PropertyRequirements")]
    public enum CyEPropertyRequirements
    {
        /// <remarks/>
        Mandatory,

        /// <remarks/>
        Optional,

        /// <remarks/>
        Excluded,

        /// <remarks/>
        C1,

        /// <remarks/>
        C2,

        /// <remarks/>
        C3,

        /// <remarks/>
        C4,

        /// <remarks/>
        C5,

        /// <remarks/>
        C6,

        /// <remarks/>
        C7,

        /// <remarks/>
        C8,

        /// <remarks/>
        C9,

        /// <remarks/>
        C10,
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "Requirement")]
    public enum CyERequirement
    {

        /// <remarks/>
        Mandatory,

        /// <remarks/>
        Optional,

        /// <remarks/>
        Conditional,

        /// <remarks/>
        C1,

        /// <remarks/>
        C2,

        /// <remarks/>
        C3,

        /// <remarks/>
        C4,

        /// <remarks/>
        C5,

        /// <remarks/>
        C6,

        /// <remarks/>
        C7,

        /// <remarks/>
        C8,

        /// <remarks/>
        C9,

        /// <remarks/>
        C10,

        /// <remarks/>
        C11,

        /// <remarks/>
        C12,

        /// <remarks/>
        C13,

        /// <remarks/>
        C14,

        /// <remarks/>
        C15,

        /// <remarks/>
        C16,

        /// <remarks/>
        C17,

        /// <remarks/>
        C18,

        /// <remarks/>
        C19,

        /// <remarks/>
        C20,
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "Conditions")]
    public enum CyEConditions
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("N/A")]
        NA,

        /// <remarks/>
        C1,

        /// <remarks/>
        C2,

        /// <remarks/>
        C3,

        /// <remarks/>
        C4,

        /// <remarks/>
        C5,

        /// <remarks/>
        C6,

        /// <remarks/>
        C7,

        /// <remarks/>
        C8,

        /// <remarks/>
        C9,

        /// <remarks/>
        C10,

        /// <remarks/>
        C11,

        /// <remarks/>
        C12,

        /// <remarks/>
        C13,

        /// <remarks/>
        C14,

        /// <remarks/>
        C15,

        /// <remarks/>
        C16,

        /// <remarks/>
        C17,

        /// <remarks/>
        C18,

        /// <remarks/>
        C19,

        /// <remarks/>
        C20,
    }


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "service_declaration")]
    public enum CyEServiceDeclaration
    {

        /// <remarks/>
        PrimarySingleInstance,

        /// <remarks/>
        Primary,

        /// <remarks/>
        Secondary,

        /// <remarks/>
        PrimaryOfSecondary,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, TypeName = "unit_uri")]
    public enum CyEUnitUri
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.unitless")]
        Unitless,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.meter")]
        Meter,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass.kilogram")]
        Kilogram,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass.pound")]
        Pound,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.second")]
        Second,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_current.ampere")]
        Ampere,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermodynamic_temperature.kelvin")]
        Kelvin,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.amount_of_substance.mole")]
        Mole,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.luminous_intensity.candela")]
        Candela,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.area.square_metres")]
        Square_metres,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.volume.cubic_metres")]
        Cubic_metres,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.metres_per_second")]
        Metres_per_second,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.acceleration.metres_per_second_squared")]
        Metres_per_second_squared,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.wavenumber.reciprocal_metre")]
        Reciprocal_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.density.kilogram_per_cubic_metre")]
        Kilogram_per_cubic_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.surface_density.kilogram_per_square_metre")]
        Kilogram_per_square_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.specific_volume.cubic_metre_per_kilogram")]
        Cubic_metre_per_kilogram,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.current_density.ampere_per_square_metre")]
        Ampere_per_square_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.magnetic_field_strength.ampere_per_metre")]
        Ampere_per_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.amount_concentration.mole_per_cubic_metre")]
        Mole_per_cubic_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_concentration.kilogram_per_cubic_metre")]
        Kilogram_per_cubic_metre_,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.luminance.candela_per_square_metre")]
        Candela_per_square_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.refractive_index")]
        Refractive_index,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.relative_permeability")]
        Relative_permeability,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.radian")]
        Radian,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.solid_angle.steradian")]
        Steradian,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.frequency.hertz")]
        Hertz,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.force.newton")]
        Newton,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.pascal")]
        Pascal,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.joule")]
        Joule,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.power.watt")]
        Watt,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_charge.coulomb")]
        Coulomb,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_potential_difference.volt")]
        Volt,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.capacitance.farad")]
        Farad,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_resistance.ohm")]
        Ohm,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_conductance.siemens")]
        Siemens,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.magnetic_flex.weber")]
        Weber,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.magnetic_flux_density.tesla")]
        Tesla,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.inductance.henry")]
        Henry,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermodynamic_temperature.degree_celsius")]
        Degree_celsius,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.luminous_flux.lumen")]
        Lumen,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.illuminance.lux")]
        Lux,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.activity_referred_to_a_radionuclide.becquerel")]
        Becquerel,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.absorbed_dose.gray")]
        Gray,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.dose_equivalent.sievert")]
        Sievert,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.catalytic_activity.katal")]
        Katal,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.dynamic_viscosity.pascal_second")]
        Pascal_second,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.moment_of_force.newton_metre")]
        Newton_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.surface_tension.newton_per_metre")]
        Newton_per_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.angular_velocity.radian_per_second")]
        Radian_per_second,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.angular_acceleration.radian_per_second_squared")]
        Radian_per_second_squared,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.heat_flux_density.watt_per_square_metre")]
        Watt_per_square_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.irradiance.watt_per_square_metre")]
        Watt_per_square_metre_,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.heat_capacity.joule_per_kelvin")]
        Joule_per_kelvin,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.specific_heat_capacity.joule_per_kilogram_kelvin")]
        Joule_per_kilogram_kelvin,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.specific_energy.joule_per_kilogram")]
        Joule_per_kilogram,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermal_conductivity.watt_per_metre_kelvin")]
        Watt_per_metre_kelvin,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy_density.joule_per_cubic_metre")]
        Joule_per_cubic_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_field_strength.volt_per_metre")]
        Volt_per_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_charge_density.coulomb_per_cubic_metre")]
        Coulomb_per_cubic_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.surface_charge_density.coulomb_per_square_metre")]
        Coulomb_per_square_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_flux_density.coulomb_per_square_metre")]
        Coulomb_per_square_metre_,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.permittivity.farad_per_metre")]
        Farad_per_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.permeability.henry_per_metre")]
        Henry_per_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.molar_energy.joule_per_mole")]
        Joule_per_mole,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.molar_entropy.joule_per_mole_kelvin")]
        Joule_per_mole_kelvin,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.exposure.coulomb_per_kilogram")]
        Culomb_per_kilogram,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.absorbed_dose_rate.gray_per_second")]
        Gray_per_second,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.radiant_intensity.watt_per_steradian")]
        Watt_per_steradian,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.radiance.watt_per_square_meter_steradian")]
        Watt_per_square_meter_steradian,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.catalytic_activity_concentration.katal_per_cubic_metre")]
        Katal_per_cubic_metre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.minute")]
        Minute,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.hour")]
        Hour,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.day")]
        Day,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.degree")]
        Degree,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.minute")]
        Minute_,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.second")]
        Second_,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.area.hectare")]
        Hectare,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.volume.litre")]
        Litre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass.tonne")]
        Tonne,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.bar")]
        Bar,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.millimetre_of_mercury")]
        Millimetre_of_mercury,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.ångström")]
        Angstrom,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.nautical_mile")]
        Nautical_mile,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.area.barn")]
        Barn,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.knot")]
        Knot,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.logarithmic_radio_quantity.neper")]
        Neper,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.logarithmic_radio_quantity.bel")]
        Bel,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.logarithmic_radio_quantity.decibel")]
        Decibel,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.yard")]
        Yard,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.parsec")]
        Parsec,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.inch")]
        Inch,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.foot")]
        Foot,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.mile")]
        Mile,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.pound_force_per_square_inch")]
        Pound_force_per_square_inch,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.kilometer_per_hour")]
        Kilometer_per_hour,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.mile_per_hour")]
        Mile_per_hour,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.angular_velocity.revolution_per_minute")]
        Revolution_per_minute,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.gram_calorie")]
        Gram_calorie,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.kilogram_calorie")]
        Kilogram_calorie,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.kilowatt_hour")]
        Kilowatt_hour,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermodynamic_temperature.degree_fahrenheit")]
        Degree_fahrenheit,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.percentage")]
        Percentage,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.per_mille")]
        Per_mille,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.period.beats_per_minute")]
        Beats_per_minute,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_charge.ampere_hours")]
        Ampere_hours,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.milligram_per_decilitre")]
        Milligram_per_decilitre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.kilogram_per_litre")]
        Kilogram_per_litre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.millimole_per_litre")]
        Millimole_per_litre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.mole_per_litre")]
        Mole_per_litre,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.year")]
        Year,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.month")]
        Month,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.concentration.count_per_cubic_metre")]
        Count_per_cubic_metre,
    }
    #endregion enums
}
