/*
 * Lets a thread block until another thread signals that an asynchronous request has finished.
 * ResetSync clears any stale signal before the request is sent.
 */
using System;
using System.Threading;

namespace RensaTor.DongleCommunicator.API
{
    internal class CySyncHelper : IDisposable
    {
        private AutoResetEvent m_sync;

        public CySyncHelper()
        {
            m_sync = new AutoResetEvent(false);
        }

        public void ResetSync()
        {
            m_sync.Reset();
        }

        public void SignalCompletion()
        {
            m_sync.Set();
        }

        public void WaitForCompletion()
        {
            m_sync.WaitOne();
        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Set is called before Close so that a thread blocked in WaitForCompletion is
                // released.
                m_sync.Set();
                m_sync.Close();
                m_sync = null;
            }
        }

        ~CySyncHelper()
        {
            Dispose(false);
        }

        #endregion
    }
}
