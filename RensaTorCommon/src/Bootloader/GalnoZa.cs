/*
 * Runs firmware program, verify and erase operations through the native bootloader library, each
 * on its own background thread. Each public operation hands Execute an action and a completion
 * callback. Execute wraps the caller's transport into the library's callback struct, runs the
 * matching native call, closes the connection and then reports the integer result. With sync set,
 * the caller blocks on an AutoResetEvent until that report arrives; otherwise it returns at once.
 * Abort and Dispose both go through the library's abort entry point.
 */
using System;
using System.Threading;

using RensaTor.Common.Base;

namespace RensaTor.Common.Bootloader
{
    public class GalnoZa : IDisposable
    {
        /// <summary>
        /// Chooses which native entry point Execute's thread calls.
        /// </summary>
        public enum BelmeRixBootloadAction
        {
            PROGRAM,
            ERASE,
            VERIFY,
        };

        public CyErr Program(IBelmeRixBootTransportHandler transportData,
            String filePath, GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb, Action<int> actionFinishedCb, bool sync)
        {
            CyErr err = CyErr.OK;

            // The event exists only in sync mode. The completion lambda sets it after the caller's
            // own callback has run, so WaitOne returns only once that callback is done.
            AutoResetEvent syncer = null;
            if (sync)
            {
                syncer = new AutoResetEvent(false);
            }
            Execute(BelmeRixBootloadAction.PROGRAM, transportData, filePath, progressUpdateCb,
                (int errCode) =>
                    {
                        if (actionFinishedCb != null)
                            actionFinishedCb(errCode);

                        if (sync)
                            syncer.Set();
                    });
            if (sync)
            {
                syncer.WaitOne();
            }
            // err is never reassigned, so this returns CyErr.OK; the library's result code reaches
            // callers only through actionFinishedCb.
            return err;
        }

        /// <summary>
        /// Same blocking and callback pattern as Program, but runs the native verify against the
        /// file.
        /// </summary>
        public CyErr Verify(IBelmeRixBootTransportHandler transportData,
           String filePath, GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb, Action<int> actionFinishedCb, bool sync)
        {
            CyErr err = CyErr.OK;
            AutoResetEvent syncer = null;
            if (sync)
            {
                syncer = new AutoResetEvent(false);
            }
            Execute(BelmeRixBootloadAction.VERIFY, transportData, filePath, progressUpdateCb,
                    (int errCode) =>
                    {
                        if (actionFinishedCb != null)
                            actionFinishedCb(errCode);

                        if (sync)
                            syncer.Set();
                    });
            if (sync)
            {
                syncer.WaitOne();
            }
            return err;
        }

        /// <summary>
        /// Same pattern as Program; the file path is also passed to the native erase call.
        /// </summary>
        public CyErr EraseAll(IBelmeRixBootTransportHandler transportData,
           String filePath, GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb, Action<int> actionFinishedCb, bool sync)
        {
            CyErr err = CyErr.OK;
            AutoResetEvent syncer = null;
            if (sync)
            {
                syncer = new AutoResetEvent(false);
            }
            Execute(BelmeRixBootloadAction.ERASE, transportData, filePath, progressUpdateCb,
                    (int errCode) =>
                    {
                        if (actionFinishedCb != null)
                            actionFinishedCb(errCode);

                        if (sync)
                            syncer.Set();

                    });
            if (sync)
            {
                syncer.WaitOne();
            }
            return err;
        }

        /// <summary>
        /// A nonzero code from the library becomes a CyErr whose text comes from GetErrorMessage,
        /// for example 0x0F gives the unknown-error message.
        /// </summary>
        public CyErr Abort()
        {
            CyErr err = CyErr.OK;

            int errCode = GalnoZaUtils.CyBtldr_Abort();
            if (errCode != 0)
            {
                err = new CyErr("Abort Failed: " + GalnoZaUtils.GetErrorMessage(errCode));
            }
            return err;
        }

        /// <summary>
        /// Starts the work and returns without waiting for it to finish. The outcome is delivered
        /// by calling actionFinishedCb with the native return code on the worker thread.
        /// </summary>
        private int Execute(BelmeRixBootloadAction action, IBelmeRixBootTransportHandler transportData,
            String filePath, GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb, Action<int> actionFinishedCb)
        {
            BelmeRixBootTransportWrapper wrap = new BelmeRixBootTransportWrapper(transportData);

            // The worker lambda captures this struct, so the wrapper delegates stay reachable
            // while native code may call them.
            GalnoZaUtils.CyBtldr_CommunicationsData commData = new GalnoZaUtils.CyBtldr_CommunicationsData()
            {
                OpenConnection = wrap.OpenConnection,
                CloseConnection = wrap.CloseConnection, 
                ReadData = wrap.ReadData,
                WriteData = wrap.WriteData,
                MaxTransferSize = wrap.MaxTransferSize
            };
            int _err = 0;

            Thread th = CyBasic.CreateThreadWithInvariantCulture(() =>
            {
                try
                {
                    switch (action)
                    {
                        case BelmeRixBootloadAction.PROGRAM:
                            _err = GalnoZaUtils.CyBtldr_Program(filePath, ref commData, progressUpdateCb);
                            break;
                        case BelmeRixBootloadAction.VERIFY:
                            _err = GalnoZaUtils.CyBtldr_Verify(filePath, ref commData, progressUpdateCb);
                            break;
                        case BelmeRixBootloadAction.ERASE:
                            _err = GalnoZaUtils.CyBtldr_Erase(filePath, ref commData, progressUpdateCb);
                            break;
                        // An unmatched action leaves _err at 0 but still closes the connection and
                        // invokes the callback.
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    // A managed exception, for example one thrown from a transport callback, is
                    // reported as CYRET_ERR_UNKNOWN (0x0F).
                    _err = (int)GalnoZaUtils.ReturnCodes.CYRET_ERR_UNKNOWN;
                }
                finally
                {
                    // Disconnects on every path, including after an exception, before the callback
                    // runs.
                    commData.CloseConnection();
                    if (actionFinishedCb != null)
                    {
                        actionFinishedCb(_err);
                    }
                }
            });
            th.Name = "Bootloader Thread";
            // Background status keeps a running bootload from holding the process open at exit.
            th.IsBackground = true;
            th.Start();

            // Read immediately after Start, before the worker has necessarily assigned it.
            return _err;
        }

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose aborts a running operation, wrapped so that any exception from
        /// it is swallowed; the finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean wasUser)
        {
            if (wasUser)
            {
                RensaTor.Common.Compatibility.Net20.Action act = () => { Abort(); };
                MelreLinUtils.ExceptionSafeCall(act);
            }
        }

        #region Destructor

        ~GalnoZa()
        {
            Dispose(false);
        }

        #endregion

        #endregion
    }
}
