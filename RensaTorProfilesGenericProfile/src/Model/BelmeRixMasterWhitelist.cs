/*
 * Keeps a local mirror of the device's whitelist, keyed by peer address, in an observable
 * collection. Each public operation sends one command through the communicator, and its callback
 * either reports the error or updates the mirror once the request completes. A refresh rebuilds
 * entries from the device's response, drops the ones it no longer reports, and then, once
 * complete, asks for the bonded-device list so it can flag matching entries as bonded. Clearing
 * asks the device first and then refreshes. Not-permitted refusals for removing and clearing are
 * shown as dedicated status messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Hardware;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Profiles.GenericProfile.Automation;
using RensaTor.Framework;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// Represents list of device address and bonding flag of all the devices in master whitelist
    /// 
    /// WARNING:
    /// In this implementation device address is set as KEY and should be Unique for any object within master 
    /// whitelist. only one object for each uniqued address. If there are multiple entries with the same 
    /// device's PeerDeviceBdAddr property then this class treat them as single one object.
    /// </summary>
    internal class BelmeRixMasterWhitelist : ObservableCollection<IBelmeRixAutoMasterWhitelistInfo>
    {
        #region Fields

        /// <summary>
        /// Passed to every communicator call and to the automation proxy.
        /// </summary>
        private CyneRen m_genericProfile;

        /// <summary>
        /// Issues the whitelist commands; results arrive in the delegates given to each call.
        /// </summary>
        private ISolviTra m_communicator;

        #endregion

        #region Constructors

        public BelmeRixMasterWhitelist(CyneRen genericProfile, ISolviTra communicator)
        {
            this.m_genericProfile = genericProfile;
            this.m_communicator = communicator;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the base collection's Items list typed as a sequence.
        /// </summary>
        public IEnumerable<IBelmeRixAutoMasterWhitelistInfo> MasterWhitelistItems
        {
            get
            {
                return this.Items;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// this function synchronizes whitelist items of gui with target items, this function completely sync the gui list with 
        /// device whitelist as it reads the whitelist from device and update the local whitelist
        /// </summary>
        /// <param name="sync">true: invoke command sync, false: invoke command async</param>
        public void RefreshWhitelist(bool sync)
        {
            // Errors skip the rebuild and the bonded query; a valid value rebuilds the list, and
            // completion starts the bonded query.
            m_communicator.GetWhiteList(m_genericProfile, delegate(BelmeRixCommandIoResult<BelmeRixEvtGetWhiteListRsp, Object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(Resource1.GetWhitelistRequestName, err);
                }
                else
                {
                    if (result.IsValueValid)
                    {
                        List<IBelmeRixAutoMasterWhitelistInfo> newList = new List<IBelmeRixAutoMasterWhitelistInfo>();

                        BelmeRixMasterWhiteListItem item = null;

                        // Each reported address becomes a fresh item, so bonded state is set again
                        // only by the bonded query chained on completion.
                        foreach (BelmeRixEvtGetWhiteListRsp.BelmeRixWhiteListInfo whitelistInfo in (result.Value as BelmeRixEvtGetWhiteListRsp).WhiteList)
                        {
                            item = new BelmeRixMasterWhiteListItem(whitelistInfo.PeerBDAddr);

                            newList.Add(item);

                            // AddOrReplace keeps an already known address at its current position
                            // instead of appending a duplicate.
                            AddOrReplace(item);
                        }
                        
                        // Entries absent from this response are dropped, e.g. local A,B,C with
                        // response B,D: B is replaced at index 1, D is appended (A,B,C,D), then C
                        // and A are removed, leaving B,D.
                        RemoveItemsNotInList(newList);                        
                    }

                    if (result.IsRequestCompleted)
                    {
                        // Runs asynchronously, whatever mode the refresh used.
                        GetBondedDevicesList(false);
                    }
                }
            }, null, sync);
        }

        /// <summary>
        /// Only flags devices already in the local whitelist; bonded devices with no whitelist
        /// entry are ignored.
        /// </summary>
        private void GetBondedDevicesList(bool sync)
        {
            m_communicator.GetBondedDevicesList(m_genericProfile, delegate(BelmeRixCommandIoResult<BelmeRixEvtGetBondedDevicesListRsp, Object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(Resource1.GetBondedDevicesListRequestName, err);
                }
                else
                {
                    if (result.IsValueValid)
                    {

                        foreach (BelmeRixEvtGetBondedDevicesListRsp.BelmeRixBondedDeviceInfo bondedDeviceInfo in (result.Value as BelmeRixEvtGetBondedDevicesListRsp).BondedDevicesList)
                        {
                            IBelmeRixAutoMasterWhitelistInfo item = null;

                            if(TryGetWhitelistItem(bondedDeviceInfo.PeerBDAddr, out item))
                            {
                                ((item as BelmeRixMasterWhiteListItem)).IsBonded = true;

                                // Writes the item back at its existing index through SetItem, so
                                // the change goes through the collection's replace path and not
                                // only through the object.
                                AddOrReplace(item);
                            }
                        }
                    }
                }
            }, null, sync);
        }

        public void AddDeviceToWhitelist(BelmeRixCmdAddDeviceToWhiteList info, bool sync)
        {
            m_communicator.AddDeviceToWhiteList(m_genericProfile, info, delegate(BelmeRixCommandIoResult<object, Object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    CyneRenUtils.ReportErrorToUser(Resource1.AddToWhitelistRequestName, err);
                }
                else
                {
                    // The local entry is added only after the device confirms the request
                    // completed.
                    if (result.IsRequestCompleted)
                    {
                        AddOrReplace(new BelmeRixMasterWhiteListItem(info.PeerBDAddr));
                    }
                }
            },
            null, sync);
        }

        public void RemoveDeviceFromWhitelist(BelmeRixCmdRemoveDeviceFromWhiteList info, bool sync)
        {
            m_communicator.RemoveDeviceFromWhiteList(m_genericProfile, info, delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    BelmeRixAutoRequestStatus status = BelmeRixAutoRequestStatus.FAIL;
                    
                    CyneRenUtils.TryGetErrorCodeFromError(err, out status);

                    // A not-permitted refusal shows a specific status message with the address in
                    // raw hex; every other error goes to the generic report.
                    if (status == BelmeRixAutoRequestStatus.NOT_PERMITTED)
                    {
                        // The message manager is reached inside SafeUpdateUI and may be null, in
                        // which case nothing is shown.
                        MelreLinUtils.SafeUpdateUI(delegate()
                        {
                            CyApp currentApp = CyApp.GetCurrentApp();

                            NorleNo.Common.Base.CyStsMsgMgr msgMgr = currentApp.MessageManager;

                            if (msgMgr != null)
                            {
                                msgMgr.GapRemoveFromWhitelistInvalidOperation(CyneRenUtils.GetFormattedBdAddress(info.PeerBDAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT));
                            }
                        });
                    }
                    else
                    {
                        CyneRenUtils.ReportErrorToUser(Resource1.RemoveFromWhitelistRequestName, err);
                    }
                }
                else
                {
                    if (result.IsRequestCompleted)
                    {
                        IBelmeRixAutoMasterWhitelistInfo item = null;
                        // An address that isn't held locally leaves the list unchanged.
                        if (TryGetWhitelistItem(info.PeerBDAddr, out item))
                        {
                            this.Remove(item);
                        }
                    }
                }
            },
            null, sync);
        }

        public void ClearWhitelist(bool sync)
        {
            m_communicator.ClearWhiteList(m_genericProfile, delegate(BelmeRixCommandIoResult<Object, Object> result, CyErr err)
            {
                if (err.IsNotOK)
                {
                    BelmeRixAutoRequestStatus status;
                    CyneRenUtils.TryGetErrorCodeFromError(err, out status);

                    if (status == BelmeRixAutoRequestStatus.NOT_PERMITTED)
                    {
                        MelreLinUtils.SafeUpdateUI(delegate()
                        {
                            CyApp currentApp = CyApp.GetCurrentApp();

                            NorleNo.Common.Base.CyStsMsgMgr msgMgr = currentApp.MessageManager;

                            if (msgMgr != null)
                            {
                               msgMgr.GapClearWhitelistInvalidOperation();
                            }
                        });
                    }
                    else
                    {
                        CyneRenUtils.ReportErrorToUser(Resource1.ClearWhitelistRequestName, err);
                    }
                }
                else
                {
                    // The local list isn't emptied directly; it is reloaded from the device so it
                    // shows what the device reports after the clear.
                    if (result.IsRequestCompleted)
                    {
                        // Asynchronous refresh, whatever mode the clear used.
                        RefreshWhitelist(false);
                    }
                }
            }, null, sync);
        }

        /// <summary>
        /// Linear scan by address equality; returns the first match, or -1 for a null address or no
        /// match.
        /// </summary>
        private int IndexOfDevice(BelmeRixBdAddr peerBdAddr)
        {
            int index = -1;

            if (peerBdAddr != null)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this.Items[i].PeerDeviceBdAddr.Equals(peerBdAddr))
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }

        private int IndexOfDevice(IBelmeRixAutoMasterWhitelistInfo item)
        {
            return this.IndexOfDevice(item, this.Items);
        }

        /// <summary>
        /// Matches on PeerDeviceBdAddr equality, not reference, and returns the first hit, or -1 if
        /// the item or the list is null or nothing matches.
        /// </summary>
        private int IndexOfDevice(IBelmeRixAutoMasterWhitelistInfo item, IList<IBelmeRixAutoMasterWhitelistInfo> list)
        {
            int index = -1;

            if (item != null && list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].PeerDeviceBdAddr.Equals(item.PeerDeviceBdAddr))
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Keeps addresses unique: a known address is replaced in place so its position stays the
        /// same, and an unknown one is appended.
        /// </summary>
        private void AddOrReplace(IBelmeRixAutoMasterWhitelistInfo item)
        {
            int index = IndexOfDevice(item);
            
            if (index >= 0)
            {
                this.SetItem(index, item);
            }
            else
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Indexes are collected from last to first, so removing in that order never shifts one
        /// still waiting, e.g. missing entries at 0 and 2 give [2,0], and removing 2 first leaves 0
        /// valid.
        /// </summary>
        private void RemoveItemsNotInList(List<IBelmeRixAutoMasterWhitelistInfo> currentList)
        {
            List<int> indexToRemove = new List<int>();
            
            for (int i = this.Count - 1; i >= 0; i--)
            {
                int index = IndexOfDevice(this.Items[i], currentList);

                if (index < 0)
                {
                    indexToRemove.Add(i);
                }
            }

            foreach (int index in indexToRemove)
            {
                this.RemoveItem(index);
            }
        }

        /// <summary>
        /// Returns the first entry whose address equals the given one; item stays null and false is
        /// returned when none does.
        /// </summary>
        private bool TryGetWhitelistItem(IBelmeRixAutoBDAddr peerDeviceAddr, out IBelmeRixAutoMasterWhitelistInfo item)
        {
            item = null;
            bool isItemFound = false;

            foreach (IBelmeRixAutoMasterWhitelistInfo currentItem in this.Items)
            {
                if (currentItem.PeerDeviceBdAddr.Equals(peerDeviceAddr))
                {
                    item = currentItem;

                    isItemFound = true;

                    break;
                }
            }

            return isItemFound;
        }

        /// <summary>
        /// Builds a new proxy on each call from the main framework and this profile.
        /// </summary>
        internal IBelmeRixAutoTargetWhiteList CreateAutomationProxy()
        {
            return new BelmeRixAutoMasterWhitelist(JalriDex.MainFramework, m_genericProfile);
        }

        #endregion
    }
}
