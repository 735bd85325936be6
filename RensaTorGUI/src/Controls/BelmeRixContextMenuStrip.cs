using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RensaTor.GUI.Controls;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// This class creates a context menu strip holding custom menu items.
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    [Designer("torvono.GUIDesigners.BelmeRixContextMenuStripDesigner")]
    [ToolboxItemFilter("belmerix", System.ComponentModel.ToolboxItemFilterType.Require)]
    public class BelmeRixContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Invoked by menu item click event
        /// </summary>
        private event EventHandler<BelmeRixToolStripItemClickedEventArgs> m_commandClicked;

        // Lock used to protect multiple workload event
        private readonly object m_lock = new object();

        /// <summary>
        /// User defined event handler to respond menu click event
        /// </summary>
        public event EventHandler<BelmeRixToolStripItemClickedEventArgs> CommandClicked
        {
            // Adds and removes are serialized on m_lock so that two threads combining delegates at
            // once cannot drop a subscriber.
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
        /// Gets the menus.
        /// </summary>
        /// <value>The menus of the context menu strip.</value>
        public IEnumerable<BelmeRixMenuItem> Menus
        {
            get
            {
                // Items may also hold separators or other item types, and only BelmeRixMenuItem
                // entries are yielded. The sequence is lazy and re-reads Items on each
                // enumeration.
                foreach (ToolStripItem item in Items)
                {
                    if (item is BelmeRixMenuItem)
                    {
                        yield return item as BelmeRixMenuItem;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixContextMenuStrip"/> class.
        /// </summary>
        public BelmeRixContextMenuStrip()
        {
        }

        #region Public Methods

        /// <summary>
        /// API to add a menu strip class item to the context menu strip
        /// </summary>
        /// <param name="menu">Menu item to add</param>
        public void AddMenu(BelmeRixMenuItem menu)
        {
            // Null and already-present menus are ignored. A menu is therefore never wired twice,
            // which would otherwise raise CommandClicked twice per click.
            if ((menu == null) || (Items.Contains(menu) == true))
            {
                return;
            }

            // Add item to this list
            Items.Add(menu);

            // Wiring happens after the item is in Items. See RegisterClickEventHandler for which
            // items in the tree receive the handler.
            RegisterClickEventHandler(menu);
        }

        /// <summary>
        /// API to remove a menu strip class item from the context menu strip
        /// </summary>
        /// <param name="menuItem">Menu item to remove</param>
        public void RemoveMenu(BelmeRixMenuItem menuItem)
        {
            // Only menus currently held are removed and unwired, and anything else, including
            // null, is a no-op.
            if (Items.Contains(menuItem) == true)
            {
                Items.Remove(menuItem);
                // A fresh delegate detaches the earlier one because delegate equality compares
                // target and method, not instance.
                UnRegisterClickEventHandler(menuItem);
            }
        }

        /// <summary>
        /// API to remove all menus contained within a Context Menu Strip.
        /// This can be used to reset the menus and create it again.
        /// </summary>
        public void RemoveAllMenus()
        {
            // Items are copied first because removing from Items while enumerating it would
            // invalidate the enumerator.
            List<ToolStripItem> removeList = new List<ToolStripItem>();

            foreach (ToolStripItem item in Items)
            {
                removeList.Add(item);
            }

            foreach (ToolStripItem item in removeList)
            {
                // BelmeRixMenuItem entries go through RemoveMenu so their click handlers are detached
                // as well. Separators and other items are only removed.
                if (item is BelmeRixMenuItem)
                {
                    RemoveMenu(item as BelmeRixMenuItem);
                }
                else
                {
                    Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// API to add a tool strip separator class item to the menu strip
        /// </summary>
        public void AddToolStripSeparator()
        {
            Items.Add(new ToolStripSeparator());
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Menu item handle when a menu item is clicked and will trigger a click event for a particular
        /// menu command.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Data</param>
        private void MenuItemClicked(object sender, EventArgs e)
        {
            // Clicks from anything other than a BelmeRixMenuItem produce no event.
            BelmeRixMenuItem item = sender as BelmeRixMenuItem;
            if (item != null)
            {
                // Category and DisplayName form the command identity that subscribers receive.
                BelmeRixToolStripItemClickedEventArgs itemClicked = new BelmeRixToolStripItemClickedEventArgs(item.Category, item.DisplayName, item);

                // Send event to registered call back
                if (m_commandClicked != null)
                {
                    // Runs on the thread that raised the item's Click, with this strip as sender.
                    m_commandClicked(this, itemClicked);
                }
            }
        }

        /// <summary>
        /// Handles registering the click event handler for a menu item.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        private void RegisterClickEventHandler(BelmeRixMenuItem menuItem)
        {
            if (menuItem == null)
            {
                return;
            }

            // A menu with no drop-down items gets the handler on itself. A menu with children does
            // not, and only its BelmeRixMenuItem descendants are wired.
            if (menuItem.DropDownItems.Count < 1)
            {
                menuItem.Click += new EventHandler(this.MenuItemClicked);
            }
            else
            {
                foreach (BelmeRixMenuItem subMenu in menuItem.SubMenus)
                {
                    if (subMenu != null)
                    {
                        if (subMenu.DropDownItems.Count < 1)
                        {
                            subMenu.Click += new EventHandler(this.MenuItemClicked);
                        }

                        if (subMenu.DropDownItems.Count > 0)
                        {
                            // Recursion reaches any depth. A submenu that has children gets the
                            // handler only on its descendants.
                            RegisterClickEventHandler(subMenu);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles unregistering the click event handler for a menu item.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        private void UnRegisterClickEventHandler(BelmeRixMenuItem menuItem)
        {
            if (menuItem == null)
            {
                return;
            }

            // This mirrors RegisterClickEventHandler exactly so that every handler attached there
            // is detached here.
            if (menuItem.DropDownItems.Count < 1)
            {
                menuItem.Click -= new EventHandler(this.MenuItemClicked);
            }
            else
            {
                foreach (BelmeRixMenuItem subMenu in menuItem.SubMenus)
                {
                    if (subMenu != null)
                    {
                        if (subMenu.DropDownItems.Count < 1)
                        {
                            subMenu.Click -= new EventHandler(this.MenuItemClicked);
                        }

                        if (subMenu.DropDownItems.Count > 0)
                        {
                            UnRegisterClickEventHandler(subMenu);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
