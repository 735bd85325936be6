/*
 * Provides a restartable one-shot timer and the abstract base class for a single command request.
 * BelmeRixCommandRequestBase creates one timer per request and routes its expiry to the abstract
 * RequestTimedoutHandler. It keeps the request state and the RequestTimedOut subscriber list under
 * one shared lock. Subclasses implement Execute, ResponseReceived, WaitForCompletion and the
 * public Dispose. The base Dispose(bool) marks the request COMPLETED and releases the timer.
 */
using System;

using System.Timers;
using System.Threading;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;

namespace RensaTor.Common.Hardware
{
    /// <summary>
    /// Wraps a System.Timers.Timer so that each start fires the tick delegate at most once, on a
    /// thread-pool thread, with this wrapper rather than the owner as sender.
    /// </summary>
    public class BelmeRixCommandRequestTimer : IDisposable
    {
        private System.Timers.Timer m_timer;
        /// <summary>
        /// Remembers the last interval passed to StartTimer so RestartTimer can reuse it; it is
        /// zero until the first StartTimer call.
        /// </summary>
        private int m_latestTimerInterval;
        private bool m_disposed;
        private RensaTor.Common.Compatibility.Net20.Action<object, EventArgs> m_timeElapsedDelegate;
        private readonly object m_lock = new object();
        private readonly object m_owner;

        public BelmeRixCommandRequestTimer(object owner, RensaTor.Common.Compatibility.Net20.Action<object, EventArgs> timerTickDelegate)
        {
            m_owner = owner;
            m_disposed = false;
            m_timer = new System.Timers.Timer();
            // AutoReset false makes the timer one-shot: after Elapsed fires it stays stopped until
            // StartTimer or RestartTimer runs again.
            m_timer.AutoReset = false;
            m_timeElapsedDelegate = timerTickDelegate;
            m_timer.Elapsed += new ElapsedEventHandler(m_timer_Elapsed);
        }

        void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The ElapsedEventArgs signal time is dropped; the delegate only learns that the
            // interval expired.
            m_timeElapsedDelegate(this, EventArgs.Empty);
        }

        public void StartTimer(int intervalMilliSeconds)
        {
            CheckDisposed();

            lock (m_lock)
            {
                // Stopping first discards any pending countdown, so a second StartTimer restarts
                // the full interval. Example: started with 500, called again at 300 ms with 500,
                // it fires 500 ms after the second call.
                m_timer.Stop();
                m_timer.Interval = intervalMilliSeconds;
                m_latestTimerInterval = intervalMilliSeconds;
                m_timer.Start();
            }
        }

        public void StopTimer()
        {
            CheckDisposed();
            lock (m_lock)
            {
                m_timer.Stop();
            }
        }

        public void RestartTimer()
        {
            // Restarts the countdown with the last interval; after StartTimer(2000), a
            // RestartTimer at 1500 ms fires 2000 ms after the restart.
            StopTimer();
            StartTimer(m_latestTimerInterval);
        }

