/*
 * Wraps a discovered device through a weak reference. Each property resolves the device with
 * Strong, passing a message about access after disposal, and runs its body inside SafeCallCustom.
 * FormattedPacket flattens the formatted tree of every advertisement item into one list in
 * depth-first pre-order. RawPacket returns the raw advertisement bytes, or an empty array.
 */
using System.Collections.Generic;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Framework;
using RensaTor.Framework.Automation;

namespace RensaTor.Profiles.GenericProfile.Automation
{
    /// <summary>
    /// Exposes a discovered device's advertisement data through the advertisement packet
    /// interface.
    /// </summary>
    internal class BelmeRixAutoAdvertisementData : BelmeRixAutoBase, IBelmeRixAutoAdvertisementPacket
    {
        /// <summary>
        /// A weak reference does not keep the device from being collected, so every access goes
        /// through GetDiscoveredDevice.
        /// </summary>
        private System.WeakReference m_discoveredDevice;

        public BelmeRixAutoAdvertisementData(IBelmeRixDiscoveredDevice discoveredDevice)
        {
            m_discoveredDevice = new System.WeakReference(discoveredDevice);
        }

        private IBelmeRixDiscoveredDevice GetDiscoveredDevice()
        {
            return Strong<IBelmeRixDiscoveredDevice>(m_discoveredDevice, "Attempt to access the discovered device object after it has been disposed");
        }

        public IEnumerable<BelmeRixAutoFormattedAdvDataItem> FormattedPacket
        {
            get
            {
                // The list is built inside SafeCallCustom, and whatever that call returns is
                // passed on.
                IEnumerable<BelmeRixAutoFormattedAdvDataItem> data = SafeCallCustom<IEnumerable<BelmeRixAutoFormattedAdvDataItem>>(delegate
                {
                    List<BelmeRixAutoFormattedAdvDataItem> alert = new List<BelmeRixAutoFormattedAdvDataItem>();
                    IBelmeRixDiscoveredDevice discDevice = GetDiscoveredDevice();
                    CyFormattedAdvDataItemTree formattedData = null;

                    // Items without formatted data are skipped. The trees of the other items are
                    // appended one after another in item order.
                    foreach (IBelmeRixAdvertisementDataItem dataItem in discDevice.AdvertisementData.AdvertisementDataItems)
                    {
                        formattedData = dataItem.FormattedData;
                        if (formattedData != null)
                        {
                            // The head comes before its descendants. A head H with children A
                            // (which has child A1) and B yields H, A, A1, B.
                            alert.Add(formattedData.Head.Data);

                            PopulateFormattedPacket(formattedData.Head, ref alert);
                        }
                    }

                    return alert;
                });

                return data;
            }
        }

        public byte[] RawPacket
        {
            get
            {
                byte[] ret = SafeCallCustom<byte[]>(delegate
                {
                    byte[] data = null;
                    IBelmeRixDiscoveredDevice discDevice = GetDiscoveredDevice();

                    // A null anywhere in the advertisement data chain yields an empty array instead of
                    // an error, so callers can always read Length.
                    try
                    {
                        // A null at any step of this chain is caught below.
                        data = discDevice.AdvertisementData.RawAdvertisementData.Data;
                    }
                    catch (System.NullReferenceException)
                    {
                        data = new byte[0];
                    }

                    return data;
                });

                return ret;
            }
        }

        /// <summary>
        /// The recursion goes as deep as the tree, and a null tree adds nothing.
        /// </summary>
        private void PopulateFormattedPacket(CyTree<BelmeRixAutoFormattedAdvDataItem> tree, ref List<BelmeRixAutoFormattedAdvDataItem> formattedPacket)
        {
            if (tree != null)
            {
                // Children are visited in index order, and each child's subtree is added before
                // its next sibling.
                for (int childIndex = 0; childIndex < tree.ChildCount; childIndex++)
                {
                    CyTree<BelmeRixAutoFormattedAdvDataItem> child = tree.getChild(childIndex);
                    formattedPacket.Add(child.Data);

                    PopulateFormattedPacket(child, ref formattedPacket);
                }
            }
        }
    }
}
