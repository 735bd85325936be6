/*
 * Runs two worker threads that drain priority queues: one executes command requests and the other
 * hands response packets to the subclass. QueueRequest marks a request QUEUED and enqueues it by
 * its RequestType. The request thread marks it EXECUTING, hooks its timeout event to
 * RequestTimedOut and asks PrepareForExecute, then calls Execute and RequestExecuted and logs any
 * exception. Subclasses feed incoming packets through QueueResponseData, and the response thread
 * passes each one to NotifyResponse. Both threads start in the constructor and stop looping once
 * Dispose sets the flag and disposes the queues.
 */
using System;
using System.Threading;
using RensaTor.Common.Base;

namespace RensaTor.Common.Hardware
{
    public abstract class BelmeRixDeviceIoAsyncMgr : IDisposable
    {
        private bool m_disposed;

        /// <summary>
        /// Requests are keyed by BelmeRixCommandType and responses by BelmeRixResponsePriority.
        /// </summary>
        protected readonly BelmeRixPrioritySyncQueue<BelmeRixCommandType, IBelmeRixCommandRequest> m_requestQueue;
        protected readonly BelmeRixPrioritySyncQueue<BelmeRixResponsePriority, BelmeRixDonglePacket> m_responseQueue;

        private Thread m_requestMgrThread;
        private Thread m_responseMgrThread;

        protected readonly IBelmeRixChannelMgr m_channelMgr;

        protected abstract void NotifyResponse(BelmeRixDonglePacket responseData);
        protected abstract void RequestExecuted(IBelmeRixCommandRequest request);
        protected abstract bool PrepareForExecute(IBelmeRixCommandRequest request);
        protected abstract void RequestTimedOut(BelmeRixCommandRequestTimedOutEventArgs eventArgs);

        private bool IsOnReponseWorkerThread
        {
            get { return (Thread.CurrentThread == m_responseMgrThread); }
        }

        private bool IsOnRequestWorkerThread
        {
            get { return (Thread.CurrentThread == m_requestMgrThread); }
        }

        /// <summary>
        /// Leaves m_channelMgr null, so subclasses that use the channel manager must call the other
        /// constructor.
        /// </summary>
        public BelmeRixDeviceIoAsyncMgr()
            : this(null)
        {
        }

        public BelmeRixDeviceIoAsyncMgr(IBelmeRixChannelMgr channelMgr)
        {
            m_disposed = false;
            m_requestQueue = new BelmeRixPrioritySyncQueue<BelmeRixCommandType, IBelmeRixCommandRequest>();
            m_responseQueue = new BelmeRixPrioritySyncQueue<BelmeRixResponsePriority, BelmeRixDonglePacket>();

            m_channelMgr = channelMgr;

            // Both threads start inside the base constructor, before any derived constructor body
            // runs. Anything queued from a derived constructor may therefore be processed before
            // the rest of that constructor finishes.
            m_requestMgrThread = new Thread(RequestWorkerThread);
            // Invariant culture keeps number and date formatting on the workers independent of the
            // user's locale.
            m_requestMgrThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            m_requestMgrThread.Name = "Request Worker Thread";
            // This thread is foreground, so it keeps the process alive until Dispose ends its
            // loop; the response thread below is background and does not.
            m_requestMgrThread.IsBackground = false;
            m_requestMgrThread.Start();


            m_responseMgrThread = new Thread(ResponseWorkerThread);
            m_responseMgrThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            m_responseMgrThread.Name = "Response Worker Thread";
            m_responseMgrThread.IsBackground = true;
            m_responseMgrThread.Start();
        }

        /// <summary>
        /// This function queues the requests so that the request manager can execute these requests
        /// </summary>
        /// <param name="request">The request to be executed</param>
        public void QueueRequest(IBelmeRixCommandRequest request)
        {
            CheckForDisposed();

            // The state is set before enqueueing, so the request thread never dequeues a request
            // still marked NOT_QUEUED.
            request.UpdateStateTo(BelmeRixCommandRequestState.QUEUED);
            m_requestQueue.Enqueue(request.RequestType, request);
        }

