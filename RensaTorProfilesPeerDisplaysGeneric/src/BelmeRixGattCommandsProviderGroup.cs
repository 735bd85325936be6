/*
 * Builds the catalogue of GATT commands: a top-level group yields seven providers, and each
 * provider groups related commands under an invariant name and a localized group name. Each
 * provider fills itself from its constructor through an init method. For every command, that
 * method creates a parameter bag from an invariant name and a localized page name, adds parameter
 * descriptors for handles, UUIDs, offsets, values or handle lists, and registers the bag with Add.
 * The classes share no state beyond the Resource1 strings, and callers need no extra setup after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using RensaTor.Common.Base;
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// Top-level entry for the GATT commands. It gives the base its localized display name and
    /// supplies the seven providers that hold the actual commands.
    /// </summary>
    public class BelmeRixGattCommandsProviderGroup : BelmeRixCommandsProviderGroup
    {
        /// <summary>
        /// The constructor only forwards the display name. No provider is created here; all of them
        /// are created lazily by GetNewCommandProviders.
        /// </summary>
        public BelmeRixGattCommandsProviderGroup()
            : 
            base(Resource1.GattCommandsProviderGroupDisplayName)
        {
        }

        /// <summary>
        /// Providers are yielded in this order, which sets the order in which the command groups
        /// are listed; tagData is not used.
        /// </summary>
        protected override IEnumerable<BelmeRixCommandsProvider> GetNewCommandProviders(object tagData)
        {
            // Because this method is an iterator, none of these constructors runs until a caller
            // enumerates the result. Each new enumeration creates a fresh set of providers and so
            // rebuilds every command bag, since each provider builds its bags in its own
            // constructor.
            yield return new BelmeRixGattServiceDiscoveryCommandsProvider();
            yield return new BelmeRixGattRelationshipDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicDescriptorDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicValueReadCommandsProvider();
            yield return new BelmeRixGattCharacteristicValueWriteCommandsProvider();
            yield return new BelmeRixGattCharacteristicDescriptorCommandsProvider();
        }
    }

    /// <summary>
    /// Primary service discovery provider with two commands: one that takes no input and one
    /// filtered by a UUID.
    /// </summary>
    class BelmeRixGattServiceDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        /// <summary>
        /// The base receives an invariant English group name first and the localized group name
        /// second. Every provider in this file passes its arguments in that same order.
        /// </summary>
        public BelmeRixGattServiceDiscoveryCommandsProvider()
            : base("Primary Service Discovery", Resource1.PrimaryServiceDiscoveryGroup)
        {
            // Commands are added inside the constructor, so a provider already holds all its
            // commands once construction returns. Callers have nothing else to invoke.
            InitProvider();
        }

        /// <summary>
        /// The calls below run in the order that commands are added to this provider. Reordering
        /// them changes only the order in which they are added.
        /// </summary>
        void InitProvider()
        {
            AddDiscoverAllPrimaryService();
            AddDiscoverPrimaryServiceByUUID();
        }

        /// <summary>
        /// Discover-all takes no user input, so its bag holds only a single no-parameters
        /// descriptor, with no handle or UUID fields.
        /// </summary>
        void AddDiscoverAllPrimaryService()
        {
            var pb = new BelmeRixCommandParamBag("Discover All Primary Services", Resource1.DiscoverAllPrimaryServicesPageName);
            pb.AddProp(new BelmeRixGattNoParametersPropDesc());
            // Each command bag is added under its invariant name, so two commands in one provider
            // must not share that name.
            Add(pb.InsensitiveName, pb);
        }

        /// <summary>
        /// UUID-filtered discovery takes exactly one parameter: the UUID to match against the
        /// primary services.
        /// </summary>
        void AddDiscoverPrimaryServiceByUUID()
        {
            var pb = new BelmeRixCommandParamBag("Discover Primary Services By UUID", Resource1.DiscoverPrimaryServicesByUUIDPageName);
            // The category text is made by formatting this command's localized page name into the
            // shared ParameterCategoryFormat resource. Every parameter in this file follows that
            // pattern, so all parameters of one command share one category, and editing the format
            // resource changes the category of every command at once.
            pb.AddProp(new BelmeRixAttrUUIDParamDesc(
                "UUID",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverPrimaryServicesByUUIDPageName),
                Resource1.DiscoverPrimaryServicesByUUIDParamUUID,
                Resource1.DiscoverPrimaryServicesByUUIDParamUUIDDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

    /// <summary>
    /// Relationship discovery provider. It holds a single command that searches a handle range for
    /// included services.
    /// </summary>
    class BelmeRixGattRelationshipDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattRelationshipDiscoveryCommandsProvider()
            : base("Relationship Discovery", Resource1.RelationshipDiscoveryGroupName)
        {
            // This method is named InitProviders, unlike the InitProvider of the sibling classes,
            // but it plays the same role: it is called once from the constructor to add the
            // commands.
            InitProviders();
        }

        void InitProviders()
        {
            AddFindIncludedServices();
        }

        /// <summary>
        /// The handle range is described by two handle descriptors, start first and end second.
        /// Both use this command's page name for their category and take their descriptions from
        /// resources specific to Find Included Services.
        /// </summary>
        void AddFindIncludedServices()
        {
            var pb = new BelmeRixCommandParamBag("Find Included Services", Resource1.FindIncludedServicesPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.FindIncludedServicesPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.FindIncludedServicesStartHandleParamDesc));

            // The trailing true sets an extra option on the end-handle parameter that is not set
            // on the start handle; every range command in this file passes it on its end handle.
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.FindIncludedServicesPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.FindIncludedServicesEndHandleParamDesc,
                true));
            Add(pb.InsensitiveName, pb);
        }
    }

    /// <summary>
    /// Characteristic discovery provider. Both of its commands take a start and end handle, and the
    /// second one also takes a UUID.
    /// </summary>
    class BelmeRixGattCharacteristicDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicDiscoveryCommandsProvider()
            : base("Characteristic Discovery", Resource1.CharacteristicDiscoveryGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddDiscoverAllCharacteristics();
            AddDiscoverCharacteristicsByUUID();
        }

        /// <summary>
        /// This command has the same two-handle layout as Find Included Services. It differs only
        /// in its invariant name, page name and description resources.
        /// </summary>
        void AddDiscoverAllCharacteristics()
        {
            var pb = new BelmeRixCommandParamBag("Discover All Characteristics", Resource1.DiscoverAllCharacteristicsPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicsPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicsStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle", 
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicsPageName), 
                Resource1.EndHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicsEndHandleParamDesc,
                true));
            Add(pb.InsensitiveName, pb);
        }

        /// <summary>
        /// Discovery by UUID takes three parameters: the start handle, the end handle, and then the
        /// UUID. The UUID is added after the range.
        /// </summary>
        void AddDiscoverCharacteristicsByUUID()
        {
            var pb = new BelmeRixCommandParamBag("Discover Characteristics by UUID", Resource1.DiscoverCharacteristicsByUUIDPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverCharacteristicsByUUIDPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.DiscoverCharacteristicsByUUIDStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverCharacteristicsByUUIDPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.DiscoverCharacteristicsByUUIDEndHandleParamDesc,
                true));

            // The UUID's localized label comes from a resource specific to this command, not from
            // the shared StartHandle/EndHandle-style labels that the handle parameters use.
            pb.AddProp(new BelmeRixAttrUUIDParamDesc(
                "UUID",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverCharacteristicsByUUIDPageName),
                Resource1.DiscoverCharacteristicsByUUIDParamUUIDLocalizedName,
                Resource1.DiscoverCharacteristicsByUUIDParamUUIDDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

    /// <summary>
    /// Characteristic descriptor discovery provider. It holds one command that scans a handle
    /// range.
    /// </summary>
    class BelmeRixGattCharacteristicDescriptorDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicDescriptorDiscoveryCommandsProvider()
            : base("Characteristic Descriptor Discovery", Resource1.CharacteristicDescriptorDiscoveryGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddDiscoverAllCharacteristicDescriptors();
        }

        void AddDiscoverAllCharacteristicDescriptors()
        {
            // The command is built from the same start and end handle pattern as the other range
            // commands, with its own name, page and description resources.
            var pb = new BelmeRixCommandParamBag("Discover All Characteristic Descriptors",
                                              Resource1.DiscoverAllCharacteristicDescriptorsPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicDescriptorsPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicDescriptorsStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.DiscoverAllCharacteristicDescriptorsPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.DiscoverAllCharacteristicDescriptorsEndHandleParamDesc,
                true));
            Add(pb.InsensitiveName, pb);
        }
    }

    /// <summary>
    /// Characteristic read provider with four commands. Single reads and long reads take a handle,
    /// with an offset added for long reads. The UUID read takes a handle range plus a UUID, and the
    /// multiple read takes a list of handles.
    /// </summary>
    class BelmeRixGattCharacteristicValueReadCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicValueReadCommandsProvider()
            : 
            base("Characteristic Value Read", Resource1.CharacteristicValueReadGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddReadCharacteristicValue();
            AddReadUsingCharacteristicUUID();
            AddReadLongCharacteristicValues();
            AddReadMultipleCharacteristicValues();
        }

        void AddReadCharacteristicValue()
        {
            // A single-value read needs only the attribute handle. Its label comes from the shared
            // AttrHandleParamLocalizedName resource, while its description is specific to this
            // command.
            var pb = new BelmeRixCommandParamBag("Read Characteristic Value", Resource1.ReadCharacteristicValuePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle", 
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadCharacteristicValuePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.ReadCharacteristicValueAttrHandleParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadUsingCharacteristicUUID()
        {
            // This command has the same three-parameter layout as Discover Characteristics by
            // UUID, with its own resources. Keep the two in step if the shared descriptor types
            // change.
            var pb = new BelmeRixCommandParamBag("Read Using Characteristic UUID", Resource1.ReadUsingCharacteristicUUIDPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Start Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadUsingCharacteristicUUIDPageName),
                Resource1.StartHandleParamLocalizedName,
                Resource1.ReadUsingCharacteristicUUIDStartHandleParamDesc));

            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "End Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadUsingCharacteristicUUIDPageName),
                Resource1.EndHandleParamLocalizedName,
                Resource1.ReadUsingCharacteristicUUIDEndHandleParamDesc,
                true));
            pb.AddProp(new BelmeRixAttrUUIDParamDesc(
                "UUID",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadUsingCharacteristicUUIDPageName),
                Resource1.ReadUsingCharacteristicUUIDParamUUIDLocalizedName,
                Resource1.ReadUsingCharacteristicUUIDParamUUIDDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadLongCharacteristicValues()
        {
            // A long read adds an offset descriptor after the attribute handle. The offset is its
            // own descriptor type, not another handle field.
            var pb = new BelmeRixCommandParamBag("Read Long Characteristic Values", Resource1.ReadLongCharacteristicValuesPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicValuesPageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.ReadLongCharacteristicValuesAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicValuesPageName),
                Resource1.OffsetParamLocalizedName,
                Resource1.ReadLongCharacteristicValuesOffsetParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadMultipleCharacteristicValues()
        {
            var pb = new BelmeRixCommandParamBag("Read Multiple Characteristic Values", Resource1.ReadMultipleCharacteristicValuesPageName);
            // Multiple reads take one list-valued parameter holding several handles. This replaces
            // repeated single-handle descriptors, so the number of handles is not fixed by this
            // definition.
            pb.AddProp(new BelmeRixAttrHandleListParamDesc(
                "Attribute Handles",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadMultipleCharacteristicValuesPageName),
                Resource1.ReadMultipleCharacteristicHandlesAttrHandleParamLocalizedName,
                Resource1.ReadMultipleCharacteristicHandlesAttrHandleParamDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

    /// <summary>
    /// Characteristic write provider with four commands: write without response, plain write, long
    /// write, and reliable writes.
    /// </summary>
    class BelmeRixGattCharacteristicValueWriteCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicValueWriteCommandsProvider()
            :
            base("Characteristic Value Write", Resource1.CharacteristicValueWriteGroupName)
        {
            InitProvider();
        }

        void InitProvider()
        {
            AddWriteCharacteristicValueWithoutResponse();
            AddWriteCharacteristicValue();
            AddWriteLongCharacteristicValue();
            AddReliableCharacteristicValueWrites();
        }

        void AddWriteCharacteristicValueWithoutResponse()
        {
            // This command has the same handle-then-value layout as Write Characteristic Value.
            // The two commands are told apart here only by their names and resource strings.
            var pb = new BelmeRixCommandParamBag(
                "Write Characteristic Value Without Response",
                Resource1.WriteCharacteristicValueWithoutResponsePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValueWithoutResponsePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteCharacteristicValueWithoutResponseAttrhandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValueWithoutResponsePageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteCharacteristicValueWithoutResponseValueParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteCharacteristicValue()
        {
            // A plain write takes the attribute handle followed by the value to write. Its
            // descriptions come from resources specific to this command.
            var pb = new BelmeRixCommandParamBag(
                "Write Characteristic Value",
                Resource1.WriteCharacteristicValuePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValuePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteCharacteristicValueAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value", 
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicValuePageName), 
                Resource1.ValueParamLocalizedName,
                Resource1.WriteCharacteristicValueParamValueDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteLongCharacteristicValue()
        {
            // A long write takes three parameters in this order: the handle, the offset, and the
            // value.
            var pb = new BelmeRixCommandParamBag(
                "Write Long Characteristic Value",
                Resource1.WriteLongCharacteristicValuePageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicValuePageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteLongCharacteristicValueAttrHandleParamDesc));
            // This offset parameter uses the value's description resource, not a separate offset
            // description.
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicValuePageName),
                Resource1.OffsetParamLocalizedName,
                Resource1.WriteLongCharacteristicValueParamValueDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicValuePageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteLongCharacteristicValueParamValueDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReliableCharacteristicValueWrites()
        {
            // A reliable write is the only write command here whose bag holds a single composite
            // descriptor. That descriptor is constructed with no arguments, so its name and
            // category come from its own class.
            var pb = new BelmeRixCommandParamBag(
                "Reliable Characteristic Value Writes", 
                Resource1.ReliableCharacteristicValueWritesPageName);
            // Reliable writes take one parameter that holds the whole list of queued write items
            // instead of separate handle, offset and value fields.
            pb.AddProp(new BelmeRixGattReliableCharacteristicValueWriteInfoParamDesc());
            Add(pb.InsensitiveName, pb);
        }
    }

    /// <summary>
    /// Characteristic descriptor provider. Its four commands mirror the characteristic value read
    /// and write shapes: read, read long, write, and write long.
    /// </summary>
    class BelmeRixGattCharacteristicDescriptorCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicDescriptorCommandsProvider()
            : base("Characteristic Descriptor", Resource1.CharacteristicDescriptorGroupName)
        {
            InitProvider();
        }
        
        void InitProvider()
        {
            AddReadCharacteristicDescriptor();
            AddReadLongCharacteristicDescriptor();
            AddWriteCharacteristicDescriptor();
            AddWriteLongCharacteristicDescriptor();
        }

        void AddReadCharacteristicDescriptor()
        {
            // Reading a descriptor needs only its attribute handle. This is the same layout as
            // Read Characteristic Value.
            var pb = new BelmeRixCommandParamBag("Read Characteristic Descriptor", Resource1.ReadCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadCharacteristicDescriptorPageName), 
                Resource1.AttrHandleParamLocalizedName, 
                Resource1.ReadCharacteristicDescriptorAttrHandleParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddReadLongCharacteristicDescriptor()
        {
            // A long descriptor read takes the handle followed by the offset, matching Read Long
            // Characteristic Values.
            var pb = new BelmeRixCommandParamBag(
                "Read Long Characteristic Descriptor", 
                Resource1.ReadLongCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicDescriptorPageName),
                Resource1.AttrHandleParamLocalizedName, 
                Resource1.ReadLongCharacteristicDescriptorAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.ReadLongCharacteristicDescriptorPageName),
                Resource1.OffsetParamLocalizedName, 
                Resource1.ReadLongCharacteristicDescriptorOffsetParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteCharacteristicDescriptor()
        {
            // A descriptor write takes the handle followed by the value, matching Write
            // Characteristic Value.
            var pb = new BelmeRixCommandParamBag(
                "Write Characteristic Descriptor",
                Resource1.WriteCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicDescriptorPageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteCharacteristicDescriptorAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteCharacteristicDescriptorPageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteCharacteristicDescriptorValueParamDesc));
            Add(pb.InsensitiveName, pb);
        }

        void AddWriteLongCharacteristicDescriptor()
        {
            // A long descriptor write takes the handle, then the offset, then the value. Unlike
            // the long characteristic write, its offset has its own description resource.
            var pb = new BelmeRixCommandParamBag("Write Long Characteristic Descriptor",
                                              Resource1.WriteLongCharacteristicDescriptorPageName);
            pb.AddProp(new BelmeRixAttrHandleParamDesc(
                "Attribute Handle",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicDescriptorPageName),
                Resource1.AttrHandleParamLocalizedName,
                Resource1.WriteLongCharacteristicDescriptorAttrHandleParamDesc));
            pb.AddProp(new BelmeRixAttrValueOffsetParamDesc(
                "Offset",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicDescriptorPageName),
                Resource1.OffsetParamLocalizedName,
                Resource1.WriteLongCharacteristicDescriptorOffsetParamDesc));
            pb.AddProp(new BelmeRixAttrValueParamDesc(
                "Value",
                String.Format(Resource1.ParameterCategoryFormat, Resource1.WriteLongCharacteristicDescriptorPageName),
                Resource1.ValueParamLocalizedName,
                Resource1.WriteLongCharacteristicDescriptorValueParamDesc));
            Add(pb.InsensitiveName, pb);
        }
    }

}
