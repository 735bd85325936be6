using RensaTor.Common.Datatypes;

namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    /// <summary>
    /// What the wizard pages collect for one firmware update: the peer, the update type, the one
    /// or two image files and the optional security key.
    /// </summary>
    internal class BelmeRixOtaUpdateInfo
    {
        public BelmeRixOtaUpdateInfo(BelmeRixBdAddr peerBdAddr, BelmeRixOtaUpdateType updateType, string firmwareFile1Path, string firmwareFile2Path)
        {
            PeerBdAddr = peerBdAddr;
            UpdateType = updateType;
            FirmwareFile1Path = firmwareFile1Path;
            FirmwareFile2Path = firmwareFile2Path;
        }

        public BelmeRixBdAddr PeerBdAddr { get; private set; }

        public BelmeRixOtaUpdateType UpdateType { get; set; }

        /// <summary>
        /// The combined image, the application image or (for separate images) the stack image.
        /// </summary>
        public string FirmwareFile1Path { get; set; }

        /// <summary>
        /// The application image of a separate stack and application update.
        /// </summary>
        public string FirmwareFile2Path { get; set; }

        /// <summary>
        /// Only a separate stack and application update has a second image.
        /// </summary>
        public bool IsFirmwareFile2Valid
        {
            get { return UpdateType == BelmeRixOtaUpdateType.APP_STACK_UPDATE; }
        }

        public byte[] SecurityKey { get; set; }
    }
}
