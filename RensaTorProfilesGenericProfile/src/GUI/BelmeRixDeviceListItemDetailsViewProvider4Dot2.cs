/*
 * Extends the item details view with a resolving list row, placed after the whitelist and bond
 * list rows that the base class adds. When the item is in the resolving list, that row gets nested
 * rows for the local IRK, the peer IRK and the peer identity address. These rows reuse the base
 * row type and the base address formatting.
 */
using RensaTor.Automation;
using RensaTor.GUI.Controls;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public class BelmeRixDeviceListItemDetailsViewProvider4Dot2 : BelmeRixDeviceListItemDetailsViewProvider
    {
        public BelmeRixDeviceListItemDetailsViewProvider4Dot2(IBelmeRixAutoMasterDeviceListItem item)
            : base(item)
        {
        }

        /// <summary>
        /// The base call already ignores a null table, but its return does not stop this override,
        /// so the null check is repeated before the resolving list row is added.
        /// </summary>
        public override void AddDetailsToTableView(CyTableView<CyTableViewRowSelector> tableView)
        {
            base.AddDetailsToTableView(tableView);

            if (tableView == null) return;

            AddResolvingListDetails(tableView);
        }

        protected virtual void AddResolvingListDetails(CyTableView<CyTableViewRowSelector> tableView)
        {
            bool inResolvingList = Model.BelmeRixMasterDeviceList.IsDeviceInList(m_item, BelmeRixAutoDeviceListType.RESOLVINGLIST);
            string inResolvingListStatus = inResolvingList ? CyneRenResource.StatusYes : CyneRenResource.StatusNo;
            TableRow row = new TableRow(CyneRenResource.ResolvingListColumnName, inResolvingListStatus);

            // Unlike the base key rows, these children depend only on resolving list membership,
            // not on IsKeyExchanged.
            if (inResolvingList)
            {
                row.Rows.Add(new TableRow(CyneRenResource.LocalIrkColumnName, RensaTor.Common.MelreLinUtils.GetRawDataBytesAsString(m_item.LocalIRK, ':')));
                row.Rows.Add(new TableRow(CyneRenResource.PeerIrkColumnName, RensaTor.Common.MelreLinUtils.GetRawDataBytesAsString(m_item.PeerSecurityKeyInfo.IRK, ':')));
                row.Rows.Add(new TableRow(CyneRenResource.PeerIdAddrColumnName, GetAddressDisplay(m_item.PeerSecurityKeyInfo.IdentityAddress)));
            }

            tableView.Rows.Add(row);
        }
    }
}
