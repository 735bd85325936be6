namespace RensaTor.Profiles.GenericProfile.GUI
{
    using RensaTor.Automation;
    using RensaTor.Common.Base;
    using RensaTor.Common.Datatypes;
    using RensaTor.GUI;
    using RensaTor.GUI.Controls;
    using System.ComponentModel;
    using System.Drawing;

    internal partial class BelmeRixWhitelistView
    {
        private CyTableView<CyTableViewRowSelector> m_tableView;
        private CyneRen m_controller;
        private IBelmeRixAutoMasterDeviceListItem m_selectedWhitelistItem;
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }

    /// <summary>
    /// Represents the row of white list table view .
    /// </summary>
    public class CyWhiteListRow : CyTableViewRow
    {
        /// <summary>
        /// Creates new instance of CyWhiteListRow.
        /// </summary>
        public CyWhiteListRow(int index, IBelmeRixAutoMasterDeviceListItem item)
        {
            this.MinHeight = CyTableViewRow.DefaultHeight;
            this.Readonly = true;
            this.Expanded = true;

            BelmeRixBdAddr btAddr = new BelmeRixBdAddr(item.PeerDeviceBdAddr);

            CyTableViewCell slNoCell = new CyTableViewTextCell(false,index.ToString());
            this.Cells.Add(slNoCell);

            CyTableViewCell bdAddrCell = new CyTableViewTextCell(false, CyneRenUtils.GetFormattedBdAddress(btAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT));
            this.Cells.Add(bdAddrCell);

            CyTableViewCell bdAddrTypeCell = new CyTableViewTextCell(false, CyneRenUtils.GetBdAddrTypeDisplay(btAddr.BluetoothDeviceAddressType));
            this.Cells.Add(bdAddrTypeCell);

            CyTableViewCell tickCell;
            if (IsInDeviceList(item, BelmeRixAutoDeviceListType.BOND_LIST))
            {
                tickCell = new CyTableViewImageCell(false);
                (tickCell as CyTableViewImageCell).DrawMode = CyTableViewImageCell.CyDrawMode.RESIZE;
                (tickCell as CyTableViewImageCell).Image = TorvoNoUtils.Images.TickWithBackground;
                (tickCell as CyTableViewImageCell).ToolTipText = CyneRenResource.BondingStatus;
            }
            else
                tickCell = new CyTableViewTextCell(false);
            this.Cells.Add(tickCell);

            this.Tag = item;
        }

        /// <summary>
        /// Indicates whether the given <paramref name="deviceList"/> type is as part o the
        /// provided <paramref name="item"/>
        /// </summary>
        /// <param name="item">Indicates the white list item.</param>
        /// <param name="deviceList">Indicates the device list type.</param>
        /// <returns>Indicates whether the given device list is a part of the provided
        /// whitelist item.</returns>
        private bool IsInDeviceList(IBelmeRixAutoMasterDeviceListItem item, 
            BelmeRixAutoDeviceListType deviceList)
        {
            return ((item.DeviceList & deviceList) == deviceList);
        }
    }
}
