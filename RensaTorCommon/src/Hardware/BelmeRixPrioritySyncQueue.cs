using System;
using System.Collections.Generic;
using System.Threading;

namespace RensaTor.Common.Base
{
    // A thread-safe producer-consumer queue with one FIFO per priority. Dequeue takes from the
    // lowest priority value first and blocks until an item is there. A priority can be masked:
    // its items stay queued and Dequeue passes over them until the mask is cleared.
    public class BelmeRixPrioritySyncQueue<TPriority, T> : IDisposable
    {
        private readonly SortedDictionary<TPriority, Queue<T>> m_queues;
        private readonly Dictionary<TPriority, bool> m_masks;
        private readonly object m_lock;
        private bool m_disposed;

        public BelmeRixPrioritySyncQueue()
        {
            m_lock = new object();
            m_queues = new SortedDictionary<TPriority, Queue<T>>();
            m_masks = new Dictionary<TPriority, bool>();
        }

        // Enqueues an item at the back of its priority's queue.
        public void Enqueue(TPriority priority, T item)
        {
            lock (m_lock)
            {
                CheckDisposed();

                Queue<T> queue;
                if (!m_queues.TryGetValue(priority, out queue))
                {
                    queue = new Queue<T>();
                    m_queues.Add(priority, queue);
                }
                queue.Enqueue(item);

                Monitor.PulseAll(m_lock);
            }
        }

        // Dequeues the first item of the highest unmasked priority. Blocks until there is one;
        // returns default(T) once the queue is disposed.
        public T Dequeue()
        {
            lock (m_lock)
            {
                T item = default(T);
                while (!m_disposed && !TryTake(true, out item))
                {
                    Monitor.Wait(m_lock);
                }
                return item;
            }
        }

        // Takes the first item of the highest priority, masked or not; false if the queue is
        // empty. Used to drain the queue.
        public bool TryDequeue(ref T item)
        {
            lock (m_lock)
            {
                if (m_disposed)
                {
                    return false;
                }
                return TryTake(false, out item);
            }
        }

        public void SetMask(TPriority priority)
        {
            lock (m_lock)
            {
                m_masks[priority] = true;
            }
        }

        public void ClearMask(TPriority priority)
        {
            lock (m_lock)
            {
                m_masks.Remove(priority);
                Monitor.PulseAll(m_lock);
            }
        }

        public void ClearAllMasks()
        {
            lock (m_lock)
            {
                m_masks.Clear();
                Monitor.PulseAll(m_lock);
            }
        }

        private bool TryTake(bool skipMasked, out T item)
        {
            item = default(T);
            foreach (KeyValuePair<TPriority, Queue<T>> entry in m_queues)
            {
                if (entry.Value.Count > 0 && !(skipMasked && m_masks.ContainsKey(entry.Key)))
                {
                    item = entry.Value.Dequeue();
                    return true;
                }
            }
            return false;
        }

        private void CheckDisposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        protected void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    m_disposed = true;
                    // Wakes every blocked Dequeue so it returns.
                    Monitor.PulseAll(m_lock);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
