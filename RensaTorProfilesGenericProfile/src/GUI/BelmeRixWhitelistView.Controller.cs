namespace RensaTor.Profiles.GenericProfile.GUI
{
    using RensaTor.Automation;
    using RensaTor.Common.Base;
    using RensaTor.GUI.Controls;
    using System;
    using System.Windows.Forms;
    internal partial class BelmeRixWhitelistView : UserControl
    {
        private readonly object m_lock = new object();
        private event EventHandler m_selectedWhitelistItemChanged;

        public BelmeRixWhitelistView(CyneRen controller)
        {
            InitializeComponent();
            // Initialize the components.
            m_controller = controller;
            m_selectedWhitelistItem = null;
            m_tableView = new CyTableView<CyTableViewRowSelector>();
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // Leaves room for two lines of header text, since LineWrap is on, plus the border. For
            // example, a font height of 13.6 gives ceil(27.2) = 28, plus a border of 1, for 29
            // pixels.
            m_tableView.ColumnHeadersHeight = (int)Math.Ceiling(Font.GetHeight() * 2f) + SystemInformation.BorderSize.Height;
            // Selection is tracked only through this handler, so SelectedWhitelistItem follows the
            // current cell.
            m_tableView.CurrentCellChanged += m_tableView_CurrentCellChanged;

            // Add whitelist table columns.
            AddColumn(CyneRenResource.WhitelistTableViewSlNo, CyTableViewSizeMode.AUTO_SIZE_TO_CONTENT, 0);
            AddColumn(CyneRenResource.WhitelistTableViewBdAddr, CyTableViewSizeMode.AUTO_SIZE_TO_CONTENT, 50);
            AddColumn(CyneRenResource.WhitelistTableViewBdAddrType, CyTableViewSizeMode.AUTO_SIZE_TO_CONTENT, 50);
            AddColumn(CyneRenResource.BondingStatus, CyTableViewSizeMode.SIZE_TO_FIT_BOXWIDTH, 50);
            this.Controls.Add(m_tableView);
        }

        /// <summary>
        ///  For updating the view from the controller data.
        /// </summary>
        public void UpdateView()
        {
            // Must stay paired with ResumeBoundsUpdates below, or the table stops updating its
            // bounds.
            m_tableView.SuspendBoundsUpdates();
            // Clear the grid contents.
            m_tableView.Rows.Clear();

            // Serial numbers start at 1 and follow the enumeration order of MasterWhitelistItems.
            // An empty list leaves only the headers.
            int nextIndex = 1;
            foreach (IBelmeRixAutoMasterDeviceListItem item in m_controller.MasterWhitelistItems)
            {
                CyWhiteListRow whitelistRow = new CyWhiteListRow(nextIndex,item);
                m_tableView.Rows.Add(whitelistRow);
                nextIndex++;
            }
            m_tableView.ResumeBoundsUpdates();
        }

        private void AddColumn(String text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            // Create the columns and add it to the table view control.
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;   // Set the column name.
            column.HeaderCell.CellStyle = new CyTableViewStyle();
            column.HeaderCell.CellStyle.Alignment = System.Drawing.StringAlignment.Near;    // Display header text in left alignment style.
            column.HeaderCell.AlwaysDisplayInactive = true;
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            column.SortAutomatically = false;
            m_tableView.Columns.Add(column);
        }
        #region Whitelist Selection

        /// <summary>
        /// Occurs when <see cref="SelectedWhitelistItem" /> is changed.
        /// </summary>
        public event EventHandler SelectedWhitelistItemChanged
        {
            add
            {
                // Explicit accessors serialize subscribe and unsubscribe on the backing delegate.
                lock (m_lock) m_selectedWhitelistItemChanged += value;
            }
            remove
            {
                lock (m_lock) m_selectedWhitelistItemChanged -= value;
            }
        }

        /// <summary>
        /// Gets the selected whitelist item in the whitelist list view grid.
        /// </summary>
        public IBelmeRixAutoMasterDeviceListItem SelectedWhitelistItem
        {
            get
            {
                return this.m_selectedWhitelistItem;
            }

            private set
            {
                // This is a reference comparison, so selecting the same item again raises no
                // event.
                if (m_selectedWhitelistItem != value)
                {
                    m_selectedWhitelistItem = value;
                    OnSelectedWhitelistItemChanged();
                }
            }
        }

        private void m_tableView_CurrentCellChanged(object sender, CyTableViewCellEventArgs e)
        {
            // A missing cell or owning row counts as no selection.
            if (e.Cell != null && e.Cell.OwningRow != null)
            {
                Object tag = e.Cell.OwningRow.Tag;
                // A tag that is not a whitelist item gives null, which also clears the selection.
                SelectedWhitelistItem = tag as IBelmeRixAutoMasterDeviceListItem;
            }
            else
                this.SelectedWhitelistItem = null; // nothing is selected.
        }

        #endregion Whitelist Selection

        /// <summary>
        /// Raises the selected whitelist item changed event
        /// </summary>
        private void OnSelectedWhitelistItemChanged()
        {
            // With no subscribers the event is not raised.
            if (m_selectedWhitelistItemChanged != null) { CyBasic.RaiseEvent(m_selectedWhitelistItemChanged, this, EventArgs.Empty); }
        }

        /// <summary>
        /// Dispose the BleWhitelistView
        /// </summary>
        /// <param name="wasUser">Indicates whether disposing was manual or by Garbage Collector</param>
        protected override void Dispose(bool wasUser)
        {
            // Managed references are released only on explicit disposal. The finalizer path leaves
            // them to the base class.
            if (wasUser && components != null)
            {
                // UnRegister event.
                m_tableView.CurrentCellChanged -= m_tableView_CurrentCellChanged;

                // Release the reference.
                m_selectedWhitelistItem = null;
                m_controller = null;
                components.Dispose();
            }

            base.Dispose(wasUser);
        }

        /// <summary>
        /// Runs only if Dispose was never called, and passes false so the managed cleanup above is
        /// skipped.
        /// </summary>
        ~BelmeRixWhitelistView()
        {
            // Send dispose to indicate that dispose was called by Garbage Collector
            Dispose(false);
        }
    }
}
