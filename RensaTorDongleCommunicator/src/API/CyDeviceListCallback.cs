using System.Collections.Generic;
using RensaTor.Common.Base;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Application should create a class that derived from  <code>IBelmeRixMgr</code> and override
    /// the implement <code>CyDeviceListCallback</code> methods as needed. During whitelist and
    /// resolving list operations via <code>IBelmeRixMgr</code>, the application will pass its callback
    /// class.
    /// 
    /// Note: Since the methods are called from the worker thread, it is up to the Application to call 
    /// the methods on the right thread.
    /// </summary>
    public class CyDeviceListCallback
    {
        #region Whitelist Callbacks
        /// <summary>
        /// Called once the specified device is added to the whitelist.
        /// </summary>
        /// <param name="device">Device that was added to the whitelist.</param>
        /// <param name="status">Status.</param>
        public virtual void OnAddDeviceToWhitelist(CyWhitelistDevice device, CyStatus status) { }

        /// <summary>
        /// Called once the device is removed from the whitelist.
        /// </summary>
        /// <param name="status">Status.</param>
        public virtual void OnRemoveDeviceFromWhitelist(CyStatus status) { }

        /// <summary>
        /// Called once the whitelist is cleared.
        /// </summary>
        /// <param name="status">Status.</param>
        public virtual void OnClearWhitelist(CyStatus status) { }

        /// <summary>
        /// Called once the whitelist is retrieved.
        /// </summary>
        /// <param name="whitelist">List of whitelist devices.</param>
        /// <param name="status">Status.</param>
        public virtual void OnGetWhitelistDevices(List<CyWhitelistDevice> whitelist, CyStatus status) { }

        /// <summary>
        /// Called once the bondlist is retrieved.
        /// </summary>
        /// <param name="bondList">List of bond list devices.</param>
        /// <param name="status">Status.</param>
        public virtual void OnGetBondListDevices(List<CyBondListDevice> bondList, CyStatus status) { }
        #endregion

        #region ResolvingList Callbacks
        /// <summary>
        /// Called once the specified device is added to the resolving list.
        /// </summary>
        /// <param name="device">Device that was added to the resolving list.</param>
        /// <param name="status">Status.</param>
        public virtual void OnAddDeviceToResolvingList(CyResolvingListDevice device, CyStatus status) { }

        /// <summary>
        /// Called once the device is removed from the resolving list.
        /// </summary>
        /// <param name="status">Status.</param>
        public virtual void OnRemoveDeviceFromResolvingList(CyStatus status) { }

        /// <summary>
        /// Called once the resolving list is cleared.
        /// </summary>
        /// <param name="status">Status.</param>
        public virtual void OnClearResolvingList(CyStatus status) { }

        /// <summary>
        /// Called once the resolving list is retrieved.
        /// </summary>
        /// <param name="resolvingList">List of resolving list devices.</param>
        /// <param name="status">Status.</param>
        public virtual void OnGetResolvingListDevices(List<CyResolvingListDevice> resolvingList, CyStatus status) { }
        #endregion
    }
}
