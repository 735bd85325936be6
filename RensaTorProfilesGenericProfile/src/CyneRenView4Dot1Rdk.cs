/*
 * Adapts the shared CyneRenView to IBelmeRixProfileView for a profile, with a device list backed
 * by the 4.1 Rdk provider. Name, description and title are read from the wrapped view on every
 * access, and disposing the adapter disposes that view.
 */
using System;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.ProfileMgr;
using RensaTor.DongleCommunicator;
using RensaTor.Automation;
using RensaTor.Profiles.GenericProfile.GUI;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// Adapter exposing the shared generic view through IBelmeRixProfileView, using the 4.1 Rdk device
    /// list provider.
    /// </summary>
    internal class CyneRenView4Dot1Rdk : IBelmeRixProfileView
    {
        /// <summary>
        /// Created once in the constructor and returned directly as Control, so the host shows this
        /// same instance.
        /// </summary>
        private CyneRenView m_view = null;

        public CyneRenView4Dot1Rdk(CyneRen profile)
        {
            m_view = new CyneRenView(profile, new BelmeRixDeviceListView(new BelmeRixDeviceListViewProvider4Dot1Rdk(profile)));
        }

        #region IBelmeRixProfileView Members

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
            get
            {
                return m_view.Title;
            }
        }

        public System.Windows.Forms.UserControl Control
        {
            get { return m_view; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The field is not cleared after disposal, so each call forwards to the view's Dispose
        /// again.
        /// </summary>
        public void Dispose()
        {
            if (m_view != null)
                m_view.Dispose();
        }

        #endregion
    }
}
