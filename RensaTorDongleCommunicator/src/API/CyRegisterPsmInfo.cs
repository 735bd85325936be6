namespace RensaTor.DongleCommunicator.API
{
    /// <summary>
    /// Register L2CAP Connection-Oriented Channel in Enhanced Retransmission Mode PSM 
    /// </summary>
    public class CyRegisterPsmInfo
    {
        /// <summary>
        /// L2CAP PSM
        /// </summary>
        public ushort PSM { get; private set; }

        /// <summary>
        /// Threshold at which flow control credits are returned. Parameter must be greater than 0 
        /// </summary>
        public ushort ReceiveLowWatermark { get; private set; }

        public CyRegisterPsmInfo(ushort psm, ushort receiveLowWatermark)
        {
            PSM = psm;
            ReceiveLowWatermark = receiveLowWatermark;
        }
    }
}
