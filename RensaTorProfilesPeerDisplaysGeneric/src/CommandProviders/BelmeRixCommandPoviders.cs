/*
 * Assembles the GAP and GATT command hierarchy: provider groups own top-level pages and supply
 * child providers, and each GATT provider defines its command pages in an AddPages override. The
 * GAP group registers the connection-parameter page and returns no child providers. Both GATT
 * groups register the MTU exchange page and yield seven providers, covering service, relationship,
 * characteristic and descriptor discovery, characteristic reads and writes, and descriptor access.
 * The RDK group swaps in a write provider whose AddPages leaves out the signed write page. Each
 * provider passes a fixed English name and a localized group name to its base.
 */
using RensaTor;
using System.Collections.Generic;

namespace RensaTor.Profiles.PeerDisplays.Generic.CommandProviders
{
    class BelmeRixGapCommandsProviderGroup : BelmeRixCommandProviderGroup
    {
        /// <summary>
        /// The page is added in the constructor through AddPageHelper, so it exists as soon as the
        /// group is built.
        /// </summary>
        public BelmeRixGapCommandsProviderGroup(BelmeRixCommandExecutorProviderBase executorProvider)
            : base(TelbeVoResource.GapCommandsProviderGroupDisplayName, executorProvider)
        {
            AddPages();
        }

        /// <summary>
        /// Returns a new empty list on each call and ignores tagData, so this group's only content
        /// is the page added in its constructor.
        /// </summary>
        protected override IEnumerable<BelmeRixCommandProvider> GetNewCommandProviders(object tagData)
        {
            return new List<BelmeRixCommandProvider>();
        }

        private void AddPages()
        {
            AddUpdateConnectionParametersPage();
        }

        private void AddUpdateConnectionParametersPage()
        {
            AddPageHelper(new BelmeRixUpdateConnectionParametersPage());
        }
    }

    /// <summary>
    /// The command provider group of the group command providers in GATT.
    /// </summary>
    class BelmeRixGattCommandsProviderGroup : BelmeRixCommandProviderGroup
    {
        /// <summary>
        /// Follows the GAP group's pattern: the display name and executor provider go to the base,
        /// then the MTU page is added.
        /// </summary>
        public BelmeRixGattCommandsProviderGroup(BelmeRixCommandExecutorProviderBase executorProvider)
            : base(TelbeVoResource.GattCommandsProviderGroupDisplayName, executorProvider)
        {
            AddPages();
        }

        /// <summary>
        /// An iterator, so no provider is created until enumeration starts. Each new enumeration
        /// builds seven new provider instances, so enumerating twice yields distinct objects.
        /// tagData is not used.
        /// </summary>
        protected override IEnumerable<BelmeRixCommandProvider> GetNewCommandProviders(object tagData)
        {
            // Providers are yielded in this sequence: discovery first, then value reads, value
            // writes and descriptor access.
            yield return new BelmeRixGattServiceDiscoveryCommandsProvider();
            yield return new BelmeRixGattRelationshipDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicDiscoveryCommandsProvider();
            yield return new BelmeRixGattDescriptorDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicReadCommandsProvider();
            yield return new BelmeRixGattCharacteristicWriteCommandsProvider();
            yield return new BelmeRixGattDescriptorCommandsProvider();
        }

        private void AddPages()
        {
            AddExchangeGattMtuSizePage();
        }

        private void AddExchangeGattMtuSizePage()
        {
            AddPageHelper(new BelmeRixExchangeGattMtuSizePage());
        }
    }

    /// <summary>
    /// The command provider group of the group command providers in GATT for RDK project.
    /// </summary>
    class BelmeRixGattCommandsProviderGroupRdk : BelmeRixCommandProviderGroup
    {
        /// <summary>
        /// The RDK variant. It matches BelmeRixGattCommandsProviderGroup in display name, MTU page and
        /// provider order, and differs only in the characteristic write provider.
        /// </summary>
        public BelmeRixGattCommandsProviderGroupRdk(BelmeRixCommandExecutorProviderBase executorProvider)
            : base(TelbeVoResource.GattCommandsProviderGroupDisplayName, executorProvider)
        {
            // Adds the same MTU exchange page as the standard GATT group.
            AddPages();
        }

