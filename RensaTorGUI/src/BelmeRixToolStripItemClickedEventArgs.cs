/*
 * Carries the data of a tool-strip click: a command category, a command name and the clicked item,
 * all set once in the constructor.
 */
using System;
using System.Windows.Forms;

namespace RensaTor.GUI
{
    public class BelmeRixToolStripItemClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Setters are private, so values stay fixed after construction.
        /// </summary>
        public string CommandCategory { get; private set; }

        public string CommandName { get; private set; }

        public ToolStripItem ToolStripItemClicked { get; private set; }

        public BelmeRixToolStripItemClickedEventArgs(string commandCategory, string commandName, ToolStripItem itemClicked)
            : base()
        {
            CommandCategory = commandCategory;
            CommandName = commandName;
            ToolStripItemClicked = itemClicked;
        }
    }
}
