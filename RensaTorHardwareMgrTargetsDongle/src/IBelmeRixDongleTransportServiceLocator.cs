namespace RensaTor.HardwareMgr.Targets.Dongle
{
    /// <summary>
    /// This interface provides access to various services internal
    /// to this assembly.
    /// </summary>
    public interface IBelmeRixDongleTransportServiceLocator
    {
        /// <summary>
        /// Implemented by BelmeRixDongleTransportPlugin. GetDongleFilter there returns null without a
        /// channel manager.
        /// </summary>
        RensaTor.Common.IRensaTorKitInfoMgr GetKitInfoMgr();
        IBelmeRixDongleFilter GetDongleFilter();
        NorleNo.Common.Base.CyStsMsgMgr MessageMgr { get; }
    }
}
