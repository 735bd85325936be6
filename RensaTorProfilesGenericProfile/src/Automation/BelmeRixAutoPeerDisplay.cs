/*
 * Base class for automation wrappers around a connected peer's display. It holds the display only
 * weakly and resolves it through GetPeerDisplay. The Is/As pair lets callers find out at run time
 * whether a concrete subclass also offers the generic display interface, and get it, without
 * casting themselves.
 */
using RensaTor.Automation;
using RensaTor.Framework.Automation;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    public abstract class BelmeRixAutoPeerDisplay : BelmeRixAutoBase, IBelmeRixAutoConnectedPeerDeviceDisplay
    {
        /// <summary>
        /// Weak so that this wrapper does not keep the display alive; subclasses reach it only
        /// through GetPeerDisplay.
        /// </summary>
        private System.WeakReference m_peerDisplay;

        public BelmeRixAutoPeerDisplay(IBelmeRixPeerDisplay peerDisplay)
        {
            m_peerDisplay = new System.WeakReference(peerDisplay);
        }

        protected IBelmeRixPeerDisplay GetPeerDisplay()
        {
            return Strong<IBelmeRixPeerDisplay>(m_peerDisplay, "Attempt to access the peer display object after it has been disposed");
        }

        public bool IsIBelmeRixAutoConnectedPeerDeviceGenericDisplay
        {
            get
            {
                // True only for subclasses that implement the generic display interface
                // themselves.
                return this is IBelmeRixAutoConnectedPeerDeviceGenericDisplay;
            }
        }

        public IBelmeRixAutoConnectedPeerDeviceGenericDisplay AsIBelmeRixAutoConnectedPeerDeviceGenericDisplay
        {
            get
            {
                // Null when the subclass does not implement the interface; check
                // IsIBelmeRixAutoConnectedPeerDeviceGenericDisplay first.
                return this as IBelmeRixAutoConnectedPeerDeviceGenericDisplay;
            }
        }
    }
}
