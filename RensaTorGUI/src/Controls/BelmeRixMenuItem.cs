using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// This class creates a custom menu item
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    [ToolboxItemFilter("belmerix", System.ComponentModel.ToolboxItemFilterType.Allow)]
    [Designer(@"RensaTor.GUI.Designer.BelmeRixMenuItemDesigner, TorvoNo")]
    [System.Web.UI.ToolboxData("<{0}:BelmeRixMenuStrip runat=server/>")]
    public class BelmeRixMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixMenuItem" /> class
        /// </summary>
        /// <param name="category">Category of the Menu Item, this is used to remember initial state</param>
        /// <param name="name">UUID of the menu Item, this acts as resource ID</param>
        /// <param name="displayName">Display name for the menu item</param>
        public BelmeRixMenuItem(string category, string name, string displayName)
        {
            // The components container is created before the properties are set, so Dispose has a
            // container to release.
            InitializeComponent();
            this.Category = category;
            // DisplayName takes the name argument, while the displayName argument only becomes
            // Text. For example, ("A", "id1", "Open") gives DisplayName "id1" and Text "Open".
            this.DisplayName = name;
            this.Text = displayName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixMenuItem" /> class
        /// </summary>
        /// <param name="category">Category of the Menu Item, this is used to remember initial state</param>
        /// <param name="name">UUID of the menu Item, this acts as resource ID</param>
        public BelmeRixMenuItem(string category, string name)
            : this(category, name, name)
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets the name of the sub menus.
        /// </summary>
        /// <value>The name of the sub menus.</value>
        public IEnumerable<BelmeRixMenuItem> SubMenus
        {
            get
            {
                // The loop variable is typed ToolStripItem, so a drop-down entry of another
                // type, such as a separator, is skipped during enumeration.
                foreach (ToolStripItem item in DropDownItems)
                {
                    BelmeRixMenuItem subMenu = item as BelmeRixMenuItem;
                    if (subMenu != null)
                    {
                        yield return subMenu;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Gets the category of Menu Item.
        /// </summary>
        /// <value>The category.</value>
        [CategoryAttribute("User Defined")]
        public string Category { get; private set; }

        /// <summary>
        /// Gets the display name of menu item command.
        /// </summary>
        /// <value>The name of the display.</value>
        [CategoryAttribute("User Defined")]
        public string DisplayName { get; private set; }

        #region Public Methods
        /// <summary>
        /// API to add a sub menu item.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        public void AddSubMenuItem(BelmeRixMenuItem menuItem)
        {
            // Null and duplicate items are ignored. The owning strip wires the submenus when the
            // top menu is added to it; once the top menu is on a strip, that strip wires the item.
            if (menuItem == null || DropDownItems.Contains(menuItem) == true)
            {
                return;
            }

            DropDownItems.Add(menuItem);
            BelmeRixMenuStrip strip = MenuStrip;
            if (strip != null)
            {
                strip.RegisterSubMenuClickEventHandler(menuItem, true);
            }
        }

        /// <summary>
        /// API to remove a sub menu item.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        public void RemoveSubMenuItem(BelmeRixMenuItem menuItem)
        {
            // Removing an item that is not present, or null, does nothing. An item removed from a
            // menu on a strip is unwired, so adding it again wires it once.
            if (DropDownItems.Contains(menuItem) == true)
            {
                BelmeRixMenuStrip strip = MenuStrip;
                if (strip != null)
                {
                    strip.RegisterSubMenuClickEventHandler(menuItem, false);
                }
                DropDownItems.Remove(menuItem);
            }
        }

        /// <summary>
        /// Gets the menu strip that holds this item's top menu, or null while it is on none.
        /// </summary>
        private BelmeRixMenuStrip MenuStrip
        {
            get
            {
                ToolStripItem top = this;
                while (top.OwnerItem != null)
                {
                    top = top.OwnerItem;
                }
                return top.Owner as BelmeRixMenuStrip;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged 
        /// resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
