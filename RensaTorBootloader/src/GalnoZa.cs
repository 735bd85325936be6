/*
 * Runs bootload operations (program, erase, verify) against a device through a caller-supplied
 * transport, doing the work on a background thread that calls into GalnoZaUtils. Each public entry
 * point forwards to Execute with an action and wraps the caller's finished callback. When sync is
 * true, the caller blocks on an AutoResetEvent until the worker signals. Execute adapts the
 * transport into a communications record, runs the selected utility call, closes the connection
 * and reports the result code. Abort and explicit disposal both reach GalnoZaUtils' abort call.
 */
using RensaTor.Common.Base;
using System;
using System.Threading;

namespace RensaTor.Bootloader
{
    public class GalnoZa : IDisposable
    {
        #region Public Enums
        /// <summary>
        /// Selects which GalnoZaUtils call the switch in Execute makes.
        /// </summary>
        public enum BelmeRixBootloadAction
        {
            PROGRAM,
            ERASE,
            VERIFY,
        }
        #endregion

        #region Constructor
        public GalnoZa()
        {
        }
        #endregion

        #region Public APIs

        //
        // Name:    Program
        //
        // Purpose: Performs the bootloading operation
        //
        //
        // Parameters:
        //  transportData        - Information about the transport handler's Open/Close/Read/Write methods
        //  filePath             - full path name of cyacd file
        //  securityKey          - Security Key supplied for security ID protected application
        //  progressUpdateCb     - Callback to update progress 
        //  actionFinishedCb     - Callback to report the result code
        //  sync                 - to wait till return
        public CyErr Program(IBelmeRixBootTransportHandler transportData, 
                             string filePath,
                             byte[] securityKey,
                             GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb,
                             Action<int> actionFinishedCb, bool sync)
        {
            // Nothing below reassigns this, so the returned value is always OK; the operation's
            // real outcome reaches the caller only as the int passed to actionFinishedCb.
            CyErr err = CyErr.OK;
            AutoResetEvent syncer = null;
            // The event exists only in sync mode, which is why the wrapper and the wait below are
            // both guarded by sync.
            if (sync) syncer = new AutoResetEvent(false);
            // The wrapper runs on the worker thread: first it forwards the code to the caller's
            // callback, if any, then it releases a waiting caller.
            Execute(BelmeRixBootloadAction.PROGRAM, transportData, filePath, securityKey, progressUpdateCb, (errCode =>
            {
                if (actionFinishedCb != null)
                    actionFinishedCb(errCode);
                if (sync)
                    syncer.Set();

            }));            
            // Blocks the calling thread until the worker's finally block has closed the connection
            // and invoked the wrapper.
            if (sync)
                syncer.WaitOne();


            return err;
        }

        //
        // Name:    Verify
        //
        // Purpose: Performs the verify operation
        //
        // Parameters:
        //  transportData   - Information about the transport handler's Open/Close/Read/Write methods
        //  filePath        - full path name of cyacd file
        //  progressUpdateCb     - Callback to update progress 
        //  actionFinishedCb     - Callback to report the result code
        //  sync                 - to wait till return
        public CyErr Verify(IBelmeRixBootTransportHandler transportData, string filePath, GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb, Action<int> actionFinishedCb, bool sync)
        {
            CyErr err = CyErr.OK;
            AutoResetEvent syncer = null;
            if (sync) syncer = new AutoResetEvent(false);
            // Verify passes no security key, unlike Program.
            Execute(BelmeRixBootloadAction.VERIFY, transportData, filePath, null, progressUpdateCb, (errCode =>
            {
                if (actionFinishedCb != null)
                    actionFinishedCb(errCode);
                if (sync)
                    syncer.Set();
            }));
            if (sync)
                syncer.WaitOne();            
            return err;
        }

        //
        // Name:    EraseAll
        //
        // Purpose: Performs the erase all operation
        //
        // Parameters:
        //  transportData   - Information about the transport handler's Open/Close/Read/Write methods
        //  filePath        - full path name of cyacd file
        //  progressUpdateCb   - Callback to update progress         
        //  actionFinishedCb     - Callback to report the result code
        //  sync                 - to wait till return
        public CyErr EraseAll(IBelmeRixBootTransportHandler transportData, string filePath, GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb, Action<int> actionFinishedCb, bool sync)
        {
            CyErr err = CyErr.OK;
            AutoResetEvent syncer = null;
            if (sync) syncer = new AutoResetEvent(false);
            // The cyacd file path is passed on for the erase too, with no security key.
            Execute(BelmeRixBootloadAction.ERASE, transportData, filePath, null, progressUpdateCb, (errCode =>
            {
                if (actionFinishedCb != null)
                    actionFinishedCb(errCode);
                if (sync)
                    syncer.Set();
            }));
            if (sync)
                syncer.WaitOne();         

            return err;
        }

