/*
 * Byte discovery mode; the implicit values 1 and 2 depend on member order.
 */
namespace RensaTor.DongleCommunicator.API
{
    public enum CyDiscoveryType : byte
    {
        OBSERVATION_PROCEDURE = 0,
        LIMITED_DISCOVERY ,
        GENERAL_DISCOVERY
    }
}
