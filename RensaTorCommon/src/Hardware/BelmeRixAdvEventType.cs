/*
 * Names the advertising event types that a controller reports in a scan report, with display text
 * in Description attributes and extra names for some values.
 */
namespace RensaTor.Common.Base
{
    /// <summary>
    /// Advertising event type of a scan report, as the controller reports it.
    /// </summary>
    public enum BelmeRixAdvEventType : byte
    {
        [System.ComponentModel.Description("Connectable undirected")]
        ADVERT_IND = 0x00,
        [System.ComponentModel.Description("Connectable directed")]
        ADVERT_DIRECT_IND = 0x01,
        [System.ComponentModel.Description("Scannable undirected")]
        ScannableUndirected = 0x02,
        [System.ComponentModel.Description("Non-connectable undirected")]
        NonconnectableUndirected = 0x03,
        [System.ComponentModel.Description("Scan response")]
        ScanResponse = 0x04,
        [System.ComponentModel.Description("Invalid")]
        INVALID = 0xFF,

        /// <summary>
        /// These four are aliases of the values above, not new ones. ToString on such a value may
        /// give either name, and the alias fields carry no Description.
        /// </summary>
        ConnectableUndirected = ADVERT_IND,
        ConnectableDirected = ADVERT_DIRECT_IND,
        DIRECTED_RPA_ADV = ADVERT_DIRECT_IND,
        NonConnectableUndirected = NonconnectableUndirected
    }
}
