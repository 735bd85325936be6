namespace RensaTor.Profiles.GenericProfile.Model
{
    using System.Collections.Generic;

    using RensaTor.Automation;
    using RensaTor.Common.Compatibility.Net20;

    /// <summary>
    /// A collection of object that refers to BelmeRixAttribute.
    /// It also provides a method to get attribute using its handle.
    /// The collection can hold an object of any type that implements BelmeRixAttribute.
    /// </summary>
    public class BelmeRixAttributeTable : ObservableCollection<IBelmeRixAutoBleAttr>
    {
        /// <summary>
        /// Initializes a new instance of the BelmeRixAttributeTable class
        /// </summary>
        public BelmeRixAttributeTable()
            : base()
        {
        }

        /// <summary>
        /// Orders the attributes with the comparison and tells the listeners the table was reset.
        /// </summary>
        public void Sort(System.Comparison<IBelmeRixAutoBleAttr> comparison)
        {
            List<IBelmeRixAutoBleAttr> sorted = new List<IBelmeRixAutoBleAttr>(this.Items);
            sorted.Sort(comparison);
            for (int i = 0; i < sorted.Count; i++)
            {
                this.Items[i] = sorted[i];
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Returns true if the collection contains <see cref="BelmeRixAttribute"/> with matching attribute handle value.
        /// </summary>
        /// <param name="attribute">obect of <see cref="BelmeRixAttribute"/></param>
        /// <returns>true if value is found, else false</returns>
        public new bool Contains(IBelmeRixAutoBleAttr attribute)
        {
            // Matches by Handle rather than by reference, so a different object with the same
            // handle counts as contained. A null argument yields false. This method hides the base
            // one only when called through a BelmeRixAttributeTable reference. Through a base-typed
            // reference, the base reference-based Contains runs.
            bool isContained = false;
            if (null != attribute)
            {
                foreach (IBelmeRixAutoBleAttr item in this.Items)
                {
                    if (item.Handle == attribute.Handle)
                    {
                        isContained = true;
                        break;
                    }
                }
            }

            return isContained;
        }

        /// <summary>
        /// Adds <see cref="BelmeRixAttribute"/> into the list if its not already there.
        /// If there is an existing attribute with matching attribute handle value, it will be replaced.
        /// </summary>
        /// <param name="attribute">obect of <see cref="BelmeRixAttribute"/></param>
        public void AddOrReplace(IBelmeRixAutoBleAttr attribute)
        {
            if (null != attribute)
            {
                int index = IndexOfAttribute(attribute);
                if (0 <= index)
                {
                    // Replacing at the found index keeps the attribute's position in the table.
                    this.SetItem(index, attribute);
                }
                else
                {
                    // A new handle is appended at the end.
                    base.Add(attribute);
                }
            }
        }

        /// <summary>
        /// Removes the matching attribute from the list
        /// </summary>
        /// <param name="attribute">obect of <see cref="BelmeRixAttribute"/></param>
        /// <returns>true if the item is removed, else false</returns>
        public new bool Remove(IBelmeRixAutoBleAttr attribute)
        {
            // Removes by handle, and only the first entry with that handle. As with Contains,
            // calls made through a base-typed reference use the base Remove instead.
            bool isRemoved = false;
            if (null != attribute)
            {
                int index = IndexOfAttribute(attribute);
                if (0 <= index)
                {
                    this.RemoveAt(index);
                    isRemoved = true;
                }
            }

            return isRemoved;
        }

        /// <summary>
        /// Returns index of the attribute
        /// </summary>
        /// <param name="attribute">obect of <see cref="BelmeRixAttribute"/></param>
        /// <returns>index of the item, -1 if not found</returns>
        private int IndexOfAttribute(IBelmeRixAutoBleAttr attribute)
        {
            return this.IndexOfAttribute(attribute.Handle);
        }

        /// <summary>
        /// Returns index of the attribute
        /// </summary>
        /// <param name="attributeHandle">attribute handle of the attribute</param>
        /// <returns>index of the item, -1 if not found</returns>
        private int IndexOfAttribute(ushort attributeHandle)
        {
            int index = -1;
            // Linear scan that returns the first match. Handles are kept unique only through
            // AddOrReplace.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Handle == attributeHandle)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Returns the attribute having given handle
        /// </summary>
        /// <param name="attributeHandle">attribute handle of the attribute</param>
        /// <returns>obect of BelmeRixAttribute, null if not found</returns>
        public IBelmeRixAutoBleAttr GetAttributeFromHandle(ushort attributeHandle)
        {
            IBelmeRixAutoBleAttr bleAttribute = null;
            int index = IndexOfAttribute(attributeHandle);
            if (0 <= index)
            {
                bleAttribute = this[index];
            }

            return bleAttribute;
        }

        /// <summary>
        /// Sets a value for a given attribute which is currently known only to the GATT Server, i.e. locally available
        /// and is not local to the peer Device.
        /// </summary>
        /// <param name="attributeHandle">Attribute handle</param>
        /// <param name="value">Value to be set</param>
        /// <returns>true if the value is set successfully else false</returns>
        public bool SetAttributeValue(ushort attributeHandle, params byte[] value)
        {
            bool isValueSet = false;
            int index = IndexOfAttribute(attributeHandle);
            if (0 <= index)
            {
                // Entries that are not BelmeRixAttribute cannot take a value. The method returns
                // false for them, just as it does for an unknown handle.
                BelmeRixAttribute bleAttribute = this[index] as BelmeRixAttribute;
                if (null != bleAttribute)
                {
                    // With params and no bytes given, the value becomes an empty array.
                    bleAttribute.Value = value;
                    isValueSet = true;
                }
            }

            return isValueSet;
        }

        /// <summary>
        /// Sets a value for a given attribute which is currently known only to the GATT Server, i.e. locally available
        /// and is not local to the peer Device from a given offset.
        /// </summary>
        /// <param name="attributeHandle">Attribute handle</param>
        /// <param name="offset">Offset from which the data to be written</param>
        /// <param name="value">Value to be set</param>
        /// <returns>true if the value is set successfully else false</returns>
        public bool SetAttributeValue(ushort attributeHandle, byte offset, params byte[] value)
        {
            bool isValueSet = false;
            int index = IndexOfAttribute(attributeHandle);
            if (0 <= index)
            {
                BelmeRixAttribute bleAttribute = this[index] as BelmeRixAttribute;
                if (null != bleAttribute)
                {
                    // Offset 0 is always accepted and does not read the current value. Any other
                    // offset must lie inside the current value, so offset == length is rejected.
                    // For example, with length 4, offset 4 returns false.
                    if (offset == 0 || offset < bleAttribute.Value.Length)
                    {
                        List<byte> valueList = new List<byte>();
                        // Keeps the bytes before offset. Everything from offset onward is
                        // replaced, and old bytes past the new end are dropped. For example, with
                        // [1,2,3,4], offset 1 and value [9], the result is [1,9].
                        for (int i = 0; i < offset; i++)
                        {
                            valueList.Add(bleAttribute.Value[i]);
                        }

                        // A null array passed explicitly makes AddRange throw.
                        valueList.AddRange(value);
                        bleAttribute.Value = valueList.ToArray();
                        isValueSet = true;
                    }
                }
            }

            return isValueSet;
        }

        /// <summary>
        /// Appends a value to the end of a given attribute which is currently known only to the GATT Server, i.e. locally available
        /// and is not local to the peer Device.
        /// </summary>
        /// <param name="attributeHandle">Attribute handle</param>
        /// <param name="value">Value to be appended</param>
        /// <returns>true if the value is set successfully else false</returns>
        public bool AppendAttributeValue(ushort attributeHandle, params byte[] value)
        {
            bool isValueSet = false;
            int index = IndexOfAttribute(attributeHandle);
            if (0 <= index)
            {
                BelmeRixAttribute bleAttribute = this[index] as BelmeRixAttribute;
                if (null != bleAttribute)
                {
                    // The current value must not be null here. For example, [1,2] appended with
                    // [3] gives [1,2,3].
                    List<byte> valueList = new List<byte>(bleAttribute.Value);
                    valueList.AddRange(value);
                    bleAttribute.Value = valueList.ToArray();
                    isValueSet = true;
                }
            }

            return isValueSet;
        }
    }
}
