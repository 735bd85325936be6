using System;
using System.Diagnostics;

using RensaTor.Common.Base;

namespace RensaTor.Bootloader
{
    /// <summary>
    /// Wrapper class on top of bootloader API's to easily interface with BLE devices bootloader service.
    /// Applications can create the object of this class and initiate the programming and check the return status and take necessary action as required by the application.
    /// </summary>
    public class BelmeRixOtaBootloader : IDisposable
    {
        #region Public Interfaces

        /// <summary>
        /// Getter property to know if any bootloader operation is in progress
        /// </summary>
        public bool IsActionInProgress
        {
            get { lock (m_lock) { return m_actionInProgress; } }
            private set { lock (m_lock) { if (m_actionInProgress != value) { m_actionInProgress = value; } } }
        }

        /// <summary>
        /// Getter property to know the bootloader action being executed currently.
        /// </summary>
        public GalnoZa.BelmeRixBootloadAction CurrentAction
        {
            get { lock (m_lock) { return m_action; } }
            private set { lock (m_lock) { if (m_action != value) { m_action = value; } } }
        }

        /// <summary>
        /// Interface to start bootloading process on connected BLE device.
        /// It is important for the caller of this API to provide proper IBelmeRixBootTransportHandler and ICyUpdateHandler implementations.
        /// </summary>
        /// <param name="filePath">Absolute file path of the bootloader file</param>
        /// <param name="securityKey">Security key for bootloadable</param>
        /// <param name="bootloaderHandler">IBelmeRixBootTransportHandler interface implementation</param>
        /// <param name="updateHandler">ICyUpdateHandler interface implementation</param>
        /// <param name="sync">flag indicating whether to wait till programming is completed</param>
        /// <returns>CyErr object providing the error code and the error message as described in GalnoZaResources file</returns>
        public CyErr Program(string filePath, byte[] securityKey, IBelmeRixBootTransportHandler bootloaderHandler, ICyUpdateHandler updateHandler, bool sync)
        {
            CyErr result = CyErr.OK;

            if (!IsActionInProgress)
            {
                int progressDivider;
                lock (m_lock)
                {
                    // Both handlers are replaced under the same lock that ActionFinished holds
                    // when clearing them.
                    m_transportHandler = bootloaderHandler;
                    m_updateHandler = updateHandler;
                }
                // Reset before Start so the elapsed time reported in ActionFinished covers only
                // this run.
                m_stopWatch.Reset();
                m_stopWatch.Start();
                // Every line of the file except one counts as a progress step, so a 201-line file
                // gives 200 steps. A one-line file makes the divider zero, and the double division
                // below then yields infinity instead of throwing.
                progressDivider = System.IO.File.ReadAllLines(filePath).Length - 1;
                // With 200 steps, each ProgressUpdate call adds 0.5, so the percentage reaches 100
                // after the last step.
                m_progressStepSize = 100.0 / progressDivider;
                m_progress = 0;
                // Set before starting because ActionFinished clears the flag. Setting it after a
                // synchronous run would leave it at true once the run had already finished.
                IsActionInProgress = true;
                result = m_bootloader.Program(m_transportHandler, filePath, securityKey, ProgressUpdate, ActionFinished, sync);
            }
            else
            {
                // A call made while a run is active is refused without touching the current
                // handlers, stopwatch or progress.
                result = new CyErr(GalnoZaResources.BootloaderOperationAlreadyInProgress);
            }

            return result;
        }

