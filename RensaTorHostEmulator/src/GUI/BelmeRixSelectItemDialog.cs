/*
 * A generic modal picker that builds its list box and buttons in code. It fills the list by
 * calling getItems and wraps each item in an Entry whose text comes from getDisplayName. The OK
 * button is enabled only while a row is selected, and a double-click presses it. When a refresh
 * delegate is given, a Refresh button calls it and then fills the list again. After the dialog
 * closes with OK, the caller reads SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.HostEmulator.GUI
{
    /// <summary>
    /// Lets the user pick one item of a list: a target of the hardware manager, or a profile that
    /// supports the selected target. With a refresh delegate the list can be filled again.
    /// </summary>
    internal class BelmeRixSelectItemDialog<T> : Form where T : class
    {
        #region Private members

        private readonly ListBox m_itemsListBox;
        private readonly Button m_refreshButton;
        private readonly Button m_okButton;
        private readonly Button m_cancelButton;
        /// <summary>
        /// Called again on every fill, so after a refresh the list shows whatever this delegate
        /// returns at that moment.
        /// </summary>
        private readonly Func<IEnumerable<T>> m_getItems;
        private readonly Func<T, string> m_getDisplayName;

        #endregion

        #region Construction

        public BelmeRixSelectItemDialog(string title, string okText, Func<IEnumerable<T>> getItems, Func<T, string> getDisplayName, Action refresh)
        {
            m_getItems = getItems;
            m_getDisplayName = getDisplayName;

            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(400, 240);

            m_itemsListBox = new ListBox();
            m_itemsListBox.SetBounds(12, 12, 376, 180);
            m_itemsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_itemsListBox.SelectedIndexChanged += (s, e) => UpdateButtons();
            // The double-click goes through OK only while it is enabled, that is, while a row is
            // selected. PerformClick then closes the dialog with the button's OK result.
            m_itemsListBox.DoubleClick += (s, e) => { if (m_okButton.Enabled) m_okButton.PerformClick(); };

            m_refreshButton = new Button();
            m_refreshButton.Text = Resources.BelmeRixHostEmulatorResource.SelectTargetDlgRefresh;
            m_refreshButton.SetBounds(12, 204, 90, 25);
            // When refresh is null the button stays hidden, so the click handler below can never
            // call the null delegate.
            m_refreshButton.Visible = refresh != null;
            // Refresh runs first, so FillItems reads the refreshed items.
            m_refreshButton.Click += (s, e) => { refresh(); FillItems(); };

            m_okButton = new Button();
            m_okButton.Text = okText;
            m_okButton.SetBounds(202, 204, 90, 25);
            m_okButton.DialogResult = DialogResult.OK;

            m_cancelButton = new Button();
            m_cancelButton.Text = Resources.BelmeRixHostEmulatorResource.SelectTargetDlgCancel;
            m_cancelButton.SetBounds(298, 204, 90, 25);
            m_cancelButton.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { m_itemsListBox, m_refreshButton, m_okButton, m_cancelButton });
            this.AcceptButton = m_okButton;
            this.CancelButton = m_cancelButton;

            // Must run last because UpdateButtons uses m_okButton; filling earlier would
            // dereference a button that does not exist yet.
            FillItems();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The item the user picked, null if none.
        /// </summary>
        public T SelectedItem
        {
            get
            {
                // The list holds Entry wrappers, not T, so the item is unwrapped here; there is no
                // selection when the list is empty.
                Entry entry = m_itemsListBox.SelectedItem as Entry;
                return entry != null ? entry.Item : null;
            }
        }

        #endregion

        #region Helpers

        private void FillItems()
        {
            m_itemsListBox.Items.Clear();
            foreach (T item in m_getItems())
            {
                m_itemsListBox.Items.Add(new Entry(item, m_getDisplayName(item)));
            }
            // After a fill the first row is preselected: three items select index 0 and enable OK,
            // while zero items leave no selection.
            if (m_itemsListBox.Items.Count > 0)
            {
                m_itemsListBox.SelectedIndex = 0;
            }
            // This explicit call leaves OK disabled when the list comes back empty and nothing
            // gets selected.
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            m_okButton.Enabled = m_itemsListBox.SelectedItem != null;
        }

        private class Entry
        {
            public readonly T Item;
            private readonly string m_text;

            public Entry(T item, string text)
            {
                Item = item;
                m_text = text;
            }

            /// <summary>
            /// ListBox shows each entry's ToString, so the display name is shown while Item keeps
            /// the object. Two items with the same name stay distinct.
            /// </summary>
            public override string ToString()
            {
                return m_text;
            }
        }

        #endregion
    }
}
