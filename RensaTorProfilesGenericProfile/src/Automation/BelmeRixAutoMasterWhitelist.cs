/*
 * Exposes the generic profile's master whitelist and resolving list to automation callers. The
 * profile is held only through a weak reference and is looked up again inside every call, so a
 * collected profile is reported with the given message inside the call wrapper. Reads run through
 * SafeCallCustom. Changes run through SafeCallAutomationThread, and each delegate returns OK once
 * the profile call returns; any other result comes from that wrapper. Whitelist changes call the
 * profile's whitelist methods directly with a true flag. Resolving-list changes are sent as
 * commands through ExecuteAutomationCommand, with the same command id given both as the first
 * argument and inside the event args.
 */
using System.Collections.Generic;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.Framework.Automation;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    internal class BelmeRixAutoMasterWhitelist : BelmeRixAutoBase, IBelmeRixAutoMasterDeviceList
    {
        /// <summary>
        /// Weak so that this automation wrapper does not keep the profile alive after its owner
        /// lets it go.
        /// </summary>
        private System.WeakReference m_profile;

        public BelmeRixAutoMasterWhitelist(CyneRen genericProfile)
        {
            m_profile = new System.WeakReference(genericProfile);
        }

        /// <summary>
        /// Called at the start of each delegate, not once in the constructor, so every operation
        /// sees whether the profile is still alive at call time.
        /// </summary>
        private CyneRen GetGenericProfile()
        {
            return Strong<CyneRen>(m_profile, "Attempt to access the generic profile object after it has been disposed");
        }

        public IEnumerable<IBelmeRixAutoMasterDeviceListItem> Devices
        {
            get
            {
                IEnumerable<IBelmeRixAutoMasterDeviceListItem> listItem = SafeCallCustom<IEnumerable<IBelmeRixAutoMasterDeviceListItem>>(delegate
                {
                    CyneRen profile = GetGenericProfile();
                    // Copied into a new list so callers get the items as they were at this call,
                    // not the profile's own collection.
                    return new List<IBelmeRixAutoMasterDeviceListItem>(profile.MasterWhitelistItems);
                });
                return listItem;
            }
        }

        public uint DevicesCount
        {
            get
            {
                uint count = SafeCallCustom<uint>(delegate
                {
                    CyneRen profile = GetGenericProfile();

                    return (uint)(profile.MasterWhitelistItemsCount);
                });

                return count;
            }
        }

        public BelmeRixAutoErr RemoveDeviceFromWhitelist(IBelmeRixAutoMasterDeviceListItem device)
        {
            BelmeRixAutoErr err = SafeCallAutomationThread(delegate
            {
                CyneRen profile = GetGenericProfile();
                // Only the peer address is taken from the list item; the command is built from a
                // new BelmeRixBdAddr.
                profile.RemoveFromMasterWhitelist(new BelmeRixCmdRemoveDeviceFromWhiteList(new BelmeRixBdAddr(device.PeerDeviceBdAddr)), true);
                return BelmeRixAutoErr.OK;
            });

            return err;
        }

        /// <summary>
        /// Only the device's Bluetooth address is used; the address type comes from whatever
        /// BelmeRixBdAddr derives from that value.
        /// </summary>
        public BelmeRixAutoErr AddDeviceToWhitelist(IBelmeRixAutoPeerBleDevice device)
        {
            BelmeRixAutoErr err = SafeCallAutomationThread(delegate
            {
                CyneRen profile = GetGenericProfile();
                profile.AddToMasterWhitelist(new BelmeRixCmdAddDeviceToWhiteList(new BelmeRixBdAddr(device.BluetoothDeviceAddress)), true);

                return BelmeRixAutoErr.OK;
            });

            return err;
        }

        /// <summary>
        /// Overload for callers that have no device object: the address type and the 64-bit address
        /// are passed in directly.
        /// </summary>
        public BelmeRixAutoErr AddDeviceToWhitelist(BelmeRixAutoBdAddrType bdAddrType, ulong bdAddr)
        {
            BelmeRixAutoErr err = SafeCallAutomationThread(delegate
            {
                CyneRen profile = GetGenericProfile();
                profile.AddToMasterWhitelist(new BelmeRixCmdAddDeviceToWhiteList(new BelmeRixBdAddr(bdAddrType, bdAddr)), true);

                return BelmeRixAutoErr.OK;
            });

            return err;
        }

        public BelmeRixAutoErr ClearWhitelist()
        {
            BelmeRixAutoErr err = SafeCallAutomationThread(delegate
            {
                CyneRen profile = GetGenericProfile();
                profile.ClearMasterWhitelist(true);

                return BelmeRixAutoErr.OK;
            });

            return err;
        }

        public BelmeRixAutoErr AddDeviceToResolvingList(BelmeRixAutoAddToResolvingListInfo info)
        {
            BelmeRixAutoErr err = SafeCallAutomationThread(delegate
            {
                CyneRen profile = GetGenericProfile();
                // The peer and local IRKs are each wrapped in a BelmeRixData<byte>, and the peer
                // identity address is built from its type and value before the command is
                // dispatched.
                profile.ExecuteAutomationCommand(CyneRenCommands.AddToResolvingList, new BelmeRixCommandClickedEventArgs(CyneRenCommands.AddToResolvingList, new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(info.PeerIRK), new BelmeRixData<byte>(info.LocalIRK), new BelmeRixBdAddr(info.PeerIdAddressType, info.PeerIdAddress))));
                return BelmeRixAutoErr.OK;
            });

            return err;
        }

        public BelmeRixAutoErr RemoveDeviceFromResolvingList(IBelmeRixAutoMasterDeviceListItem device)
        {
            BelmeRixAutoErr err = SafeCallAutomationThread(delegate
            {
                CyneRen profile = GetGenericProfile();
                // As with whitelist removal, only the list item's peer address is used to build
                // the command.
                profile.ExecuteAutomationCommand(CyneRenCommands.RemoveFromResolvingList, new BelmeRixCommandClickedEventArgs(CyneRenCommands.RemoveFromResolvingList, new BelmeRixCmdRemoveDeviceFromResolvingList(new BelmeRixBdAddr(device.PeerDeviceBdAddr))));
                 return BelmeRixAutoErr.OK;
             });

            return err;
        }

        public BelmeRixAutoErr ClearResolvingList()
        {
            BelmeRixAutoErr err = SafeCallAutomationThread(delegate
            {
                CyneRen profile = GetGenericProfile();
                // Clearing takes no arguments, so the command object is created empty.
                profile.ExecuteAutomationCommand(CyneRenCommands.ClearResolvingList, new BelmeRixCommandClickedEventArgs(CyneRenCommands.ClearResolvingList, new BelmeRixCmdClearResolvingList()));
                return BelmeRixAutoErr.OK;
            });

            return err;
        }
    }
}