        /// <summary>
        /// Interface to abort the current bootloader action
        /// </summary>
        /// <returns>CyErr object providing the error code and the error message as described in GalnoZaResources file</returns>
        public CyErr Abort()
        {
            CyErr result = CyErr.OK;

            if (IsActionInProgress)
            {
                try
                {
                    // A true result means the update handler has taken care of the abort itself,
                    // and the bootloader is left running. Only a false result asks the bootloader
                    // to abort.
                    if (!m_updateHandler.HandleAbort())
                    {
                        result = m_bootloader.Abort();
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from either abort path are returned as an error rather than
                    // thrown.
                    result = new CyErr(e);
                }
            }

            return result;
        }
        #endregion Public Interfaces

        private readonly object m_lock = new object();
        #region Internal members
        /// <summary>
        /// Constructor to create the object.
        /// </summary>
        /// <param name="bootloader">bootloader object</param>
        public BelmeRixOtaBootloader(GalnoZa bootloader)
        {
            m_bootloader = bootloader;
            m_transportHandler = null;
            m_stopWatch = new Stopwatch();
            m_disposed = false;
        }

        /// <summary>
        /// Getter property to know whether object is disposed or not
        /// </summary>
        private bool IsDisposed
        {
            get { lock (m_lock) { return m_disposed; } }
            set { lock (m_lock) { if (m_disposed != value) { m_disposed = value; } } }
        }

        #endregion Internal members

        #region Private Members
        /// <summary>
        /// BLE device bootloader object
        /// </summary>
        private GalnoZa m_bootloader;

        /// <summary>
        /// BLE bootloader transport handler
        /// </summary>
        private IBelmeRixBootTransportHandler m_transportHandler;

        /// <summary>
        /// Object to notify bootloading status
        /// </summary>
        private ICyUpdateHandler m_updateHandler;

        /// <summary>
        /// flag to indicate bootloading action in progress
        /// </summary>
        private bool m_actionInProgress;

        /// <summary>
        /// Bootloader action
        /// </summary>
        private GalnoZa.BelmeRixBootloadAction m_action;

        /// <summary>
        /// Stopwatch object to notify progress time
        /// </summary>
        private Stopwatch m_stopWatch;

        /// <summary>
        /// Variable to track bootloading progress
        /// </summary>
        private double m_progress;

        /// <summary>
        /// Progress step value
        /// </summary>
        private double m_progressStepSize;

        /// <summary>
        /// object disposable flag
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Method to receive progress update from bootloader layers
        /// </summary>
        /// <param name="arrayID">array id of the bootloadable</param>
        /// <param name="rowNum">bootloadable row number</param>
        private void ProgressUpdate(byte arrayID, UInt16 rowNum)
        {
            int progressPercentage = 0;

            lock (m_lock)
            {
                m_progress += m_progressStepSize;
                // The cast truncates, so with a step of 0.5, three rows give 1.5 and report 1.
                progressPercentage = (int)(m_progress);
            }
            
            ///Notify progress percentage
            if (m_updateHandler != null)
            {
                m_updateHandler.ProgressUpdate(progressPercentage);
            }
        }

        /// <summary>
        /// Method called by bootloder layers to indicate that programming process is finished or errored out
        /// </summary>
        /// <param name="errorCode">Error code as defined in CyBtldrCommonDatatypes.h</param>
        private void ActionFinished(int errorCode)
        {
            // The completion work runs once. The transport handler is cleared below, so a repeated
            // call, or one arriving after Dispose, does nothing.
            if (m_transportHandler != null && !IsDisposed)
            {
                m_stopWatch.Stop();
                long timeElapsed = m_stopWatch.ElapsedMilliseconds;

                /// Notify the bootloading exit
                if (m_updateHandler != null)
                {
                    // The update handler is notified while the transport handler is still alive,
                    // before it is disposed and both references are cleared.
                    m_updateHandler.ActionFinished(errorCode, timeElapsed);
                }

                /// Dispose the transport handler
                lock (m_lock)
                {
                    IDisposable disposableObject = m_transportHandler as IDisposable;
                    if (disposableObject != null)
                    {
                        disposableObject.Dispose();
                    }

                    m_transportHandler = null;
                    m_updateHandler = null;
                }

                ///Turn off the flag
                IsActionInProgress = false;
            }
        }
        #endregion /// Private Members

        #region IDisposable implementation
        /// <summary>
        /// Releases the transport handler and the bootloader resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before garbage collection
        /// </summary>
        /// <param name="wasUser">True if the Dispose is called by user.
        /// False when called by the garbage collector</param>
        protected virtual void Dispose(bool wasUser)
        {
            // The finalizer path does nothing, as every field released here is a managed object.
            if (wasUser)
            {
                // Set first so that an ActionFinished arriving during or after disposal skips its
                // cleanup and notification.
                IsDisposed = true;

                // The transport handler is disposed here as well, so disposal during an unfinished
                // run still releases it.
                IDisposable disposableObject = m_transportHandler as IDisposable;
                if (disposableObject != null)
                {
                    disposableObject.Dispose();
                }

                m_transportHandler = null;
                m_bootloader = null;
                m_stopWatch = null;
            }
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~BelmeRixOtaBootloader()
        {
            Dispose(false);
        }
        #endregion /// IDisposable implementation

        #region Interface declaration to communicate with Ble Bootloader Client Application
        /// <summary>
        /// Interface exposed by the client application to communicate about the bootloading status during bootloading
        /// </summary>
        public interface ICyUpdateHandler
        {
            /// <summary>
            /// Method called by the bootloader to notify the progress of the bootloading
            /// </summary>
            /// <param name="progressPercentage">Percentage of the progress</param>
            void ProgressUpdate(int progressPercentage);

            /// <summary>
            /// Method called by the bootloader to notify application that bootloading process has finished with success or failure
            /// </summary>
            /// <param name="errorCode">Error code as defined in CyBtldrCommonDatatypes.h</param>
            /// <param name="ellapsedTimeInMilliSeconds">Timetaken for the operation</param>
            void ActionFinished(int errorCode, long ellapsedTimeInMilliSeconds);

            /// <summary>
            /// Method to handle abort requested by the user.
            /// Client application is responsible for killing the thread running the bootloader if this method is returning true.
            /// Bootloader wrapper library will not kill the bootloader thread in this case.
            /// </summary>
            /// <returns>Returns true is bootloader aborted successfully</returns>
            bool HandleAbort();
        }

        /// <summary>
        /// Write procedure to be adopted for a bootloader characteristic write
        /// </summary>
        public enum BelmeRixWriteProcedure
        {
            Unknown = 0,
            WriteWithoutResponse = 1,
            Write = 2,
            WriteLong = 3,
        }
        #endregion
    }
}
