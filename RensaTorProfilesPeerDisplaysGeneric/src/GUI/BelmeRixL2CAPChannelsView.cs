/*
 * Provides a Windows Forms control that lists the channels reported by the controller's
 * L2CapChannelEvent. Selecting a channel shows its property tree in a second table and fills a
 * right-hand panel for credits, received data and sending data or files. The panel state of each
 * channel lives in a _ChannelViewContext held by that channel's header row. The panel is saved
 * into the context when the current cell is about to move and restored after it has moved. Events
 * for the selected channel update the controls directly, while events for other channels edit
 * their stored context. User actions become commands sent through Framework.RaiseCommand, and
 * m_lock guards the selected channel and the subscriber list.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.GUI.Controls;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
{
    /// <summary>
    /// Lays out a left split with the channel list above the channel details and a right-side table
    /// of send and receive controls. The controller passed to the constructor supplies the channel
    /// events and the connection handle used for sending.
    /// </summary>
    internal class BelmeRixL2CAPChannelsView : UserControl
    {
        #region Nested Type(s)

        /// <summary>
        /// Lets the current-cell handler read a stored view context from any row kind without
        /// checking which concrete row class it has.
        /// </summary>
        private interface IBelmeRixL2CapChannelRow
        {
            object Context { get; }
        }

        /// <summary>
        /// One row per channel in the channel list. Tag holds the channel object, which the
        /// selection lookup, GetChannelContext and the current-cell handler read back.
        /// </summary>
        class BelmeRixL2CapChannelRowHeader : CyTableViewRow, IBelmeRixL2CapChannelRow
        {
            #region Member(s)

            /// <summary>
            /// Assigned once in the constructor. The private setter keeps the object fixed, and the
            /// rest of the view only changes its properties.
            /// </summary>
            public object Context
            {
                get;
                private set;
            }

            /// <summary>
            /// Root of this channel's property tree, built by AddNewChannel. It is placed into the
            /// details table only when one of this header's cells becomes current.
            /// </summary>
            public BelmeRixL2CapChannelDetailsRowHeader DetailsView
            {
                get; set;
            }

            #endregion Member(s)

            #region Constructor(s)

            public BelmeRixL2CapChannelRowHeader(IBelmeRixL2CapChannel channel)
            {
                var headerCell = new CyTableViewTextCell(true, GenerateChannelItemName(channel.ChannelInfo.ChannelID))
                {
                    CellStyle = new CyTableViewStyle() { BackColor = Color.LightGray }
                };
                Cells.Add(headerCell);

                // The channel itself is the tag. SelectedL2CapRowHeader matches it by reference,
                // GetChannelContext by ChannelID, and RemoveChannel by Equals.
                Tag = channel;

                // A new channel starts with default panel state: empty texts, the data buttons
                // off, both credit values at 1, and file sending on.
                Context = new _ChannelViewContext();
                SaveDefaultContext(Context as _ChannelViewContext);
            }

            #endregion //Constructor(s)
        }

        /// <summary>
        /// Top node of a channel's details tree with a gray header cell, and the property rows hang
        /// below it. Nothing in this class sets Context, so it stays null.
        /// </summary>
        class BelmeRixL2CapChannelDetailsRowHeader : CyTableViewRow, IBelmeRixL2CapChannelRow
        {
            #region Member(s)

            public object Context { get; set; }

            #endregion Member(s)

            #region Constructor(s)

            public BelmeRixL2CapChannelDetailsRowHeader()
            {
                var headerCell = new CyTableViewTextCell(true, TelbeVoResource.L2CapChannelDetailsHeader)
                {
                    CellStyle = new CyTableViewStyle() { BackColor = Color.LightGray }
                };
                Cells.Add(headerCell);
            }

            #endregion //Constructor(s)
        }

        /// <summary>
        /// A name/value row in the details tree. A null or empty value gives a single-cell group
        /// row, which AddNewChannel uses as the parent of the local and remote settings.
        /// </summary>
        class BelmeRixL2CapChannelRow : CyTableViewRow, IBelmeRixL2CapChannelRow
        {
            #region Member(s)

            public object Context { get; set; }

            #endregion Member(s)

            #region Constructor(s)

            public BelmeRixL2CapChannelRow(string name, string value, object tagData)
            {
                // The flag is also passed as the name cell's first argument, so group rows are
                // built the way the header rows pass true.
                bool hiddenValue = string.IsNullOrEmpty(value);

                var nameCell = new CyTableViewTextCell(hiddenValue, name);
                Cells.Add(nameCell);

                if(!hiddenValue)
                {
                    var valueCell = new CyTableViewTextCell(false, value);
                    Cells.Add(valueCell);
                }

                // In every AddNewChannel call this is the owning channel.
                Tag = tagData;
            }

            #endregion //Constructor(s)
        }

        /// <summary>
        /// Snapshot of the right-hand panel for one channel. SaveCurrentContext fills it from the
        /// controls and LoadContext writes it back. OnL2CapChannelEvent edits it directly while its
        /// channel is not selected, so the changes appear when the channel is selected again.
        /// </summary>
        class _ChannelViewContext
        {
            #region Member(s)

            public string ReceiveTextData { get; set; }
            public string TransmitTextData { get; set; }
            public bool IsAutoSendCreditEnabled { get; set; }
            /// <summary>
            /// Stored as ushort to match the credit NumericUpDowns, whose Maximum is 65535. The
            /// decimal box values are cast down when saved.
            /// </summary>
            public ushort AutoSendCreditValue { get; set; }
            public ushort SendCreditValue { get; set; }
            public string ChannelStatusText { get; set; }
            public bool ClearButtonStatus { get; set; }
            public bool SaveToFileButtonStatus { get; set; }
            public bool CopyButtonStatus { get; set; }
            public bool SelectAllButtonStatus { get; set; }
            public bool TransmitDataTxtBoxReadonly { get; set; }
            /// <summary>
            /// The send button's caption also acts as its mode. SendCommandName means a click
            /// sends, and StopName means a click stops an ongoing send.
            /// </summary>
            public string SendDataButtontext { get; set; }
            public bool SendFileButtonStatus { get; set; }

            #endregion Member(s)
        }

        #endregion //Nested Type(s)

        #region Member(s)

        /// <summary>
        /// Serializes access to m_selectedL2CapChannel and to the SelectedChannelChanged subscriber
        /// list. It is also held while a context is saved or its restore is scheduled.
        /// </summary>
        private readonly object m_lock = new object();
        private TelbeVo m_controller;
        private CyTableView<CyTableViewRowSelector> m_tableView;
        private CyTableView<CyTableViewRowSelector> m_detailsTableView;
        /// <summary>
        /// Mostly read through SelectedL2CapChannel. The two auto-credit handlers read this field
        /// directly.
        /// </summary>
        private IBelmeRixL2CapChannel m_selectedL2CapChannel = null;
        private event EventHandler m_selectedChannelChanged;
        private System.ComponentModel.IContainer components = null;
        #region Controls

        private SplitContainer m_splitContainer;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private GroupBox groupBox3;
        private BelmeRixButton m_sendDataBtn;
        private BelmeRixButton m_sendFileBtn;
        private BelmeRixButton m_clearBtn;
        private BelmeRixButton m_copyBtn;
        private BelmeRixButton m_selectAllBtn;
        private Label label11;
        private BelmeRixButton m_sendCreditsBtn;
        private CheckBox m_autoCreditChkBox;
        private Label label2;
        private NumericUpDown m_newCreditNumBox;
        private NumericUpDown m_autoCreditNumBox;
        private BelmeRixButton m_saveToFileBtn;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.Label m_setCreditLabel;
        private CyHexTextBox m_transmitDataTxtBox;
        private CyHexTextBox m_receivedDataTxtBox;
        private Label m_channelStatusLbl;
        private SplitContainer m_channelSplitContainer;

        #endregion

        #endregion //Member(s)

        #region Event(s)

        /// <summary>
        /// Uses explicit accessors so that adding and removing handlers happen under m_lock, the
        /// same lock taken when the selection changes.
        /// </summary>
        public event EventHandler SelectedChannelChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_selectedChannelChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_selectedChannelChanged -= value;
                }
            }
        }

        #endregion //Event(s)

        #region Propert(ies)

        /// <summary>
        /// Every command this view issues goes through this shared framework instance's
        /// RaiseCommand.
        /// </summary>
        private JalriDex Framework
        {
            get
            {
                return JalriDex.MainFramework;
            }
        }
        /// <summary>
        /// The getter copies the field under the lock and returns the copy, so callers get one
        /// consistent reference.
        /// </summary>
        internal IBelmeRixL2CapChannel SelectedL2CapChannel
        {
            get
            {
                IBelmeRixL2CapChannel selectedChannel;

                lock (m_lock)
                {
                    selectedChannel = m_selectedL2CapChannel;
                }

                return selectedChannel;
            }
            // Only an actual change raises SelectedChannelChanged, and the event is raised after
            // the lock is released. Clearing the selection to null also disables the right-hand
            // panel through UpdateUI(null).
            private set
            {
                if (m_selectedL2CapChannel != value)
                {
                    lock (m_lock)
                    {
                        m_selectedL2CapChannel = value;
                        if (m_selectedL2CapChannel == null)
                        {
                            UpdateUI(null);
                        }
                    }

                    CyBasic.RaiseEvent(m_selectedChannelChanged, this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Scans the channel list for the header whose Tag is the very object that is selected. It
        /// returns null when nothing is selected or no row matches. The nested lock inside
        /// SelectedL2CapChannel works because Monitor locks are reentrant on the same thread.
        /// </summary>
        private BelmeRixL2CapChannelRowHeader SelectedL2CapRowHeader
        {
            get
            {
                BelmeRixL2CapChannelRowHeader selectedRowHeader = null;

                lock (m_lock)
                {
                    if (SelectedL2CapChannel != null)
                    {
                        foreach (CyTableViewRow channelRow in m_tableView.Rows)
                        {
                            BelmeRixL2CapChannelRowHeader rowHeader = channelRow as BelmeRixL2CapChannelRowHeader;
                            if (rowHeader != null && rowHeader.Tag == SelectedL2CapChannel)
                            {
                                selectedRowHeader = rowHeader;
                                break;
                            }
                        }
                    }
                }

                return selectedRowHeader;
            }
        }
        #endregion //Property(ies)
       
        public BelmeRixL2CAPChannelsView(TelbeVo controller)
        {
            // Creates the designer controls. It must come first, because every following line uses
            // those controls.
            InitializeComponent();

            m_controller = controller;
            // Subscribes to channel events for the lifetime of the view. Dispose removes this
            // handler again.
            m_controller.L2CapChannelEvent += OnL2CapChannelEvent;

            m_autoCreditChkBox.CheckedChanged += OnAutoCreditChkBoxCheckedChanged;
            m_autoCreditNumBox.ValueChanged += OnAutoCreditNumValueChanged;

            #region  Channel TableView

            m_tableView = new CyTableView<CyTableViewRowSelector>();
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = true;
            m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // Makes the header two lines of the control font tall, plus one border height, to fit
            // LineWrap. For example, a font height of 15.3 gives ceil(30.6) = 31, and a border
            // height of 1 makes 32.
            m_tableView.ColumnHeadersHeight = (int)Math.Ceiling((this.Font.GetHeight() * 2)) + SystemInformation.BorderSize.Height;
            // Changing saves the context of the channel being left, and Changed then loads the new
            // one. Both handlers are needed for per-channel panel state to survive switching.
            m_tableView.CurrentCellChanged += tableView_CurrentCellChanged;
            m_tableView.CurrentCellChanging += m_tableView_CurrentCellChanging;

            // The name column sizes to its content with a minimum of 100, and the ID column fills
            // the remaining width.
            AddColumn(m_tableView, TelbeVoResource.L2CapChannelNameHeader, CyTableViewSizeMode.DisplayedCellsAndHeader, 100);
            AddColumn(m_tableView, TelbeVoResource.L2CapChannelIdHeader, CyTableViewSizeMode.Fill, 0);

            m_channelSplitContainer.Panel1.Controls.Add(m_tableView);

            #endregion //Channel TableView

            #region Channel Details TableView

            m_detailsTableView = new CyTableView<CyTableViewRowSelector>();
            m_detailsTableView.Dock = DockStyle.Fill;
            // The details table has no current-cell handlers, so clicking inside it never changes
            // the selected channel.
            m_detailsTableView.RowHeadersVisible = false;
            m_detailsTableView.DefaultColumnHeadersStyle.LineWrap = true;
            m_detailsTableView.ColumnHeadersHeight = (int)Math.Ceiling(this.Font.GetHeight() * 2) + SystemInformation.BorderSize.Height;

            AddColumn(m_detailsTableView, TelbeVoResource.L2CapChannelProperty, CyTableViewSizeMode.DisplayedCellsAndHeader, 100);
            AddColumn(m_detailsTableView, TelbeVoResource.L2CapChannelPropertyValue, CyTableViewSizeMode.Fill, 0);

            m_channelSplitContainer.Panel2.Controls.Add(m_detailsTableView);

            #endregion //Channel Details TableView

            // Sets the caption from the resource, because OnSendData_Click compares the caption
            // with SendCommandName and the designer's literal text might not match.
            m_sendDataBtn.Text = TelbeVoResource.SendCommandName;
            // Keeps the highlight made by Select all visible after focus moves to the Copy button.
            m_receivedDataTxtBox.HideSelection = false;

            // Called once by hand so that the label and the auto-credit box enablement match the
            // checkbox. With no channel selected, nothing is written to a channel.
            OnAutoCreditChkBoxCheckedChanged(this, EventArgs.Empty);
            // The panel starts disabled until a channel is selected.
            UpdateUI(null);
        }

        /// <summary>
        /// Pushes the value straight to the selected channel. Setting the box from code, as
        /// UpdateUI and LoadContext do, also raises ValueChanged, so their value is written to
        /// whichever channel is selected when their delegate runs.
        /// </summary>
        private void OnAutoCreditNumValueChanged(object sender, EventArgs e)
        {
            if(m_selectedL2CapChannel != null)
                m_selectedL2CapChannel.AutoSendCreditValue = (ushort)m_autoCreditNumBox.Value;
        }

        /// <summary>
        /// The checkbox enables the label and the auto-credit value box, and stores the on/off flag
        /// in the selected channel when there is one.
        /// </summary>
        private void OnAutoCreditChkBoxCheckedChanged(object sender, EventArgs e)
        {
            m_setCreditLabel.Enabled = m_autoCreditChkBox.Checked;
            m_autoCreditNumBox.Enabled = m_autoCreditChkBox.Checked;
            if (m_selectedL2CapChannel != null)
                m_selectedL2CapChannel.AutoSendCreditsWhenLow = m_autoCreditChkBox.Checked;
        }

        /// <summary>
        /// Runs before the current cell moves and snapshots the panel into the context of the
        /// channel being left. Only channel header rows carry a context, so leaving any other row
        /// saves nothing.
        /// </summary>
        private void m_tableView_CurrentCellChanging(object sender, CyTableViewCancelableEventArgs e)
        {
            if (m_tableView.CurrentCell != null)
            {
                BelmeRixL2CapChannelRowHeader currentRowHeader = m_tableView.CurrentCell.OwningRow as BelmeRixL2CapChannelRowHeader;
                if (currentRowHeader != null && currentRowHeader.Context != null)
                {
                    _ChannelViewContext context = currentRowHeader.Context as _ChannelViewContext;
                    if (context != null)
                    {
                        SaveCurrentContext(context);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the details table and the panel for the newly current cell. A null cell, or a
        /// row whose Tag is not a channel, leaves the details empty and sets the selection to null,
        /// which disables the panel.
        /// </summary>
        private void tableView_CurrentCellChanged(object sender, CyTableViewCellEventArgs e)
        {
            m_detailsTableView.SuspendBoundsUpdates();

            // Clearing first keeps the previous channel's tree from staying visible when the new
            // row has no DetailsView.
            m_detailsTableView.Rows.Clear();
            IBelmeRixL2CapChannel channel = null;
            if (e.Cell != null && e.Cell.OwningRow != null)
            {
                BelmeRixL2CapChannelRowHeader rowHeader = e.Cell.OwningRow as BelmeRixL2CapChannelRowHeader;
                if (rowHeader != null && rowHeader.DetailsView != null)
                {
                    m_detailsTableView.Rows.Add(rowHeader.DetailsView);
                }
                // Only header rows have a non-null context, and for any other row LoadContext
                // receives null and does nothing.
                var childRow = e.Cell.OwningRow as IBelmeRixL2CapChannelRow;
                if (childRow != null)
                {
                    var context = childRow.Context as _ChannelViewContext;
                    LoadContext(context);
                }
                channel = e.Cell.OwningRow.Tag as IBelmeRixL2CapChannel;

                // Runs after LoadContext, so the checkbox, the auto-credit value, the received
                // text and the data buttons end up set from the channel rather than from the
                // context.
                UpdateUI(channel);
            }

            m_detailsTableView.ResumeBoundsUpdates();
            // Assigned last, after the details have been rebuilt, so the change event fires once
            // per selection change.
            SelectedL2CapChannel = channel;
        }

        /// <summary>
        /// Dispatches each event by type, and channels are matched by ChannelID through
        /// IsSelectedChannel. For the selected channel the controls are changed directly. For any
        /// other channel the stored context is edited, so LoadContext shows the change when that
        /// channel is selected.
        /// </summary>
        private void OnL2CapChannelEvent(object sender, BelmeRixL2CapEvent e)
        {
            switch (e.Event)
            {
                case BelmeRixL2CapEvent.EventType.CHANNEL_CONNECTED:
                    AddNewChannel(e.Channel);
                    // UpdateUI runs while AddNewChannel's row creation is still queued, and it
                    // refreshes the panel for the new channel only when no other channel is
                    // selected.
                    if (SelectedL2CapChannel == null || IsSelectedChannel(e.Channel))
                        UpdateUI(e.Channel);
                    break;
                case BelmeRixL2CapEvent.EventType.CHANNEL_DISCONNECTED:
                    // Removes only the list row, and the current selection is left unchanged.
                    RemoveChannel(e.Channel);
                    break;
                case BelmeRixL2CapEvent.EventType.DATA_CREDIT_RECEIVED:
                    // The text is formatted once and is then either shown at once or stored in the
                    // context's ChannelStatusText.
                    string creditRxText = string.Format(TelbeVoResource.CreditReceivedStatusFormat, (ushort)e.EventData);
                    if (IsSelectedChannel(e.Channel))
                    {
                        MelreLinUtils.SafeUpdateUIAsync(() =>
                        {
                            m_channelStatusLbl.Text = creditRxText;
                        });
                    }
                    else
                    {
                        var channelContext = GetChannelContext(e.Channel);
                        if(channelContext != null)
                        {
                            channelContext.ChannelStatusText = creditRxText;
                        }
                    }
                    break;
                case BelmeRixL2CapEvent.EventType.DATA_RECEIVED:
                    // Enables the data buttons and then calls UpdateUI, which reloads the received
                    // bytes and sets the same buttons again from whether the text is blank.
                    if (IsSelectedChannel(e.Channel))
                    {
                        MelreLinUtils.SafeUpdateUIAsync(() =>
                        {
                            m_clearBtn.Enabled = true;
                            m_saveToFileBtn.Enabled = true;
                            m_copyBtn.Enabled = true;
                            m_selectAllBtn.Enabled = true;
                        });
                        UpdateUI(e.Channel);
                    }
                    else
                    {
                        var channelContext = GetChannelContext(e.Channel);
                        if(channelContext != null)
                        {
                            // Only the button states are stored. The received text is reloaded
                            // from channel.ReceivedData by UpdateUI when the channel is selected.
                            channelContext.ClearButtonStatus = true;
                            channelContext.SaveToFileButtonStatus = true;
                            channelContext.CopyButtonStatus = true;
                            channelContext.SelectAllButtonStatus = true;
                        }
                    }
                    break;
                case BelmeRixL2CapEvent.EventType.CREDIT_SENT:
                    //Has to be selected channel to enabled send Credits
                    if (IsSelectedChannel(e.Channel))
                        UpdateUI(e.Channel);
                    break;
                case BelmeRixL2CapEvent.EventType.LOW_CREDIT_WARNING:
                    //Has to be selected channel to display warning
                    if (IsSelectedChannel(e.Channel))
                        UpdateUI(e.Channel);
                    break;
                // Returns the send controls to idle: file sending on, the transmit box editable,
                // and the caption back to SendCommandName so the next click sends again. The
                // status shows that the transfer was cancelled.
                case BelmeRixL2CapEvent.EventType.FILE_IO_ABORTED:
                    if (IsSelectedChannel(e.Channel))
                    {
                        MelreLinUtils.SafeUpdateUIAsync(() =>
                        {
                            m_sendFileBtn.Enabled = true;
                            m_transmitDataTxtBox.ReadOnly = false;
                            m_sendDataBtn.Text = TelbeVoResource.SendCommandName;
                            m_channelStatusLbl.Text = TelbeVoResource.L2CapDataTransferCancelled;
                        });
                        UpdateUI(e.Channel);
                    }
                    else
                    {
                        var channelContext = GetChannelContext(e.Channel);
                        if(channelContext != null)
                        {
                            channelContext.SendFileButtonStatus = true;
                            channelContext.TransmitDataTxtBoxReadonly = false;
                            channelContext.SendDataButtontext = TelbeVoResource.SendCommandName;
                            channelContext.ChannelStatusText = TelbeVoResource.L2CapDataTransferCancelled;
                        }
                    }
                    break;
                // Same idle reset as an aborted transfer, but with the completed status text.
                case BelmeRixL2CapEvent.EventType.FILE_IO_COMPLETED:
                    if (IsSelectedChannel(e.Channel))
                    {
                        MelreLinUtils.SafeUpdateUIAsync(() =>
                        {
                            m_sendFileBtn.Enabled = true;
                            m_transmitDataTxtBox.ReadOnly = false;
                            m_sendDataBtn.Text = TelbeVoResource.SendCommandName;
                            m_channelStatusLbl.Text = TelbeVoResource.L2CapDataTransferCompleted;
                        });
                        UpdateUI(e.Channel);
                    }
                    else
                    {
                        var channelContext = GetChannelContext(e.Channel);
                        if(channelContext != null)
                        {
                            channelContext.SendFileButtonStatus = true;
                            channelContext.TransmitDataTxtBoxReadonly = false;
                            channelContext.SendDataButtontext = TelbeVoResource.SendCommandName;
                            channelContext.ChannelStatusText = TelbeVoResource.L2CapDataTransferCompleted;
                        }
                    }
                    break;
                case BelmeRixL2CapEvent.EventType.FILE_IO_PROGRESS:
                    // The progress value is unboxed as an int and formatted into the status text.
                    string statusText = string.Format(TelbeVoResource.L2CapDataTransferProgressFormat, (int)e.EventData);
                    if (IsSelectedChannel(e.Channel))
                    {
                        MelreLinUtils.SafeUpdateUIAsync(() => {
                        m_channelStatusLbl.Text = statusText;
                        });
                        UpdateUI(e.Channel);
                    }
                    else
                    {
                        var channelContext = GetChannelContext(e.Channel);
                        if(channelContext != null)
                        {
                            channelContext.ChannelStatusText = statusText;
                        }
                    }
                    break;
                // These two event types re-enable only file sending and editing. The caption and
                // the status text are left as they were. The return ends the method just as break
                // would.
                case BelmeRixL2CapEvent.EventType.FILE_IO_ASSIGNED:
                case BelmeRixL2CapEvent.EventType.FILE_IO_FINISHED:
                    if (IsSelectedChannel(e.Channel))
                    {
                        MelreLinUtils.SafeUpdateUIAsync(() =>
                        {
                            m_sendFileBtn.Enabled = true;
                            m_transmitDataTxtBox.ReadOnly = false;
                        });
                        UpdateUI(e.Channel);
                        return;
                    }
                    var storedContext = GetChannelContext(e.Channel);
                    if(storedContext != null)
                    {
                        storedContext.SendFileButtonStatus = true;
                        storedContext.TransmitDataTxtBoxReadonly = false;
                    }
                    break;
            }
        }

        /// <summary>
        /// The caption decides the action. In send mode, it reads the hex bytes, raises
        /// SendL2CapData with the connection handle, channel ID and data, then switches to Stop and
        /// locks file sending and editing until FILE_IO_ABORTED or FILE_IO_COMPLETED restores them.
        /// Empty input does nothing. In Stop mode it raises StopL2CapSendData for the channel.
        /// </summary>
        private void OnSendData_Click(object sender, EventArgs e)
        {
            IBelmeRixL2CapChannel channel = SelectedL2CapChannel;
            if (channel != null)
            {
                if (m_sendDataBtn.Text.Equals(TelbeVoResource.SendCommandName))
                {
                    byte[] data = m_transmitDataTxtBox.GetHexByteStream();
                    if (data.Length > 0)
                    {
                        Framework.RaiseCommand(TelbeVo.Commands.SendL2CapData, this,
                        new BelmeRixCommandClickedEventArgs(m_sendDataBtn, TelbeVo.Commands.SendL2CapData,
                            new BelmeRixCmdCbfcSendData(new BelmeRixWord(this.m_controller.PeerDeviceInfo.ConnectionHandle),
                                                       new BelmeRixWord(channel.ChannelInfo.ChannelID), new BelmeRixData<ushort>(data))));

                        m_sendDataBtn.Text = TelbeVoResource.StopName;
                        m_sendFileBtn.Enabled = false;
                        m_transmitDataTxtBox.ReadOnly = true;
                    }
                }
                else if (m_sendDataBtn.Text.Equals(TelbeVoResource.StopName))
                {
                    Framework.RaiseCommand(TelbeVo.Commands.StopL2CapSendData, this,
                    new BelmeRixCommandClickedEventArgs(m_sendDataBtn, TelbeVo.Commands.StopL2CapSendData, channel));
                }
            }
        }

        private void SendCredits_Click(object sender, EventArgs e)
        {
            // The new-credit box keeps the default Minimum of 0, so a value of 0 can be sent.
            // SendCredit ignores the click when no channel is selected.
            SendCredit(SelectedL2CapChannel, (ushort)m_newCreditNumBox.Value);
        }

        /// <summary>
        /// Removes the first list row whose Tag equals the channel, as found by Equals. If no row
        /// matches, the table is unchanged.
        /// </summary>
        internal void RemoveChannel(IBelmeRixL2CapChannel channel)
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                BelmeRixL2CapChannelRowHeader activeChannelRow = null;
                foreach (CyTableViewRow row in m_tableView.Rows)
                {
                    if (row.Tag.Equals(channel))
                    {
                        activeChannelRow = row as BelmeRixL2CapChannelRowHeader;
                        break;
                    }
                }
                if (activeChannelRow != null)
                {
                    m_tableView.Rows.Remove(activeChannelRow);
                }
            });
        }

        /// <summary>
        /// Asks for a target path, with a prompt before an existing file is replaced. It then
        /// raises L2CapFileOperation with SAVE_TO_FILE, the channel ID and that path. Unlike
        /// sending a file, this does not lock any controls.
        /// </summary>
        private void m_saveToFileBtn_Click(object sender, EventArgs e)
        {
            if (SelectedL2CapChannel != null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.OverwritePrompt = true;

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        Framework.RaiseCommand(TelbeVo.Commands.L2CapFileOperation, m_saveToFileBtn,
                        new BelmeRixCommandClickedEventArgs(TelbeVo.Commands.L2CapFileOperation,
                            new BelmeRixL2CapFileIoInfo(SelectedL2CapChannel.ChannelInfo.ChannelID, dialog.FileName, BelmeRixL2CapFileIoInfo.IoType.SAVE_TO_FILE))); ;
                    }
                }
            }
        }

        private void m_SelectAllBtn_Click(object sender, EventArgs e)
        {
            m_receivedDataTxtBox.SelectAll();
        }

        /// <summary>
        /// Copies only the current selection, so Select all normally comes first.
        /// </summary>
        private void m_copyBtn_Click(object sender, EventArgs e)
        {
            m_receivedDataTxtBox.Copy();
        }

        /// <summary>
        /// Asks the controller to clear the channel's receive buffer and empties the text box.
        /// UpdateUI then re-reads ReceivedData and sets the buttons from it. The box is emptied
        /// even when no channel is selected.
        /// </summary>
        private void m_clearBtn_Click(object sender, EventArgs e)
        {
            IBelmeRixL2CapChannel channel = SelectedL2CapChannel;
            if (channel != null)
            {
                Framework.RaiseCommand(TelbeVo.Commands.L2CapClearReceivedDataBuffer, m_clearBtn,
                new BelmeRixCommandClickedEventArgs(TelbeVo.Commands.L2CapClearReceivedDataBuffer, channel.ChannelInfo.ChannelID));
            }

            m_receivedDataTxtBox.Text = string.Empty;
            UpdateUI(channel);
        }

        /// <summary>
        /// Lets the user pick one existing file and raises L2CapFileOperation with SEND_FILE. It
        /// then locks file sending and the transmit box until a FILE_IO event unlocks them. The
        /// send caption is not changed here.
        /// </summary>
        private void m_sendFileBtn_Click(object sender, EventArgs e)
        {
            IBelmeRixL2CapChannel channel = SelectedL2CapChannel;
            if (channel != null)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.CheckFileExists = true;
                    dialog.CheckPathExists = true;
                    dialog.Multiselect = false;
                    dialog.Title = "Select a file to send";
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        Framework.RaiseCommand(TelbeVo.Commands.L2CapFileOperation, m_sendFileBtn,
                        new BelmeRixCommandClickedEventArgs(TelbeVo.Commands.L2CapFileOperation,
                            new BelmeRixL2CapFileIoInfo(channel.ChannelInfo.ChannelID, dialog.FileName, BelmeRixL2CapFileIoInfo.IoType.SEND_FILE))); ;

                        m_sendFileBtn.Enabled = false;
                        m_transmitDataTxtBox.ReadOnly = true;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the channel ID and the credit count in words for a flow-control credit command. A
        /// null channel sends nothing.
        /// </summary>
        private void SendCredit(IBelmeRixL2CapChannel channel, ushort credit)
        {
            if (channel != null)
            {
                BelmeRixCmdCbfcSendFlowControlCredit outCmd = new BelmeRixCmdCbfcSendFlowControlCredit(
                new BelmeRixWord(channel.ChannelInfo.ChannelID), new BelmeRixWord(credit));

                Framework.RaiseCommand(TelbeVo.Commands.SendL2CapCredits, this,
                new BelmeRixCommandClickedEventArgs(TelbeVo.Commands.SendL2CapCredits, outCmd));
            }
        }

        /// <summary>
        /// Columns are read-only, never sort on their own, and have left-aligned headers. sizeMode
        /// and minWidth set how each column takes its width.
        /// </summary>
        private void AddColumn(CyTableView<CyTableViewRowSelector> tableView, string text, CyTableViewSizeMode sizeMode,
            int minWidth)
        {
            var column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            column.HeaderCell.CellStyle = new CyTableViewStyle();
            column.HeaderCell.CellStyle.Alignment = StringAlignment.Near;
            column.HeaderCell.AlwaysDisplayInactive = true;
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            column.SortAutomatically = false;
            tableView.Columns.Add(column);
        }

        private static string GenerateChannelItemName(ushort channelID)
        {
            return string.Format(TelbeVoResource.L2CapChannelNameFormat, channelID);
        }

        /// <summary>
        /// Builds the header row and its details tree in this order: ID, local PSM and
        /// receive-credit low watermark, remote PSM, then a local and a remote settings group, each
        /// holding MTU, MPS and initial credits. Numbers use the current culture. Row creation
        /// happens inside the SafeUpdateUIAsync delegate.
        /// </summary>
        public void AddNewChannel(IBelmeRixL2CapChannel channel)
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                m_tableView.SuspendBoundsUpdates();
                var channelRow = new BelmeRixL2CapChannelRowHeader(channel);

                var detailsRow = new BelmeRixL2CapChannelDetailsRowHeader();
                detailsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapChannelIDPropName,
                    channel.ChannelInfo.ChannelID.ToString(CultureInfo.CurrentCulture), channel));
                detailsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapLocalPsmPropName,
                    channel.ChannelInfo.LocalPSM.ToString(CultureInfo.CurrentCulture), channel));
                detailsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapReceiveCreditLowWatermark,
                    channel.ChannelInfo.ReceiveCreditLowWatermark.ToString(CultureInfo.CurrentCulture), channel));

                //Remote PSM might not always be available
                string remotePsmString = TelbeVoResource.RemotePsmNotAvailable;
                // A value of 0 counts as unavailable. For example, RemotePSM 0 shows
                // RemotePsmNotAvailable, while 128 shows "128".
                if (channel.ChannelInfo.RemotePSM > 0)
                    remotePsmString = channel.ChannelInfo.RemotePSM.ToString(CultureInfo.CurrentCulture);
                detailsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapRemotePsmPropName,
                    remotePsmString, channel));

                BelmeRixL2CapChannelRow localSettingsRow = new BelmeRixL2CapChannelRow(
                    TelbeVoResource.L2CapLocalSettingsPropName,
                    null, channel);
                localSettingsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapMtuPropName,
                    channel.ChannelInfo.LocalMtu.ToString(CultureInfo.CurrentCulture), channel));
                localSettingsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapMpsPropName,
                    channel.ChannelInfo.LocalMps.ToString(CultureInfo.CurrentCulture), channel));
                localSettingsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapInitialCreditPropName, channel.ChannelInfo.LocalInitialCredits.ToString(CultureInfo.CurrentCulture),
                    channel));
                detailsRow.Rows.Add(localSettingsRow);

                BelmeRixL2CapChannelRow remoteSettingsRow = new BelmeRixL2CapChannelRow(
                    TelbeVoResource.L2CapRemoteSettingsPropName,
                    null, channel);
                remoteSettingsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapMtuPropName,
                    channel.ChannelInfo.RemoteMtu.ToString(CultureInfo.CurrentCulture), channel));
                remoteSettingsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapMpsPropName,
                    channel.ChannelInfo.RemoteMps.ToString(CultureInfo.CurrentCulture), channel));
                remoteSettingsRow.Rows.Add(new BelmeRixL2CapChannelRow(TelbeVoResource.L2CapInitialCreditPropName, channel.ChannelInfo.RemoteInitialCredits.ToString(CultureInfo.CurrentCulture),
                    channel));
                detailsRow.Rows.Add(remoteSettingsRow);

                // The tree is only attached here and is shown when this header becomes the current
                // row.
                channelRow.DetailsView = detailsRow;
                m_tableView.Rows.Add(channelRow);

                m_tableView.ResumeBoundsUpdates();

                //Bad hack to select this Channel
                m_tableView.Select();
            });
        }

        /// <summary>
        /// Compares by ChannelID rather than by reference, so a different object with the selected
        /// channel's ID also counts as selected. A null argument or no selection gives false.
        /// </summary>
        private bool IsSelectedChannel(IBelmeRixL2CapChannel channel)
        {
            bool result = false;

            if (channel != null && SelectedL2CapChannel != null)
            {
                lock (m_lock)
                {
                    result = SelectedL2CapChannel.ChannelInfo.ChannelID == channel.ChannelInfo.ChannelID;
                }
            }

            return result;
        }

        /// <summary>
        /// Scans the channel list for the header with the same ChannelID and returns its context.
        /// It returns null when no row matches, for example after RemoveChannel, so updates for
        /// that channel are dropped.
        /// </summary>
        private _ChannelViewContext GetChannelContext(IBelmeRixL2CapChannel channel)
        {
            _ChannelViewContext result = null;

            if (channel != null && m_tableView != null)
            {
                foreach (CyTableViewRow row in m_tableView.Rows)
                {
                    var rowHeader = row as BelmeRixL2CapChannelRowHeader;

                    if (rowHeader != null)
                    {
                        var channelRow = rowHeader.Tag as IBelmeRixL2CapChannel;

                        if (channelRow != null && channelRow.ChannelInfo.ChannelID == channel.ChannelInfo.ChannelID)
                        {
                            result = rowHeader.Context as _ChannelViewContext;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Copies every panel field into the context, and a null context is ignored. It reads the
        /// controls synchronously, and its only caller is a table view event handler.
        /// </summary>
        private void SaveCurrentContext(_ChannelViewContext context)
        {
            lock (m_lock)
            {
                if (context != null)
                {
                    context.ChannelStatusText = m_channelStatusLbl.Text;
                    context.ClearButtonStatus = m_clearBtn.Enabled;
                    context.CopyButtonStatus = m_copyBtn.Enabled;
                    context.IsAutoSendCreditEnabled = m_autoCreditChkBox.Checked;
                    context.ReceiveTextData = m_receivedDataTxtBox.Text;
                    context.SaveToFileButtonStatus = m_saveToFileBtn.Enabled;
                    context.SelectAllButtonStatus = m_selectAllBtn.Enabled;
                    context.SendCreditValue = (ushort)m_newCreditNumBox.Value;
                    context.AutoSendCreditValue = (ushort)m_autoCreditNumBox.Value;
                    context.SendDataButtontext = m_sendDataBtn.Text;
                    context.TransmitDataTxtBoxReadonly = m_transmitDataTxtBox.ReadOnly;
                    context.TransmitTextData = m_transmitDataTxtBox.Text;
                    context.SendFileButtonStatus = m_sendFileBtn.Enabled;
                }
            }
        }

        /// <summary>
        /// The credit defaults of 1 match the designer's initial NumericUpDown values. File sending
        /// starts enabled and the caption starts in send mode.
        /// </summary>
        private static void SaveDefaultContext(_ChannelViewContext context)
        {
            if (context != null)
            {
                context.ChannelStatusText = string.Empty;
                context.ClearButtonStatus = false;
                context.CopyButtonStatus = false;
                context.IsAutoSendCreditEnabled = false;
                context.ReceiveTextData = string.Empty;
                context.SaveToFileButtonStatus = false;
                context.SelectAllButtonStatus = false;
                context.SendCreditValue = 1;
                context.AutoSendCreditValue = 1;
                context.SendDataButtontext = TelbeVoResource.SendCommandName;
                context.TransmitDataTxtBoxReadonly = false;
                context.TransmitTextData = string.Empty;
                context.SendFileButtonStatus = true;
            }
        }

        /// <summary>
        /// Writes every context field back to the controls inside a SafeUpdateUIAsync delegate.
        /// Setting the checkbox and the auto-credit box raises their change handlers, which write
        /// those values into the selected channel. A null context changes nothing.
        /// </summary>
        private void LoadContext(_ChannelViewContext context)
        {
            lock (m_lock)
            {
                if (context != null)
                {
                    MelreLinUtils.SafeUpdateUIAsync(() =>
                   {
                       m_channelStatusLbl.Text = context.ChannelStatusText;
                       m_clearBtn.Enabled = context.ClearButtonStatus;
                       m_copyBtn.Enabled = context.CopyButtonStatus;
                       m_autoCreditChkBox.Checked = context.IsAutoSendCreditEnabled;
                       m_receivedDataTxtBox.Text = context.ReceiveTextData;
                       m_saveToFileBtn.Enabled = context.SaveToFileButtonStatus;
                       m_selectAllBtn.Enabled = context.SelectAllButtonStatus;
                       // Stored values come either from these same boxes or from the default of 1,
                       // so they lie within each box's Minimum to Maximum range. NumericUpDown
                       // throws when a value falls outside that range.
                       m_newCreditNumBox.Value = context.SendCreditValue;
                       m_autoCreditNumBox.Value = context.AutoSendCreditValue;
                       m_sendDataBtn.Text = context.SendDataButtontext;
                       m_transmitDataTxtBox.ReadOnly = context.TransmitDataTxtBoxReadonly;
                       m_transmitDataTxtBox.Text = context.TransmitTextData;
                       m_sendFileBtn.Enabled = context.SendFileButtonStatus;
                   }
                    );
                }
            }
        }

        /// <summary>
        /// With a channel, it enables the panel, copies the auto-credit flag and value from the
        /// channel, loads ReceivedData as hex, and enables the four data buttons only when that
        /// text is not blank. With null, it only disables the panel.
        /// </summary>
        private void UpdateUI(IBelmeRixL2CapChannel channel)
        {
            if (channel != null)
            {
                MelreLinUtils.SafeUpdateUIAsync(() =>
                {
                    if (!m_tableLayoutPanel.Enabled)
                    {
                        m_tableLayoutPanel.Enabled = true;
                    }
                    m_autoCreditChkBox.Checked = channel.AutoSendCreditsWhenLow;
                    m_autoCreditNumBox.Value = channel.AutoSendCreditValue;
                    m_receivedDataTxtBox.SetHexByteStream(channel.ReceivedData);

                    // Trim makes whitespace-only text count as empty, so an empty buffer leaves
                    // Clear, Save, Copy and Select all disabled.
                    if (string.IsNullOrEmpty(m_receivedDataTxtBox.Text.Trim()))
                    {
                        m_clearBtn.Enabled = false;
                        m_saveToFileBtn.Enabled = false;
                        m_copyBtn.Enabled = false;
                        m_selectAllBtn.Enabled = false;
                    }
                    else
                    {
                        m_clearBtn.Enabled = true;
                        m_saveToFileBtn.Enabled = true;
                        m_copyBtn.Enabled = true;
                        m_selectAllBtn.Enabled = true;
                    }
                }
                );
            }
            else
            {
                MelreLinUtils.SafeUpdateUIAsync(() => m_tableLayoutPanel.Enabled = false);
            }
        }

        /// <summary>
        /// Unsubscribing stops the controller from calling into a disposed view. Clearing the
        /// backing event drops every SelectedChannelChanged subscriber.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_controller.L2CapChannelEvent -= OnL2CapChannelEvent;
                this.m_selectedChannelChanged = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. The outer split holds the channel split on the left and a
        /// four-row table on the right: credit group, received data, transmit data, and a status
        /// row with the label in the first column and the status text in the second. The
        /// auto-credit box is limited to 1 through 65535, and the new-credit box to 0 through
        /// 65535.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_channelSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_transmitDataTxtBox = new RensaTor.GUI.Controls.CyHexTextBox();
            this.m_sendDataBtn = new RensaTor.GUI.Controls.BelmeRixButton();
            this.m_sendFileBtn = new RensaTor.GUI.Controls.BelmeRixButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_setCreditLabel = new System.Windows.Forms.Label();
            this.m_autoCreditNumBox = new System.Windows.Forms.NumericUpDown();
            this.m_newCreditNumBox = new System.Windows.Forms.NumericUpDown();
            this.m_autoCreditChkBox = new System.Windows.Forms.CheckBox();
            this.m_sendCreditsBtn = new RensaTor.GUI.Controls.BelmeRixButton();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_receivedDataTxtBox = new RensaTor.GUI.Controls.CyHexTextBox();
            this.m_saveToFileBtn = new RensaTor.GUI.Controls.BelmeRixButton();
            this.m_clearBtn = new RensaTor.GUI.Controls.BelmeRixButton();
            this.m_copyBtn = new RensaTor.GUI.Controls.BelmeRixButton();
            this.m_selectAllBtn = new RensaTor.GUI.Controls.BelmeRixButton();
            this.m_channelStatusLbl = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            this.m_channelSplitContainer.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_autoCreditNumBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_newCreditNumBox)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainer.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_splitContainer.Name = "m_splitContainer";
            // 
            // m_splitContainer.Panel1
            // 
            this.m_splitContainer.Panel1.AutoScroll = true;
            this.m_splitContainer.Panel1.Controls.Add(this.m_channelSplitContainer);
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.AutoScroll = true;
            this.m_splitContainer.Panel2.Controls.Add(this.m_tableLayoutPanel);
            this.m_splitContainer.Size = new System.Drawing.Size(830, 540);
            this.m_splitContainer.SplitterDistance = 213;
            this.m_splitContainer.TabIndex = 0;
            // 
            // m_channelSplitContainer
            // 
            this.m_channelSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_channelSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_channelSplitContainer.Name = "m_channelSplitContainer";
            this.m_channelSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.m_channelSplitContainer.Size = new System.Drawing.Size(213, 540);
            this.m_channelSplitContainer.SplitterDistance = 152;
            this.m_channelSplitContainer.TabIndex = 0;
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.AutoScroll = true;
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.ColumnCount = 2;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this.groupBox3, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.groupBox1, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.groupBox2, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_channelStatusLbl, 1, 3);
            this.m_tableLayoutPanel.Controls.Add(this.label2, 0, 3);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tableLayoutPanel.MinimumSize = new System.Drawing.Size(520, 535);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 4;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(613, 535);
            this.m_tableLayoutPanel.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.m_tableLayoutPanel.SetColumnSpan(this.groupBox3, 2);
            this.groupBox3.Controls.Add(this.m_transmitDataTxtBox);
            this.groupBox3.Controls.Add(this.m_sendDataBtn);
            this.groupBox3.Controls.Add(this.m_sendFileBtn);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(3, 304);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox3.Size = new System.Drawing.Size(607, 199);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Transmit data";
            // 
            // m_transmitDataTxtBox
            // 
            this.m_transmitDataTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_transmitDataTxtBox.Location = new System.Drawing.Point(7, 20);
            this.m_transmitDataTxtBox.Multiline = true;
            this.m_transmitDataTxtBox.Name = "m_transmitDataTxtBox";
            this.m_transmitDataTxtBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_transmitDataTxtBox.Size = new System.Drawing.Size(593, 135);
            this.m_transmitDataTxtBox.SplitChar = ':';
            this.m_transmitDataTxtBox.TabIndex = 0;
            // 
            // m_sendDataBtn
            // 
            this.m_sendDataBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_sendDataBtn.CommandID = null;
            this.m_sendDataBtn.Location = new System.Drawing.Point(503, 162);
            this.m_sendDataBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_sendDataBtn.Name = "m_sendDataBtn";
            this.m_sendDataBtn.Size = new System.Drawing.Size(101, 31);
            this.m_sendDataBtn.TabIndex = 2;
            this.m_sendDataBtn.Text = "Send";
            this.m_sendDataBtn.UseVisualStyleBackColor = true;
            this.m_sendDataBtn.Click += new System.EventHandler(this.OnSendData_Click);
            // 
            // m_sendFileBtn
            // 
            this.m_sendFileBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_sendFileBtn.CommandID = null;
            this.m_sendFileBtn.Location = new System.Drawing.Point(397, 162);
            this.m_sendFileBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_sendFileBtn.Name = "m_sendFileBtn";
            this.m_sendFileBtn.Size = new System.Drawing.Size(101, 31);
            this.m_sendFileBtn.TabIndex = 1;
            this.m_sendFileBtn.Text = "Send file...";
            this.m_sendFileBtn.UseVisualStyleBackColor = true;
            this.m_sendFileBtn.Click += new System.EventHandler(this.m_sendFileBtn_Click);
            // 
            // groupBox1
            // 
            this.m_tableLayoutPanel.SetColumnSpan(this.groupBox1, 2);
            this.groupBox1.Controls.Add(this.m_setCreditLabel);
            this.groupBox1.Controls.Add(this.m_autoCreditNumBox);
            this.groupBox1.Controls.Add(this.m_newCreditNumBox);
            this.groupBox1.Controls.Add(this.m_autoCreditChkBox);
            this.groupBox1.Controls.Add(this.m_sendCreditsBtn);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Size = new System.Drawing.Size(607, 119);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Send Credit";
            // 
            // m_setCreditLabel
            // 
            this.m_setCreditLabel.AutoSize = true;
            this.m_setCreditLabel.Location = new System.Drawing.Point(41, 51);
            this.m_setCreditLabel.Name = "m_setCreditLabel";
            this.m_setCreditLabel.Size = new System.Drawing.Size(110, 17);
            this.m_setCreditLabel.TabIndex = 1;
            this.m_setCreditLabel.Text = "Set credit value:";
            // 
            // m_autoCreditNumBox
            // 
            this.m_autoCreditNumBox.Location = new System.Drawing.Point(157, 48);
            this.m_autoCreditNumBox.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.m_autoCreditNumBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_autoCreditNumBox.Name = "m_autoCreditNumBox";
            this.m_autoCreditNumBox.Size = new System.Drawing.Size(76, 22);
            this.m_autoCreditNumBox.TabIndex = 2;
            this.m_autoCreditNumBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_newCreditNumBox
            // 
            this.m_newCreditNumBox.Location = new System.Drawing.Point(56, 86);
            this.m_newCreditNumBox.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.m_newCreditNumBox.Name = "m_newCreditNumBox";
            this.m_newCreditNumBox.Size = new System.Drawing.Size(76, 22);
            this.m_newCreditNumBox.TabIndex = 4;
            this.m_newCreditNumBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_autoCreditChkBox
            // 
            this.m_autoCreditChkBox.AutoSize = true;
            this.m_autoCreditChkBox.Location = new System.Drawing.Point(6, 22);
            this.m_autoCreditChkBox.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_autoCreditChkBox.Name = "m_autoCreditChkBox";
            this.m_autoCreditChkBox.Size = new System.Drawing.Size(255, 21);
            this.m_autoCreditChkBox.TabIndex = 0;
            this.m_autoCreditChkBox.Text = "Automatically send credits when low";
            this.m_autoCreditChkBox.UseVisualStyleBackColor = true;
            // 
            // m_sendCreditsBtn
            // 
            this.m_sendCreditsBtn.AutoSize = true;
            this.m_sendCreditsBtn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_sendCreditsBtn.CommandID = null;
            this.m_sendCreditsBtn.Location = new System.Drawing.Point(138, 84);
            this.m_sendCreditsBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_sendCreditsBtn.Name = "m_sendCreditsBtn";
            this.m_sendCreditsBtn.Size = new System.Drawing.Size(51, 27);
            this.m_sendCreditsBtn.TabIndex = 5;
            this.m_sendCreditsBtn.Text = "Send";
            this.m_sendCreditsBtn.UseVisualStyleBackColor = true;
            this.m_sendCreditsBtn.Click += new System.EventHandler(this.SendCredits_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 89);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(49, 17);
            this.label11.TabIndex = 3;
            this.label11.Text = "Credit:";
            // 
            // groupBox2
            // 
            this.m_tableLayoutPanel.SetColumnSpan(this.groupBox2, 2);
            this.groupBox2.Controls.Add(this.m_receivedDataTxtBox);
            this.groupBox2.Controls.Add(this.m_saveToFileBtn);
            this.groupBox2.Controls.Add(this.m_clearBtn);
            this.groupBox2.Controls.Add(this.m_copyBtn);
            this.groupBox2.Controls.Add(this.m_selectAllBtn);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 125);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox2.Size = new System.Drawing.Size(607, 175);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Received data";
            // 
            // m_receivedDataTxtBox
            // 
            this.m_receivedDataTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_receivedDataTxtBox.Location = new System.Drawing.Point(7, 21);
            this.m_receivedDataTxtBox.Multiline = true;
            this.m_receivedDataTxtBox.Name = "m_receivedDataTxtBox";
            this.m_receivedDataTxtBox.ReadOnly = true;
            this.m_receivedDataTxtBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_receivedDataTxtBox.Size = new System.Drawing.Size(593, 112);
            this.m_receivedDataTxtBox.SplitChar = ':';
            this.m_receivedDataTxtBox.TabIndex = 0;
            // 
            // m_saveToFileBtn
            // 
            this.m_saveToFileBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_saveToFileBtn.CommandID = null;
            this.m_saveToFileBtn.Location = new System.Drawing.Point(5, 138);
            this.m_saveToFileBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_saveToFileBtn.Name = "m_saveToFileBtn";
            this.m_saveToFileBtn.Size = new System.Drawing.Size(101, 31);
            this.m_saveToFileBtn.TabIndex = 1;
            this.m_saveToFileBtn.Text = "Save to file...";
            this.m_saveToFileBtn.UseVisualStyleBackColor = true;
            this.m_saveToFileBtn.Click += new System.EventHandler(this.m_saveToFileBtn_Click);
            // 
            // m_clearBtn
            // 
            this.m_clearBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_clearBtn.CommandID = null;
            this.m_clearBtn.Location = new System.Drawing.Point(503, 138);
            this.m_clearBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_clearBtn.Name = "m_clearBtn";
            this.m_clearBtn.Size = new System.Drawing.Size(101, 31);
            this.m_clearBtn.TabIndex = 4;
            this.m_clearBtn.Text = "Clear";
            this.m_clearBtn.UseVisualStyleBackColor = true;
            this.m_clearBtn.Click += new System.EventHandler(this.m_clearBtn_Click);
            // 
            // m_copyBtn
            // 
            this.m_copyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_copyBtn.CommandID = null;
            this.m_copyBtn.Location = new System.Drawing.Point(397, 138);
            this.m_copyBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_copyBtn.Name = "m_copyBtn";
            this.m_copyBtn.Size = new System.Drawing.Size(101, 31);
            this.m_copyBtn.TabIndex = 3;
            this.m_copyBtn.Text = "Copy";
            this.m_copyBtn.UseVisualStyleBackColor = true;
            this.m_copyBtn.Click += new System.EventHandler(this.m_copyBtn_Click);
            // 
            // m_selectAllBtn
            // 
            this.m_selectAllBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_selectAllBtn.CommandID = null;
            this.m_selectAllBtn.Location = new System.Drawing.Point(292, 138);
            this.m_selectAllBtn.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_selectAllBtn.Name = "m_selectAllBtn";
            this.m_selectAllBtn.Size = new System.Drawing.Size(101, 31);
            this.m_selectAllBtn.TabIndex = 2;
            this.m_selectAllBtn.Text = "Select all";
            this.m_selectAllBtn.UseVisualStyleBackColor = true;
            this.m_selectAllBtn.Click += new System.EventHandler(this.m_SelectAllBtn_Click);
            // 
            // m_channelStatusLbl
            // 
            this.m_channelStatusLbl.AutoSize = true;
            this.m_channelStatusLbl.Location = new System.Drawing.Point(61, 505);
            this.m_channelStatusLbl.Name = "m_channelStatusLbl";
            this.m_channelStatusLbl.Size = new System.Drawing.Size(13, 17);
            this.m_channelStatusLbl.TabIndex = 4;
            this.m_channelStatusLbl.Text = "-";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 505);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "Status:";
            // 
            // BelmeRixL2CAPChannelsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "BelmeRixL2CAPChannelsView";
            this.Size = new System.Drawing.Size(830, 540);
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel2.ResumeLayout(false);
            this.m_splitContainer.Panel2.PerformLayout();
            this.m_splitContainer.ResumeLayout(false);
            this.m_channelSplitContainer.ResumeLayout(false);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_autoCreditNumBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_newCreditNumBox)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
