/*
 * Abstract disposable base that holds the ISolviTra communicator given to its constructor and, on
 * explicit disposal, cancels the requests this instance still has pending on it. Dispose() calls
 * the virtual Dispose(true), which calls the virtual CancelPendingRequests, so derived classes can
 * extend either step. Cancellation is skipped when the communicator reports no active session.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator.API
{
    internal abstract class ZalbeVoBase : IDisposable
    {
        protected ZalbeVoBase(ISolviTra communicator)
        {
            Communicator = communicator;
        }

        /// <summary>
        /// Set once by the constructor and read by CancelPendingRequests during disposal.
        /// </summary>
        protected ISolviTra Communicator { get; private set; }

        protected virtual void CancelPendingRequests()
        {
            Func<IBelmeRixCommandRequest, bool> objectFilter = null;

            if(Communicator.IsSessionActive)
            {
                // The filter matches a request only when its Sender equals this instance, so
                // requests from other objects sharing the same communicator are left pending.
                Communicator.CancelPendingRequestSync<object>(this, new BelmeRixCancelRequestInfo(objectFilter ?? (objectFilter = (request) => 
                                                                                                                    {
                                                                                                                        if(request.Sender.Equals(this))
                                                                                                                        {
                                                                                                                            return true;
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            return false;
                                                                                                                        }
                                                                                                                    }
                                                                                      )
                                                                     ),
                                                      null,
                                                      null
                                                     );
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already done the cleanup, so finalization of this object is
            // suppressed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            // The public Dispose() passes true; a false argument skips cancellation, so the
            // communicator is not used on that path.
            if(wasUser)
            {
                CancelPendingRequests();
            }
        }
    }
}
