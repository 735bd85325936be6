/*
 * A tree node for an options tree that can own an options control and re-raise that control's
 * Dirty event as its own, with the node as sender. Adding and removing handlers on the node's
 * Dirty event take m_lock, and the same lock is handed on when the event is raised.
 */
using System;
using System.Windows.Forms;
using RensaTor.Common.Base;

// ReSharper disable CheckNamespace

namespace RensaTor.Framework
{
    #region BelmeRixOptionsTreeNode

    public class BelmeRixOptionsTreeNode : TreeNode
    {
        #region Helpers

        /// <summary>
        /// Guards every add and remove on m_dirty and is also passed to CyBasic.RaiseEvent, so
        /// subscription changes and raising share one lock.
        /// </summary>
        private readonly object m_lock = new object();

        private IBelmeRixOptionsControl m_control;
        private EventHandler m_dirty;
        private string m_help;

        public event EventHandler Dirty
        {
            add { lock (m_lock) { m_dirty += value; } }
            remove { lock (m_lock) { m_dirty -= value; } }
        }
        public IBelmeRixOptionsControl OptionsControl
        {
            get { return m_control; }
            // Subscribes to the new control's Dirty every time it is assigned. A null value is
            // stored first and then throws NullReferenceException on the subscription.
            set
            {
                m_control = value;
                m_control.Dirty += m_control_Dirty;
            }
        }

        public string Help
        {
            get { return m_help; }
            set { m_help = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves OptionsControl unset, so no Dirty forwarding happens until the property is
        /// assigned.
        /// </summary>
        public BelmeRixOptionsTreeNode()
        {
        }

        public BelmeRixOptionsTreeNode(string text, string help)
            : base(text)
        {
            Help = help;
        }

        public BelmeRixOptionsTreeNode(string text, BelmeRixOptionsTreeNode[] children, string help)
            : base(text, children)
        {
            Help = help;
        }

        /// <summary>
        /// The control must be non-null, since its Dirty event is subscribed straight away.
        /// </summary>
        public BelmeRixOptionsTreeNode(IBelmeRixOptionsControl control, string help)
        {
            m_control = control;
            m_control.Dirty += m_control_Dirty;
            Help = help;
        }

        public BelmeRixOptionsTreeNode(string text, IBelmeRixOptionsControl control, string help)
            : base(text)
        {
            m_control = control;
            m_control.Dirty += m_control_Dirty;
            Help = help;
        }

        public BelmeRixOptionsTreeNode(string text, BelmeRixOptionsTreeNode[] children, IBelmeRixOptionsControl control, string help)
            : base(text, children)
        {
            m_control = control;
            m_control.Dirty += m_control_Dirty;
            Help = help;
        }

        #endregion

        /// <summary>
        /// Passes the control's EventArgs on unchanged but replaces the sender with this node.
        /// </summary>
        private void m_control_Dirty(object sender, EventArgs e)
        {
            CyBasic.RaiseEvent(m_dirty, this, e, m_lock);
        }
    }

    #endregion
}
