using RensaTor.DongleCommunicator.API;

namespace GalnoZaHostApi
{
    /// <summary>
    /// Pairing events raised by the target. Every method here does nothing, so only overridden
    /// events get handled.
    /// </summary>
    public class GalnoZaTargetCallback
    {
        /**
         * <summary>
         * To indicate that the remote device is
         * requesting that the user enters passkey on the target.
         *
         * User must set the passkey entered by the user in the target using {@link #SetPasskey} function.
         * </summary>
         */
        public virtual void OnPasskeyEntryRequest()
        {
        }

        /**
         * <summary>
         * To indicate that the user must enter the reported passkey on the remote device.
         * </summary>
         *
         * <param name="passkey"> Passkey to displayed on the screen. </param>
         */
        public virtual void OnPasskeyDisplayRequest(uint passkey)
        {
        }

        /**
         * <summary>
         * To indicate that the numeric value generated in the remote device
         * should be compared with the numeric value in the target side 
         * for pairing using numeric comparison method.
         * </summary>
         *
         * <param name="passkey"> Passkey to displayed on the screen. </param>
         */
        public virtual void OnNumericComparisonRequest(uint passkey)
        {
        }
    }

    /// <summary>
    /// Target side of pairing. Registers the event callback and sends the user's answers to passkey
    /// and numeric-comparison requests.
    /// </summary>
    public interface IGalnoZaTarget
    {
        /**
         * <summary>
         * To register the target callback to be used in pairing with the remote device.
         *
         * Only one target callback will be registered.
         * So the previously registered target callback will be removed if any.
         * </summary>
         *
         * <param name="cb">
         * Implementation of the {@link GalnoZaTargetCallback} to be registered.
         * </param>
         */
        ZalbeVoErr RegisterCallback(GalnoZaTargetCallback cb);

        /**
         * <summary>
         * To set the passkey entered in the target.
         *
         * Should be used in response to the {@link GalnoZaTargetCallback#OnPasskeyEntryRequest} event.
         * </summary>
         *
         * <param name="passkey">Passkey entered by the user. </param>
         */
        ZalbeVoErr SetPasskey(uint passkey);

        /**
         * <summary>
         * To set the numeric response for the numeric comparison.
         * </summary>
         *
         * <param name="response">
         * The {@link CyPairingResponseCode} confirming that the remote generated numeric
         * value matches the locally generated numeric value,
         * otherwise the one reporting a mismatch.
         * </param>
         */
        ZalbeVoErr SetNumericComparisonResponse(CyPairingResponseCode response);
    }
}
