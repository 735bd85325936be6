using RensaTor.Common.Base;

namespace RensaTor.Profiles.GenericProfile
{
    /// <summary>
    /// GAP Block GUI command container.
    /// 
    /// Assumes that client is aware of Bluetooth GAP Block
    /// component API.
    /// </summary>
    public static class BelmeRixGapCommands
    {
        /// <summary>
        /// GAP identifiers are obtained with this category, separate from the GATT ones.
        /// </summary>
        private const string GAP_CATEGORY_NAME = "GAP";

        /// <summary>
        /// Update Connection parameters
        /// 
        /// This command sends a request to the Peripheral
        /// device to request a change in connection parameters.
        /// </summary>
        public readonly static BelmeRixCommandID UpdateConnectionParameters = BelmeRixCommandID.ObtainID(GAP_CATEGORY_NAME, "Update Connection Parameters");
    }
}
