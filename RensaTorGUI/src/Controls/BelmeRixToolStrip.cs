using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// This class creates a tool strip with button and ToolStrip labels.
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    public class BelmeRixToolStrip : ToolStrip
    {
        /// <summary>
        /// Invoked by ToolStrip button click event
        /// </summary>
        private event EventHandler<BelmeRixToolStripItemClickedEventArgs> m_commandClicked;

        // Lock used to protect multiple workload event
        private readonly object m_lock = new object();

        /// <summary>
        /// User defined event handler to respond Tool Strip Button click event
        /// </summary>
        /// <threadsafety static="false" instance="false"/>
        public event EventHandler<BelmeRixToolStripItemClickedEventArgs> CommandClicked
        {
            // Adds and removes are serialized on m_lock so that concurrent subscriptions cannot
            // lose a handler.
            add
            {
                lock (m_lock)
                {
                    m_commandClicked += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_commandClicked -= value;
                }
            }
        }

        /// <summary>
        /// Gets the tool strip buttons.
        /// </summary>
        /// <value>The tool strip buttons.</value>
        public IEnumerable<BelmeRixToolStripButton> ToolStripButtons
        {
            get
            {
                // Labels, separators and other items are skipped, and only BelmeRixToolStripButton
                // entries are yielded, lazily.
                foreach (ToolStripItem item in this.Items)
                {
                    if (item is BelmeRixToolStripButton)
                    {
                        yield return item as BelmeRixToolStripButton;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixToolStrip"/> class.
        /// </summary>
        public BelmeRixToolStrip()
            : base()
        {
        }

        #region Public Methods

        /// <summary>
        /// API to add a BelmeRixToolStripButton to the tool strip
        /// </summary>
        /// <param name="button">tool strip button class item for building this button type</param>
        public void AddToolStripButton(BelmeRixToolStripButton button)
        {
            // Null and duplicate buttons are ignored. A second add would otherwise raise
            // CommandClicked twice per click.
            if ((button == null) || (this.Items.Contains(button) == true))
            {
                return;
            }

            // Add item to this list
            this.Items.Add(button);
            // Only buttons added through this method are wired. Buttons added directly to Items
            // raise no CommandClicked.
            button.Click += new EventHandler(this.ButtonItemClicked);
        }

        /// <summary>
        /// API to remove a BelmeRixToolStripButton from the tool strip
        /// </summary>
        /// <param name="button">tool strip button class item for building this button type</param>
        public void RemoveToolStripButton(BelmeRixToolStripButton button)
        {
            if (this.Items.Contains(button) == true)
            {
                this.Items.Remove(button);
                // A fresh delegate detaches the earlier handler because delegate equality compares
                // target and method.
                button.Click -= new EventHandler(this.ButtonItemClicked);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Button handle when a button is clicked and will trigger a click event for a particular
        /// command name
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Data</param>
        private void ButtonItemClicked(object sender, EventArgs e)
        {
            BelmeRixToolStripButton item = sender as BelmeRixToolStripButton;
            if (item != null)
            {
                // Unlike the menu strips, the reported command name is CommandName, with Category
                // alongside it.
                BelmeRixToolStripItemClickedEventArgs itemClicked = new BelmeRixToolStripItemClickedEventArgs(item.Category, item.CommandName, item);

                // Send event to registered call back
                if (m_commandClicked != null)
                {
                    m_commandClicked(this, itemClicked);
                }
            }
        }
        #endregion
    }
}
