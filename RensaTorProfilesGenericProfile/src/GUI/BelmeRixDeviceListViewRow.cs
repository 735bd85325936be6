/*
 * Turns one master device list item into a read-only table row whose cells are built once, in the
 * base constructor, by the abstract PopulateCells. Each subclass picks which cells to add and in
 * what order, and that order must match the column order set up by the matching list view
 * provider. Membership cells test the item's DeviceList bit flags and show a tick image or an
 * empty text cell. The details button opens a modal details dialog for the row's item.
 */
using RensaTor.Automation;
using RensaTor.GUI.Controls;
using RensaTor.GUI;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    internal abstract class BelmeRixDeviceListViewRow : CyTableViewRow
    {
        #region Fields
        /// <summary>
        /// Renders an address as the formatted address followed by its address type in parentheses.
        /// </summary>
        private const string ADDRESS_DISPLAY_FORMAT = "{0} ({1})";
        /// <summary>
        /// Placeholder text for the identity-address cell when the item has no valid peer IRK.
        /// </summary>
        private const string NO_VALID_ID_ADDRESS = "-";
        protected IBelmeRixAutoMasterDeviceListItem m_item;
        #endregion

        #region Constructors
        /// <summary>
        /// m_item is assigned before the virtual PopulateCells call, so overrides can read it. The
        /// override runs before the subclass constructor body, so an override must not depend on
        /// fields that a subclass sets in its constructor.
        /// </summary>
        protected BelmeRixDeviceListViewRow(IBelmeRixAutoMasterDeviceListItem item)
        {
            MinHeight = DefaultHeight;
            Readonly = true;
            Expanded = true;
            m_item = item;
            PopulateCells();
            // Tag keeps a reference to the source item, so code holding only the row can reach
            // that item.
            Tag = m_item;
        }
        #endregion

        #region Implementation Methods
        protected abstract void PopulateCells();

        /// <summary>
        /// The address is formatted as raw hex, and its address type is shown in parentheses using
        /// ADDRESS_DISPLAY_FORMAT.
        /// </summary>
        protected virtual void AddBdAddressCell()
        {
            CyTableViewCell cell = new CyTableViewTextCell(false,
                string.Format(ADDRESS_DISPLAY_FORMAT,
                CyneRenUtils.GetFormattedBdAddress(m_item.PeerDeviceBdAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT),
                CyneRenUtils.GetBdAddrTypeDisplay(m_item.PeerDeviceBdAddr.BluetoothDeviceAddressType)));
            Cells.Add(cell);
        }

        protected virtual void AddIdAddressCell()
        {
            string displayText = NO_VALID_ID_ADDRESS;
            // The identity address is shown only when the security keys are valid and KeyFlags
            // includes PeerIrk; otherwise the cell shows the placeholder.
            if (m_item.IsPeerSecurityKeysValid && (m_item.PeerSecurityKeyInfo.KeyFlags & BelmeRixAutoAuthenticationKeyFlag.PeerIrk) ==
                BelmeRixAutoAuthenticationKeyFlag.PeerIrk)
            {
                IBelmeRixAutoBDAddr addr = m_item.PeerSecurityKeyInfo.IdentityAddress;
                displayText = string.Format(ADDRESS_DISPLAY_FORMAT, 
                    CyneRenUtils.GetFormattedBdAddress(addr,
                    CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT),
                    CyneRenUtils.GetBdAddrTypeDisplay(addr.BluetoothDeviceAddressType));
            }

            CyTableViewCell cell = new CyTableViewTextCell(false,
                displayText);
            Cells.Add(cell);
        }

        protected virtual void AddWhitelistCell()
        {
            Cells.Add(GetDeviceListCell(BelmeRixAutoDeviceListType.Whitelist));
        }

        protected virtual void AddBondListCell()
        {
            Cells.Add(GetDeviceListCell(BelmeRixAutoDeviceListType.Bondlist));
        }

        /// <summary>
        /// Unlike the other cells, this button cell is marked not read-only, while the constructor
        /// sets the row itself read-only. Three units of padding are applied on every side.
        /// </summary>
        protected virtual void AddDetailsViewButtonCell()
        {
            CyTableViewButtonCell detailsBtn = new CyTableViewButtonCell(false);
            detailsBtn.Text = CyneRenResource.ViewButtonText;
            detailsBtn.ClickedHandler = new CyTableViewButtonClickedDelegate(OnDetailsButtonClicked);
            detailsBtn.Readonly = false;
            detailsBtn.CellStyle = new CyTableViewStyle();
            detailsBtn.CellStyle.Padding = new System.Windows.Forms.Padding(3);
            Cells.Add(detailsBtn);
        }

        /// <summary>
        /// The dialog is shown modally and disposed afterwards. The 4Dot2 row overrides this method
        /// to supply a different details provider.
        /// </summary>
        protected virtual void OnDetailsButtonClicked(CyTableViewButtonCell cell)
        {
            BelmeRixDeviceListItemDetailsViewProvider provider = new BelmeRixDeviceListItemDetailsViewProvider(m_item);
            using (BelmeRixDeviceListItemDetailsView detailsView = new BelmeRixDeviceListItemDetailsView(provider))
            {
                detailsView.ShowDialog();
            }
        }

        /// <summary>
        /// Returns a zoomed tick image when the item is in the given list, and an empty text cell
        /// otherwise, so every row still gets one cell for this column.
        /// </summary>
        protected CyTableViewCell GetDeviceListCell(BelmeRixAutoDeviceListType deviceList)
        {
            CyTableViewCell result = null;

            if (IsInDeviceList(deviceList))
            {
                result = new CyTableViewImageCell(false);
                (result as CyTableViewImageCell).DrawMode = CyTableViewImageCell.CyDrawMode.Zoom;
                (result as CyTableViewImageCell).Image = TorvoNoUtils.Images.TickWithBackground;
            }
            else
            {
                result = new CyTableViewTextCell(false);
            }

            return result;
        }

        /// <summary>
        /// This is a bit-mask test: with DeviceList = Whitelist|Bondlist, asking for Bondlist gives
        /// true and asking for ResolvingList gives false.
        /// </summary>
        protected bool IsInDeviceList(BelmeRixAutoDeviceListType deviceList)
        {
            return (m_item.DeviceList & deviceList) == deviceList;
        }
        #endregion
    }

    internal class BelmeRixDeviceListViewRow4Dot1 : BelmeRixDeviceListViewRow
    {
        #region Constructors

        public BelmeRixDeviceListViewRow4Dot1(IBelmeRixAutoMasterDeviceListItem item)
            :base(item)            
        {
       }

        #endregion

        #region Implementation Methods
        /// <summary>
        /// Five cells: address, identity address, whitelist, bond list and details.
        /// </summary>
        protected override void PopulateCells()
        {
            AddBdAddressCell();
            AddIdAddressCell();
            AddWhitelistCell();
            AddBondListCell();
            AddDetailsViewButtonCell();
        }
        #endregion
    }

    internal class BelmeRixDeviceListViewRow4Dot1Rdk : BelmeRixDeviceListViewRow
    {
        #region Constructors

        public BelmeRixDeviceListViewRow4Dot1Rdk(IBelmeRixAutoMasterDeviceListItem item)
            : base(item)            
        {
        }
        #endregion

        #region Implementation Methods
        /// <summary>
        /// Three cells, matching the three columns added by BelmeRixDeviceListViewProvider4Dot1Rdk.
        /// </summary>
        protected override void PopulateCells()
        {
            AddBdAddressCell();
            AddWhitelistCell();
            AddBondListCell();
        }
        #endregion
    }

    internal class BelmeRixDeviceListViewRow4Dot2 : BelmeRixDeviceListViewRow
    {
        #region Constructors

        public BelmeRixDeviceListViewRow4Dot2(IBelmeRixAutoMasterDeviceListItem item)
            :base(item)            
        {
        }

        #endregion

        #region Implementation Methods
        /// <summary>
        /// Six cells, in the same order as the six columns added by
        /// BelmeRixDeviceListViewProvider4Dot2.
        /// </summary>
        protected override void PopulateCells()
        {
            AddBdAddressCell();
            AddIdAddressCell();
            AddWhitelistCell();
            AddBondListCell();
            AddResolvingListCell();
            AddDetailsViewButtonCell();
        }

        /// <summary>
        /// Identical to the base handler except that the details provider is the 4Dot2 type.
        /// </summary>
        protected override void OnDetailsButtonClicked(CyTableViewButtonCell cell)
        {
            BelmeRixDeviceListItemDetailsViewProvider provider = new BelmeRixDeviceListItemDetailsViewProvider4Dot2(m_item);
            using (BelmeRixDeviceListItemDetailsView detailsView = new BelmeRixDeviceListItemDetailsView(provider))
            {
                detailsView.ShowDialog();
            }
        }

        protected virtual void AddResolvingListCell()
        {
            Cells.Add(GetDeviceListCell(BelmeRixAutoDeviceListType.ResolvingList));
        }
        #endregion
    }
}
