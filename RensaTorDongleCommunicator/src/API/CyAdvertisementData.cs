/*
 * Wraps one advertisement payload. The constructor stores the event type and raw bytes, then
 * splits the bytes into items by calling CyAdvertisementDataItem.Create repeatedly with a shared
 * index. Parsing is all-or-nothing: one failed item empties Items.
 */
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using System.Collections.Generic;

namespace RensaTor.DongleCommunicator.API
{
    public class CyAdvertisementData
    {
        public BelmeRixAdvEventType AdvertisementType { get; private set; }

        public List<CyAdvertisementDataItem> Items { get; private set; }

        public byte[] RawData { get; private set; }

        internal CyAdvertisementData(BelmeRixAdvEventType advType, byte[] rawData)
        {
            AdvertisementType = advType;
            RawData = rawData;
            Items = new List<CyAdvertisementDataItem>();

            // Parse the advertisement data
            ParseAdvData();
        }

        private void ParseAdvData()
        {
            // A null payload leaves Items empty instead of throwing.
            if(RawData == null)
                return;

            int index = 0;
            bool success = false;
            while(index < RawData.Length)
            {
                // Create AdvertisementDataItem
                CyAdvertisementDataItem item = null;
                // The loop ends only when Create, through its ref index, moves past the end of
                // RawData or reports failure.
                success = CyAdvertisementDataItem.Create(RawData, ref index, out item);

                // Exit loop and destroy all Advertisement Data items if item creation failed.
                if(success)
                    Items.Add(item);
                else
                {
                    // A malformed payload thus yields an empty Items list next to the untouched
                    // RawData.
                    Items.Clear();
                    return;
                }
            }
        }
    }
}
