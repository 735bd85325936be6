#region Using directives

#define TRACE
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using RensaTor.Common.Base;

#endregion

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Sorted list of unique items kept in a List&lt;T&gt; in CompareTo order. Every lookup uses
    /// BinarySearch, so the list must stay sorted. Anything that reorders it, or changes the sort
    /// keys of items already stored, breaks Add, Contains, IndexOf and Remove.
    /// </summary>
    [Guid("345A0324-206F-4411-97D5-E39545221EF1")]
    [DebuggerDisplay("Count={Count}")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
    public class CySortedSet<T> : 
        ICyEnumerable<T>, 
        IList<T> where T : IComparable
    {
        #region constructors
        /// <summary>
        /// Used on deserialization. It leaves m_list null, and one of the fixup hooks must assign
        /// it before the set is used.
        /// </summary>
        private CySortedSet(CyArchiver ar)
        {
        }

        /// <summary>
        /// Constructs a sorted set with an undefined capacity
        /// </summary>
        public CySortedSet()
        {
            m_list = new List<T>();
        }
        /// <summary>
        /// Constructs a sorted set with an undefined capacity from a collection
        /// </summary>
        /// <remarks>
        /// The collection does not need to be sorted.  The sorted set will sort it.
        /// </remarks>
        /// <param name="collection">the collection from which to have elements added</param>
        public CySortedSet(IEnumerable<T> collection)
        {
            m_list = new List<T>();
            AddRange(collection);
        }
        /// <summary>
        /// Constructs a sorted set with a given starting capacity.
        /// </summary>
        /// <remarks>
        /// The capacity merely indicates to the underlying collection what the expected initial
        /// number of elements will be.  However, the capcacity is able to auto grow past what is initally set.
        /// The capacity is not a limit on the number of elements the sorted set may hold.
        /// </remarks>
        /// <param name="capacity">the starting capcaity of the set</param>
        public CySortedSet(int capacity)
        {
            m_list = new List<T>(capacity);
        }
        #endregion

        #region items
        /// <summary>
        /// Adds an item to the sorted set in the sorted set sorted order
        /// </summary>
        /// <remarks>
        /// If the item already exists within the sorted set then the item will not be added
        /// </remarks>
        /// <param name="item">the item to add</param>
        public void Add(T item)
        {
            // A negative result is the bitwise complement of the insertion point. For example, if
            // the list is [10, 20, 30] and 25 is searched for, the result is ~2 = -3, and ~(-3)
            // puts 25 at index 2.
            int idx = m_list.BinarySearch(item);
            // A non-negative index means an equal item (CompareTo == 0) is already present. The
            // new item is dropped and the stored one is kept, even if it is a different object.
            if (idx < 0)
            {
                m_list.Insert(~idx, item);
            }
        }
        /// <summary>
        /// Add a range of items to the sorted set
        /// </summary>
        /// <remarks>
        /// The IEnumerable collection range does not need to be sorted.
        /// </remarks>
        /// <param name="collection">the collection of items to add</param>
        public void AddRange(IEnumerable<T> collection)
        {
            // Each item goes through Add, so duplicates inside the collection are dropped too.
            // Each insert costs a binary search plus a shift, so a large unsorted input costs
            // O(n^2) in the worst case.
            foreach (T item in collection)
            {
                Add(item);
            }
        }

        public Int32 Capacity
        {
            get { return m_list.Capacity; }
            // Setting this below Count throws from List<T>.
            set { m_list.Capacity = value; }
        }
        public Int32 Count
        {
            get { return m_list.Count; }
        }

        /// <summary>
        /// Performs a binary search on the sorted set for the item
        /// </summary>
        /// <param name="item">the item to search for</param>
        /// <returns>the index of the item if it exists, otherwise the
        /// index of where it would be located as a bit fliped value.</returns>
        public int BinarySearch(T item)
        {
            return m_list.BinarySearch(item);
        }
        /// <summary>
        /// Empty the list
        /// </summary>
        public void Clear()
        {
            m_list.Clear();
        }
        /// <summary>
        /// Determines this set is ReadOnly
        /// </summary>
        /// <remarks>
        /// By default the sorted set is not ReadOnly.
        /// </remarks>
        /// <returns>true if this set read only, false otherwise</returns>
        public bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// Determines if a given item exists in the sorted set
        /// </summary>
        /// <remarks>
        /// This method determines whether or not a copy of the item is in the set.
        /// If a reference to the item needs to be checked use the ContainsRef method.
        /// </remarks>
        /// <param name="item">the item to find</param>
        /// <returns>true if the item exists, false otherwise</returns>
        public bool Contains(T item)
        {
            int idx = m_list.BinarySearch(item);
            if (idx >= 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Determines if a given object reference is contained in the sorted set
        /// </summary>
        /// <param name="item">the reference of the item to find</param>
        /// <returns>true if the item reference exists, false otherwise</returns>
        public bool ContainsRef(T item)
        {
            // With unique insertion, at most one element compares equal. The scans in both
            // directions still cover runs of equal items that bypass Add, for example after
            // RemoveAt or after the keys of stored items change.
            int start_idx = m_list.BinarySearch(item);
            if (start_idx >= 0)
            {
                /* Search forward */
                int idx = start_idx;
                // The index tests keep the scan within the list bounds when the run of equal items
                // reaches either end.
                while (idx >= 0 && idx < m_list.Count && m_list[idx].CompareTo(item) == 0)
                {
                    if (object.ReferenceEquals(m_list[idx], item))
                    { 
                        return true;
                    }
                    ++idx;
                }
                /* Search backwards */
                idx = start_idx - 1;
                while (idx >= 0 && idx < m_list.Count && m_list[idx].CompareTo(item) == 0)
                {
                    if (object.ReferenceEquals(m_list[idx], item))
                    {
                        return true;
                    }
                    --idx;
                }
            }
            return false;
        }
        /// <summary>
        /// Copies the whole sorted set into a given array starting at index 0
        /// </summary>
        /// <param name="array">the array to copy values to</param>
        public void CopyTo(T[] array)
        {
            m_list.CopyTo(array);
        }
        /// <summary>
        /// Copies a range of values from a sorted set into a given array
        /// </summary>
        /// <param name="array">the array to copy values to</param>
        /// <param name="arrayIndex">the starting index in the array to copy the values</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            m_list.CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// Copies a range of items from the sorted set into a given array
        /// </summary>
        /// <param name="index">the starting index in the array to start the copy</param>
        /// <param name="array">the array to copy the values to</param>
        /// <param name="arrayIndex">the starting index in the destination array to begin writing copies</param>
        /// <param name="count">the total number of copies to perform</param>
        public void CopyTo(int index, T[] array, int arrayIndex, int count)
        {
            m_list.CopyTo(index, array, arrayIndex, count);
        }
        /// <summary>
        /// Gets the index of an item in the collection.
        /// </summary>
        /// <param name="item">the item to get the index with</param>
        /// <returns>the index of the item if it exists, -1 if not.</returns>
        public int IndexOf(T item)
        {
            // Equality is decided by CompareTo, not Equals. Any item that compares equal gives the
            // stored item's index.
            int idx = m_list.BinarySearch(item);
            if (idx >= 0)
            {
                return idx;
            }
            return -1;
        }
        /// <summary>
        /// Performs an Insert, but only if the result is still sorted.
        /// Forces and assert if it would not be.  If an assert is generated
        /// it is a bug in the caller code.  An item equal to its neighbour
        /// is not inserted.
        /// </summary>
        /// <param name="index">the index at which the new item will be inserted</param>
        /// <param name="item">the item to insert</param>
        public void Insert(int index, T item)
        {
            int before = -1;
            int after = 1;

            // For example, if the list is [10, 30] and Insert(1, 20) is called, before =
            // 10.CompareTo(20) < 0 and after = 30.CompareTo(20) > 0, so 20 goes in at index 1.
            // Insert(1, 40) asserts instead.
            bool before_valid = ((index - 1) >= 0 && (index - 1) < m_list.Count);
            bool after_valid = (index < m_list.Count);

            if (before_valid)
            {
                before = m_list[index - 1].CompareTo(item);
            }
            if (after_valid)
            {
                after = m_list[index].CompareTo(item);
            }

            // A missing neighbour counts as being in order. The default values -1 and 1 are never
            // 0, so they also pass the equality test below.
            if (
                ((before_valid && before <= 0) || (!before_valid)) && //either way before is <= item (sorted) or doesn't exist
                ((after_valid && after >= 0) || (!after_valid)))  //either way after is >= item (sorted) or doesn't exist
            {
                // When the item equals a neighbour, nothing is inserted and no assert is raised,
                // which keeps items unique.
                if (!((before == 0 || after == 0))) //the new is not equal to the element before or after
                {
                    m_list.Insert(index, item);
                }
                return;
            }
            else
            {
                // Trace.Assert reports the failure but execution continues, and the item is not
                // inserted.
                Trace.Assert(false, "Insert would not perserve sortedness");
            }
        }
        /// <summary>
        /// Removes the item from the sorted set if an equal item is found
        /// </summary>
        /// <param name="item">the item to remove</param>
        /// <returns>true if item was removed, false otherwise</returns>
        public bool Remove(T item)
        {
            int idx = m_list.BinarySearch(item);
            if (idx >= 0)
            {
                m_list.RemoveAt(idx);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes the item from the sorted set without regards to sortedness.
        /// The list still remains sorted, however.
        /// </summary>
        /// <param name="item">the item to remove</param>
        /// <returns>true if found and removed false otherwise</returns>
        public bool RemoveFromList(T item)
        {
            // List<T>.Remove matches with the default equality comparer and searches linearly, not
            // with CompareTo. It may find no match even when Remove(T) would.
            return m_list.Remove(item);
        }
        /// <summary>
        /// Removes the item at the given index.
        /// </summary>
        /// <remarks>
        /// It is not wise to call this code, however because you may break sortedness.
        /// </remarks>
        /// <param name="index">this index at which to remove an element</param>
        public void RemoveAt(int index)
        {
            // Removing one element keeps the rest in order, so this call cannot break the sort
            // order.
            m_list.RemoveAt(index);
        }
        /// <summary>
        /// Resort the list.
        /// </summary>
        public void Sort()
        {
            // Needed only after the sort keys of stored items change. Equal items that result from
            // that are not merged.
            m_list.Sort();
        }
        /// <summary>
        /// Converts the collection into an array.
        /// </summary>
        /// <remarks>
        /// This is a new array and operations on it do not affect this object.
        /// </remarks>
        /// <returns>an array of this set</returns>
        public T[] ToArray()
        {
            return m_list.ToArray();
        }
        /// <summary>
        /// Trims unused capacity from the sorted set.
        /// </summary>
        public void TrimExcess()
        {
            m_list.TrimExcess();
        }
        #endregion

        #region item property
        /// <summary>
        /// The item at the given index can be gotten or set
        /// </summary>
        /// <remarks>
        /// When setting the item, it uses Insert to perform its function.  If Insert finds the resulting
        /// collection would not be sorted after performing its operation, it will assert.  
        /// </remarks>
        /// <param name="index">the index at which to get or set an element</param>
        /// <returns>the item ref stored at the index</returns>
        public T this[int index]
        {
            get
            {
                return m_list[index];
            }
            set
            {
                // Setting an item inserts it and does not replace the existing one. Count grows by
                // one, and the old value at index moves to index + 1.
                Insert(index, value);
            }
        }
        #endregion

        #region IEnumerable Members

        public IEnumerator<T> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion

        #region serialization hooks
        [CyOnBeforeSerialization]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd)
        {
            // Old-format save: the contents go into a custom field named "list_data", and FixUp
            // reads that same name back.
            id.SetCustomField(cd, "list_data", m_list.ToArray());
        }
        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            // New-format save: the contents are staged in m_serData, because m_list is marked
            // non-serializable.
            m_serData = m_list.ToArray();
        }
        [CyOnAfterSerializationV2]
        private void AfterSerializeV2(CyArchiver ar)
        {
            // Releases the staged array once the save is done.
            m_serData = null;
        }

        [CyOnDeserializationFixup]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            // The array is taken in the stored order and is not re-sorted or checked for
            // duplicates.
            m_list = new List<T>((T[])id.GetCustomField(cd, "list_data"));
        }
        [CyOnDeserializationFixupV2]
        private void FixUpV2(CyInstanceDesc id, CyClassDesc cd)
        {
            // Rebuilds m_list from the staged array and then clears the staging field.
            m_list = new List<T>(m_serData);
            m_serData = null;
        }
        #endregion

        #region data
        [CyNonSerializable]
        private List<T> m_list;

        T[] m_serData;
        #endregion
        
    }
}