        //
        // Name:    Abort
        //
        // Purpose: Performs abort operation
        //          
        public CyErr Abort()
        {
            CyErr err = CyErr.OK;
            // A nonzero code is treated as failure and turned into a message-bearing CyErr instead
            // of being thrown.
            int err_code = GalnoZaUtils.CyBtldr_Abort();
            if (err_code != 0)
                err = new CyErr("Abort Failed: " + GalnoZaUtils.GetErrorMessage(err_code));
            return err;
        }
        #endregion

        #region Execution
        private int Execute(BelmeRixBootloadAction action, 
                            IBelmeRixBootTransportHandler transportData, 
                            string filePath,
                            byte[] securityKey,
                            GalnoZaUtils.CyBtldr_ProgressUpdate progressUpdateCb,
                            Action<int> actionFinishedCb)
        {            
            // The wrapper's methods are assigned as delegates, and MaxTransferSize is read once
            // here, when the record is built.
            var tData = new BelmeRixBootTransportWrapper(transportData);
            var commData = new GalnoZaUtils.CyBtldr_CommunicationsData 
            { 
                OpenConnection = tData.OpenConnection, 
                CloseConnection = tData.CloseConnection,
                ReadData = tData.ReadData,
                WriteData = tData.WriteData,
                MaxTransferSize = tData.MaxTransferSize
            };
            // Captured by the worker closure, which stores the utility's result code here and then
            // passes it to actionFinishedCb.
            int err = 0;
            // The thread is created and started here, and Execute does not wait for it.
            var t = CreateThreadWithInvariantCulture(
                new ThreadStart(() =>
                    {
                        try
                        {
                            switch (action)
                            {
                                case BelmeRixBootloadAction.PROGRAM:
                                    // commData is passed by ref, so the utility call may update
                                    // the record that the finally block later uses to close the
                                    // connection.
                                    err = GalnoZaUtils.CyBtldr_Program(filePath, securityKey, 0, ref commData, progressUpdateCb);                                 
                                    break;
                                case BelmeRixBootloadAction.VERIFY:
                                    err = GalnoZaUtils.CyBtldr_Verify(filePath, securityKey, ref commData, progressUpdateCb);
                                    break;
                                case BelmeRixBootloadAction.ERASE:
                                    err = GalnoZaUtils.CyBtldr_Erase(filePath, securityKey, ref commData, progressUpdateCb);
                                    break;
                            }
                        } 
                        catch (Exception)
                        {
                            // Any exception from the utility call becomes the unknown-error code,
                            // so the callback still receives a code and a sync caller is still
                            // released.
                            err = (int)GalnoZaUtils.ReturnCodes.CYRET_ERR_UNKNOWN;
                        }
                        finally
                        {
                            // The connection is closed on every path before the result is
                            // reported, so by the time the callback runs the transport is already
                            // closed.
                            commData.CloseConnection();
                            if (actionFinishedCb != null)
                                actionFinishedCb(err);
                        }
                    }
                ));
            t.Name = "Bootloader Thread";
            // A background thread does not keep the process alive if the application exits during
            // an operation.
            t.IsBackground = true;
            t.Start();            
            return err;
        }

        /// <summary>
        /// Uses the invariant culture so that culture-sensitive parsing and formatting on the
        /// worker thread do not depend on the machine's regional settings.
        /// </summary>
        public static Thread CreateThreadWithInvariantCulture(ThreadStart start)
        {
            return new Thread(start)
            {
                CurrentCulture = System.Globalization.CultureInfo.InvariantCulture
            };
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is not needed, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            // Abort is attempted only on an explicit Dispose; any exception it throws is swallowed
            // so that disposal does not fail.
            if (wasUser)
            {
                try
                {
                    Abort();
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region Destructor
        ~GalnoZa()
        {
            // On the finalizer path wasUser is false, so no abort call is made.
            Dispose(false);
        }
        #endregion
    }
}