        /// <summary>
        /// Keep this sequence aligned with the one in BelmeRixGattCommandsProviderGroup. Only the
        /// write provider at the sixth position should differ.
        /// </summary>
        protected override IEnumerable<BelmeRixCommandProvider> GetNewCommandProviders(object tagData)
        {
            yield return new BelmeRixGattServiceDiscoveryCommandsProvider();
            yield return new BelmeRixGattRelationshipDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicDiscoveryCommandsProvider();
            yield return new BelmeRixGattDescriptorDiscoveryCommandsProvider();
            yield return new BelmeRixGattCharacteristicReadCommandsProvider();
            // The reduced write set for the RDK kit, in place of
            // BelmeRixGattCharacteristicWriteCommandsProvider.
            yield return new BelmeRixGattCharacteristicWriteCommandsProviderRdk();
            yield return new BelmeRixGattDescriptorCommandsProvider();
        }

        private void AddPages()
        {
            AddExchangeGattMtuSizePage();
        }

        private void AddExchangeGattMtuSizePage()
        {
            AddPageHelper(new BelmeRixExchangeGattMtuSizePage());
        }
    }

    /// <summary>
    /// Passes a fixed English name and a localized group name to BelmeRixGattCommandsProvider. The
    /// pages come only from the AddPages override below.
    /// </summary>
    class BelmeRixGattServiceDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattServiceDiscoveryCommandsProvider()
            : base("Primary Service Discovery", TelbeVoResource.PrimaryServiceDiscoveryGroup)
        {
        }

        /// <summary>
        /// Two pages: discover all primary services first, then discovery filtered by UUID.
        /// </summary>
        protected override void AddPages()
        {
            AddDiscoverAllPrimaryService();
            AddDiscoverPrimaryServiceByUUID();
        }

        private void AddDiscoverAllPrimaryService()
        {
            AddCommandPage(new BelmeRixDiscoverPrimaryServicesPage());
        }

