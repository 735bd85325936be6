using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using System;
using System.Collections;
using System.Collections.Generic;

namespace RensaTor.Profiles.GenericProfile.Model
{
    /// <summary>
    /// A class that implements the <see cref="IBelmeRixAdvertisementData"/> interface.
    /// </summary>
    class BelmeRixAdvertisementData : IBelmeRixAdvertisementData
    {
        private BelmeRixData<byte> m_rawData;
        private List<BelmeRixAdvertisementDataItem> m_advDataItems;
        private BelmeRixAdvEventType m_advEventType;

        /// <summary>
        /// This starts as OK and is replaced with an error only when parsing stops early.
        /// Construction itself never throws because of bad packet bytes.
        /// </summary>
        public CyErr InitStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="rawData">raw advertisement data</param>
        public BelmeRixAdvertisementData(BelmeRixAdvEventType advEventType, BelmeRixData<byte> rawData)
        {
            m_rawData = rawData;
            m_advDataItems = new List<BelmeRixAdvertisementDataItem>();
            m_advEventType = advEventType;
            InitStatus = CyErr.OK;

            // Parsing runs inside the constructor after every field is set, because Create keeps a
            // reference to this object as the item's parent.
            ParseRawAdvertisementData();
        }

        /// <summary>
        /// This function "decodes" the raw advertisement data and
        /// extracts the constituent Advertisement Data Items and
        /// stores it in <see cref="m_advDataItems"/>
        /// </summary>
        private void ParseRawAdvertisementData()
        {
            int index = 0;
            bool retVal = false;
            int advItemIndex = 0;

            // Each pass hands the running byte offset to Create by reference, so the item consumes
            // its own bytes and moves the offset past them. The loop ends once the offset reaches
            // the data length, and an empty packet yields no items with InitStatus still OK.
            while (index < m_rawData.DataLength)
            {
                BelmeRixAdvertisementDataItem item = null;
                // The item index is taken before it is incremented, so items are numbered 0, 1, 2
                // in packet order, and that number appears in each item's display header.
                retVal = BelmeRixAdvertisementDataItem.Create(
                    parent: this,
                    advDataItemIndex: advItemIndex++,
                    data: m_rawData.Data,
                    index: ref index,
                    obj: out item);

                if (retVal)
                {
                    m_advDataItems.Add(item);
                }
                else
                {
                    //couldn't finish the parsing because of errors, no point in continuing
                    InitStatus = new CyErr("Incomplete or invalid Advertisement data packet");
                    return;
                }
            }
        } 

        #region IBelmeRixAdvertisementData Implementation

        /// <summary>
        /// Raw Advertisement Data
        /// </summary>
        public BelmeRixData<byte> RawAdvertisementData
        {
            get { return m_rawData; }
        }

