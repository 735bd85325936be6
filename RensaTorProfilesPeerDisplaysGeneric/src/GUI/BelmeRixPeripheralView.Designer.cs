namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
{
    partial class BelmeRixPeripheral
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.SplitContainer splitContainer;
        private RensaTor.GUI.Controls.CyPanelWithHeader AttributeListPanel;
        private System.Windows.Forms.ToolStrip m_attributesViewerToolstrip;
        private System.Windows.Forms.Panel m_attributeViewPanel;
        private System.Windows.Forms.ToolStripButton m_attributesViewExpandAllButton;
        private System.Windows.Forms.ToolStripButton m_attributesViewCollapseAllButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_discoverAllAttributesButton;
        private System.Windows.Forms.ToolStripButton m_exportToCsvButton;
        private System.Windows.Forms.ToolStripButton m_attributesViewerClearButton;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox m_viewProviderComboBox;
        private System.Windows.Forms.ToolStripButton m_bondButton;
        private RensaTor.GUI.Controls.BelmeRixTabControl m_peerDeviceFeatureTabs;
        private System.Windows.Forms.TabPage tabPageAttributes;
        private System.Windows.Forms.TabPage tabPageL2CAPChannels;
        private RensaTor.GUI.Controls.CyPanelWithHeader cyPanelWithHeader1;
        private RensaTor.GUI.Controls.BelmeRixToolStrip m_L2CAPChannelsViewToolstrip;
        private System.Windows.Forms.ToolStripButton m_tsbAddNewChannel;
        private System.Windows.Forms.ToolStripButton m_tsbRemoveChannel;
        private System.Windows.Forms.Panel m_L2CAPChannelViewContainer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.TabControl m_tabPanel;
        private System.Windows.Forms.TabPage m_attrDetailsTabPage;
        private System.Windows.Forms.TabPage m_sendCommandTabPage;
        private System.Windows.Forms.ToolStripButton m_enableAllNotifications;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton m_disableNotificationsBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSplitButton m_readAllValues;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BelmeRixPeripheral));
            this.m_peerDeviceFeatureTabs = new RensaTor.GUI.Controls.BelmeRixTabControl();
            this.tabPageAttributes = new System.Windows.Forms.TabPage();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.AttributeListPanel = new RensaTor.GUI.Controls.CyPanelWithHeader();
            this.m_attributeViewPanel = new System.Windows.Forms.Panel();
            this.m_attributesViewerToolstrip = new System.Windows.Forms.ToolStrip();
            this.m_attributesViewCollapseAllButton = new System.Windows.Forms.ToolStripButton();
            this.m_attributesViewExpandAllButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_discoverAllAttributesButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.m_bondButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_enableAllNotifications = new System.Windows.Forms.ToolStripButton();
            this.m_disableNotificationsBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_readAllValues = new System.Windows.Forms.ToolStripSplitButton();
            this.m_viewProviderComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_exportToCsvButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_attributesViewerClearButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tabPanel = new System.Windows.Forms.TabControl();
            this.m_attrDetailsTabPage = new System.Windows.Forms.TabPage();
            this.m_sendCommandTabPage = new System.Windows.Forms.TabPage();
            this.tabPageL2CAPChannels = new System.Windows.Forms.TabPage();
            this.cyPanelWithHeader1 = new RensaTor.GUI.Controls.CyPanelWithHeader();
            this.m_L2CAPChannelViewContainer = new System.Windows.Forms.Panel();
            this.m_L2CAPChannelsViewToolstrip = new RensaTor.GUI.Controls.BelmeRixToolStrip();
            this.m_tsbAddNewChannel = new System.Windows.Forms.ToolStripButton();
            this.m_tsbRemoveChannel = new System.Windows.Forms.ToolStripButton();
            this.m_peerDeviceFeatureTabs.SuspendLayout();
            this.tabPageAttributes.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.AttributeListPanel.InnerPanel.SuspendLayout();
            this.AttributeListPanel.SuspendLayout();
            this.m_attributesViewerToolstrip.SuspendLayout();
            this.m_tabPanel.SuspendLayout();
            this.tabPageL2CAPChannels.SuspendLayout();
            this.cyPanelWithHeader1.InnerPanel.SuspendLayout();
            this.cyPanelWithHeader1.SuspendLayout();
            this.m_L2CAPChannelsViewToolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_peerDeviceFeatureTabs
            // 
            this.m_peerDeviceFeatureTabs.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.m_peerDeviceFeatureTabs.Controls.Add(this.tabPageAttributes);
            this.m_peerDeviceFeatureTabs.Controls.Add(this.tabPageL2CAPChannels);
            this.m_peerDeviceFeatureTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_peerDeviceFeatureTabs.Location = new System.Drawing.Point(0, 0);
            this.m_peerDeviceFeatureTabs.Margin = new System.Windows.Forms.Padding(0);
            this.m_peerDeviceFeatureTabs.Name = "m_peerDeviceFeatureTabs";
            this.m_peerDeviceFeatureTabs.SelectedIndex = 0;
            this.m_peerDeviceFeatureTabs.Size = new System.Drawing.Size(1133, 570);
            this.m_peerDeviceFeatureTabs.TabIndex = 1;
            // 
            // tabPageAttributes
            // 
            this.tabPageAttributes.Controls.Add(this.splitContainer);
            this.tabPageAttributes.Location = new System.Drawing.Point(-2, 1);
            this.tabPageAttributes.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageAttributes.Name = "tabPageAttributes";
            this.tabPageAttributes.Size = new System.Drawing.Size(1134, 547);
            this.tabPageAttributes.TabIndex = 0;
            this.tabPageAttributes.Text = "Attributes";
            this.tabPageAttributes.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.AttributeListPanel);
            this.splitContainer.Panel1MinSize = 100;
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.m_tabPanel);
            this.splitContainer.Size = new System.Drawing.Size(1134, 547);
            this.splitContainer.SplitterDistance = 803;
            this.splitContainer.TabIndex = 0;
            // 
            // AttributeListPanel
            // 
            this.AttributeListPanel.AllowDrop = true;
            this.AttributeListPanel.Caption = "Attributes";
            this.AttributeListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // AttributeListPanel.InnerPanel
            // 
            this.AttributeListPanel.InnerPanel.Controls.Add(this.m_attributeViewPanel);
            this.AttributeListPanel.InnerPanel.Controls.Add(this.m_attributesViewerToolstrip);
            this.AttributeListPanel.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AttributeListPanel.InnerPanel.Location = new System.Drawing.Point(0, 24);
            this.AttributeListPanel.InnerPanel.Margin = new System.Windows.Forms.Padding(2);
            this.AttributeListPanel.InnerPanel.Name = "InnerPanel";
            this.AttributeListPanel.InnerPanel.Size = new System.Drawing.Size(803, 523);
            this.AttributeListPanel.InnerPanel.TabIndex = 1;
            this.AttributeListPanel.Location = new System.Drawing.Point(0, 0);
            this.AttributeListPanel.Margin = new System.Windows.Forms.Padding(0);
            this.AttributeListPanel.Name = "AttributeListPanel";
            this.AttributeListPanel.Size = new System.Drawing.Size(803, 547);
            this.AttributeListPanel.TabIndex = 0;
            // 
            // m_attributeViewPanel
            // 
            this.m_attributeViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_attributeViewPanel.Location = new System.Drawing.Point(0, 28);
            this.m_attributeViewPanel.Name = "m_attributeViewPanel";
            this.m_attributeViewPanel.Size = new System.Drawing.Size(803, 495);
            this.m_attributeViewPanel.TabIndex = 1;
            // 
            // m_attributesViewerToolstrip
            // 
            this.m_attributesViewerToolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_attributesViewerToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_attributesViewCollapseAllButton,
            this.m_attributesViewExpandAllButton,
            this.toolStripSeparator1,
            this.m_discoverAllAttributesButton,
            this.toolStripSeparator7,
            this.m_bondButton,
            this.toolStripSeparator3,
            this.m_enableAllNotifications,
            this.m_disableNotificationsBtn,
            this.toolStripSeparator2,
            this.m_readAllValues,
            this.m_viewProviderComboBox,
            this.toolStripLabel1,
            this.toolStripSeparator4,
            this.m_exportToCsvButton,
            this.toolStripSeparator5,
            this.m_attributesViewerClearButton,
            this.toolStripSeparator8});
            this.m_attributesViewerToolstrip.Location = new System.Drawing.Point(0, 0);
            this.m_attributesViewerToolstrip.Name = "m_attributesViewerToolstrip";
            this.m_attributesViewerToolstrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.m_attributesViewerToolstrip.Size = new System.Drawing.Size(803, 28);
            this.m_attributesViewerToolstrip.TabIndex = 0;
            this.m_attributesViewerToolstrip.Text = "toolStrip1";
            // 
            // m_attributesViewCollapseAllButton
            // 
            this.m_attributesViewCollapseAllButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_attributesViewCollapseAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_attributesViewCollapseAllButton.Image = ((System.Drawing.Image)(resources.GetObject("m_attributesViewCollapseAllButton.Image")));
            this.m_attributesViewCollapseAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_attributesViewCollapseAllButton.Name = "m_attributesViewCollapseAllButton";
            this.m_attributesViewCollapseAllButton.Size = new System.Drawing.Size(23, 25);
            this.m_attributesViewCollapseAllButton.Text = "Collapse All";
            this.m_attributesViewCollapseAllButton.Click += new System.EventHandler(this.m_attributesViewCollapseAllButton_Click);
            // 
            // m_attributesViewExpandAllButton
            // 
            this.m_attributesViewExpandAllButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_attributesViewExpandAllButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_attributesViewExpandAllButton.Image = ((System.Drawing.Image)(resources.GetObject("m_attributesViewExpandAllButton.Image")));
            this.m_attributesViewExpandAllButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_attributesViewExpandAllButton.Name = "m_attributesViewExpandAllButton";
            this.m_attributesViewExpandAllButton.Size = new System.Drawing.Size(23, 25);
            this.m_attributesViewExpandAllButton.Text = "Expand All";
            this.m_attributesViewExpandAllButton.Click += new System.EventHandler(this.m_attributesViewExpandAllButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
            // 
            // m_discoverAllAttributesButton
            // 
            this.m_discoverAllAttributesButton.Image = ((System.Drawing.Image)(resources.GetObject("m_discoverAllAttributesButton.Image")));
            this.m_discoverAllAttributesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_discoverAllAttributesButton.Name = "m_discoverAllAttributesButton";
            this.m_discoverAllAttributesButton.Size = new System.Drawing.Size(177, 25);
            this.m_discoverAllAttributesButton.Text = "Discover All Attributes";
            this.m_discoverAllAttributesButton.Click += new System.EventHandler(this.m_discoverAllAttributesButton_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 28);
            // 
            // m_bondButton
            // 
            this.m_bondButton.Image = ((System.Drawing.Image)(resources.GetObject("m_bondButton.Image")));
            this.m_bondButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_bondButton.Name = "m_bondButton";
            this.m_bondButton.Size = new System.Drawing.Size(54, 25);
            this.m_bondButton.Text = "Pair";
            this.m_bondButton.Click += new System.EventHandler(this.m_bondButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 28);
            // 
            // m_enableAllNotifications
            // 
            this.m_enableAllNotifications.Image = ((System.Drawing.Image)(resources.GetObject("m_enableAllNotifications.Image")));
            this.m_enableAllNotifications.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_enableAllNotifications.Name = "m_enableAllNotifications";
            this.m_enableAllNotifications.Size = new System.Drawing.Size(163, 25);
            this.m_enableAllNotifications.Text = "Enable Notifications";
            this.m_enableAllNotifications.Click += new System.EventHandler(this.m_enableAllNotifications_Click);
            // 
            // m_disableNotificationsBtn
            // 
            this.m_disableNotificationsBtn.Image = ((System.Drawing.Image)(resources.GetObject("m_disableNotificationsBtn.Image")));
            this.m_disableNotificationsBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_disableNotificationsBtn.Name = "m_disableNotificationsBtn";
            this.m_disableNotificationsBtn.Size = new System.Drawing.Size(190, 24);
            this.m_disableNotificationsBtn.Text = "Disable All Notifications";
            this.m_disableNotificationsBtn.Click += new System.EventHandler(this.m_disableNotificationsBtn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
            this.toolStripSeparator2.Visible = false;
            // 
            // m_readAllValues
            // 
            this.m_readAllValues.Image = ((System.Drawing.Image)(resources.GetObject("m_readAllValues.Image")));
            this.m_readAllValues.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_readAllValues.Name = "m_readAllValues";
            this.m_readAllValues.Size = new System.Drawing.Size(196, 24);
            this.m_readAllValues.Text = "Read All Characteristics";
            this.m_readAllValues.ButtonClick += new System.EventHandler(this.m_readAllValues_ButtonClick);
            // 
            // m_viewProviderComboBox
            // 
            this.m_viewProviderComboBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_viewProviderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_viewProviderComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.m_viewProviderComboBox.Name = "m_viewProviderComboBox";
            this.m_viewProviderComboBox.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.m_viewProviderComboBox.Size = new System.Drawing.Size(92, 28);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripLabel1.Size = new System.Drawing.Size(44, 25);
            this.toolStripLabel1.Text = "View:";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 28);
            // 
            // m_exportToCsvButton
            // 
            this.m_exportToCsvButton.Image = ((System.Drawing.Image)(resources.GetObject("m_exportToCsvButton.Image")));
            this.m_exportToCsvButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_exportToCsvButton.Name = "m_exportToCsvButton";
            this.m_exportToCsvButton.Size = new System.Drawing.Size(72, 24);
            this.m_exportToCsvButton.Text = "Export";
            this.m_exportToCsvButton.Click += new System.EventHandler(this.m_exportToCsvButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 28);
            // 
            // m_attributesViewerClearButton
            // 
            this.m_attributesViewerClearButton.Image = ((System.Drawing.Image)(resources.GetObject("m_attributesViewerClearButton.Image")));
            this.m_attributesViewerClearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_attributesViewerClearButton.Name = "m_attributesViewerClearButton";
            this.m_attributesViewerClearButton.Size = new System.Drawing.Size(63, 24);
            this.m_attributesViewerClearButton.Text = "Clear";
            this.m_attributesViewerClearButton.Click += new System.EventHandler(this.m_attributesViewerClearButton_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 28);
            // 
            // m_tabPanel
            // 
            this.m_tabPanel.Controls.Add(this.m_attrDetailsTabPage);
            this.m_tabPanel.Controls.Add(this.m_sendCommandTabPage);
            this.m_tabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tabPanel.Location = new System.Drawing.Point(0, 0);
            this.m_tabPanel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_tabPanel.Name = "m_tabPanel";
            this.m_tabPanel.SelectedIndex = 0;
            this.m_tabPanel.Size = new System.Drawing.Size(327, 547);
            this.m_tabPanel.TabIndex = 0;
            // 
            // m_attrDetailsTabPage
            // 
            this.m_attrDetailsTabPage.AutoScroll = true;
            this.m_attrDetailsTabPage.Location = new System.Drawing.Point(4, 25);
            this.m_attrDetailsTabPage.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_attrDetailsTabPage.Name = "m_attrDetailsTabPage";
            this.m_attrDetailsTabPage.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_attrDetailsTabPage.Size = new System.Drawing.Size(319, 518);
            this.m_attrDetailsTabPage.TabIndex = 0;
            this.m_attrDetailsTabPage.Text = "Attribute Details";
            this.m_attrDetailsTabPage.ToolTipText = "Attribute Details";
            this.m_attrDetailsTabPage.UseVisualStyleBackColor = true;
            // 
            // m_sendCommandTabPage
            // 
            this.m_sendCommandTabPage.AutoScroll = true;
            this.m_sendCommandTabPage.Location = new System.Drawing.Point(4, 25);
            this.m_sendCommandTabPage.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_sendCommandTabPage.Name = "m_sendCommandTabPage";
            this.m_sendCommandTabPage.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.m_sendCommandTabPage.Size = new System.Drawing.Size(319, 518);
            this.m_sendCommandTabPage.TabIndex = 1;
            this.m_sendCommandTabPage.Text = "Send Commands";
            this.m_sendCommandTabPage.ToolTipText = "Sends Commands";
            this.m_sendCommandTabPage.UseVisualStyleBackColor = true;
            // 
            // tabPageL2CAPChannels
            // 
            this.tabPageL2CAPChannels.AutoScroll = true;
            this.tabPageL2CAPChannels.Controls.Add(this.cyPanelWithHeader1);
            this.tabPageL2CAPChannels.Location = new System.Drawing.Point(-2, 1);
            this.tabPageL2CAPChannels.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageL2CAPChannels.Name = "tabPageL2CAPChannels";
            this.tabPageL2CAPChannels.Size = new System.Drawing.Size(1134, 547);
            this.tabPageL2CAPChannels.TabIndex = 1;
            this.tabPageL2CAPChannels.Text = "L2CAP Channels";
            this.tabPageL2CAPChannels.UseVisualStyleBackColor = true;
            // 
            // cyPanelWithHeader1
            // 
            this.cyPanelWithHeader1.AllowDrop = true;
            this.cyPanelWithHeader1.AutoScroll = true;
            this.cyPanelWithHeader1.Caption = "L2CAP Channels";
            this.cyPanelWithHeader1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // cyPanelWithHeader1.InnerPanel
            // 
            this.cyPanelWithHeader1.InnerPanel.AutoScroll = true;
            this.cyPanelWithHeader1.InnerPanel.Controls.Add(this.m_L2CAPChannelViewContainer);
            this.cyPanelWithHeader1.InnerPanel.Controls.Add(this.m_L2CAPChannelsViewToolstrip);
            this.cyPanelWithHeader1.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cyPanelWithHeader1.InnerPanel.Location = new System.Drawing.Point(0, 24);
            this.cyPanelWithHeader1.InnerPanel.Margin = new System.Windows.Forms.Padding(2);
            this.cyPanelWithHeader1.InnerPanel.Name = "InnerPanel";
            this.cyPanelWithHeader1.InnerPanel.Size = new System.Drawing.Size(1134, 523);
            this.cyPanelWithHeader1.InnerPanel.TabIndex = 1;
            this.cyPanelWithHeader1.Location = new System.Drawing.Point(0, 0);
            this.cyPanelWithHeader1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cyPanelWithHeader1.Name = "cyPanelWithHeader1";
            this.cyPanelWithHeader1.Size = new System.Drawing.Size(1134, 547);
            this.cyPanelWithHeader1.TabIndex = 0;
            // 
            // m_L2CAPChannelViewContainer
            // 
            this.m_L2CAPChannelViewContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_L2CAPChannelViewContainer.Location = new System.Drawing.Point(0, 27);
            this.m_L2CAPChannelViewContainer.Name = "m_L2CAPChannelViewContainer";
            this.m_L2CAPChannelViewContainer.Size = new System.Drawing.Size(1134, 496);
            this.m_L2CAPChannelViewContainer.TabIndex = 2;
            // 
            // m_L2CAPChannelsViewToolstrip
            // 
            this.m_L2CAPChannelsViewToolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_L2CAPChannelsViewToolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsbAddNewChannel,
            this.m_tsbRemoveChannel});
            this.m_L2CAPChannelsViewToolstrip.Location = new System.Drawing.Point(0, 0);
            this.m_L2CAPChannelsViewToolstrip.Name = "m_L2CAPChannelsViewToolstrip";
            this.m_L2CAPChannelsViewToolstrip.Size = new System.Drawing.Size(1134, 27);
            this.m_L2CAPChannelsViewToolstrip.Stretch = true;
            this.m_L2CAPChannelsViewToolstrip.TabIndex = 0;
            // 
            // m_tsbAddNewChannel
            // 
            this.m_tsbAddNewChannel.Image = TelbeVoResource.Add;
            this.m_tsbAddNewChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbAddNewChannel.Name = "m_tsbAddNewChannel";
            this.m_tsbAddNewChannel.Size = new System.Drawing.Size(160, 24);
            this.m_tsbAddNewChannel.Text = "Add L2CAP Channel";
            this.m_tsbAddNewChannel.Click += new System.EventHandler(this.AddNewChannel_Click);
            // 
            // m_tsbRemoveChannel
            // 
            this.m_tsbRemoveChannel.Enabled = false;
            this.m_tsbRemoveChannel.Image = TelbeVoResource.RemoveButtonImage;
            this.m_tsbRemoveChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tsbRemoveChannel.Name = "m_tsbRemoveChannel";
            this.m_tsbRemoveChannel.Size = new System.Drawing.Size(140, 24);
            this.m_tsbRemoveChannel.Text = "Remove Channel";
            this.m_tsbRemoveChannel.Click += new System.EventHandler(this.RemoveChannel_Click);
            // 
            // BelmeRixPeripheral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_peerDeviceFeatureTabs);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "BelmeRixPeripheral";
            this.Size = new System.Drawing.Size(1133, 570);
            this.m_peerDeviceFeatureTabs.ResumeLayout(false);
            this.tabPageAttributes.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.AttributeListPanel.InnerPanel.ResumeLayout(false);
            this.AttributeListPanel.InnerPanel.PerformLayout();
            this.AttributeListPanel.ResumeLayout(false);
            this.m_attributesViewerToolstrip.ResumeLayout(false);
            this.m_attributesViewerToolstrip.PerformLayout();
            this.m_tabPanel.ResumeLayout(false);
            this.tabPageL2CAPChannels.ResumeLayout(false);
            this.cyPanelWithHeader1.InnerPanel.ResumeLayout(false);
            this.cyPanelWithHeader1.InnerPanel.PerformLayout();
            this.cyPanelWithHeader1.ResumeLayout(false);
            this.m_L2CAPChannelsViewToolstrip.ResumeLayout(false);
            this.m_L2CAPChannelsViewToolstrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