        private void AddDiscoverPrimaryServiceByUUID()
        {
            AddCommandPage(new BelmeRixDiscoverPrimaryServicesByUUIDPage());
        }
    }

    class BelmeRixGattRelationshipDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattRelationshipDiscoveryCommandsProvider()
            : base("Relationship Discovery", TelbeVoResource.RelationshipDiscoveryGroupName)
        {
        }

        /// <summary>
        /// A single page, for finding the services included by a service.
        /// </summary>
        protected override void AddPages()
        {
            AddFindIncludedServices();
        }

        private void AddFindIncludedServices()
        {
            AddCommandPage(new BelmeRixFindIncludedServicesPage());
        }
    }

    class BelmeRixGattCharacteristicDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicDiscoveryCommandsProvider()
            : base("Characteristic Discovery", TelbeVoResource.CharacteristicDiscoveryGroupName)
        {
        }

        /// <summary>
        /// All characteristics first, then discovery by UUID, mirroring the service-discovery
        /// provider.
        /// </summary>
        protected override void AddPages()
        {
            AddDiscoverAllCharacteristics();
            AddDiscoverCharacteristicsByUUID();
        }

        private void AddDiscoverAllCharacteristics()
        {
            AddCommandPage(new BelmeRixDiscoverAllCharacteristicsPage());
        }

        private void AddDiscoverCharacteristicsByUUID()
        {
            AddCommandPage(new BelmeRixDiscoverCharacteristicsByUUIDPage());
        }
    }

    class BelmeRixGattDescriptorDiscoveryCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattDescriptorDiscoveryCommandsProvider()
            : base("Characteristic Descriptor Discovery", TelbeVoResource.CharacteristicDescriptorDiscoveryGroupName)
        {
        }

        /// <summary>
        /// There is a single discovery page. Reading and writing descriptors live in
        /// BelmeRixGattDescriptorCommandsProvider.
        /// </summary>
        protected override void AddPages()
        {
            AddDiscoverAllDescriptors();
        }

        private void AddDiscoverAllDescriptors()
        {
            AddCommandPage(new BelmeRixDiscoverAllDescriptorsPage());
        }
    }

    class BelmeRixGattCharacteristicReadCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicReadCommandsProvider()
            : base("Characteristic Value Read", TelbeVoResource.CharacteristicValueReadGroupName)
        {
        }

        /// <summary>
        /// Four read pages in this order: single read, read by UUID, long read, multiple read.
        /// </summary>
        protected override void AddPages()
        {
            AddReadCharacteristic();
            AddReadUsingCharacteristicUUID();
            AddReadLongCharacteristic();
            AddReadMultipleCharacteristics();
        }

        private void AddReadCharacteristic()
        {
            AddCommandPage(new BelmeRixReadCharacteristicPage());
        }

        private void AddReadUsingCharacteristicUUID()
        {
            AddCommandPage(new BelmeRixReadUsingCharacteristicUUIDPage());
        }

        private void AddReadLongCharacteristic()
        {
            AddCommandPage(new BelmeRixReadLongCharacteristicPage());
        }

        private void AddReadMultipleCharacteristics()
        {
            AddCommandPage(new BelmeRixReadMultipleCharacteristicPage());
        }
    }

    /// <summary>
    /// The page helpers here are protected rather than private so that
    /// BelmeRixGattCharacteristicWriteCommandsProviderRdk can call them from its own AddPages.
    /// </summary>
    class BelmeRixGattCharacteristicWriteCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattCharacteristicWriteCommandsProvider()
            : base("Characteristic Value Write", TelbeVoResource.CharacteristicValueWriteGroupName)
        {
        }

        /// <summary>
        /// Five write pages in sequence: write without response, signed write without response,
        /// plain write, long write and reliable write.
        /// </summary>
        protected override void AddPages()
        {
            AddWriteCharacteristicWithoutResponse();
            AddSignedWriteCharacteristicWithoutResponse();
            AddWriteCharacteristic();
            AddWriteLongCharacteristic();
            AddReliableCharacteristicWrite();
        }

        protected void AddWriteCharacteristicWithoutResponse()
        {
            AddCommandPage(new BelmeRixWriteCharacteristicWithoutResponsePage());
        }

        protected void AddSignedWriteCharacteristicWithoutResponse()
        {
            AddCommandPage(new BelmeRixSignedWriteCharacteristicWithoutResponsePage());
        }

        protected void AddWriteCharacteristic()
        {
            AddCommandPage(new BelmeRixWriteCharacteristicPage());
        }

        protected void AddWriteLongCharacteristic()
        {
            AddCommandPage(new BelmeRixWriteLongCharacteristicPage());
        }

        protected void AddReliableCharacteristicWrite()
        {
            AddCommandPage(new BelmeRixReliableCharacteristicWritePage());
        }
    }

    /// <summary>
    /// Its parameterless constructor implicitly chains to the base constructor. That constructor
    /// passes the Characteristic Value Write names, so this provider shows the same name and group.
    /// </summary>
    class BelmeRixGattCharacteristicWriteCommandsProviderRdk : BelmeRixGattCharacteristicWriteCommandsProvider
    {
        public BelmeRixGattCharacteristicWriteCommandsProviderRdk()
        {
        }

        /// <summary>
        /// Replaces the base list without calling base.AddPages, so only these four pages are
        /// added. The signed write page is the one left out, and the remaining order matches the
        /// base.
        /// </summary>
        protected override void AddPages()
        {
            AddWriteCharacteristicWithoutResponse();
            AddWriteCharacteristic();
            AddWriteLongCharacteristic();
            AddReliableCharacteristicWrite();
        }
    }

    /// <summary>
    /// Of the four pages added here, the long read and long write pages are the ones that enable
    /// cancellation.
    /// </summary>
    class BelmeRixGattDescriptorCommandsProvider : BelmeRixGattCommandsProvider
    {
        public BelmeRixGattDescriptorCommandsProvider()
            : base("Characteristic Descriptor", TelbeVoResource.CharacteristicDescriptorGroupName)
        {
        }

        /// <summary>
        /// Reads come before writes, and each short form comes before its long form.
        /// </summary>
        protected override void AddPages()
        {
            AddReadDescriptor();
            AddReadLongDescriptor();
            AddWriteDescriptor();
            AddWriteLongDescriptor();
        }

        private void AddReadDescriptor()
        {
            AddCommandPage(new BelmeRixReadDescriptorPage());
        }

        private void AddReadLongDescriptor()
        {
            AddCommandPage(new BelmeRixReadLongDescriptorPage());
        }

        private void AddWriteDescriptor()
        {
            AddCommandPage(new BelmeRixWriteDescriptorPage());
        }

        private void AddWriteLongDescriptor()
        {
            AddCommandPage(new BelmeRixWriteLongDescriptorPage());
        }
    }
}
