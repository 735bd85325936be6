/*
 * A user control shows one connected peer device. It has an attributes tab, with the attribute
 * list beside detail and send-command tabs, an L2CAP channels tab, and any extra tabs added
 * through LoadAdditionalView. Toolbar clicks are not carried out here; each one raises a framework
 * command through JalriDex.MainFramework and passes the connection handle or selection it needs.
 * Controller and GATT database events drive which buttons are enabled. These events are
 * initialization, discovery status, table clearing and GATT operation start and finish, and each
 * button's state is worked out from ControllerInitialized, AllAttributesDiscovered and
 * CommandExecutionInProgress. Discover All Attributes runs on a BackgroundWorker, and while it
 * runs the same button acts as Stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RensaTor.GUI;
using RensaTor.Profiles.GenericProfile;
using RensaTor.GUI.Controls;
using RensaTor.Framework;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Profiles.GenericProfile.Model;
using RensaTor.Common.Hardware;

namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
{
    internal partial class BelmeRixPeripheral : UserControl, IBelmeRixPeerDisplayView, IBelmeRixView
    {
        #region members

        /// <summary>
        /// Reads the static JalriDex.MainFramework on every access and keeps no copy of it, so
        /// every RaiseCommand call in this class goes through whatever that property returns at the
        /// moment of the call.
        /// </summary>
        private JalriDex Framework
        {
            get
            {
                return JalriDex.MainFramework;
            }
        }

        /// <summary>
        /// The controller passed to the constructor. Every child view is built from it, and its
        /// events are subscribed here. Dispose sets it to null, and after that the members that
        /// dereference it can no longer be used.
        /// </summary>
        private TelbeVo m_controller;

        //the raw view control that hosts the complete "attribute list" UI view
        private BelmeRixAttributeListView m_attributeTableView;

        //the raw view control that hosts the "attribute details" view
        private BelmeRixAttributeDetails m_attributeDetailsView;

        /// <summary>
        /// Hosted in the Send Commands tab page and built from the same controller as the other
        /// child views.
        /// </summary>
        private BelmeRixSendCommandView m_sendCommandView;

        //the raw view control that hosts the "L2CAP Channel List" UI view
        private BelmeRixL2CAPChannelsView m_l2capChannelsView;

        /// <summary>
        /// Guards m_controllerInitialized only; no other state in this class is taken under this
        /// lock.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// Becomes true once, when the controller raises ControllerInitialized. It gates the
        /// Discover, Pair, expand/collapse, notification and view-provider controls.
        /// </summary>
        private bool m_controllerInitialized;

        /// <summary>
        /// Raised at the end of every discovery run started by DiscoverAllAttributes, whether or
        /// not the final status was DiscoverAllAttributesCompleted.
        /// </summary>
        public event EventHandler DiscoverAllAttributesCompleted;
        #endregion

        /// <summary>
        /// Reads through to the controller every time, so it throws once Dispose has set
        /// m_controller to null.
        /// </summary>
        private IBelmeRixConnectedPeerDeviceInfo PeerDeviceInfo
        {
            get
            {
                return m_controller.PeerDeviceInfo;
            }
        }

        /// <summary>
        /// True from the moment DiscoverAllAttributes starts its worker until the worker's
        /// completion handler runs.
        /// </summary>
        private bool m_commandExecutionInProgress;

        /// <summary>
        /// Every assignment triggers a button text refresh, even if the value does not change. True
        /// turns the discover button into Stop, and false turns it back into Discover All
        /// Attributes.
        /// </summary>
        internal bool CommandExecutionInProgress
        {
            get
            {
                return m_commandExecutionInProgress;
            }
            set
            {
                m_commandExecutionInProgress = value;
                OnCommandExecutionProgressChanged();
            }
        }

        /// <summary>
        /// Keyed by each provider's LocalizedName. Two providers with the same name would make
        /// Dictionary.Add throw during construction.
        /// </summary>
        private Dictionary<String, IBelmeRixAttrListViewProvider> m_attrListViewProviders;
        private IBelmeRixAttrListViewProvider m_defaultViewProvider;
        /// <summary>
        /// The constructor writes this field directly instead of using the property, because the
        /// property's setter calls m_attributeTableView, which does not exist yet at that point.
        /// </summary>
        private IBelmeRixAttrListViewProvider m_curViewProvider;

        /// <summary>
        /// The setter does nothing when given the provider that is already current. On a real
        /// change it pushes the provider into the attribute table view and recomputes whether
        /// Expand All and Collapse All are available.
        /// </summary>
        private IBelmeRixAttrListViewProvider CurrentListViewProvider
        {
            get
            {
                return m_curViewProvider;
            }
            set
            {
                if (m_curViewProvider != value)
                {
                    m_curViewProvider = value;
                    m_attributeTableView.SetAttrListViewProvider(m_curViewProvider);
                    UpdateExpandAndCollapseAllStatus();
                }
            }
        }

        /// <summary>
        /// Maps each view added through LoadAdditionalView to the tab page that hosts it. It is
        /// cleared and set to null on dispose.
        /// </summary>
        private Dictionary<IBelmeRixView, TabPage> m_additionalViews;

        /// <summary>
        /// Treats a null controller or GATT database as not discovered: the NullReferenceException
        /// is caught and false is returned. This covers, for example, a status update that runs
        /// after Dispose has set m_controller to null.
        /// </summary>
        private bool AllAttributesDiscovered
        {
            get
            {
                bool allAttrsDiscovered = false;
                try
                {
                    allAttrsDiscovered = m_controller.Pvt_GattDB.IsAllAttributesDiscovered;
                }
                catch (NullReferenceException)
                {
                    allAttrsDiscovered = false;
                }
                return allAttrsDiscovered;
            }
        }

        /// <summary>
        /// Both the read and the write go through m_lock.
        /// </summary>
        private bool ControllerInitialized
        {
            get
            {
                lock (m_lock)
                {
                    return m_controllerInitialized;
                }
            }
            set
            {
                lock (m_lock)
                {
                    m_controllerInitialized = value;
                }
            }
        }

        #region constructors
        /// <summary>
        /// The order matters here. Providers must exist before the default is taken, and the table
        /// view must be built with that default. Buttons start from a known state and the combo box
        /// is filled before its SelectedIndexChanged handler is attached, so setting the initial
        /// value does not go through the handler. The controller's ControllerInitialized event
        /// later enables the gated controls.
        /// </summary>
        public BelmeRixPeripheral(TelbeVo controller)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so these images replace the ones the designer loaded
            // from resources.
            InitializeIcons();
            InitAttrListViewProviders();
            this.m_curViewProvider = this.m_defaultViewProvider;
            this.m_controller = controller;
            this.m_additionalViews = new Dictionary<IBelmeRixView, TabPage>();

            // Set here rather than in the designer. Panel2 is the fixed panel, so the details and
            // send-command tabs never get narrower than 320 pixels.
            splitContainer.Panel2MinSize = 320;

            this.m_attributeTableView = new BelmeRixAttributeListView(this.m_controller, CurrentListViewProvider);
            this.m_attributeTableView.Dock = DockStyle.Fill;
            this.m_attributeViewPanel.Controls.Add(this.m_attributeTableView);

            this.m_attributeTableView.AttributeDoubleClicked += new EventHandler(m_attributeTableView_AttributeDoubleClicked);
            // View for Attribute Details
            this.m_attributeDetailsView = new BelmeRixAttributeDetails(this.m_controller);
            this.m_attributeDetailsView.Dock = DockStyle.Fill;
            this.m_attrDetailsTabPage.Controls.Add(m_attributeDetailsView);

            // View for Send Command View
            this.m_sendCommandView = new BelmeRixSendCommandView(this.m_controller);
            this.m_sendCommandView.Dock = DockStyle.Fill;
            this.m_sendCommandTabPage.Controls.Add(this.m_sendCommandView);

            // View for L2 CAP Channels
            this.m_l2capChannelsView = new BelmeRixL2CAPChannelsView(this.m_controller);
            this.m_l2capChannelsView.Dock = DockStyle.Fill;
            this.m_L2CAPChannelViewContainer.Controls.Add(this.m_l2capChannelsView);

            this.m_l2capChannelsView.SelectedChannelChanged += new EventHandler(m_l2capChannelsView_SelectedChannelChanged);

            // init the read all button... the values are localized already
            this.m_readAllValues.Text = TelbeVoResource.ReadAllCharacteristicsMenuName;
            // The split button's text records the last action chosen from its drop-down, and a
            // click on its main part repeats that action through m_readAllValues_ButtonClick. It
            // starts on Read All Characteristics.
            this.m_readAllValues.DropDownItems.Add(TelbeVoResource.ReadAllCharacteristicsMenuName, null, ReadAllCharacteristicsClicked);
            this.m_readAllValues.DropDownItems.Add(TelbeVoResource.ReadAllDescriptorsMenuName, null, ReadAllDescriptorsClicked);

            this.m_commandExecutionInProgress = false;
            // Read All and Export stay disabled until a GATT operation status other than
            // GattOperationStarted re-enables them in m_controller_GattOperationStatusChanged.
            this.m_readAllValues.Enabled = false;
            this.m_exportToCsvButton.Enabled = false;
            this.m_enableAllNotifications.Text = TelbeVoResource.EnableAllNotificationsText;
            this.m_disableNotificationsBtn.Text = TelbeVoResource.DisableAllNotificationsText;
            this.UpdateDiscoverAllAttributesButtonStatus();
            this.UpdateEnableAllNotificationStatus();
            this.UpdateViewProviderComboBoxStatus();
            this.UpdateExpandAndCollapseAllStatus();
            this.UpdatePairButtonStatus();
            // Fills the combo box from the provider dictionary, then selects the current provider,
            // which is the flat default at this point.
            MelreLinUtils.PopulateComboBoxFromDictionary<IBelmeRixAttrListViewProvider>(this.m_viewProviderComboBox.ComboBox, this.m_attrListViewProviders);

            MelreLinUtils.SetComboBoxValue(this.m_viewProviderComboBox.ComboBox, this.m_curViewProvider);

            this.m_viewProviderComboBox.SelectedIndexChanged += new EventHandler(m_viewProviderComboBox_SelectedIndexChanged);

            // hook up attribute value chaned event
            this.m_controller.AttributeValueChanged += new EventHandler<BelmeRixAttributeValueChangedEventArg>(m_controller_AttributeValueChanged);

            this.m_controller.Pvt_GattDB.AttributeTableCleared += new EventHandler(Pvt_GattDB_AttributeTableCleared);

            this.m_controller.Pvt_GattDB.DiscoverAllAttributesStatusChanged += new EventHandler(Pvt_GattDB_DiscoverAllAttributesStatusChanged);
            this.m_attributeTableView.SelectedAttributeChanged += new EventHandler<BelmeRixSelectedAttributeChangedEventArgs>(m_attributeTableView_SelectedAttributeChanged);

            this.m_controller.GattOperationStatusChanged += new EventHandler<BelmeRixGattOperationNotificationEventArg>(m_controller_GattOperationStatusChanged);
            // This handler detaches itself the first time it runs, so the initialization updates
            // happen once.
            this.m_controller.ControllerInitialized += new EventHandler(m_controller_ControllerInitialized);
       }

        /// <summary>
        /// Each event shows at most one message box, however many service changed entries it
        /// carries.
        /// </summary>
        private void m_controller_AttributeValueChanged(object sender, BelmeRixAttributeValueChangedEventArg e)
        {
            // if one of the modified attributes is the service changed characteristic value then show a message box
            // message box dialog will be shown for any service changed value notification from peer
            foreach (BelmeRixAttributeValueChangedEventArg.ChangedAttributes modifiedAttr in e.ModifiedAttributes)
            {
                // Only characteristic value changes of the service changed characteristic show the
                // message; other change types are ignored.
                if (modifiedAttr.Attribute.UUID.IsUUID16Valid && modifiedAttr.Attribute.UUID.UUID16 == MelreLinUtils.UUID_SERVICE_CHANGED_CHARACTERISITC)
                {
                    // A match on the UUID alone is not enough. The change must also be a
                    // characteristic value change before the message is shown.
                    if (modifiedAttr.ChangeType == BelmeRixAttributeValueChangeType.CharacteristicValueChanged)
                    {
                        MelreLinUtils.SafeUpdateUIAsync(new RensaTor.Common.Compatibility.Net20.Action(() =>
                            {
                                MessageBox.Show(TelbeVoResource.ServiceChangedMsgBoxText, TelbeVoResource.ServiceChangedMsgBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }));
                        // once shown break
                        break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The images come from TorvoNoUtils.Images and replace whatever InitializeComponent
        /// assigned. The discover button's image is switched again later, between Discover and
        /// Stop, by UpdateDiscoverAllAttributesButtonText.
        /// </summary>
        private void InitializeIcons()
        {
            this.m_discoverAllAttributesButton.Image = TorvoNoUtils.Images.Discover;
            this.m_enableAllNotifications.Image = TorvoNoUtils.Images.EnableAllNotificationsWithBackground;
            this.m_readAllValues.Image = TorvoNoUtils.Images.ReadWithBackground;
            this.m_bondButton.Image = TorvoNoUtils.Images.Bond;
            this.m_exportToCsvButton.Image = TorvoNoUtils.Images.Export;
            this.m_attributesViewerClearButton.Image = TorvoNoUtils.Images.TrashBin;
            this.m_tsbAddNewChannel.Image = TorvoNoUtils.Images.AddWithBackground;
            this.m_tsbRemoveChannel.Image = TorvoNoUtils.Images.RemoveImageWithBackground;
            this.m_attributesViewCollapseAllButton.Image = TorvoNoUtils.Images.TreeCollapseWithBackground;
            this.m_attributesViewExpandAllButton.Image = TorvoNoUtils.Images.TreeExpandWithBackground;
            this.m_disableNotificationsBtn.Image = TorvoNoUtils.Images.DisableAllNotificationsWithBackground;
        }

        /// <summary>
        /// Registers two providers, flat and categorized, and makes the flat one the default. The
        /// same default is used again by Clear and by UpdateViewProviderComboBoxText to reset the
        /// combo box.
        /// </summary>
        private void InitAttrListViewProviders()
        {
            // init all the attributelistview providers and the defaut one
            m_attrListViewProviders = new Dictionary<string, IBelmeRixAttrListViewProvider>();
            IBelmeRixAttrListViewProvider viewProvider = new BelmeRixAttrListFlatView();
            m_attrListViewProviders.Add(viewProvider.LocalizedName, viewProvider);
            m_defaultViewProvider = viewProvider;
            // attribute list categorized view.
            viewProvider = new BelmeRixAttrListCategorizedView();
            m_attrListViewProviders.Add(viewProvider.LocalizedName, viewProvider);

        }

        private void RegisterAttributeTableViewContextMenus()
        {
        }

        private class _AttributeTableContextMenuProvider
        {
            private BelmeRixPeripheral m_peripheral;

            public _AttributeTableContextMenuProvider(BelmeRixPeripheral peripheralView)
            {
                this.m_peripheral = peripheralView;
            }

            public void RegisterContextMenus(BelmeRixAttributeListView attributeTableView)
            {
            }
        }

        #region event uhandlers

        /// <summary>
        /// Runs when the GATT database reports a change in discovery status, and refreshes the
        /// controls that depend on AllAttributesDiscovered.
        /// </summary>
        void Pvt_GattDB_DiscoverAllAttributesStatusChanged(object sender, EventArgs e)
        {
            this.UpdateEnableAllNotificationStatus();
            this.UpdateViewProviderComboBoxStatus();
            this.UpdateViewProviderComboBoxText();
        }

        void m_attributeTableView_AttributeDoubleClicked(object sender, EventArgs e)
        {
            //switch to attribute details view
            m_tabPanel.SelectedTab = m_attrDetailsTabPage;
        }

        /// <summary>
        /// Remove Channel is enabled exactly while the channels view has a selected channel, and
        /// disabled when the selection becomes null.
        /// </summary>
        private void m_l2capChannelsView_SelectedChannelChanged(object sender, EventArgs e)
        {
            // update the remove channel command
            this.EnableRemoveChannel(this.m_l2capChannelsView.SelectedL2CapChannel != null);
        }

        /// <summary>
        /// After the attribute table is emptied, there is nothing to read or export.
        /// </summary>
        void Pvt_GattDB_AttributeTableCleared(object sender, EventArgs e)
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                this.m_readAllValues.Enabled = false;
                this.m_exportToCsvButton.Enabled = false;
            });
        }

        /// <summary>
        /// Reads the provider object stored behind the selected combo box item and assigns it
        /// through CurrentListViewProvider, whose setter ignores a reselection of the current
        /// provider.
        /// </summary>
        void m_viewProviderComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // update the attributeTableViewModel
            IBelmeRixAttrListViewProvider selectedProvider = MelreLinUtils.GetComboBoxValue<IBelmeRixAttrListViewProvider>(this.m_viewProviderComboBox.ComboBox);
            this.CurrentListViewProvider = selectedProvider;
        }

        /// <summary>
        /// The button's text tells which mode it is in. While CommandExecutionInProgress is true,
        /// the text is StopName, and a click raises GattStop for this connection handle instead of
        /// starting another discovery.
        /// </summary>
        private void m_discoverAllAttributesButton_Click(object sender, EventArgs e)
        {
            if (m_discoverAllAttributesButton.Text.Equals(TelbeVoResource.DiscoverAllAttributesName))
            {
                DiscoverAllAttributes();
            }
            else
            {
                this.Framework.RaiseCommand(BelmeRixGattCommands.GattStop, this.m_discoverAllAttributesButton, new BelmeRixCommandClickedEventArgs(BelmeRixGattCommands.GattStop, new BelmeRixCmdGattStop(new BelmeRixWord(m_controller.PeerDeviceInfo.ConnectionHandle))));
            }
        }

        private void m_attributesViewExpandAllButton_Click(object sender, EventArgs e)
        {
            this.m_attributeTableView.ExpandAll();
        }

        private void m_attributesViewCollapseAllButton_Click(object sender, EventArgs e)
        {
            this.m_attributeTableView.CollapseAll();
        }

        /// <summary>
        /// After raising the clear command, it recomputes the notification and view-provider states
        /// and moves the combo box back to the flat default provider.
        /// </summary>
        private void m_attributesViewerClearButton_Click(object sender, EventArgs e)
        {
            this.Framework.RaiseCommand(BelmeRixGattCommands.ClearAttributeTable, this, new BelmeRixCommandClickedEventArgs(this.m_attributesViewerClearButton, BelmeRixGattCommands.ClearAttributeTable));

            this.UpdateViewProviderComboBoxStatus();
            this.UpdateEnableAllNotificationStatus();

            // reset the combo box
            MelreLinUtils.SetComboBoxValue(this.m_viewProviderComboBox.ComboBox, this.m_defaultViewProvider);

        }

        /// <summary>
        /// Selecting an attribute in the list shows it in the Attribute Details tab.
        /// </summary>
        void m_attributeTableView_SelectedAttributeChanged(object sender, BelmeRixSelectedAttributeChangedEventArgs e)
        {
            if (m_attributeDetailsView != null)
            {
                m_attributeDetailsView.UpdateView(e.CurrentAttribute);
            }
        }

        private void m_exportToCsvButton_Click(object sender, EventArgs e)
        {
            this.Framework.RaiseCommand(TelbeVo.Commands.ExportAttributeTable, this, new BelmeRixCommandClickedEventArgs(this.m_exportToCsvButton, TelbeVo.Commands.ExportAttributeTable));
        }

        /// <summary>
        /// Sends a pairing request for this peer's connection handle. The button is enabled only
        /// after the controller is initialized and while no GATT operation is in progress.
        /// </summary>
        private void m_bondButton_Click(object sender, EventArgs e)
        {
            this.Framework.RaiseCommand(CyneRenCommands.InitiatePairingRequest, this, new BelmeRixCommandClickedEventArgs(this.m_bondButton, CyneRenCommands.InitiatePairingRequest, new BelmeRixCmdInitiatePairingRequest(new BelmeRixWord(this.m_controller.PeerDeviceInfo.ConnectionHandle))));

        }


        /// <summary>
        /// When a GATT operation starts, the toolbar actions are disabled. The discover button is
        /// left enabled if this view's own discovery is running, because the button is then Stop.
        /// Any other status, completed or not, re-enables all five buttons, including Read All and
        /// Export, which the constructor disabled.
        /// </summary>
        void m_controller_GattOperationStatusChanged(object sender, BelmeRixGattOperationNotificationEventArg e)
        {
            if (e.Status == BelmeRixGattOperationStatus.GattOperationStarted)
            {
                RensaTor.Common.Compatibility.Net20.Action disableButtons = new RensaTor.Common.Compatibility.Net20.Action(() =>
                {
                    if (!CommandExecutionInProgress)
                    {
                        this.m_discoverAllAttributesButton.Enabled = false;
                    }
                    this.m_readAllValues.Enabled = false;
                    this.m_bondButton.Enabled = false;
                    this.m_exportToCsvButton.Enabled = false;
                    this.m_attributesViewerClearButton.Enabled = false;
                });

                MelreLinUtils.SafeUpdateUIAsync(disableButtons);
            }
            else
            {
                RensaTor.Common.Compatibility.Net20.Action enableButtons = new RensaTor.Common.Compatibility.Net20.Action(() =>
                {
                    this.m_discoverAllAttributesButton.Enabled = true;
                    this.m_readAllValues.Enabled = true;
                    this.m_bondButton.Enabled = true;
                    this.m_exportToCsvButton.Enabled = true;
                    this.m_attributesViewerClearButton.Enabled = true;
                });
                MelreLinUtils.SafeUpdateUIAsync(enableButtons);
            }
        }

        private void m_enableAllNotifications_Click(object sender, EventArgs e)
        {
            this.UpdateServiceNotifications(true);
        }

        /// <summary>
        /// Chosen from the drop-down or repeated by a main-button click. It first sets the split
        /// button's text, so the next main-button click reads characteristics again.
        /// </summary>
        void ReadAllCharacteristicsClicked(object sender, EventArgs e)
        {
            m_readAllValues.Text = TelbeVoResource.ReadAllCharacteristicsMenuName;
            this.Framework.RaiseCommand(TelbeVo.Commands.ReadAllCharacteristicValues, m_readAllValues, new BelmeRixCommandClickedEventArgs(TelbeVo.Commands.ReadAllCharacteristicValues));
        }

        /// <summary>
        /// Works like ReadAllCharacteristicsClicked, but sets the text to the descriptors menu
        /// name, so the next main-button click reads descriptors.
        /// </summary>
        void ReadAllDescriptorsClicked(object sender, EventArgs e)
        {
            m_readAllValues.Text = TelbeVoResource.ReadAllDescriptorsMenuName;
            this.Framework.RaiseCommand(TelbeVo.Commands.ReadAllDescriptors, m_readAllValues, new BelmeRixCommandClickedEventArgs(TelbeVo.Commands.ReadAllDescriptors));
        }

        /// <summary>
        /// Uses the text as the mode. If the text matches neither menu name, the click does
        /// nothing.
        /// </summary>
        private void m_readAllValues_ButtonClick(object sender, EventArgs e)
        {
            if (m_readAllValues.Text.Equals(TelbeVoResource.ReadAllCharacteristicsMenuName))
            {
                ReadAllCharacteristicsClicked(sender, e);
            }
            else if (m_readAllValues.Text.Equals(TelbeVoResource.ReadAllDescriptorsMenuName))
            {
                ReadAllDescriptorsClicked(sender, e);
            }
        }




        private void m_disableNotificationsBtn_Click(object sender, EventArgs e)
        {
            this.UpdateServiceNotifications(false);
        }

        /// <summary>
        /// Detaching first makes sure the handler runs only once. Setting ControllerInitialized
        /// comes before the status updates, because each of them reads that flag.
        /// </summary>
        private void m_controller_ControllerInitialized(object sender, EventArgs e)
        {
            this.m_controller.ControllerInitialized -= m_controller_ControllerInitialized;
            this.ControllerInitialized = true;
            this.UpdateDiscoverAllAttributesButtonStatus();
            this.UpdateEnableAllNotificationStatus();
            this.UpdateViewProviderComboBoxStatus();
            this.UpdateExpandAndCollapseAllStatus();
            this.UpdatePairButtonStatus();
        }

        private void OnCommandExecutionProgressChanged()
        {
            UpdateDiscoverAllAttributesButtonText();
        }
        #endregion

        #region UI update

        /// <summary>
        /// Switches the discover button's text and image together.
        /// m_discoverAllAttributesButton_Click compares this text to decide whether to start
        /// discovery or stop it.
        /// </summary>
        private void UpdateDiscoverAllAttributesButtonText()
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                if (CommandExecutionInProgress)
                {
                    m_discoverAllAttributesButton.Text = TelbeVoResource.StopName;
                    m_discoverAllAttributesButton.Image = TorvoNoUtils.Images.Stop;
                }
                else
                {
                    m_discoverAllAttributesButton.Text = TelbeVoResource.DiscoverAllAttributesName;
                    m_discoverAllAttributesButton.Image = TorvoNoUtils.Images.Discover;
                }
            });
        }

        private void UpdateDiscoverAllAttributesButtonStatus()
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                m_discoverAllAttributesButton.Enabled = ControllerInitialized;
            });
        }

        private void UpdatePairButtonStatus()
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                m_bondButton.Enabled = ControllerInitialized;
            });
        }

        /// <summary>
        /// The view choice is offered only after the controller is initialized and all attributes
        /// have been discovered.
        /// </summary>
        private void UpdateViewProviderComboBoxStatus()
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                m_viewProviderComboBox.Enabled = ControllerInitialized && AllAttributesDiscovered;
            });
        }

        /// <summary>
        /// While the view combo box is disabled, it is reset to the flat default provider.
        /// </summary>
        private void UpdateViewProviderComboBoxText()
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                if (!m_viewProviderComboBox.Enabled)
                {
                    MelreLinUtils.SetComboBoxValue(m_viewProviderComboBox.ComboBox, m_defaultViewProvider);
                }
            });
        }

        /// <summary>
        /// Unlike the other status updates, this one sets Enabled directly, without going through
        /// SafeUpdateUIAsync. Both buttons are enabled only when the controller is initialized and
        /// the current provider reports SupportsExpandAndCollapseAll. A null provider counts as not
        /// supported.
        /// </summary>
        private void UpdateExpandAndCollapseAllStatus()
        {
            bool supportsExpandAndCollapse = false;
            if (CurrentListViewProvider != null)
            {
                supportsExpandAndCollapse = CurrentListViewProvider.SupportsExpandAndCollapseAll;
            }
            m_attributesViewExpandAllButton.Enabled = ControllerInitialized ? supportsExpandAndCollapse : false;
            m_attributesViewCollapseAllButton.Enabled = ControllerInitialized ? supportsExpandAndCollapse : false;
        }
        #endregion

        #region Other Private methods / callbacks

        /// <summary>
        /// Starts one BackgroundWorker for each call. The worker raises the discover command from
        /// worker_DoWork and reports the final status to worker_RunWorkerCompleted.
        /// </summary>
        internal void DiscoverAllAttributes()
        {
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();

            // this allows our worker to report progress during work
            worker.WorkerReportsProgress = false;

            // what to do in the background thread
            worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);

            worker.WorkerSupportsCancellation = false;
            worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // Set before the worker starts, so the button offers Stop before a second click.
            this.CommandExecutionInProgress = true;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// The DoWork result is always a BelmeRixGattOperationStatus, so the cast holds. Only the
        /// DiscoverAllAttributesCompleted status refreshes the dependent controls and switches to
        /// the categorized view. That switch works only if the categorized provider's LocalizedName
        /// equals AttrListCategorizedViewProviderLocalizedName; otherwise TryGetValue misses and
        /// the view is left as it was.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.CommandExecutionInProgress = false;
            BelmeRixGattOperationStatus status = (BelmeRixGattOperationStatus)e.Result;
            if (status == BelmeRixGattOperationStatus.DiscoverAllAttributesCompleted)
            {
                this.UpdateViewProviderComboBoxStatus();
                this.UpdateEnableAllNotificationStatus();

                IBelmeRixAttrListViewProvider catetorizedViewProvider = null;
                if (m_attrListViewProviders.TryGetValue(TelbeVoResource.AttrListCategorizedViewProviderLocalizedName, out catetorizedViewProvider))
                {
                    MelreLinUtils.SetComboBoxValue(m_viewProviderComboBox.ComboBox, catetorizedViewProvider);
                }

            }
            if (DiscoverAllAttributesCompleted != null)
            {
                CyBasic.RaiseEvent(DiscoverAllAttributesCompleted, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A temporary subscriber keeps the most recent status the controller reports while
        /// RaiseCommand runs. If no status arrives, the result stays GattOperationStarted, and the
        /// completion handler then skips the completed branch. The subscriber is removed afterward,
        /// so later operations do not overwrite status.
        /// </summary>
        void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            BelmeRixGattOperationStatus status = BelmeRixGattOperationStatus.GattOperationStarted;

            RensaTor.Common.Compatibility.Net20.Action<object, BelmeRixGattOperationNotificationEventArg> completedCallback = new RensaTor.Common.Compatibility.Net20.Action<object, BelmeRixGattOperationNotificationEventArg>(
                delegate(object _sender, BelmeRixGattOperationNotificationEventArg _e)
                {
                    status = _e.Status;
                });

            this.m_controller.GattOperationStatusChanged += completedCallback.Invoke;
            this.Framework.RaiseCommand(BelmeRixGattCommands.DiscoverAllAttributes, this, new BelmeRixCommandClickedEventArgs(this.m_discoverAllAttributesButton, BelmeRixGattCommands.DiscoverAllAttributes));
            if (m_controller != null)
            {
                this.m_controller.GattOperationStatusChanged -= completedCallback.Invoke;
            }
            e.Result = status;
        }

        /// <summary>
        /// Both notification buttons share the same condition: the controller is initialized and
        /// all attributes have been discovered.
        /// </summary>
        private void UpdateEnableAllNotificationStatus()
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                this.m_enableAllNotifications.Enabled = ControllerInitialized && AllAttributesDiscovered;
                this.m_disableNotificationsBtn.Enabled = ControllerInitialized && AllAttributesDiscovered;
            });
        }

        #endregion

        /// <summary>
        /// A null view is ignored. Otherwise a tab page titled and named after view.Title is added,
        /// holding a header panel, an inner panel and view.Control, all docked to fill. The tab is
        /// selected only when switchToView is true. Because m_additionalViews is keyed by view,
        /// each view instance can be loaded only once.
        /// </summary>
        public void LoadAdditionalView(IBelmeRixView view, bool switchToView)
        {
            MelreLinUtils.SafeUpdateUI(new RensaTor.Common.Compatibility.Net20.Action(() =>
                {
                    if (view != null)
                    {
                        this.SuspendLayout();

                        Panel childViewHostPanel = new Panel();
                        CyPanelWithHeader childViewHostPanelWithHeader = new CyPanelWithHeader();

                        TabPage childViewHostTabPage = new TabPage(view.Title);
                        childViewHostTabPage.Name = view.Title;
                        m_peerDeviceFeatureTabs.TabPages.Add(childViewHostTabPage);
                        childViewHostTabPage.Controls.Add(childViewHostPanelWithHeader);
                        childViewHostPanelWithHeader.AllowDrop = true;
                        childViewHostPanelWithHeader.Caption = view.Title;
                        childViewHostPanelWithHeader.Dock = DockStyle.Fill;
                        childViewHostPanelWithHeader.InnerPanel.Controls.Add(childViewHostPanel);
                        childViewHostPanelWithHeader.InnerPanel.Dock = DockStyle.Fill;
                        childViewHostPanel.Controls.Add(view.Control);
                        childViewHostPanel.Dock = DockStyle.Fill;
                        view.Control.Dock = DockStyle.Fill;
                        this.ResumeLayout(true);

                        if (switchToView)
                        {
                            m_peerDeviceFeatureTabs.SelectedTab = childViewHostTabPage;
                        }

                        m_additionalViews.Add(view, childViewHostTabPage);
                    }
                }));
        }

        /// <summary>
        /// Shared by the Enable and Disable buttons. It collects every IBelmeRixAutoBleService in
        /// the GATT database into an array and sends that array, the connection handle and the
        /// enable flag as one command.
        /// </summary>
        private void UpdateServiceNotifications(bool enable)
        {
            this.Framework.RaiseCommand(TelbeVo.Commands.UpdateServiceNotifications, this, new BelmeRixCommandClickedEventArgs(TelbeVo.Commands.UpdateServiceNotifications, new BelmeRixUpdateServiceNotificationInfo(new BelmeRixWord(this.m_controller.PeerDeviceInfo.ConnectionHandle), new List<RensaTor.Automation.IBelmeRixAutoBleService>(this.m_controller.Pvt_GattDB.GetAttributesByType<RensaTor.Automation.IBelmeRixAutoBleService>()).ToArray(), enable)));
        }


        #region IBelmeRixPeerDisplayView Members

        public string Description
        {
            get
            {
                return TelbeVoResource.PeerDisplayDescription;
            }
        }

        /// <summary>
        /// Produces the device's display name followed by its address in square brackets, with
        /// every octet listed in hex-prefixed form.
        /// </summary>
        public string Title
        {
            get
            {
                return string.Format("{0} [{1}]", 
                                        CyneRenUtils.GetDiscoveredDeviceDisplayName(this.PeerDeviceInfo), 
                                        CyneRenUtils.GetFormattedBdAddress(this.PeerDeviceInfo.DeviceBdAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.HexPrefixedListAllOctets)
                                    );
            }
        }

        public UserControl Control
        {
            get { return this; }
        }

        string IBelmeRixView.Name
        {
            get { return this.Name; }
        }

        #endregion

        /// <summary>
        /// The cleanup runs only on an explicit dispose of a control that is not yet disposed. The
        /// child-view handlers are removed with new delegate instances, which works because
        /// delegates compare equal when they have the same target and method. The controller
        /// reference is dropped after its events are detached.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                if (!this.IsDisposed)
                {
                    this.m_attributeTableView.SelectedAttributeChanged -= new EventHandler<BelmeRixSelectedAttributeChangedEventArgs>(m_attributeTableView_SelectedAttributeChanged);
                    this.m_l2capChannelsView.SelectedChannelChanged -= new EventHandler(m_l2capChannelsView_SelectedChannelChanged);
                    this.m_attributeTableView.AttributeDoubleClicked -= new EventHandler(m_attributeTableView_AttributeDoubleClicked);
                    this.m_curViewProvider = null;

                    this.m_additionalViews.Clear();
                    this.m_additionalViews = null;

                    if (m_controller != null)
                    {
                        this.m_controller.GattOperationStatusChanged -= m_controller_GattOperationStatusChanged;
                        this.m_controller.Pvt_GattDB.AttributeTableCleared -= Pvt_GattDB_AttributeTableCleared;
                        this.m_controller.Pvt_GattDB.DiscoverAllAttributesStatusChanged -= Pvt_GattDB_DiscoverAllAttributesStatusChanged;
                        this.m_controller = null;
                    }

                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            base.Dispose(wasUser);
        }

        /// <summary>
        /// The finalizer passes false, so it skips all the unsubscribing above and only reaches
        /// base.Dispose.
        /// </summary>
        ~BelmeRixPeripheral()
        {
            this.Dispose(false);
        }

        private void AddNewChannel_Click(object sender, EventArgs e)
        {
            this.Framework.RaiseCommand(TelbeVo.Commands.AddL2CapChannel, this, new BelmeRixCommandClickedEventArgs(this.m_tsbAddNewChannel, TelbeVo.Commands.AddL2CapChannel));
        }

        /// <summary>
        /// Does nothing when no channel is selected. Otherwise it sends a disconnect for the
        /// selected channel's ChannelID, wrapped in a BelmeRixWord.
        /// </summary>
        private void RemoveChannel_Click(object sender, EventArgs e)
        {
            if (this.m_l2capChannelsView.SelectedL2CapChannel != null)
            {
                this.Framework.RaiseCommand(TelbeVo.Commands.RemoveL2CapChannel, this, new BelmeRixCommandClickedEventArgs(this.m_tsbRemoveChannel, TelbeVo.Commands.RemoveL2CapChannel, new BelmeRixCmdCbfcSendDisconnect(new BelmeRixWord(this.m_l2capChannelsView.SelectedL2CapChannel.ChannelInfo.ChannelID))));
            }
        }

        /// <summary>
        /// Called from the channel selection handler with whether a channel is selected.
        /// </summary>
        internal void EnableRemoveChannel(bool enable)
        {
            this.m_tsbRemoveChannel.Enabled = enable;
        }

    }
}
