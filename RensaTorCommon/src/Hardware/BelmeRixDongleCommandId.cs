namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Names and opcodes of the dongle commands that are written by enum rather than by opcode
    /// string; the name of the member is the command name, the name of the group its category.
    /// </summary>
    public static class BelmeRixDongleCommandId
    {
        public enum Group
        {
            L2CAP
        }

        /// <summary>
        /// L2CAP commands, FDxx beside the GATT (FE00) and GAP (FE80) commands.
        /// </summary>
        public enum L2CAPModuleCmds : ushort
        {
            CMD_CBFC_SEND_CONNECTION_REQUEST = 0xFD00,
            CMD_CBFC_SEND_CONNECTION_RESPONSE = 0xFD01,
            CMD_CBFC_SEND_DATA = 0xFD02,
            CMD_CBFC_SEND_DISCONNECT_REQUEST = 0xFD03,
            CMD_CBFC_SEND_FLOW_CONTROL_CREDIT = 0xFD04,
            CMD_CBFC_GET_L2CAP_LIMITS_REQUEST = 0xFD05,
            CMD_REGISTER_PSM = 0xFD06,
            CMD_UNREGISTER_PSM = 0xFD07,
            CMD_REGISTER_CBFC_CONNECTION_INDICATION_REQUEST = 0xFD08
        }
    }
}
