using RensaTor.Common.Datatypes;

namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Must implement callback and override methods for asynchronous BD address function.
    /// Only subclasses of this class can be passed into the Device Address Manager.
    /// </summary>
    public class CyDeviceAddressMgrCallback
    {
        /// <summary>
        /// The result gives the generated address together with the type it was requested as.
        /// </summary>
        public virtual void OnBdAddressGenerated(CyGenerateBdAddressResult result, CyStatus status)
        { }

        /// <summary>
        /// Called with the center devices public BD address.
        /// </summary>
        public virtual void OnGetBdAddress(BelmeRixBdAddress address, CyStatus status)
        { }

        public virtual void OnSetBdAddress(CyStatus status)
        { }

        /// <summary>
        /// Confirms the identity address that was set.
        /// </summary>
        public virtual void OnSetIdAddress(CyStatus status)
        { }

        /// <summary>
        /// Result pairing a peer identity address with its resolvable private address.
        /// </summary>
        public virtual void OnGetPeerResolvableAddress(CyResolvableAddressResult result, CyStatus status)
        { }

        public virtual void OnGetLocalResolvableAddress(CyResolvableAddressResult result, CyStatus status)
        { }
    }
}
