/*
 * Shows one GATT attribute (handle, UUID with its known name, value bytes) and turns button clicks
 * into GATT read and write commands raised through the controller's display framework. UpdateView
 * is the single entry point: it stores the attribute and then, through the UI update helper,
 * refreshes the fields and enables only the commands that fit the attribute's kind. The
 * controller's AttributeValueChanged event feeds back into UpdateView when the attribute with the
 * shown handle changes. Each click handler builds its command at click time from the peer's
 * connection handle, the stored attribute's handle and the bytes currently in the value box.
 */
using System;
using System.Windows.Forms;

using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.GUI.Controls;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
{
    /// <summary>
    /// Attribute details tab: handle, UUID and value of the attribute selected in the table, with
    /// the read and write commands that suit it. A characteristic value is read and written with
    /// the characteristic commands, a descriptor with the descriptor commands.
    /// </summary>
    internal class BelmeRixAttributeDetails : UserControl
    {
        /// <summary>
        /// Supplies the peer connection handle, the display framework that commands are raised
        /// through, and the attribute-change event; this control subscribes in the constructor and
        /// unsubscribes in Dispose.
        /// </summary>
        private readonly TelbeVo m_controller;
        /// <summary>
        /// Attribute currently shown, or null when the view is cleared; click handlers read it at
        /// click time, and the change handler compares its Handle with the changed attributes.
        /// </summary>
        private IBelmeRixAutoBleAttr m_attribute;

        private readonly TextBox m_handleTextBox;
        private readonly TextBox m_uuidTextBox;
        /// <summary>
        /// Editable only for characteristic values and descriptors; its bytes, separated by ':' in
        /// the text, are what every write command sends.
        /// </summary>
        private readonly CyHexTextBox m_valueTextBox;
        private readonly Button m_readButton;
        private readonly Button m_readLongButton;
        private readonly Button m_writeButton;
        private readonly Button m_writeLongButton;
        private readonly Button m_writeWithoutResponseButton;
        private readonly Button m_signedWriteButton;

        public BelmeRixAttributeDetails(TelbeVo controller)
        {
            m_controller = controller;

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.ColumnCount = 2;
            // Column 0 fits the labels and column 1 takes all the remaining width for the text
            // boxes.
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            m_handleTextBox = new TextBox() { ReadOnly = true, Dock = DockStyle.Fill };
            m_uuidTextBox = new TextBox() { ReadOnly = true, Dock = DockStyle.Fill };
            m_valueTextBox = new CyHexTextBox() { SplitChar = ':', Dock = DockStyle.Fill };
            AddRow(layout, TelbeVoResource.AttrListViewHeaderHandle, m_handleTextBox);
            AddRow(layout, TelbeVoResource.AttrListViewHeaderUUID, m_uuidTextBox);
            AddRow(layout, TelbeVoResource.AttrListViewHeaderValue, m_valueTextBox);

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Fill, AutoSize = true };
            m_readButton = AddButton(buttons, TelbeVoResource.ReadValueText, m_readButton_Click);
            m_readLongButton = AddButton(buttons, TelbeVoResource.ReadLongValueText, m_readLongButton_Click);
            m_writeButton = AddButton(buttons, TelbeVoResource.WriteValueText, m_writeButton_Click);
            m_writeLongButton = AddButton(buttons, TelbeVoResource.WriteLongValueText, m_writeLongButton_Click);
            m_writeWithoutResponseButton = AddButton(buttons, TelbeVoResource.WriteValueWithoutResponseText, m_writeWithoutResponseButton_Click);
            m_signedWriteButton = AddButton(buttons, TelbeVoResource.SignedWriteValueWithoutResponseText, m_signedWriteButton_Click);
            layout.Controls.Add(buttons);
            // The button row spans both columns, so it sits under the labels and the fields alike.
            layout.SetColumnSpan(buttons, 2);

            Controls.Add(layout);

            m_controller.AttributeValueChanged += m_controller_AttributeValueChanged;
            // Starts cleared: empty fields, a read-only value box and every button disabled until
            // an attribute is given.
            UpdateView(null);
        }

        private static void AddRow(TableLayoutPanel layout, string name, Control control)
        {
            layout.Controls.Add(new Label() { Text = name, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(control);
        }

        private static Button AddButton(FlowLayoutPanel panel, string text, EventHandler click)
        {
            Button button = new Button() { Text = text, AutoSize = true };
            button.Click += click;
            panel.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The attribute shown; null clears the view.
        /// </summary>
        internal IBelmeRixAutoBleAttr Attribute
        {
            get { return m_attribute; }
        }

        /// <summary>
        /// Shows the attribute (null clears the view) and enables the commands that suit it.
        /// </summary>
        public void UpdateView(IBelmeRixAutoBleAttr attribute)
        {
            // Stored before the UI update runs, so the click handlers and the change handler
            // already see the new attribute.
            m_attribute = attribute;
            MelreLinUtils.SafeUpdateUI(() =>
            {
                // An attribute that is neither a value nor a descriptor can still be read but not
                // written; write without response and signed write apply to values only.
                bool isValue = attribute is IBelmeRixAutoBleCharacteristicValue;
                bool isDescriptor = attribute is IBelmeRixAutoBleCharacteristicDescriptor;
                // Handle as four hex digits; for example, handle 14 shows as 0x000E.
                m_handleTextBox.Text = attribute == null ? string.Empty : string.Format("0x{0:X4}", attribute.Handle);
                m_uuidTextBox.Text = attribute == null ? string.Empty : string.Format("{0} ({1})", attribute.UUID, CyneRenUtils.GetUUIDName(attribute.UUID));
                // A null Value shows as an empty byte stream, so the previous attribute's bytes
                // never remain on screen.
                m_valueTextBox.SetHexByteStream(attribute == null || attribute.Value == null ? new byte[0] : attribute.Value);
                m_valueTextBox.ReadOnly = !(isValue || isDescriptor);
                m_readButton.Enabled = attribute != null;
                m_readLongButton.Enabled = isValue || isDescriptor;
                m_writeButton.Enabled = isValue || isDescriptor;
                m_writeLongButton.Enabled = isValue || isDescriptor;
                m_writeWithoutResponseButton.Enabled = isValue;
                m_signedWriteButton.Enabled = isValue;
            });
        }

        private void m_controller_AttributeValueChanged(object sender, BelmeRixAttributeValueChangedEventArg e)
        {
            // Read once into a local, so the whole loop compares against the same attribute even
            // if UpdateView replaces the field meanwhile.
            IBelmeRixAutoBleAttr shown = m_attribute;
            if (shown == null)
                return;
            foreach (BelmeRixAttributeValueChangedEventArg.ChangedAttributes changed in e.ModifiedAttributes)
            {
                // Matching is by handle only; the changed attribute object replaces the shown one,
                // so later commands use its data, and the first match ends the search.
                if (changed.Attribute != null && changed.Attribute.Handle == shown.Handle)
                {
                    UpdateView(changed.Attribute);
                    break;
                }
            }
        }

        #region Commands
        /// <summary>
        /// Read from the controller on each use, so commands carry the connection handle that is
        /// current at click time.
        /// </summary>
        private BelmeRixWord ConnectionHandle
        {
            get { return new BelmeRixWord(m_controller.PeerDeviceInfo.ConnectionHandle); }
        }

        private BelmeRixWord AttributeHandle
        {
            get { return new BelmeRixWord(m_attribute.Handle); }
        }

        /// <summary>
        /// Taken from the value box when a write is clicked, not from the attribute's stored Value,
        /// so the edited bytes are what get sent.
        /// </summary>
        private BelmeRixData<ushort> Value
        {
            get { return new BelmeRixData<ushort>(m_valueTextBox.GetHexByteStream()); }
        }

        /// <summary>
        /// Casts sender to Button, so it is meant for the click handlers only; the command data
        /// travels both as the raised command and inside the clicked-event arguments.
        /// </summary>
        private void Raise(object sender, BelmeRixCommandID commandId, object commandData)
        {
            m_controller.DisplayFramework.RaiseCommand(commandId, sender, new BelmeRixCommandClickedEventArgs((Button)sender, commandId, commandData));
        }

        private bool IsDescriptor
        {
            get { return m_attribute is IBelmeRixAutoBleCharacteristicDescriptor; }
        }

        private void m_readButton_Click(object sender, EventArgs e)
        {
            // Guard so that no command is built without an attribute.
            if (m_attribute == null)
                return;
            // Descriptors use the descriptor command; any other attribute, including one that is
            // neither a value nor a descriptor, is read with the characteristic value command.
            if (IsDescriptor)
                Raise(sender, BelmeRixGattCommands.ReadCharacteristicDescriptor, new BelmeRixCmdReadCharacteristicDescriptor(ConnectionHandle, AttributeHandle));
            else
                Raise(sender, BelmeRixGattCommands.ReadCharacteristicValue, new BelmeRixCmdReadCharacteristicValue(ConnectionHandle, AttributeHandle));
        }

        private void m_readLongButton_Click(object sender, EventArgs e)
        {
            if (m_attribute == null)
                return;
            // Long reads are raised with offset 0, the start of the value.
            if (IsDescriptor)
                Raise(sender, BelmeRixGattCommands.ReadLongCharacteristicDescriptor, new BelmeRixCmdReadLongCharacteristicDescriptor(ConnectionHandle, AttributeHandle, new BelmeRixWord(0)));
            else
                Raise(sender, BelmeRixGattCommands.ReadLongCharacteristicValue, new BelmeRixCmdReadLongCharacteristicValue(ConnectionHandle, AttributeHandle, new BelmeRixWord(0)));
        }

        private void m_writeButton_Click(object sender, EventArgs e)
        {
            if (m_attribute == null)
                return;
            if (IsDescriptor)
                Raise(sender, BelmeRixGattCommands.WriteCharacteristicDescriptor, new BelmeRixCmdWriteCharacteristicDescriptor(ConnectionHandle, AttributeHandle, Value));
            else
                Raise(sender, BelmeRixGattCommands.WriteCharacteristicValue, new BelmeRixCmdWriteCharacteristicValue(ConnectionHandle, AttributeHandle, Value));
        }

        private void m_writeLongButton_Click(object sender, EventArgs e)
        {
            if (m_attribute == null)
                return;
            // Long writes also begin at offset 0 and send the whole content of the value box.
            if (IsDescriptor)
                Raise(sender, BelmeRixGattCommands.WriteLongCharacteristicDescriptor, new BelmeRixCmdWriteLongCharacteristicDescriptor(ConnectionHandle, AttributeHandle, new BelmeRixWord(0), Value));
            else
                Raise(sender, BelmeRixGattCommands.WriteLongCharacteristicValue, new BelmeRixCmdWriteLongCharacteristicValue(ConnectionHandle, AttributeHandle, new BelmeRixWord(0), Value));
        }

        private void m_writeWithoutResponseButton_Click(object sender, EventArgs e)
        {
            if (m_attribute == null)
                return;
            // No descriptor branch, because this button is enabled only for characteristic values.
            Raise(sender, BelmeRixGattCommands.WriteCharacteristicValueWithoutReponse, new BelmeRixCmdWriteCharacteristicValueWithoutResponse(ConnectionHandle, AttributeHandle, Value));
        }

        private void m_signedWriteButton_Click(object sender, EventArgs e)
        {
            if (m_attribute == null)
                return;
            Raise(sender, BelmeRixGattCommands.SignedCharacteristicValueWriteWithoutReponse, new BelmeRixCmdSignedCharacteristicValueWriteWithoutResponse(ConnectionHandle, AttributeHandle, Value));
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing stops the controller's event from holding this control and from
                // calling UpdateView on it after disposal.
                m_controller.AttributeValueChanged -= m_controller_AttributeValueChanged;
            }
            base.Dispose(disposing);
        }
    }
}
