using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace RensaTor.Common.Compatibility.Net20
{
    /// <summary>
    /// Handles the CollectionChanged event of an ObservableCollection.
    /// </summary>
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    /// <summary>
    /// A collection that raises CollectionChanged (with this namespace's event arguments) when
    /// items are added, removed, replaced or cleared. A handler must not change the collection;
    /// CheckReentrancy throws while a change is being reported to more than one handler.
    /// </summary>
    public class ObservableCollection<T> : Collection<T>
    {
        private int m_blockReentrancyCount;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void ClearItems()
        {
            CheckReentrancy();
            base.ClearItems();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void InsertItem(int index, T item)
        {
            CheckReentrancy();
            base.InsertItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        protected override void RemoveItem(int index)
        {
            CheckReentrancy();
            T removedItem = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
        }

        protected override void SetItem(int index, T item)
        {
            CheckReentrancy();
            T originalItem = this[index];
            base.SetItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                new object[] { item }, new object[] { originalItem }, index));
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                m_blockReentrancyCount++;
                try
                {
                    handler(this, e);
                }
                finally
                {
                    m_blockReentrancyCount--;
                }
            }
        }

        /// <summary>
        /// Throws when the collection is changed from a CollectionChanged handler while more
        /// than one handler listens.
        /// </summary>
        protected void CheckReentrancy()
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (m_blockReentrancyCount > 0 && handler != null && handler.GetInvocationList().Length > 1)
            {
                throw new InvalidOperationException("Cannot change the collection during a CollectionChanged event.");
            }
        }
    }
}
