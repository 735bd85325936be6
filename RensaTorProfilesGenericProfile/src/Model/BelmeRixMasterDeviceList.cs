using System;
using System.Collections.Generic;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Automation;
using RensaTor.DongleCommunicator;
using Action = RensaTor.Common.Compatibility.Net20.Action;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Class implementing the observable collection of master device list items.
    /// </summary>
    class BelmeRixMasterDeviceList : ObservableCollection<IBelmeRixAutoMasterDeviceListItem>
    {
        private ISolviTra m_communicator;
        private CyneRen m_genericProfile;

        public BelmeRixMasterDeviceList(CyneRen genericProfile, ISolviTra communicator)
        {
            m_genericProfile = genericProfile;
            m_communicator = communicator;
        }

        /// <summary>
        /// Returns an enumeration of the device list items.
        /// </summary>
        public IEnumerable<IBelmeRixAutoMasterDeviceListItem> MasterDeviceListItems
        {
            // This returns the collection's live item list, not a copy, so enumerating it while a
            // callback changes the collection can fail.
            get { return base.Items; }
        }

        /// <summary>
        /// Refresh the current whitelist.
        /// The model for this flow is that get whitelist will always perform a get bond list operation
        /// afterward to be informed about bonded devices.
        /// </summary>
        /// <param name="sync">boolean to determine whether this call is asynchronous or not.</param>
        public void RefreshWhitelist(bool sync)
        {
            BelmeRixCmdGetWhiteList info = new BelmeRixCmdGetWhiteList();

            m_communicator.GetWhiteList<Object>(m_genericProfile, info,
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetWhiteListRsp, Object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        // A failed request reports the error and leaves the host view untouched.
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetWhitelistRequestName, err);
                        return;
                    }

                    // The whitelist flags are applied only when a valid value came back. A
                    // completed request without a value still goes on to the bond refresh.
                    if (result.IsValueValid)
                    {
                        List<IBelmeRixAutoBDAddr> deviceList = new List<IBelmeRixAutoBDAddr>();

                        foreach (BelmeRixEvtGetWhiteListRsp.BelmeRixWhiteListInfo deviceInfo in result.Value.WhiteList)
                        {
                            deviceList.Add(deviceInfo.PeerBDAddr);
                        }

                        UpdateDeviceList(deviceList, BelmeRixAutoDeviceListType.Whitelist);
                    }

                    // The bond list is fetched only once the whitelist request has completed, and
                    // always asynchronously, whatever sync was passed in. A failed whitelist
                    // request returns early and never triggers the bond refresh.
                    if (result.IsRequestCompleted)
                    {
                        // Start another command in the sequence to get the list of devices which are bonded
                        RefreshBondList(false);
                    }
                }, null, sync);
        }

        /// <summary>
        /// Refresh bonded device list.
        /// </summary>
        /// <param name="sync">boolean to determine whether this call is asynchronous or not</param>
        public void RefreshBondList(bool sync)
        {
            BelmeRixCmdGetBondedDevicesList info = new BelmeRixCmdGetBondedDevicesList();

            m_communicator.GetBondedDevicesList<Object>(m_genericProfile, info,
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetBondedDevicesListRsp, Object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetBondedDevicesListRequestName, err);
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        List<IBelmeRixAutoBDAddr> deviceList = new List<IBelmeRixAutoBDAddr>();

                        foreach (BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo deviceInfo in result.Value.BondedDevicesList)
                        {
                            deviceList.Add(deviceInfo.PeerBDAddr);
                        }

                        // Device handles are applied after UpdateDeviceList so that every bonded
                        // address already has an item to receive its handle.
                        UpdateDeviceList(deviceList, BelmeRixAutoDeviceListType.BondedDevices);

                        // After we have updated the bonded device list than use the returned values and update
                        // the device handle of each device list item.
                        IBelmeRixAutoMasterDeviceListItem deviceListItem;
                        foreach (BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo deviceInfo in result.Value.BondedDevicesList)
                        {
                            if (TryGetDeviceListItem(deviceInfo.PeerBDAddr, out deviceListItem))
                            {
                                BelmeRixMasterDeviceListItem masterItem = deviceListItem as BelmeRixMasterDeviceListItem;
                                if (null != masterItem)
                                {
                                    // Only BelmeRixMasterDeviceListItem instances take a handle.
                                    // Other IBelmeRixAutoMasterDeviceListItem implementations are
                                    // left unchanged.
                                    masterItem.DeviceHandle = deviceInfo.DeviceHandle.Value;
                                }
                            }
                        }
                    }
                }, null, sync);
        }

        /// <summary>
        /// Adds a device to the current host whitelist.
        /// </summary>
        /// <param name="sync">boolean to determine whether this call is asynchronous or not</param>
        public void AddDeviceToWhitelist(BelmeRixCmdAddDeviceToWhiteList info, bool sync)
        {
            m_communicator.AddDeviceToWhiteList<Object>(m_genericProfile, info,
               delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
               {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.AddToWhitelistRequestName, err);
                        return;
                    }

                    if (result.IsRequestCompleted)
                    {
                        AddDeviceToList(info.PeerBDAddr, BelmeRixAutoDeviceListType.Whitelist);
                    }
               }, null, sync);
        }

        /// <summary>
        /// Removes a device from the current host whitelist.
        /// </summary>
        /// <param name="sync">boolean to determine whether this call is asynchronous or not</param>
        public void RemoveDeviceFromWhitelist(BelmeRixCmdRemoveDeviceFromWhiteList info, bool sync)
        {
            m_communicator.RemoveDeviceFromWhiteList<Object>(m_genericProfile, info,
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        BelmeRixAutoRequestStatus statusCode;
                        CyneRenUtils.TryGetErrorCodeFromError(err, out statusCode);

                        // A DeviceNotBonded status gets its own status message naming the device
                        // address. Every other failure goes through the generic error report.
                        if (statusCode == BelmeRixAutoRequestStatus.DeviceNotBonded)
                        {
                            Action updateUI = delegate()
                            {
                                CyApp app = CyApp.GetCurrentApp();
                                NorleNo.Common.Base.CyStsMsgMgr messages = app.MessageManager;
                                if (null != messages)
                                {
                                    gpm.GapRemoveFromWhitelistInvalidOperation(messages, CyneRenUtils.GetFormattedBdAddress(info.PeerBDAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT));
                                }
                            };
                            // The status message is posted through SafeUpdateUIAsync instead of
                            // being written directly from inside the command callback.
                            MelreLinUtils.SafeUpdateUIAsync(updateUI);
                        }
                        else
                        {
                            CyneRenUtils.ReportErrorToUser(CyneRenResource.RemoveFromWhitelistRequestName, err);
                        }
                        return;
                    }

                    if (result.IsRequestCompleted)
                    {
                        // Removing a device from the whitelist clears both its whitelist and
                        // bonded flags in the host view. Its resolving-list flag is kept.
                        RemoveDeviceFromList(info.PeerBDAddr, BelmeRixAutoDeviceListType.Whitelist | BelmeRixAutoDeviceListType.BondedDevices);

                        // Now that we have updated the list than try to prune all the items in the
                        // list that no longer have any attribute.
                        PruneDeviceList();
                    }

                }, null, sync);
        }

        /// <summary>
        /// Clears the current device whitelist on the hardware.
        /// </summary>
        /// <param name="sync">boolean to determine if the command is going to be synchronous or not.</param>
        public void ClearWhitelist(bool sync)
        {
            BelmeRixCmdClearWhiteList info = new BelmeRixCmdClearWhiteList();
            m_communicator.ClearWhiteList<Object>(m_genericProfile, info,
             delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
             {
                 if (err.IsNotOK)
                 {

                     BelmeRixAutoRequestStatus statusCode;
                     CyneRenUtils.TryGetErrorCodeFromError(err, out statusCode);

                     // As with removal, DeviceNotBonded gets a specific status message rather than
                     // the generic error report.
                     if (statusCode == BelmeRixAutoRequestStatus.DeviceNotBonded)
                     {
                         Action updateUI = delegate()
                         {
                             CyApp app = CyApp.GetCurrentApp();
                             NorleNo.Common.Base.CyStsMsgMgr messages = app.MessageManager;
                             if (null != messages)
                             {
                                 gpm.GapClearWhitelistInvalidOperation(messages);
                             }
                         };
                         MelreLinUtils.SafeUpdateUIAsync(updateUI);
                     }
                     else
                     {
                         CyneRenUtils.ReportErrorToUser(CyneRenResource.ClearWhitelistRequestName, err);
                     }
                     return;
                 }

                 if (result.IsRequestCompleted)
                 {
                     // Clearing the whitelist also drops every bonded flag. Devices still on the
                     // resolving list survive the prune.
                     ClearDeviceList(BelmeRixAutoDeviceListType.Whitelist | BelmeRixAutoDeviceListType.BondedDevices);

                     // Now that we have updated the list than try to prune all the items in the
                     // list that no longer have any attribute.
                     PruneDeviceList();
                 }

             }, null, sync);
        }

        /// <summary>
        /// This function will update the list of devices in the resolving list for the hardware.
        /// </summary>
        /// <param name="sync">Boolean to determine whether to make this call synchronous or not.</param>
        public void RefreshResolvingList(bool sync)
        {
            BelmeRixCmdGetResolvingList info = new BelmeRixCmdGetResolvingList();
            m_communicator.GetResolvingList<Object>(m_genericProfile, info,
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetResolvingListRsp, Object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetResolvingListRequestName, err);
                        return;
                    }

                    if (result.IsValueValid)
                    {
                        // The response items are copied into a new list before the host view is
                        // updated from them.
                        List<BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo> resolvingList =
                            new List<BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo>(result.Value.Items);

                        UpdateResolvingListHelper(resolvingList);
                    }

                }, null, sync);
        }

        /// <summary>
        /// This function as a helper function to be able to add a particulat device to resolving list
        /// </summary>
        /// <param name="info">Add info required to add a device into resolving list.</param>
        /// <param name="sync">Boolean to allow Synchronous calls to be made.</param>
        public void AddDeviceToResolvingList(BelmeRixCmdAddDeviceToResolvingList info, bool sync)
        {
            m_communicator.AddDeviceToResolvingList<Object>(m_genericProfile, info,
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.AddDeviceToResolvingListRequestName, err);
                        return;
                    }

                    if (result.IsRequestCompleted)
                    {
                        // The identity address and both IRKs recorded here come from the request
                        // that was sent, since this command's result carries no value.
                        AddDeviceToResolvingListHelper(info.PeerIdAddr, info.PeerIrk.Data, info.LocalIrk.Data);
                    }

                }, null, sync);
        }

        /// <summary>
        /// This function removes a particular device from the host stored resolving list.
        /// </summary>
        /// <param name="info">Contains all information required for this API.</param>
        /// <param name="sync">Boolean to determine when to make the call synchronous.</param>
        public void RemoveDeviceFromResolvingList(BelmeRixCmdRemoveDeviceFromResolvingList info, bool sync)
        {
            m_communicator.RemoveDeviceFromResolvingList<Object>(m_genericProfile, info,
               delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
               {
                   if (err.IsNotOK)
                   {
                       CyneRenUtils.ReportErrorToUser(CyneRenResource.RemoveDeviceFromResolvingListRequestName, err);
                       return;
                   }
                   
                   if (result.IsRequestCompleted)
                   {
                       // The device is found by the identity stored in its security keys, or else
                       // by its peer address. If neither matches, nothing changes, and the prune
                       // removes nothing on its behalf.
                       RemoveDeviceFromResolvingListHelper(info.PeerIdAddr);

                       // Now that we have updated the list than try to prune all the items in the
                       // list that no longer have any attribute.
                       PruneDeviceList();
                   }

               }, null, sync);
        }

        /// <summary>
        /// This function is used to get the handle associated with a connected peer device.
        /// </summary>
        /// <param name="info">Contains all information required for this API.</param>
        /// <param name="sync">Boolean to determine when to make the call synchronous.</param>
        private void GetPeerDeviceConnectionHandle(BelmeRixCmdGetPeerDeviceHandle info, bool sync)
        {
            m_communicator.GetPeerDeviceHandle<Object>(m_genericProfile, info,
            delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceHandleRsp, Object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(CyneRenResource.GetPeerDeviceHandleRequestName, err);
                    return;
                }

                if (err.IsOK && result.IsValueValid)
                {
                    IBelmeRixAutoMasterDeviceListItem deviceListItem;
                    // The handle is stored on the item whose peer address equals the address in
                    // the response. Unknown addresses are ignored.
                    if (TryGetDeviceListItem(result.Value.PeerBDAddr, out deviceListItem))
                    {
                        BelmeRixMasterDeviceListItem masterItem = deviceListItem as BelmeRixMasterDeviceListItem;
                        if (null != masterItem)
                        {
                            masterItem.DeviceHandle = result.Value.DeviceHandle.Value;
                        }
                    }
                }
            }, null, sync);
        }

        public void GetPeerDeviceSecurityKeys(BelmeRixCmdGetPeerDeviceSecurityKeys info, bool sync)
        {
            m_communicator.GetPeerDeviceSecurityKeys<Object>(m_genericProfile, info,
                delegate(BelmeRixCommandIoResult<BelmeRixEvtGetPeerDeviceSecurityKeysRsp, Object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.GetPeerDeviceSecurityKeysRequestName, err);
                        return;
                    }
                    
                    if (err.IsOK && result.IsValueValid)
                    {
                        UpdateSecurityKeysInfo(result.Value);
                    }
                }, null, sync);
        }

        /// <summary>
        /// This functions clears the host stored resolving list.
        /// </summary>
        /// <param name="sync">Boolean to determine when to make the call synchronous.</param>
        public void ClearResolvingList(bool sync)
        {
            BelmeRixCmdClearResolvingList info = new BelmeRixCmdClearResolvingList();
            m_communicator.ClearResolvingList<Object>(m_genericProfile, info,
                delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
                {
                    if (err.IsNotOK)
                    {
                        CyneRenUtils.ReportErrorToUser(CyneRenResource.ClearResolvingListRequestName, err);
                        return;
                    }
                    
                    if (result.IsRequestCompleted)
                    {
                        // Only the resolving-list flag is cleared. Whitelist and bonded flags
                        // stay, so only devices on no other list are pruned.
                        ClearDeviceList(BelmeRixAutoDeviceListType.ResolvingList);

                        // Now that we have updated the list than try to prune all the items in the
                        // list that no longer have any attribute.
                        PruneDeviceList();
                    }
                }, null, sync);
        }

        /// <summary>
        /// Function to test whether the list has any devices in it.
        /// </summary>
        /// <param name="deviceListType">The device list type to test for emptiness.</param>
        /// <returns>Returns true if the device list type does not contain any device items.</returns>
        public bool IsDeviceListEmpty(BelmeRixAutoDeviceListType deviceListType)
        {
            bool bRetVal = true;
            foreach (IBelmeRixAutoMasterDeviceListItem item in base.Items)
            {
                // The test needs every bit of deviceListType to be set on the item. For Whitelist
                // | BondedDevices, only an item on both lists makes this return false; an item on
                // just one of them does not.
                if ((item.DeviceList & deviceListType) == deviceListType)
                {
                    bRetVal = false;
                    break;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Update the current list of device device using the provided list of peer devices.
        /// </summary>
        /// <param name="peerDevices">The list of peer devices.</param>
        /// <param name="deviceList">device list type to update</param>
        private void UpdateDeviceList(List<IBelmeRixAutoBDAddr> peerDevices, BelmeRixAutoDeviceListType deviceList)
        {
            // Take a snapshot of the items holding this flag before applying the response. Each
            // device the hardware reports is struck from the snapshot, so whatever remains was not
            // reported and must lose the flag.
            List<IBelmeRixAutoMasterDeviceListItem> currentList = GetDevicesInList(deviceList);

            foreach (IBelmeRixAutoBDAddr peerDevice in peerDevices)
            {
                IBelmeRixAutoMasterDeviceListItem deviceListItem = null;
                if (!TryGetDeviceListItem(peerDevice, out deviceListItem))
                {
                    deviceListItem = new BelmeRixMasterDeviceListItem(peerDevice);
                }
                else
                {
                    // The snapshot holds the same instances as the collection, so a matching item
                    // can be struck from it before its flag is set.
                    if (currentList.Contains(deviceListItem))
                    {
                        currentList.Remove(deviceListItem);
                    }
                }

                // Job is then to update the specific list for this device list i.e. if we are updating
                // the bonded device list than set the proper flag.
                deviceListItem.DeviceList |= deviceList;

                // A new item is appended. An existing item is passed back through SetItem at its
                // own index so that observers of the collection see a replace for the changed
                // flags.
                AddOrReplace(deviceListItem);
            }

            // The last step is to make a final pass across the current item list and remove the 
            // specified type from all the items that are not in the current list.
            foreach (IBelmeRixAutoMasterDeviceListItem deviceListItem in currentList)
            {
                // The lookup is by peer address. Items in the snapshot are still in the
                // collection, so the flag is cleared on the live item.
                RemoveDeviceFromList(deviceListItem.PeerDeviceBdAddr, deviceList);
            }

            // Now that we have updated the list than try to prune all the items in the
            // list that no longer have any attribute.
            PruneDeviceList();
        }

        /// <summary>
        /// Updates the current resolving list on the host machine.
        /// </summary>
        /// <param name="resolvingList">The list of devices in the current host resolving list.</param>
        private void UpdateResolvingListHelper(List<BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo> resolvingList)
        {
            List<IBelmeRixAutoMasterDeviceListItem> currentList = GetDevicesInList(BelmeRixAutoDeviceListType.ResolvingList);

            foreach (BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo peerDevice in resolvingList)
            {
                // In this case if we do not have an existing identity address for a device than the peerdevice address for the
                // item will be all zeros this makes it so we instead attempt to get the item by the identity address stored in the
                // peer device id address.
                IBelmeRixAutoMasterDeviceListItem deviceListItem = GetDeviceFromIdAddr(peerDevice.PeerIdAddr);
                // When no item has this identity in its security keys, fall back to matching the
                // identity address against each item's peer address. If that also fails, a new
                // item is created for the identity address.
                if (null == deviceListItem)
                {
                    if (!TryGetDeviceListItem(peerDevice.PeerIdAddr, out deviceListItem))
                    {
                        deviceListItem = new BelmeRixMasterDeviceListItem(peerDevice.PeerIdAddr);
                    }
                    else
                    {
                        if (currentList.Contains(deviceListItem))
                        {
                            currentList.Remove(deviceListItem);
                        }
                    }
                }
                else
                {
                    if (currentList.Contains(deviceListItem))
                    {
                        currentList.Remove(deviceListItem);
                    }
                }

                // Job is then to update the specific list for this device list i.e. if we are updating
                // the bonded device list than set the proper flag.
                deviceListItem.DeviceList |= BelmeRixAutoDeviceListType.ResolvingList;
                AddOrReplace(deviceListItem);
            }

            // The last step is to make a final pass across the current item list and remove the 
            // specified type from all the items that are not in the current list.
            foreach (IBelmeRixAutoMasterDeviceListItem deviceListItem in currentList)
            {
                RemoveDeviceFromList(deviceListItem.PeerDeviceBdAddr, BelmeRixAutoDeviceListType.ResolvingList);
            }

            // Now that we have updated the list than try to prune all the items in the
            // list that no longer have any attribute.
            PruneDeviceList(); 
        }

        /// <summary>
        /// Add a single device to a device list type.
        /// </summary>
        /// <param name="peerDeviceAddr">Device list item to add.</param>
        /// <param name="deviceList">Device list type to add it to.</param>
        private void AddDeviceToList(IBelmeRixAutoBDAddr peerDeviceAddr, BelmeRixAutoDeviceListType deviceList)
        {
            IBelmeRixAutoMasterDeviceListItem deviceListItem = null;
            if (!TryGetDeviceListItem(peerDeviceAddr, out deviceListItem))
            {
                deviceListItem = new BelmeRixMasterDeviceListItem(peerDeviceAddr);
            }

            deviceListItem.DeviceList |= deviceList;

            AddOrReplace(deviceListItem);
        }

        /// <summary>
        /// This function adds the provided device information to the current host resolving list.
        /// </summary>
        /// <param name="peerIdAddr">Identity Address of the peer device that needs to be added.</param>
        /// <param name="peerIRK">Peer IRK of the peer device that needs to be added.</param>
        /// <param name="localIRK">Local IRK of the peer device that needs to be added.</param>
        private void AddDeviceToResolvingListHelper(BelmeRixBdAddr peerIdAddr, Byte[] peerIRK, Byte[] localIRK)
        {
            IBelmeRixAutoMasterDeviceListItem itemToUpdate = GetDeviceFromIdAddr(peerIdAddr);
            BelmeRixMasterDeviceListItem deviceListItem = null;
            // The address lookup runs only when the identity lookup found nothing. Whichever
            // lookup succeeds leaves its result in itemToUpdate.
            if ((null == itemToUpdate) && (!TryGetDeviceListItem(peerIdAddr, out itemToUpdate)))
            {
                deviceListItem = new BelmeRixMasterDeviceListItem(peerIdAddr);
            }
            else
            {
                // An existing item that is not a BelmeRixMasterDeviceListItem casts to null and is
                // left untouched.
                deviceListItem = itemToUpdate as BelmeRixMasterDeviceListItem;
            }

            if (null != deviceListItem)
            {
                // The identity and the local IRK are stored before the flag is set and the item is
                // published through AddOrReplace.
                deviceListItem.SetIdentityInformation(peerIdAddr, peerIRK);
                deviceListItem.LocalIRK = localIRK;

                // Job is then to update the specific list for this device list i.e. if we are updating
                // the bonded device list than set the proper flag.
                deviceListItem.DeviceList |= BelmeRixAutoDeviceListType.ResolvingList;
                AddOrReplace(deviceListItem);
            }
        }

        /// <summary>
        /// This function removes a particular device from the host stored resolving list.
        /// </summary>
        /// <param name="peerIdAddr">Address of the Peer Device to be removed from host stored resolving list.</param>
        private void RemoveDeviceFromResolvingListHelper(BelmeRixBdAddr peerIdAddr)
        {
            // Lookup is by identity first, then by peer address when no security keys carry a
            // matching identity.
            IBelmeRixAutoMasterDeviceListItem deviceListItem = GetDeviceFromIdAddr(peerIdAddr);
            if ((null != deviceListItem) || TryGetDeviceListItem(peerIdAddr, out deviceListItem))
            {
                RemoveDeviceFromList(deviceListItem.PeerDeviceBdAddr, BelmeRixAutoDeviceListType.ResolvingList);
            }
        }

        /// <summary>
        /// Remove a single device to a device list type.
        /// </summary>
        /// <param name="peerDeviceAddr">Device list item to remove.</param>
        /// <param name="deviceList">Device list type to remove it from.</param>
        private void RemoveDeviceFromList(IBelmeRixAutoBDAddr peerDeviceAddr, BelmeRixAutoDeviceListType deviceList)
        {
            // First try to get the item from the list and then we remove the deviceList from the DeviceList
            // property i.e. DeviceList.Whitelist and if the value is still non-zero than we perform an AddOrReplace
            // function on the device item. Devices left without any list are removed when the list is pruned.
            IBelmeRixAutoMasterDeviceListItem deviceListItem = null;
            if (TryGetDeviceListItem(peerDeviceAddr, out deviceListItem))
            {
                deviceListItem.DeviceList &= ~deviceList;

                // An item left with no list flag is neither replaced nor removed here. It stays in
                // the collection until PruneDeviceList runs, so callers that clear flags prune
                // afterwards.
                if (deviceListItem.DeviceList != BelmeRixAutoDeviceListType.NotInDeviceList)
                {
                    AddOrReplace(deviceListItem);
                }
            }
        }

        /// <summary>
        /// Clear a specific device list type.
        /// </summary>
        /// <param name="deviceList">Device list type to clear.</param>
        private void ClearDeviceList(BelmeRixAutoDeviceListType deviceList)
        {
            // Make a first pass and clear all devices attributes of device, empty devices will be cleared after.
            List<IBelmeRixAutoMasterDeviceListItem> toUpdateList = new List<IBelmeRixAutoMasterDeviceListItem>();
            foreach (IBelmeRixAutoMasterDeviceListItem device in base.Items)
            {
                // Changing a flag on an item does not modify the collection, so this loop is
                // allowed. AddOrReplace calls SetItem, which does modify it, so that step is
                // deferred to a second pass.
                device.DeviceList &= ~deviceList;
                if (device.DeviceList != BelmeRixAutoDeviceListType.NotInDeviceList)
                {
                    toUpdateList.Add(device);
                }
            }

            // item was modified, cannot iterate over base.Items
            foreach (IBelmeRixAutoMasterDeviceListItem device in toUpdateList)
            {
                AddOrReplace(device);
            }
        }

        /// <summary>
        /// Loop through all devices and remove devices that are not on any lists.
        /// </summary>
        private void PruneDeviceList()
        {
            // Make a first pass through all items to make sure they are still in a device list.
            List<IBelmeRixAutoMasterDeviceListItem> removeList = new List<IBelmeRixAutoMasterDeviceListItem>();
            foreach (IBelmeRixAutoMasterDeviceListItem device in base.Items)
            {
                // Removals are gathered first because Remove changes the collection and would
                // break the enumeration.
                if (device.DeviceList == BelmeRixAutoDeviceListType.NotInDeviceList)
                {
                    removeList.Add(device);
                }
            }

            // List was modified, cannot remove on iteration of items
            foreach (IBelmeRixAutoMasterDeviceListItem device in removeList)
            {
                // Remove matches by the collection's item equality, not by peer address. The
                // instances come straight from Items, so each one is found.
                this.Remove(device);
            }
        }

        /// <summary>
        /// Get a list of devices that are of an exclusive device list type.
        /// </summary>
        /// <param name="deviceList">The device list type.</param>
        /// <returns>List of devices of the requested list typ.</returns>
        private List<IBelmeRixAutoMasterDeviceListItem> GetDevicesInList(BelmeRixAutoDeviceListType deviceList)
        {
            List<IBelmeRixAutoMasterDeviceListItem> devices = new List<IBelmeRixAutoMasterDeviceListItem>();
            foreach (IBelmeRixAutoMasterDeviceListItem device in base.Items)
            {
                // An item is included only when it has all the requested flags. A combined mask
                // therefore selects the intersection of the lists, not their union.
                if ((device.DeviceList & deviceList) == deviceList)
                {
                    devices.Add(device);
                }
            }

            return devices;
        }

        private void UpdateResolvingListItemInfo(BelmeRixEvtGetResolvingListRsp.BelmeRixResolvingListItemInfo itemInfo)
        {
            IBelmeRixAutoMasterDeviceListItem deviceListItem;
            // Identity information is applied only to an item already stored under this peer
            // address; otherwise nothing changes.
            if (TryGetDeviceListItem(itemInfo.PeerIdAddr, out deviceListItem))
            {
                // Do note that in some cases the item may not already exist in our dataset in 
                // which case even though we add an item via AddOrUpdate we will not be able 
                // to perform this operation. However if this is the case then this may be
                // done via another route one of the AddOrUpdate... functions above because it
                // may be a device that was identified asynchronously, like from an incoming
                // request.
                BelmeRixMasterDeviceListItem masterItem = deviceListItem as BelmeRixMasterDeviceListItem;
                if (null != masterItem)
                {
                    masterItem.SetIdentityInformation(itemInfo.PeerIdAddr, itemInfo.PeerIrk.Data);
                    masterItem.LocalIRK = itemInfo.LocalIrk.Data;
                }
            }
        }

        private void UpdateSecurityKeysInfo(BelmeRixEvtGetPeerDeviceSecurityKeysRsp response)
        {
            BelmeRixMasterDeviceListItem masterItem = null;

            foreach (IBelmeRixAutoMasterDeviceListItem deviceListItem in base.Items)
            {
                // The item is matched by connection handle, so a handle must already have been set
                // by the bond list refresh or the peer handle query. The first item with that
                // handle is used.
                if (deviceListItem.DeviceHandle == response.DeviceHandle.Value)
                {
                    // If the connection handle matches than update this masterItem.
                    masterItem = deviceListItem as BelmeRixMasterDeviceListItem;
                    break;
                }
            }

            // If no item holds the handle, or the match is not a BelmeRixMasterDeviceListItem, the
            // keys are dropped.
            if (null != masterItem)
            {
                masterItem.SetSecurityKeyInfo(response);
                // Observers see a replace, so the device list shows the keys (the peer's identity).
                AddOrReplace(masterItem);
            }
        }

        /// <summary>
        /// Given the identity of a device this function will determine if any device in the current list
        ///Identifies as that or a device.
        /// </summary>
        /// <param name="idAddr">The identity address of a device.</param>
        /// <returns>The device list item that represents that identity or null if the device cannot be found.</returns>
        private IBelmeRixAutoMasterDeviceListItem GetDeviceFromIdAddr(BelmeRixBdAddr idAddr)
        {
            IBelmeRixAutoMasterDeviceListItem deviceListItem = null;
            foreach (IBelmeRixAutoMasterDeviceListItem listItem in base.Items)
            {
                // An item matches only when its peer security keys are valid, the IDENTITY bit of KeyFlags
                // is set, and the identity address in those keys equals idAddr. The first such
                // item is returned; null means no item carries that identity.
                if ((listItem.IsPeerSecurityKeysValid) &&
                    ((listItem.PeerSecurityKeyInfo.KeyFlags & BelmeRixAutoAuthenticationKeyFlag.IDENTITY) == BelmeRixAutoAuthenticationKeyFlag.IDENTITY) && 
                    (idAddr.Equals(listItem.PeerSecurityKeyInfo.IdentityAddress)))
                {
                    deviceListItem = listItem;
                    break;
                }
            }

            return deviceListItem;
        }

        /// <summary>
        /// This function kind of duplicates the indexOf function but it uses the actual
        /// device information to determine if we match an item.
        /// </summary>
        /// <param name="peerBdAddr">The Device to search for.</param>
        /// <returns></returns>
        private int IndexOfDevice(BelmeRixBdAddr peerBdAddr)
        {
            int iIndex = -1;

            // A null address returns -1 without scanning.
            if (null != peerBdAddr)
            {
                for (int index = 0; index < base.Count; ++index)
                {
                    // Every stored item is expected to have a non-null PeerDeviceBdAddr, since
                    // Equals is called on it.
                    if (base.Items[index].PeerDeviceBdAddr.Equals(peerBdAddr))
                    {
                        iIndex = index;
                        break;
                    }
                }
            }

            return iIndex;
        }

        /// <summary>
        /// This function will search this current copy of the device list and try to find the current
        /// item in that list.
        /// </summary>
        /// <param name="item">The specified item we need to determine if exists.</param>
        /// <returns></returns>
        private int IndexOfDevice(IBelmeRixAutoMasterDeviceListItem item)
        {
            return IndexOfDevice(item, base.Items);
        }

        /// <summary>
        /// This function will search the specified "list" of devices for the index of a given item.
        /// </summary>
        /// <param name="item">The specified item we need to determine if exists.</param>
        /// <param name="list">The list to search for this item</param>
        /// <returns></returns>
        private int IndexOfDevice(IBelmeRixAutoMasterDeviceListItem item, IList<IBelmeRixAutoMasterDeviceListItem> list)
        {
            int iIndex = -1;

            // A null item or null list returns -1.
            if ((null != item) && (null != list))
            {
                for (int index = 0; index < list.Count; ++index)
                {
                    if (list[index].PeerDeviceBdAddr.Equals(item.PeerDeviceBdAddr))
                    {
                        iIndex = index;
                        break;
                    }
                }
            }

            return iIndex;
        }

        /// <summary>
        /// Adds the provided item to the list if it does not exist or replaces the item in the
        /// list if it already exists.
        /// </summary>
        /// <param name="item">The new item to add/replace in the master list.</param>
        private void AddOrReplace(IBelmeRixAutoMasterDeviceListItem item)
        {
            // The existing entry is found by PeerDeviceBdAddr, so an item with the same address
            // replaces the stored one at that index. No duplicate entry is appended.
            int iIndex = IndexOfDevice(item);
            if (iIndex >= 0)
            {
                SetItem(iIndex, item);
            }
            else
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes those items from this collection which are no longer in the specified list.
        /// </summary>
        /// <param name="currentList">The new list of items </param>
        private void RemoveItemsNotInList(List<IBelmeRixAutoMasterDeviceListItem> currentList)
        {
            List<int> indexToRemove = new List<int>();
            // Indices are collected from the end down. Removing them in that order leaves the
            // lower indices still valid; for example, index 5 is removed before index 2, so index
            // 2 still names the same item.
            for (int index = (base.Count - 1); index >= 0; --index)
            {
                int iIndex = IndexOfDevice(base.Items[index], currentList);
                if (iIndex < 0)
                {
                    indexToRemove.Add(index);
                }
            }

            foreach (int index in indexToRemove)
            {
                RemoveItem(index);
            }
        }

        /// <summary>
        /// Attempts to search the current list object for a matching device and returns
        /// whether it was successful or not.
        /// </summary>
        /// <param name="peerDeviceAddr">The device address of the device to search for (Can be specified with PUBLIC_ADDRESS or PRIVATE_ADDRESS)</param>
        /// <param name="item">The output (If true) of the request for the matching device item.</param>
        /// <returns>True if the function succeeds or false otherwise.</returns>
        private bool TryGetDeviceListItem(IBelmeRixAutoBDAddr peerDeviceAddr, out IBelmeRixAutoMasterDeviceListItem item)
        {
            item = null;

            bool bRetVal = false;
            foreach (IBelmeRixAutoMasterDeviceListItem listItem in base.Items)
            {
                // The first item whose peer address equals the given address wins. On no match,
                // item stays null and false is returned.
                if (listItem.PeerDeviceBdAddr.Equals(peerDeviceAddr))
                {
                    item = listItem;
                    bRetVal = true;
                    break;
                }
            }

            return bRetVal;
        }

        public static bool IsDeviceInList(IBelmeRixAutoMasterDeviceListItem device, BelmeRixAutoDeviceListType deviceList)
        {
            bool retVal = false;

            // A null device is reported as not being in the list.
            if (null != device)
            {
                // All bits of deviceList must be set on the device, as in IsDeviceListEmpty.
                retVal = ((device.DeviceList & deviceList) == deviceList);
            }

            return retVal;
        }


        internal IBelmeRixAutoMasterDeviceList CreateAutomationProxy()
        {
            // Each call creates a new proxy built on the profile, not on this list instance.
            return new Automation.BelmeRixAutoMasterWhitelist(this.m_genericProfile);
        }
    }
}
