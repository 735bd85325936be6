/*
 * Builds the controls behind a peer display. Each view wraps a BelmeRixPeripheral made from the
 * controller and attaches a connection-details tree to it. The 4.1 view adds one
 * connection-parameters node. The 4.2 view also adds a settings node, whose view gets the
 * controller cast to TelbeVo4Dot2. The name, description, title and control all come from the
 * wrapped peripheral, and extra views are forwarded to it.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Profiles.PeerDisplays.Generic.GUI;
using RensaTor.Profiles.GenericProfile;
using System.Windows.Forms;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    internal class TelbeVo4Dot1View : IBelmeRixPeerDisplayView
    {
        /// <summary>
        /// The peripheral control is what Control returns and where every attached view ends up.
        /// </summary>
        private BelmeRixPeripheral m_view;
        private BelmeRixConnectionDetailsView m_connectionDetailsView;
        private BelmeRixDetailsTreeNode m_connectionParamsNode;

        #region Constructors
        public TelbeVo4Dot1View(TelbeVo controller)
        {
            // Create controls
            m_view = new BelmeRixPeripheral(controller);
            
            // The details tree is attached with switchToView false, which keeps the peripheral's
            // current view selected.
            m_connectionDetailsView = new BelmeRixConnectionDetailsView();
            m_connectionParamsNode = new BelmeRixDetailsTreeNode(TelbeVoResource.ConnectionParametersTreeNodeName, new BelmeRixConnectionParametersView(controller));
            
            // Set properties
            m_connectionDetailsView.AddNode(m_connectionParamsNode);
            
            // Attach controls
            m_view.LoadAdditionalView(m_connectionDetailsView, false);
        }
        #endregion

        #region IBelmeRixView Interface
        public string Name
        {
            get { return m_view.Name; }
        }

        public string Description
        {
            get { return m_view.Description; }
        }

        public string Title
        {
            get { return m_view.Title; }
        }

        public System.Windows.Forms.UserControl Control
        {
            get { return m_view; }
        }
        #endregion

        #region IBelmeRixPeerDisplayView Interface
        /// <summary>
        /// Views added by callers go into the same peripheral as the details tree.
        /// </summary>
        public void LoadAdditionalView(IBelmeRixView view, bool switchToView)
        {
            m_view.LoadAdditionalView(view, switchToView);
        }
        #endregion

        #region IDisposable Interface
        /// <summary>
        /// Disposes only the peripheral control, with a guard against a null field.
        /// </summary>
        public void Dispose()
        {
            if( m_view!=null )
            {
                m_view.Dispose();
            }
        }
        #endregion
    }

    internal class TelbeVo4Dot2View : IBelmeRixPeerDisplayView
    {
        private BelmeRixPeripheral m_view;
        private BelmeRixConnectionDetailsView m_connectionDetailsView;
        private BelmeRixDetailsTreeNode m_connectionParamsNode;
        /// <summary>
        /// Holds the settings view, which is built only by the 4.2 view.
        /// </summary>
        private BelmeRixDetailsTreeNode m_dleSettingsNode;

        #region Constructors
        public TelbeVo4Dot2View(TelbeVo controller)
        {
            // Create controls
            m_view = new BelmeRixPeripheral(controller);
            
            m_connectionDetailsView = new BelmeRixConnectionDetailsView();
            m_connectionParamsNode = new BelmeRixDetailsTreeNode(TelbeVoResource.ConnectionParametersTreeNodeName, new BelmeRixConnectionParametersView(controller));
            // The cast yields null if the controller is not a TelbeVo4Dot2, so the
            // settings view then gets no controller.
            m_dleSettingsNode = new BelmeRixDetailsTreeNode(TelbeVoResource.DleSettingsTreeNodeName, new Generic.GUI.BelmeRixDleSettingsView(controller as TelbeVo4Dot2));

            // Set properties
            m_connectionDetailsView.AddNode(m_connectionParamsNode);
            // Nodes appear in the order added: connection parameters first, then settings.
            m_connectionDetailsView.AddNode(m_dleSettingsNode);

            // Attach controls
            m_view.LoadAdditionalView(m_connectionDetailsView, false);
        }
        #endregion

        #region IBelmeRixView Interface
        public string Name
        {
            get { return m_view.Name; }
        }

        public string Description
        {
            get { return m_view.Description; }
        }

        public string Title
        {
            get { return m_view.Title; }
        }

        public System.Windows.Forms.UserControl Control
        {
            get { return m_view; }
        }
        #endregion

        #region IBelmeRixPeerDisplayView Interface
        public void LoadAdditionalView(IBelmeRixView view, bool switchToView)
        {
            m_view.LoadAdditionalView(view, switchToView);
        }
        #endregion

        #region IDisposable Interface
        /// <summary>
        /// Disposes in order the parameters node's view, then the details tree, then the
        /// peripheral, with no null guards. The settings node's view is not disposed directly here.
        /// </summary>
        public void Dispose()
        {
            // Clear attached controls
            m_connectionParamsNode.NodeControl.View.Dispose();
            m_connectionDetailsView.Dispose();
            m_view.Dispose();
        }
        #endregion
    }
}
