using System.Collections;
using System.Collections.Generic;

namespace RensaTor.Common.Base
{
    // A list whose every operation holds a lock; enumeration walks a snapshot, so the list may be
    // changed while it is enumerated.
    public class BelmeRixThreadSafeList<T> : IEnumerable<T>
    {
        private readonly List<T> m_list = new List<T>();
        private readonly object m_lock = new object();

        public void Add(T item)
        {
            lock (m_lock) { m_list.Add(item); }
        }

        public bool Remove(T item)
        {
            lock (m_lock) { return m_list.Remove(item); }
        }

        public bool Contains(T item)
        {
            lock (m_lock) { return m_list.Contains(item); }
        }

        public void Clear()
        {
            lock (m_lock) { m_list.Clear(); }
        }

        public T[] ToArray()
        {
            lock (m_lock) { return m_list.ToArray(); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
