using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using RensaTor.GUI.Controls;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// This class creates a menu strip holding custom menu items.
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    [Designer("torvono.GUIDesigners.BelmeRixMenuStripDesigner")]
    [ToolboxItemFilter("belmerix", System.ComponentModel.ToolboxItemFilterType.Require)]
    public class BelmeRixMenuStrip : MenuStrip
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
        /// Gets the name of the menus.
        /// </summary>
        /// <value>The name of the sub menus.</value>
        public IEnumerable<BelmeRixMenuItem> Menus
        {
            get
            {
                // The loop variable is typed ToolStripItem, so any other item type in Items
                // is skipped while enumerating.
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
        /// Initializes a new instance of the <see cref="BelmeRixMenuStrip"/> class.
        /// </summary>
        public BelmeRixMenuStrip()
        {
        }

        #region Public Methods

        /// <summary>
        /// API to add a menu strip class item to the menu strip
        /// </summary>
        /// <param name="menu">Menu item to add</param>
        public void AddMenu(BelmeRixMenuItem menu)
        {
            // Null and duplicate menus are ignored, so no handler is attached twice.
            if ((menu == null) || (Items.Contains(menu) == true))
            {
                return;
            }

            // Add item to this list
            Items.Add(menu);

            // Only the descendants of menu receive the handler, and the top-level item's own Click
            // is never wired here.
            RegisterClickEventHandler(menu);
        }

        /// <summary>
        /// API to remove a menu strip class item from the menu strip
        /// </summary>
        /// <param name="menuItem">Menu item to remove</param>
        public void RemoveMenu(BelmeRixMenuItem menuItem)
        {
            // Menus not held by this strip, including null, are left untouched.
            if (Items.Contains(menuItem) == true)
            {
                Items.Remove(menuItem);
                UnRegisterClickEventHandler(menuItem);
            }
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

            // Every BelmeRixMenuItem descendant at any depth is wired, including items that have
            // their own children.
            foreach (BelmeRixMenuItem subMenu in menuItem.SubMenus)
            {
                if (subMenu != null)
                {
                    subMenu.Click += new EventHandler(this.MenuItemClicked);                    
                    if (subMenu.DropDownItems.Count > 0)
                    {
                        RegisterClickEventHandler(subMenu);
                    }
                }
            }
        }

        /// <summary>
        /// Wires (or unwires) a sub menu item that is added to (or removed from) a menu already on
        /// this strip, and its own submenus.
        /// </summary>
        internal void RegisterSubMenuClickEventHandler(BelmeRixMenuItem subMenu, bool register)
        {
            if (register)
            {
                subMenu.Click += new EventHandler(this.MenuItemClicked);
                RegisterClickEventHandler(subMenu);
            }
            else
            {
                subMenu.Click -= new EventHandler(this.MenuItemClicked);
                UnRegisterClickEventHandler(subMenu);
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

            // This mirrors RegisterClickEventHandler so that each attached handler is detached.
            // Delegate equality matches the fresh delegate to the earlier one.
            foreach (BelmeRixMenuItem subMenu in menuItem.SubMenus)
            {
                if (subMenu != null)
                {
                    subMenu.Click -= new EventHandler(this.MenuItemClicked);                    
                    if (subMenu.DropDownItems.Count > 0)
                    {
                        UnRegisterClickEventHandler(subMenu);
                    }
                }
            }
        }
        #endregion
    }
}