        private void CheckDisposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException("The method has been invoked the object has been disposed");
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path releases the timer, and the finalizer path touches no
        /// managed objects. Afterwards every Start, Stop or Restart call throws
        /// ObjectDisposedException through CheckDisposed.
        /// </summary>
        protected void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                lock (m_lock)
                {
                    m_disposed = true;
                    m_timer.Stop();
                    m_timer.Dispose();
                    m_timer = null;
                }
            }
        }

        ~BelmeRixCommandRequestTimer()
        {
            this.Dispose(false);
        }
    }

    /// <summary>
    /// Holds the sender, channel, callback and tag given at construction and tracks the request
    /// state under m_lock.
    /// </summary>
    public abstract class BelmeRixCommandRequestBase<Tdata,Ttag> : IBelmeRixCommandRequest, IDisposable
    {
        protected readonly object m_sender;
        protected readonly IBelmeRixTransportChannel m_channel;

        protected readonly BelmeRixCommandRequestCallback<Tdata,Ttag> m_callback;
        protected readonly Ttag m_tagData;

        protected BelmeRixCommandRequestState m_state;
        /// <summary>
        /// Stays false unless a subclass sets it; IsSync only reports it.
        /// </summary>
        protected bool m_sync;
        /// <summary>
        /// Backing delegate for the public RequestTimedOut event, whose add and remove take m_lock;
        /// subclasses raise it through OnRequestTimedOut.
        /// </summary>
        protected event EventHandler<BelmeRixCommandRequestTimedOutEventArgs> m_requestTimedOut;

        protected BelmeRixCommandRequestTimer m_requestTimer;
        protected bool m_disposed;

        protected BelmeRixCommandType m_requestType;

        protected readonly object m_lock = new object();

        protected bool m_isRequestTimedout;

        protected bool IsRequestedTimedOut
        {
            get
            {
                lock (m_lock)
                {
                    return m_isRequestTimedout;
                }
            }
        }


        protected BelmeRixCommandRequestBase(object sender, IBelmeRixTransportChannel channel, BelmeRixCommandRequestCallback<Tdata,Ttag> cb, Ttag tagData)
        {
            m_disposed = false;

            m_sender = sender;
            m_channel = channel;

            m_callback = cb;
            m_tagData = tagData;

            // A new request starts NOT_QUEUED and NORMAL_OPERATION. The IO manager moves it to
            // QUEUED and then EXECUTING, and Dispose moves it to COMPLETED.
            m_state = BelmeRixCommandRequestState.NOT_QUEUED;
            m_requestType = BelmeRixCommandType.NORMAL_OPERATION;

            // The timer is created stopped and nothing here starts it; on expiry it calls
            // RequestTimedoutHandler with the timer wrapper as sender.
            m_requestTimer = new BelmeRixCommandRequestTimer(this, RequestTimedoutHandler);
        }

        protected abstract void RequestTimedoutHandler(object sender, EventArgs e);

        protected void OnRequestTimedOut(BelmeRixCommandRequestTimedOutEventArgs eventArgs)
        {
            // Skips raising when nothing is subscribed.
            if (null != m_requestTimedOut)
            {
                CyBasic.RaiseEvent(m_requestTimedOut, this, eventArgs);
            }
        }
        

        public abstract void Execute();

        public abstract void ResponseReceived(BelmeRixResponseData response);

        public abstract void WaitForCompletion();

        public object Sender
        {
            get { return m_sender; }
        }

        public IBelmeRixTransportChannel Channel
        {
            get { return m_channel; }
        }

        public BelmeRixCommandRequestState State
        {
            get
            {
                lock (m_lock)
                {
                    return m_state;
                }
            }
        }

        public BelmeRixCommandType RequestType
        {
            get { return m_requestType; }
        }

        public void UpdateStateTo(BelmeRixCommandRequestState newState)
        {
            lock (m_lock)
            {
                m_state = newState;
            }
        }

        public bool IsDisposed
        {
            get { return m_disposed; }
        }

        public bool IsSync
        {
            get { return m_sync; }
        }

        public abstract void Dispose();

        protected virtual void Dispose(bool wasUser)
        {
            // The !m_disposed guard makes repeated Dispose(true) calls no-ops, so the timer is
            // disposed once and the state is set to COMPLETED once.
            if (wasUser && (!m_disposed))
            {
                UpdateStateTo(BelmeRixCommandRequestState.COMPLETED);
                m_disposed = true;
                m_requestTimer.Dispose();
                m_requestTimer = null;
            }
        }

        ~BelmeRixCommandRequestBase()
        {
            this.Dispose(false);
        }

        #region IBelmeRixCommandRequest Members


        /// <summary>
        /// BelmeRixDeviceIoAsyncMgr subscribes here when its worker dequeues the request, and
        /// forwards each timeout to its own RequestTimedOut.
        /// </summary>
        public event EventHandler<BelmeRixCommandRequestTimedOutEventArgs> RequestTimedOut
        {
            add
            {
                lock (m_lock)
                {
                    m_requestTimedOut += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_requestTimedOut -= value;
                }
            }
        }

        #endregion
    }
}
