/*
 * A Windows Forms user control that shows the controller's attribute table in a five-column,
 * read-only table view, and hands all row building to an optional list-view provider. Controller
 * events drive it: table changes rebuild or extend the rows and queue the handles of new
 * attributes for highlighting, value changes update single rows, and GATT status or discovery
 * events either apply or clear those highlights. Row selection is turned into CurrentRowChanged
 * and SelectedAttributeChanged events, and a double click raises AttributeDoubleClicked. A nested
 * manager maps context-menu command ids to command targets. The highlight list and the last
 * value-change type are shared across handlers under one lock, and Dispose(true) must run so the
 * subscriptions made in the constructor are removed.
 */
using System;
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Framework;
using RensaTor.GUI;
using RensaTor.GUI.Controls;
using RensaTor.Profiles.GenericProfile.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    internal class BelmeRixAttributeListView : UserControl
    {
        private CyTableView<CyTableViewRowSelector> m_tableView;
        private TelbeVo m_controller;
        private IBelmeRixAttrListViewProvider m_listViewProvider;
        /// <summary>
        /// Set only through CurrentSelectedRow so the change events fire, but the context menu
        /// manager reads this field directly.
        /// </summary>
        private CyTableViewRow m_currentSelectedRow;
        private _ContextMenuMgr m_contextMenuMgr;
        /// <summary>
        /// Change type of the first qualifying entry in the most recent value-change batch.
        /// CheckAndClearCellHighlighting uses it to decide whether older highlighting is cleared.
        /// </summary>
        private BelmeRixAttributeValueChangeType m_lastValueChangeType;

        /// <summary>
        /// Handles of attributes brought in by table changes that are waiting to be highlighted.
        /// Duplicates are kept, and each copy is highlighted again. The list is cleared on GATT
        /// Complete or when all attributes are discovered.
        /// </summary>
        private List<ushort> m_highlightAttributes;
        /// <summary>
        /// Guards the highlight list, m_lastValueChangeType and the three event delegates below.
        /// </summary>
        private readonly Object m_lock = new Object();

        /// <summary>
        /// Backing delegates for the public events, whose custom accessors take m_lock.
        /// </summary>
        private event EventHandler<BelmeRixTableViewCurrentRowChangedEventArgs> m_currentRowChanged;
        private event EventHandler<BelmeRixSelectedAttributeChangedEventArgs> m_selectedAttributeChanged;
        private event EventHandler m_attributeDoubleClicked;

        /// <summary>
        /// Without a provider nothing is drawn until SetAttrListViewProvider is called.
        /// </summary>
        public BelmeRixAttributeListView(TelbeVo controller)
            : this(controller, null)
        {

        }

        public BelmeRixAttributeListView(TelbeVo controller, IBelmeRixAttrListViewProvider provider)
        {
            // Must run first so the components container exists before Dispose can reach it.
            InitializeComponent();

            this.m_controller = controller;
            this.m_controller.AttributeTableChanged += m_controller_AttributeTableChanged;
            this.m_controller.AttributeValueChanged += m_controller_AttributeValueChanged;

            m_highlightAttributes = new List<ushort>();
            this.m_controller.GattOperationStatusChanged += m_controller_GattOperationStatusChanged;
            this.m_controller.Pvt_GattDB.DiscoverAllAttributesStatusChanged += Pvt_GattDB_DiscoverAllAttributesStatusChanged;

            this.m_tableView = new CyTableView<CyTableViewRowSelector>();
            this.m_tableView.Dock = DockStyle.Fill;
            this.m_tableView.HideSelection = false;
            this.m_tableView.RowHeadersVisible = false;
            this.m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // Header height fits two wrapped text lines plus a border. For example, a font height
            // of 13.6 gives 27.2, which rounds up to 28, and a border height of 1 gives 29.
            this.m_tableView.ColumnHeadersHeight = (int)Math.Ceiling((this.Font.GetHeight() * 2)) + SystemInformation.BorderSize.Height;
            this.m_contextMenuMgr = new _ContextMenuMgr(this);
            this.m_tableView.CurrentCellChanged += m_tableView_CurrentCellChanged;
            this.m_tableView.DoubleClick += m_tableView_DoubleClick;
            this.m_tableView.ClientSizeChanged += m_tableView_ClientSizeChanged;

            // The last column uses FillWeight with a minimum of 0 so it takes whatever width the
            // first four leave.
            AddColumn("Handle", CyTableViewSizeMode.AutoMinimalHeader, 100);
            AddColumn("UUID", CyTableViewSizeMode.AutoMinimalHeader, 70);
            AddColumn("UUID Description", CyTableViewSizeMode.AutoMinimal, 100);
            AddColumn("Value", CyTableViewSizeMode.AutoMinimal, 200);
            AddColumn("Properties", CyTableViewSizeMode.FillWeight, 0);

            this.Controls.Add(this.m_tableView);

            this.m_listViewProvider = provider;
            // Starting at ClientInitiated makes the first value-change batch always clear
            // highlighting, because that case in CheckAndClearCellHighlighting clears
            // unconditionally.
            this.m_lastValueChangeType = BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiated;
            // Builds the initial rows when a provider was passed; with a null provider this does
            // nothing.
            UpdateAttributeTable(null);
        }

        /// <summary>
        /// Every column is read-only and resizable with automatic sorting off; only the header
        /// text, size mode and minimum width differ.
        /// </summary>
        private void AddColumn(String text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn column = new CyTableViewColumn();

            column.HeaderCell.Text = text;
            column.HeaderCell.CellStyle = new CyTableViewStyle();
            column.HeaderCell.CellStyle.Alignment = StringAlignment.Near;
            column.HeaderCell.AlwaysDisplayInactive = true;
            column.Resizable = true;
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            column.SortAutomatically = false;
            this.m_tableView.Columns.Add(column);
        }

        private void TableViewSuspendBoundsUpdate()
        {
            // The flag is checked before calling, so a second suspend while already suspended does
            // nothing, and one resume is then enough.
            if (!m_tableView.BoundsUpdatesSuspended)
            {
                MelreLinUtils.SafeUpdateUI(
                    () => { m_tableView.SuspendBoundsUpdates(); }
                    );
            }
        }

        private void TableViewResmueBoundsUpdate()
        {
            if (this.m_tableView.BoundsUpdatesSuspended)
            {
                MelreLinUtils.SafeUpdateUI(
                    () => { m_tableView.ResumeBoundsUpdates(); }
                    );
            }
        }

        /// <summary>
        /// Chooses incremental versus full update. An Add action passes its event args to
        /// UpdateAttributeListView. Null args or any other action rebuilds everything from
        /// m_controller.AttributeTable. With no provider nothing is updated and nothing is queued
        /// for highlighting.
        /// </summary>
        private void UpdateAttributeTable(NotifyCollectionChangedEventArgs e)
        {
            
            MelreLinUtils.SafeUpdateUI(
                () =>
                {
                    if (m_listViewProvider != null)
                    {
                        if (e != null && e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                        {
                            m_listViewProvider.UpdateAttributeListView(m_tableView, e);
                        }
                        else
                        {
                            m_listViewProvider.RefreshAttributeListView(m_tableView, m_controller.AttributeTable);
                        }

                        // Runs for any action that carries NewItems, not only Add, so replaced
                        // items are queued for highlighting too.
                        if (e != null && e.NewItems != null)
                        {
                            lock (m_lock)
                            {
                                // Each new item is cast to IBelmeRixAutoBleAttr; an item of
                                // another type throws here.
                                foreach (IBelmeRixAutoBleAttr attr in e.NewItems)
                                {
                                    m_highlightAttributes.Add(attr.Handle);
                                }
                            }
                        }
                        m_tableView.Refresh();
                    }
                });
        }

        public void SetAttrListViewProvider(IBelmeRixAttrListViewProvider provider)
        {
            this.m_listViewProvider = provider;
            // A new provider always gets a full rebuild, because its rows cannot be derived from
            // the old provider's rows.
            UpdateAttributeTable(null);
        }

        public void ExpandAll()
        {
            m_tableView.ExpandAll();
        }

        public void CollapseAll()
        {
            m_tableView.CollapseAll();
        }

        public void RegisterContextMenu(String contextMenuDisplayName, BelmeRixCommandID commandId, IBelmeRixCommandTarget target, EventHandler<BelmeRixCommandClickedEventArgs> handler)
        {
            // The manager is null after Dispose, and registration is then ignored.
            if (m_contextMenuMgr != null)
            {
                m_contextMenuMgr.RegisterContextMenuHandler(contextMenuDisplayName, commandId, target, handler);
            }
        }

        private CyTableViewRow CurrentSelectedRow
        {
            get
            {
                return m_currentSelectedRow;
            }
            set
            {
                // Events fire only when the row really changes, so selecting the same row again
                // raises nothing.
                if (m_currentSelectedRow != value)
                {

                    m_currentSelectedRow = value;
                    OnCurrentRowChanged(new BelmeRixTableViewCurrentRowChangedEventArgs(m_currentSelectedRow));

                    // SelectedAttributeChanged needs a provider to map the row to an attribute;
                    // without one only CurrentRowChanged fires.
                    if (m_listViewProvider != null)
                    {
                        IBelmeRixAutoBleAttr attr = m_listViewProvider.GetAssociatedAttribute(m_currentSelectedRow);
                        OnSelectedAttributeChanged(new BelmeRixSelectedAttributeChangedEventArgs(attr));
                    }
                }
            }
        }

        /// <summary>
        /// Null when nothing is selected or no provider is set.
        /// </summary>
        internal IBelmeRixAutoBleAttr CurrentSelectedAttribute
        {
            get
            {
                IBelmeRixAutoBleAttr result = null;
                if (CurrentSelectedRow != null && m_listViewProvider != null)
                {
                    result = m_listViewProvider.GetAssociatedAttribute(CurrentSelectedRow);
                }
                return result;
            }
        }

        public event EventHandler<BelmeRixTableViewCurrentRowChangedEventArgs> CurrentRowChanged
        {
            add
            {
                // The lock keeps concurrent add and remove calls from losing handlers in the
                // read-modify-write of the delegate field.
                lock (m_lock)
                {
                    m_currentRowChanged += value;
                }
            }

            remove
            {
                lock (m_lock)
                {
                    m_currentRowChanged -= value;
                }
            }
        }

        private void OnCurrentRowChanged(BelmeRixTableViewCurrentRowChangedEventArgs args)
        {
            if (m_currentRowChanged != null)
            {
                CyBasic.RaiseEvent(m_currentRowChanged, this, args);
            }
        }

        public event EventHandler<BelmeRixSelectedAttributeChangedEventArgs> SelectedAttributeChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_selectedAttributeChanged += value;
                }
            }

            remove
            {
                lock (m_lock)
                {
                    m_selectedAttributeChanged -= value;
                }
            }
        }

        private void OnSelectedAttributeChanged(BelmeRixSelectedAttributeChangedEventArgs args)
        {
            if (m_selectedAttributeChanged != null)
            {
                CyBasic.RaiseEvent(m_selectedAttributeChanged, this, args);
            }
        }

        public event EventHandler AttributeDoubleClicked
        {
            add
            {
                lock (m_lock)
                {
                    m_attributeDoubleClicked += value;
                }
            }

            remove
            {
                lock (m_lock)
                {
                    m_attributeDoubleClicked -= value;
                }
            }
        }

        /// <summary>
        /// Raised for any double click on the table and carries no attribute; handlers read
        /// CurrentSelectedAttribute to find out what was clicked.
        /// </summary>
        private void OnAttributeDoubleClicked()
        {
            if (m_attributeDoubleClicked != null)
            {
                CyBasic.RaiseEvent(m_attributeDoubleClicked, this, EventArgs.Empty);
            }
        }

        private JalriDex MainFramework
        {
            get
            {
                return JalriDex.MainFramework;
            }
        }

        /// <summary>
        /// Holds the command-id to handler map and the menu strip built from it; opening the menu
        /// and clicking an item are both resolved through that map.
        /// </summary>
        private class _ContextMenuMgr : IDisposable
        {
            private BelmeRixAttributeListView m_attrListView;
            private Dictionary<BelmeRixCommandID, BelmeRixCommandHandlerData> m_contextMenuHandlers;

            public BelmeRixContextMenuStrip ContextMenuStrip
            {
                get;
                private set;
            }

            public _ContextMenuMgr(BelmeRixAttributeListView attrListView)
            {
                this.m_attrListView = attrListView;
                this.ContextMenuStrip = new BelmeRixContextMenuStrip();
                this.m_contextMenuHandlers = new Dictionary<BelmeRixCommandID, BelmeRixCommandHandlerData>();
                this.ContextMenuStrip.Opening += ContextMenuStrip_Opening;
                this.ContextMenuStrip.CommandClicked += CommandClickedHandler;
            }

            public void RegisterContextMenuHandler(String contextMenuDisplayName, BelmeRixCommandID commandId, IBelmeRixCommandTarget target, EventHandler<BelmeRixCommandClickedEventArgs> handler)
            {
                // The first registration for an id wins; later calls with the same id neither
                // replace the handler nor add a second menu item.
                if (!m_contextMenuHandlers.ContainsKey(commandId))
                {
                    m_contextMenuHandlers.Add(commandId, new BelmeRixCommandHandlerData(target, handler, false, false, null));
                    ContextMenuStrip.AddMenu(new BelmeRixMenuItem(commandId.Category, commandId.Name, contextMenuDisplayName));
                }
            }

            public void AddToolStripSeparator()
            {
                ContextMenuStrip.AddToolStripSeparator();
            }

            /// <summary>
            /// Cancels the menu unless a provider is set and the current row maps to an attribute.
            /// Otherwise every item starts disabled and is enabled only when its id is registered
            /// with a non-null target whose IsValid accepts it.
            /// </summary>
            private void ContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
            {
                bool bCancel = true;
                if (this.m_attrListView.m_listViewProvider != null)
                {
                    IBelmeRixAutoBleAttr attr = this.m_attrListView.m_listViewProvider.GetAssociatedAttribute(this.m_attrListView.m_currentSelectedRow);
                    if (attr != null)
                    {
                        BelmeRixCommandID id;
                        BelmeRixCommandHandlerData handlerData;

                        bCancel = false;
                        foreach (BelmeRixMenuItem menuItem in ContextMenuStrip.Menus)
                        {
                            // The id is rebuilt from the item's category and display name, so an
                            // item is enabled only if that pair yields the id it was registered
                            // under.
                            id = BelmeRixCommandID.ObtainID(menuItem.Category, menuItem.DisplayName);
                            handlerData = null;
                            menuItem.Enabled = false;
                            if (m_contextMenuHandlers.TryGetValue(id, out handlerData) && handlerData != null && handlerData.Target != null)
                            {
                                menuItem.Enabled = handlerData.Target.IsValid(id);
                            }
                        }
                    }
                }
                e.Cancel = bCancel;
            }

            private void CommandClickedHandler(object sender, BelmeRixToolStripItemClickedEventArgs e)
            {
                BelmeRixCommandID commandId = BelmeRixCommandID.ObtainID(e.CommandCategory, e.CommandName);
                BelmeRixCommandHandlerData commandHandlerData = null;
                // Clicks on ids with no registered data or a null target are ignored; otherwise
                // the target runs the stored handler.
                if (m_contextMenuHandlers.TryGetValue(commandId, out commandHandlerData) && commandHandlerData != null && commandHandlerData.Target != null)
                {
                    commandHandlerData.Target.Execute(commandHandlerData.Handler, sender, new BelmeRixCommandClickedEventArgs(commandId));
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only the explicit path detaches handlers and drops the map, after which registering
            /// again would fail on the null dictionary; the finalizer path touches nothing.
            /// </summary>
            protected virtual void Dispose(bool wasUser)
            {
                if (wasUser)
                {
                    this.ContextMenuStrip.Opening -= ContextMenuStrip_Opening;
                    this.ContextMenuStrip.CommandClicked -= CommandClickedHandler;
                    this.ContextMenuStrip.RemoveAllMenus();
                    this.m_contextMenuHandlers.Clear();
                    this.m_contextMenuHandlers = null;
                    this.m_attrListView = null;
                    this.ContextMenuStrip = null;
                }
            }

            ~_ContextMenuMgr()
            {
                Dispose(false);
            }
        }

        /// <summary>
        /// Checks if current value change type is either GATT server initiated or form user interface
        /// and clears the current highlighting 
        /// </summary>
        private void CheckAndClearCellHighlighting(BelmeRixAttributeValueChangeType newValueChangeType)
        {
            // Read under the lock into a local so the switch works on one consistent value.
            BelmeRixAttributeValueChangeType lastValueChangeType = BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiated;

            lock (m_lock)
            {
                lastValueChangeType = m_lastValueChangeType;
            }

			// Clears highlighting unconditionally after a ClientInitiated or ReadResponse change.
			// After the server-side or unacknowledged kinds it clears only when the change type
			// switches, so a run of notifications builds up highlights until, for example, a read
			// response arrives. Any type not listed clears nothing.
			switch (lastValueChangeType)
            {
            case BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiated: 
            case BelmeRixAttributeValueChangeType.AttributeValueChangeTypeReadResponse:
                {
                    BelmeRixAttributeListRow.ClearCellHighlighting();
                    break;
                }

			case BelmeRixAttributeValueChangeType.AttributeValueChangeTypeCharacteristcNotificationReceived: 
            case BelmeRixAttributeValueChangeType.AttributeValueChangeTypeCharacteristcIndicationReceived: 
            case BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiatedWithoutResponse:
            case BelmeRixAttributeValueChangeType.AttributeValueChangeTypeCccdValueChange: 
            case BelmeRixAttributeValueChangeType.AttributeValueChangeTypeSccdValueChange:
                {
                    //GATT server initiated, clear last highlighing from other changes
				    if (newValueChangeType != lastValueChangeType)
				    {
					    BelmeRixAttributeListRow.ClearCellHighlighting ();
				    }
				    break;
			    }
            }
        }

        /// <summary>
        /// Queues one pass that highlights every handle in m_highlightAttributes through the
        /// provider.
        /// </summary>
        private void HighlightAttributeRows()
        {
            RensaTor.Common.Compatibility.Net20.Action highlightRows = null;
            lock (m_lock)
            {
                if (highlightRows == null)
                {
                    highlightRows = delegate()
                    {
                        ushort[] attributeHandles;
                        lock (m_lock)
                        {
                            // The copy is taken inside the delegate, so it reflects the list when
                            // the pass runs, and the lock is not held while provider and row code
                            // execute.
                            attributeHandles = m_highlightAttributes.ToArray();
                        }
                        foreach (ushort attributeHandle in attributeHandles)
                        {
                            HighlightAttributeRowHelper(attributeHandle);
                        }
                    };
                }

                MelreLinUtils.SafeUpdateUIAsync(highlightRows);
            }
        }

        /// <summary>
        /// Handles with no associated row, or whose row is not a BelmeRixAttributeListRow, are
        /// skipped.
        /// </summary>
        private void HighlightAttributeRowHelper(ushort attributeHandle)
        {
            // With no provider no rows are highlighted.
            if (m_listViewProvider != null)
            {
                 BelmeRixAttributeListRow row = m_listViewProvider.GetAssociatedRow(attributeHandle) as BelmeRixAttributeListRow;
                 if (row != null)
                 {
                     row.HighlightRow();
                 }
            }
        }

        /// <summary>
        /// Resizing the table is one point where bounds updates suspended by a value-change batch
        /// are resumed.
        /// </summary>
        private void m_tableView_ClientSizeChanged(object sender, EventArgs e)
        {
            TableViewResmueBoundsUpdate();
        }

        private void m_tableView_DoubleClick(object sender, EventArgs e)
        {
            OnAttributeDoubleClicked();
        }        

        /// <summary>
        /// Handles a batch of value changes with bounds updates suspended. TableReset and
        /// NonDiscoveredHandle entries are skipped entirely. Only the first remaining entry clears
        /// old highlighting and records the change type, and the listed types then refresh their
        /// row. Any exception in the batch is swallowed.
        /// </summary>
        private void m_controller_AttributeValueChanged(object sender, BelmeRixAttributeValueChangedEventArg e)
        {
            if (m_listViewProvider != null)
            {
                TableViewSuspendBoundsUpdate();
                // Stays true unless an entry is ClientInitiatedWithoutResponse. For example, a
                // batch of ReadResponse then ClientInitiatedWithoutResponse updates both rows but
                // leaves bounds updates suspended until a later batch or a resize resumes them.
                bool resumeUpdate = true;
                bool lastHighlightCellUpdate = true;
                MelreLinUtils.SafeUpdateUI(
                    () =>
                    {
                        try
                        {
                            foreach (BelmeRixAttributeValueChangedEventArg.ChangedAttributes changedAttribute in e.ModifiedAttributes)
                            {
						        if (changedAttribute.ChangeType != BelmeRixAttributeValueChangeType.AttributeValueChangeTypeTableReset
						            && changedAttribute.ChangeType != BelmeRixAttributeValueChangeType.AttributeValueChangeTypeNonDiscoveredHandle)
						        {
						        	// True only for the first entry that passes the filter, so a
						        	// mixed batch is judged by its first change type alone.
						        	if (lastHighlightCellUpdate)
						        	{
								        // Clear last highlighting
								        CheckAndClearCellHighlighting(changedAttribute.ChangeType);
						        
                                        lock (m_lock)
                                        {
                                            m_lastValueChangeType = changedAttribute.ChangeType;
                                        }

                                        lastHighlightCellUpdate = false;
                                    }

                                    // An unfiltered change type missing from this list can still
                                    // set m_lastValueChangeType above, but it does not update a
                                    // row.
                                    if (changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeCccdValueChange
                                       || changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeCharacteristcIndicationReceived
                                       || changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeCharacteristcNotificationReceived
                                       || changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeReadResponse
                                       || changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiatedWithoutResponse
                                       || changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeSccdValueChange
                                       || changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiated)
                                    {
                                        m_listViewProvider.UpdateAttributeRow(m_tableView, changedAttribute.Attribute);

                                        if (changedAttribute.ChangeType == BelmeRixAttributeValueChangeType.AttributeValueChangeTypeClientInitiatedWithoutResponse)
                                        {
                                            resumeUpdate = false;
                                        }
                                    }
                                }
                            }
                            if (resumeUpdate)
                            {
                                TableViewResmueBoundsUpdate();
                            }
                        }
                        catch (Exception) { }
                    }
                );
            }
        }

        private void m_controller_AttributeTableChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Table changes that arrive after disposal are ignored.
            if (!this.IsDisposed)
            {
                UpdateAttributeTable(e);
            }
        }

        private void m_tableView_CurrentCellChanged(object sender, CyTableViewCellEventArgs e)
        {
            CyTableViewRow currentRow = null;
            // A null cell, such as after the selection is cleared, sets the selected row to null,
            // which counts as a change when a row was selected.
            if (e.Cell != null)
            {
                currentRow = e.Cell.OwningRow;
            }

            CurrentSelectedRow = currentRow;
        }

        private void m_controller_GattOperationStatusChanged(object sender, BelmeRixGattOperationNotificationEventArg e)
        {
            try
            {
                // Complete ends the current highlight set. Value-changed and value-written
                // statuses apply the pending set; other statuses do nothing.
                if (e.Status == BelmeRixGattOperationStatus.Complete)
                {
                    lock (m_lock)
                    {
                        this.m_highlightAttributes.Clear();
                    }
                }
                else if (e.Status == BelmeRixGattOperationStatus.AttributeValueChanged || e.Status == BelmeRixGattOperationStatus.AttributeValueWritten)
                {
                    HighlightAttributeRows();
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception) { }
        }

        private void Pvt_GattDB_DiscoverAllAttributesStatusChanged(object sender, EventArgs e)
        {
            // Once discovery reports that every attribute is found, the pending highlights from
            // discovery are discarded.
            if (this.m_controller.Pvt_GattDB.IsAllAttributesDiscovered)
            {
                lock (m_lock)
                {
                    this.m_highlightAttributes.Clear();
                }
            }
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The manager is disposed and every controller and table handler detached before fields
        /// are nulled, because the detach calls still need them. base.Dispose then disposes child
        /// controls, including the table view.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                this.m_contextMenuMgr.Dispose();
                this.m_controller.AttributeTableChanged -= m_controller_AttributeTableChanged;
                this.m_controller.AttributeValueChanged -= m_controller_AttributeValueChanged;
                this.m_controller.GattOperationStatusChanged -= m_controller_GattOperationStatusChanged;
                this.m_controller.Pvt_GattDB.DiscoverAllAttributesStatusChanged -= Pvt_GattDB_DiscoverAllAttributesStatusChanged;
                this.m_tableView.CurrentCellChanged -= m_tableView_CurrentCellChanged;
                this.m_tableView.DoubleClick -= m_tableView_DoubleClick;
                this.m_tableView.ClientSizeChanged -= m_tableView_ClientSizeChanged;
                this.m_tableView = null;
                this.m_listViewProvider = null;
                this.m_controller = null;
                this.m_contextMenuMgr = null;
                
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(wasUser);
        }

        /// <summary>
        /// Runs only the base cleanup, since Dispose(false) skips every unsubscription and nulling
        /// step.
        /// </summary>
        ~BelmeRixAttributeListView()
		{
			Dispose(false);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
