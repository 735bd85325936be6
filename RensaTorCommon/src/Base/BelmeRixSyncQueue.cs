using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace RensaTor.Common.Base
{
    // Provides a thread-safe producer-consumer queue. Can be shared across multiple threads without explicit synchronization.
    // Threads can be blocked waiting for items to arrive in queue, or for space to become available in queue.
    public class BelmeRixSyncQueue<T> : ICollection, IEnumerable, IDisposable
    {
        private Queue<T> m_queue;
        private readonly object m_lock;
        private readonly int m_upperBound;
        private bool m_disposed;

        public BelmeRixSyncQueue()
            : this(int.MaxValue)
        { }

        public BelmeRixSyncQueue(int upperBound)
        {
            // A zero or negative bound means unbounded, so the queue then blocks producers only at
            // int.MaxValue items.
            if (upperBound > 0)
            {
                m_upperBound = upperBound;
            }
            else
            {
                m_upperBound = int.MaxValue;
            }

            m_lock = new object();
            m_queue = new Queue<T>();
        }
		
        // Enqueues an item to the back of queue.
        public void Enqueue(T item)
        {
            TryEnqueue(item, Timeout.Infinite);
        }

        // Attempts to enqueue an item to the back of queue. Returns false if queue was full.
        public bool TryEnqueue(T item)
        {
            return TryEnqueue(item, 0);
        }

        // Attempts to enqueue an item to the back of queue until specified timeout occurs. Returns false if queue was full until the time out.
        public bool TryEnqueue(T item, int milliSecondsTimeout)
        {
            // All waits and pulses use m_lock, the same object handed out by SyncRoot, so callers
            // locking SyncRoot also block every queue operation.
            lock (m_lock)
            {
                if (m_queue.Count >= m_upperBound)
                {
                    // A negative timeout, such as Timeout.Infinite from Enqueue, waits until space
                    // frees up; the disposed check inside the loop makes a dispose wake and throw
                    // instead of hanging.
                    if (milliSecondsTimeout < 0)
                    {
                        while (m_queue.Count >= m_upperBound)
                        {
                            CheckDisposed();
                            Monitor.Wait(m_lock);
                        }
                    }
                    else
                    {
                        CheckDisposed();
                        // A single timed wait, not a loop: if another waiter takes the freed
                        // space first, this returns false before the full timeout is used.
                        Monitor.Wait(m_lock, milliSecondsTimeout);

                        if (m_queue.Count >= m_upperBound)
                        {
                            return false;
                        }
                    }
                }

                m_queue.Enqueue(item);
                // PulseAll wakes every waiter, since producers and consumers share the same lock and
                // a single pulse could wake another blocked producer rather than a consumer.
                Monitor.PulseAll(m_lock);

                return true;
            }
        }

        // Dequeues an item from the front of queue. Blocks until some item is available.
        public T Dequeue()
        {
            T item;
            // With an infinite timeout this returns only after an item arrives or the queue is
            // disposed; after dispose it returns default(T).
            TryDequeue(out item, Timeout.Infinite);
            return item;
        }

        // Attempts to dequeue an item from the front of queue. Returns false if queue was empty.
        public bool TryDequeue(out T item)
        {
            return TryDequeue(out item, 0);
        }

        // Attempts to dequeue an item from the front of queue for specified timeout period. Returns false if queue was empty for entire duration.
        public bool TryDequeue(out T item, int millisecondsTimeout)
        {
            bool found = false;
            item = default(T);

            lock (m_lock)
            {
                // Unlike enqueue, the disposed check happens once on entry; a dispose during the
                // wait ends the loop below without an exception.
                CheckDisposed();

                if (m_queue.Count == 0)
                {
                    if (millisecondsTimeout < 0)
                    {
                        while (m_queue.Count == 0 && !m_disposed)
                        {
                            // We could be waiting on an empty queue

                            Monitor.Wait(m_lock);
                        }

                        if (m_queue.Count > 0)
                        {
                            found = true;
                        }
                    }
                    else
                    {
                        Monitor.Wait(m_lock, millisecondsTimeout);

                        // We might have gotten signaled or the timeout may have just elapsed

                        if (m_queue.Count > 0)
                        {
                            found = true;
                        }
                    }
                }
                else
                {
                    found = true;
                }

                // found can be true after dispose, so callers may get true with a default item; an
                // item is taken only while the queue is not disposed.
                if (found && !m_disposed)
                {
                    item = m_queue.Dequeue();

                    // Wake up any blocked enqueue
                    Monitor.PulseAll(m_lock);
                }

                return found;
            }
        }

        // Clears all items from the queue.
        public void Clear()
        {
            lock (m_lock)
            {
                CheckDisposed();

                m_queue.Clear();

                // PulseAll wakes every producer waiting for space, since the whole queue has just
                // been emptied.
                Monitor.PulseAll(m_lock);
            }
        }

        // Copies the list to an array.
        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (m_lock)
            {
                CheckDisposed();

                foreach (T item in m_queue)
                {
                    // No bounds check: the array must have room for Count items from arrayIndex,
                    // otherwise IndexOutOfRangeException is thrown partway through the copy.
                    array[arrayIndex++] = item;
                }
            }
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
                    // Get rid of managed resources
                    m_disposed = true;
                    // Wakes every blocked thread so infinite waits can notice m_disposed and
                    // leave.
                    Monitor.PulseAll(m_lock);
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BelmeRixSyncQueue()
        {
            // Only managed state is held, so finalization does nothing beyond the call.
            Dispose(false);
        }

        public int Count
        {
            get
            {
                lock (m_lock)
                {
                    CheckDisposed();
                    return m_queue.Count;
                }
            }
        }

        public void CopyTo(Array array, int index)
        {
            // The cast throws InvalidCastException unless the array is exactly a T[].
            CopyTo((T[])array, index);
        }

        public bool InstanceDisposed
        {
            get { return m_disposed; }
        }

        public bool IsSynchronized
        {
            get { return true; }
        }

        public object SyncRoot
        {
            get { return m_lock; }
        }

        public IEnumerator GetEnumerator()
        {
            IEnumerator enumerator;

            lock (m_lock)
            {
                // The enumerator is taken under the lock, but enumeration runs outside it, so a
                // concurrent enqueue or dequeue makes it throw InvalidOperationException.
                enumerator = ((IEnumerable)m_queue).GetEnumerator();
            }

            return enumerator;
        }
    }
}