        /// <summary>
        /// Advertisement Data Items
        /// </summary>
        public IEnumerable<IBelmeRixAdvertisementDataItem> AdvertisementDataItems
        {
            // The items are handed out one by one through an iterator, so callers can read them
            // but cannot add to or remove from the internal list.
            get
            {
                foreach (BelmeRixAdvertisementDataItem item in m_advDataItems)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Advertisement Data Items Count
        /// </summary>
        public int AdvertisementDataItemsCount
        {
            get
            {
                return m_advDataItems.Count;
            }
        }

        /// <summary>
        /// Advertisement Event Type
        /// </summary>
        public BelmeRixAdvEventType AdvEventType
        {
            get { return m_advEventType; }
        }

        #endregion

        #region Inner Class

        class BelmeRixAdvertisementDataItem : IBelmeRixAdvertisementDataItem
        {
            // second field of the data item contains the data type
            const int ADV_DATA_TYPE_FIELD_INDEX = 0;

            // the start of the data field starts from the third byte
            const int ADV_DATA_FIELD_START_INDEX = 1;

            /// <summary>
            /// Raw data this class represents
            /// </summary>
            BelmeRixData<byte> m_rawData;

            /// <summary>
            /// Length of the Advertisement Data Item
            /// </summary>
            byte m_length;

            /// <summary>
            /// Advertisement Data Type field
            /// </summary>
            byte m_advDataType;

            /// <summary>
            /// Data that the Advertisement Data Item has
            /// </summary>
            List<byte> m_advData;

            /// <summary>
            /// Since this is a light weight class created every time similar pieces
            /// of advertisement data do not match for faster processing, the class
            /// does not maintain a handle to the raw data but only its starting index
            /// and a handle to the parent advertisement data object
            /// </summary>
            int m_startIndex;

            /// <summary>
            /// Handle to the parent object
            /// </summary>
            BelmeRixAdvertisementData m_parent;

            /// <summary>
            /// Advertisement data item index
            /// </summary>
            int m_advDataItemIndex;

            /// <summary>
            /// Default Ctor
            /// </summary>
            private BelmeRixAdvertisementDataItem() { }

            /// <summary>
            /// Create an object of BelmeRixAdvertisement data item from raw data
            /// </summary>
            /// <param name="advDataItemIndex">Index of the advertisement data item</param>
            /// <param name="data">Raw Data bytes</param>
            /// <param name="index">Start index of the data item</param>
            /// <param name="obj">Output object</param>
            /// <returns>True if object was created successfully, false otherwise</returns>
            internal static bool Create(BelmeRixAdvertisementData parent, int advDataItemIndex, byte[] data, ref int index, out BelmeRixAdvertisementDataItem obj)
            {
                bool retVal = false;
                obj = null;
                try
                {
                    obj = new BelmeRixAdvertisementDataItem();
                    // The start offset is recorded before the length-prefixed read moves the
                    // offset forward. It is the offset of the item's length byte and is shown next
                    // to it in the display tree.
                    obj.m_startIndex = index;
                    obj.m_parent = parent;
                    obj.m_advDataItemIndex = advDataItemIndex;

                    // This reads one length-prefixed block and advances the offset past it. If the
                    // block cannot be read, obj is cleared in the finally block and the offset may
                    // already have moved.
                    retVal = BelmeRixData<byte>.Create(data: data, index: ref index, obj: out obj.m_rawData);
                    if (!retVal)
                    {
                        return retVal;
                    }

                    // The stored length covers the type byte plus the payload, counted after the
                    // length byte. For example, the bytes 02 01 06 give a length of 2, a type of
                    // 0x01 and a payload of { 0x06 }.
                    obj.m_length = (byte)obj.m_rawData.DataLength;
                    // An item whose block has length 0 has no type byte, so this indexing throws
                    // and the catch reports the item as failed.
                    obj.m_advDataType = obj.m_rawData.Data[ADV_DATA_TYPE_FIELD_INDEX];
                    obj.m_advData = new List<byte>();
                    // The payload starts just after the type byte. A block holding only a type
                    // byte therefore gives an empty payload.
                    for (int i = ADV_DATA_FIELD_START_INDEX; i < obj.m_rawData.DataLength; i++)
                    {
                        obj.m_advData.Add(obj.m_rawData.Data[i]);
                    }

                    retVal = true;
                }
                catch (Exception)
                {
                    retVal = false;
                }
                finally
                {
                    // Nullify the object if there was a failure
                    if(!retVal) obj = null;
                }
                return retVal;
            }

            /// <summary>
            /// Length field size
            /// </summary>
            public byte Length
            {
                get { return m_length; }
            }

            /// <summary>
            /// Advertisement data item data type
            /// </summary>
            public byte DataItemType
            {
                get { return m_advDataType; }
            }

            /// <summary>
            /// Return a collection of bytes that comprises of the Advertisement Data field
            /// of an Advertisement Data item.
            /// </summary>
            public IEnumerable<byte> Data
            {
                get { return m_advData; }
            }

            /// <summary>
            /// Return formated ADV data item
            /// </summary>
            public CyFormattedAdvDataItemTree FormattedData
            {
                get
                {
                    CyFormattedAdvDataItemTree tree = null;
                    try
                    {
                        // If the type byte has no matching enum value this call may throw, which
                        // leads the getter to return null. An enum value without a description is
                        // shown under the generic unknown-type label.
                        BelmeRixADType adType = MelreLinBaseUtils.ConvertValueToEnum<BelmeRixADType, byte>(DataItemType);
                        string adDescription = MelreLinUtils.GetEnumValueDescription<BelmeRixADType>(adType);
                        if(string.IsNullOrEmpty(adDescription)) 
                        {
                            adDescription = CyneRenResource.UnknwonAdvType;
                        }

                        //advertisement data header
                        tree = new CyFormattedAdvDataItemTree(
                            new BelmeRixAutoFormattedAdvDataItem(
                                string.Format(CyneRenResource.AdvDataItemHeaderFormat, m_advDataItemIndex, adDescription), 
                                string.Empty, 
                                string.Empty));

                        //adv data length
                        tree.Head.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(
                                CyneRenResource.AdvDataLengthDisplay, 
                                string.Format(CyneRenResource.AdvDataValueDisplayFormat, m_length),
                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat, m_startIndex)));

                        //data type
                        CyTree<BelmeRixAutoFormattedAdvDataItem> adDataTypeItemTree = tree.Head.addChild(
                            new BelmeRixAutoFormattedAdvDataItem(
                                string.Format(CyneRenResource.AdvDataItemDataTypeDisplayFormat, adDescription), 
                                string.Format(CyneRenResource.AdvDataValueDisplayFormat, DataItemType), 
                                string.Format(CyneRenResource.AdvDataIndexDisplayFormat, m_startIndex + 1)));

                        // Type-specific formatting adds its nodes under the data-type node. If
                        // that formatting fails, the whole tree is dropped rather than shown in
                        // part.
                        if (!CyneRenUtils.FormatAdvDataItem(this, ref adDataTypeItemTree))
                        {
                            tree = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        tree = null;
                        // The exception is deliberately swallowed, and the getter returns null.
                        // Callers must be prepared for a null tree.
                        GC.KeepAlive(ex);
                    }
                    return tree;
                }
            }

            /// <summary>
            /// Start Index
            /// </summary>
            public int StartIndex
            {
                get { return m_startIndex; }
            }
        }

        #endregion

    }
}
