/*
 * Carries one command invocation to its handlers: the command ID, an optional payload, and the UI
 * element that raised it, if any. Handlers can set Handled and replace CommandData, while the ID
 * and the source element stay fixed once the args are constructed.
 */
using System;
using System.Windows.Forms;
using RensaTor.Common.Base;

// ReSharper disable CheckNamespace

namespace RensaTor.Framework
{
    #region BelmeRixCommandClickedEventArgs

    public class BelmeRixCommandClickedEventArgs : EventArgs
    {
        #region Attributes

        private BelmeRixCommandID m_commandID;
        private bool m_handled;
        private object m_commandData;
        private readonly ToolStripItem m_toolstripItem;
        private readonly Button m_buttonClicked;

        #endregion

        #region Properties

        public BelmeRixCommandID CommandID
        {
            get { return m_commandID; }
        }

        /// <summary>
        /// Starts false in every constructor; with CommandData, it is one of only two values a
        /// handler can change on these args.
        /// </summary>
        public bool Handled
        {
            get { return m_handled; }
            set { m_handled = value; }
        }

        /// <summary>
        /// Null when a constructor without commandData was used; being settable, a handler can
        /// replace the payload it was given.
        /// </summary>
        public object CommandData
        {
            get { return m_commandData; }
            set { m_commandData = value; }
        }

        public ToolStripItem ToolStripItem
        {
            get { return m_toolstripItem; }
        }

        /// <summary>
        /// True only for args built through a ToolStripItem constructor with a non-null item. Every
        /// constructor nulls the other source, so this and IsButtonClicked are never both true.
        /// </summary>
        public bool IsToolStripItemClicked
        {
            get { return ToolStripItem != null; }
        }

        public Button ButtonClicked
        {
            get { return m_buttonClicked; }
        }

        public bool IsButtonClicked
        {
            get { return ButtonClicked != null; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Source-less form: ToolStripItem, ButtonClicked and CommandData are all null.
        /// </summary>
        public BelmeRixCommandClickedEventArgs(BelmeRixCommandID id)
            : this(id, null)
        {
        }

        public BelmeRixCommandClickedEventArgs(BelmeRixCommandID id, object commandData)
        {
            m_commandID = id;
            m_commandData = commandData;
            m_handled = false;
            m_toolstripItem = null;
            m_buttonClicked = null;
        }

        public BelmeRixCommandClickedEventArgs(ToolStripItem toolstripItem, BelmeRixCommandID id)
            : this(toolstripItem, id, null)
        {
        }

        public BelmeRixCommandClickedEventArgs(ToolStripItem toolstripItem, BelmeRixCommandID id, object commandData)
        {
            m_commandID = id;
            m_commandData = commandData;
            m_handled = false;
            m_toolstripItem = toolstripItem;
            m_buttonClicked = null;
        }

        public BelmeRixCommandClickedEventArgs(Button buttonClicked, BelmeRixCommandID commandID)
            : this(buttonClicked, commandID, null)
        {
        }

        /// <summary>
        /// Same as the tool strip form except that the Button is kept; a null button leaves both
        /// source checks false.
        /// </summary>
        public BelmeRixCommandClickedEventArgs(Button buttonClicked, BelmeRixCommandID commandID, object commandData)
        {
            m_commandID = commandID;
            m_commandData = commandData;
            m_handled = false;
            m_toolstripItem = null;
            m_buttonClicked = buttonClicked;
        }

        #endregion
    }

    #endregion
}