        protected void QueueResponseData(BelmeRixResponsePriority urgency, BelmeRixDonglePacket responseData)
        {
            // Throws ObjectDisposedException after Dispose, so packet producers must stop before
            // the manager is disposed.
            CheckForDisposed();

            m_responseQueue.Enqueue(urgency, responseData);
        }

        private void CheckOnResponseWorkerThread()
        {
            if (!IsOnReponseWorkerThread)
            {
                throw new InvalidOperationException("This operation must be excuted only from Response Worker thread");
            }
        }

        private void CheckOnRequestWorkerThread()
        {
            if (!IsOnRequestWorkerThread)
            {
                throw new InvalidOperationException("This operation must be excuted only from Request Worker thread");
            }
        }

        private void CheckForDisposed()
        {
            if (m_disposed)
            {
                throw new ObjectDisposedException(this.GetType().FullName);
            }
        }

        private void RequestWorkerThread()
        {
            while (!m_disposed)
            {
                IBelmeRixCommandRequest belmeRixRequest = m_requestQueue.Dequeue();

                // It is possible that the dequeue operation can return NULL either when the queue is empty or when the queue has been 'disposed'
                if ((!m_disposed) && (null != belmeRixRequest))
                {
                    belmeRixRequest.UpdateStateTo(BelmeRixCommandRequestState.EXECUTING);

                    // The handler is attached on the worker just before execution, so a timeout
                    // raised before the request is dequeued does not reach this manager.
                    belmeRixRequest.RequestTimedOut += (object sender, BelmeRixCommandRequestTimedOutEventArgs e) =>
                    {
                        RequestTimedOut(e);
                    };

                    // When PrepareForExecute returns false the request is skipped: neither Execute
                    // nor RequestExecuted runs, and its state stays EXECUTING.
                    if (PrepareForExecute(belmeRixRequest))
                    {
                        try
                        {
                            belmeRixRequest.Execute();
                            // Runs only if Execute returns without throwing; an exception skips it
                            // and goes to the log below.
                            RequestExecuted(belmeRixRequest);
                        }
                        catch(Exception ex)
                        {
                            //since we launch a thread of our own to perform this task, any exceptions which 
                            //happen need to be caught and logged here, otherwise the application crashes.
                            CyApp app = CyApp.GetCurrentApp();
                            // With no current app or no message manager, the exception is dropped
                            // and the loop continues with the next request.
                            if (null != app && null != app.MessageManager)
                            {
                                app.MessageManager.LogFileWriteLine(ex.Message);
                                app.MessageManager.LogFileWriteLine(ex.StackTrace);

                                if (null != ex.InnerException)
                                {
                                    app.MessageManager.LogFileWriteLine(ex.InnerException.Message);
                                    app.MessageManager.LogFileWriteLine(ex.InnerException.StackTrace);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ResponseWorkerThread()
        {
            while (!m_disposed)
            {
                BelmeRixDonglePacket responseData = m_responseQueue.Dequeue();

                // It is possible that the dequeue operation can return NULL either when the queue is empty or when the queue has been 'disposed'
                if ((null != responseData) && (!m_disposed))
                {
                    // NotifyResponse runs on this single thread, one packet at a time, in dequeue
                    // order.
                    NotifyResponse(responseData);
                }
            }
        }


        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Setting the flag first lets each loop exit at its next check. Disposing the
                // queues makes Dequeue return null, as the worker comments note. Dispose does not
                // wait for either thread, so a request already executing runs to its end.
                m_disposed = true;

                m_requestQueue.Dispose();
                m_responseQueue.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BelmeRixDeviceIoAsyncMgr()
        {
            this.Dispose(false);
        }
    }
}
