/*
 * Fills a details table for one master device list item with read-only name/value rows.
 * AddDetailsToTableView adds a whitelist row and then a bond list row. When the item is in the
 * bond list, that row gets nested rows for the device handle and for the encryption, identity and
 * signing keys. Each key row gets its key bytes only when IsKeyExchanged finds that key's flag
 * set. Every step is virtual so a subclass can change or extend it, and all steps read the item
 * given to the constructor.
 */
using RensaTor.Automation;
using RensaTor.GUI.Controls;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public class BelmeRixDeviceListItemDetailsViewProvider
    {
        /// <summary>
        /// Used by GetAddressDisplay: the formatted address, then its type in parentheses.
        /// </summary>
        private const string ADDRESS_DISPLAY_FORMAT = "{0} ({1})";

        /// <summary>
        /// The item whose details are shown; every Add method reads it, and it is protected so
        /// subclasses can add rows from it too.
        /// </summary>
        protected IBelmeRixAutoMasterDeviceListItem m_item;

        public BelmeRixDeviceListItemDetailsViewProvider(IBelmeRixAutoMasterDeviceListItem item)
        {
            m_item = item;
        }

        /// <summary>
        /// A null table adds nothing and throws nothing. The whitelist row is added before the bond
        /// list row, so they appear in that order.
        /// </summary>
        public virtual void AddDetailsToTableView(CyTableView<CyTableViewRowSelector> tableView)
        {
            if (tableView == null)
                return;

            AddWhitelistDetails(tableView);
            AddBondListDetails(tableView);
        }

        protected virtual void AddWhitelistDetails(CyTableView<CyTableViewRowSelector> tableView)
        {
            // Membership comes from the shared master device list model, not from the item itself,
            // and is shown as a localized yes or no.
            string inWhitelistStatus = Model.BelmeRixMasterDeviceList.IsDeviceInList(m_item, BelmeRixAutoDeviceListType.WHITELIST) ? CyneRenResource.StatusYes : CyneRenResource.StatusNo;
            tableView.Rows.Add(new TableRow(CyneRenResource.WhitelistColumnName, inWhitelistStatus));
        }

        protected virtual void AddBondListDetails(CyTableView<CyTableViewRowSelector> tableView)
        {
            // Kept as a bool because it decides both the displayed text and whether child rows are
            // attached.
            bool inBondListStatus = Model.BelmeRixMasterDeviceList.IsDeviceInList(m_item, BelmeRixAutoDeviceListType.BONDLIST);
            string inBondListDisplayStatus = inBondListStatus ? CyneRenResource.StatusYes : CyneRenResource.StatusNo;
            TableRow bondListRow = new TableRow(CyneRenResource.BondListColumnName, inBondListDisplayStatus);

            // Child rows are added only for bonded items, so an unbonded item shows a single bond
            // list row with no handle or key details.
            if (inBondListStatus)
            {
                AddDeviceHandleInfo(bondListRow);
                AddEncryptionInformation(bondListRow);
                AddIdentityInformation(bondListRow);
                AddSignatureKeyInformation(bondListRow);
            }

            // The row goes into the table only after all its children are attached.
            tableView.Rows.Add(bondListRow);
        }

        protected virtual void AddDeviceHandleInfo(TableRow root)
        {
            // X2 prints the handle as uppercase hex padded to at least two digits; for example, a
            // handle of 10 shows as 0A and 300 shows as 12C.
            root.Rows.Add(new TableRow(CyneRenResource.DeviceHandleHeader, m_item.DeviceHandle.ToString("X2")));
        }

        protected virtual void AddEncryptionInformation(TableRow root)
        {
            bool encryptionExchanged = IsKeyExchanged(BelmeRixAutoAuthenticationKeyFlag.ENCRYPTION);
            string encryptionDisplay = encryptionExchanged ? CyneRenResource.StatusYes : CyneRenResource.StatusNo;
            TableRow encryptionRow = new TableRow(CyneRenResource.EncryptionInfoExchanged, encryptionDisplay);

            if (encryptionExchanged)
            {
                // The shared utility joins the key bytes with ':' between them.
                encryptionRow.Rows.Add(new TableRow(CyneRenResource.LtkParamLocalizedName, global::RensaTor.Common.MelreLinUtils.GetRawDataBytesAsString(m_item.PeerSecurityKeyInfo.LTK, ':')));
            }

            root.Rows.Add(encryptionRow);
        }

        protected virtual void AddIdentityInformation(TableRow root)
        {
            bool identityExchanged = IsKeyExchanged(BelmeRixAutoAuthenticationKeyFlag.IDENTITY);
            string identityDisplay = identityExchanged ? CyneRenResource.StatusYes : CyneRenResource.StatusNo;
            TableRow identityRow = new TableRow(CyneRenResource.IdentityInfoExchanged, identityDisplay);

            if (identityExchanged)
            {
                // An exchanged identity adds two children: the identity address with its type,
                // then the IRK bytes.
                identityRow.Rows.Add(new TableRow(CyneRenResource.IdAddrParamName, GetAddressDisplay(m_item.PeerSecurityKeyInfo.IdentityAddress)));
                identityRow.Rows.Add(new TableRow(CyneRenResource.IrkParamLocalizedName, global::RensaTor.Common.MelreLinUtils.GetRawDataBytesAsString(m_item.PeerSecurityKeyInfo.IRK, ':')));
            }

            root.Rows.Add(identityRow);
        }

        protected virtual void AddSignatureKeyInformation(TableRow root)
        {
            bool csrkExchanged = IsKeyExchanged(BelmeRixAutoAuthenticationKeyFlag.SIGNING);
            string csrkDisplay = csrkExchanged ? CyneRenResource.StatusYes : CyneRenResource.StatusNo;
            TableRow csrkRow = new TableRow(CyneRenResource.SignatureKeyExchanged, csrkDisplay);

            if (csrkExchanged)
            {
                csrkRow.Rows.Add(new TableRow(CyneRenResource.CsrkParamLocalizedName, global::RensaTor.Common.MelreLinUtils.GetRawDataBytesAsString(m_item.PeerSecurityKeyInfo.CSRK, ':')));
            }

            root.Rows.Add(csrkRow);
        }

        /// <summary>
        /// A key counts as exchanged only if the peer key set is valid and every bit of flag is set
        /// in KeyFlags. The &amp;&amp; skips reading KeyFlags when the keys are not valid. For
        /// example, if KeyFlags holds ENCRYPTION and IDENTITY, asking for SIGNING gives false and
        /// asking for ENCRYPTION gives true.
        /// </summary>
        protected bool IsKeyExchanged(BelmeRixAutoAuthenticationKeyFlag flag)
        {
            return
                m_item.IsPeerSecurityKeysValid &&
                (m_item.PeerSecurityKeyInfo.KeyFlags & flag) == flag;
        }

        /// <summary>
        /// Fills the display format with the address in raw hex and the display name of its address
        /// type.
        /// </summary>
        protected string GetAddressDisplay(IBelmeRixAutoBDAddr addr)
        {
            return string.Format(ADDRESS_DISPLAY_FORMAT, CyneRenUtils.GetFormattedBdAddress(addr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT), CyneRenUtils.GetBdAddrTypeDisplay(addr.BluetoothDeviceAddressType));
        }

        /// <summary>
        /// Row with two read-only text cells, property name then value. It is expanded so any
        /// nested rows show without a click.
        /// </summary>
        protected class TableRow : CyTableViewRow
        {
            public TableRow(string propertyName, string value)
            {
                MinHeight = DefaultHeight;
                Readonly = true;
                Expanded = true;

                CyTableViewCell cell = new CyTableViewTextCell(false, propertyName);
                Cells.Add(cell);

                cell = new CyTableViewTextCell(false, value);
                Cells.Add(cell);
            }
        }
    }
}
