/*
 * Turns Cbfc commands and events of the BelmeRix protocol into log lines, and shuts down the
 * helper's log publishing. Each handler takes the base protocol object and converts it to its
 * concrete command or event type. If the current Level reaches the handler's threshold, it appends
 * a title line and then tab-indented fields through the shared LogAppend and Log* helpers. The
 * send-data and send-disconnect commands and every event log from LEVEL_1, while the registration
 * commands log only from LEVEL_2. Dispose marks the helper disposed, requests cancellation of the
 * publisher, disposes the message queue and then calls Set on m_logPublisherSync.
 */
using System;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.Automation;

namespace RensaTor.Common.Hardware
{
    public partial class BelmeRixCmdLogHelper : IBelmeRixCommandLogger, IDisposable
    {
        #region Inner Classes

        /// <summary>
        /// Only LEVEL_0 to LEVEL_3 are distinct values; every other member is an alias of one of
        /// them. Handlers compare with &gt;=, so a higher level also logs everything a lower one
        /// does. LEVEL_0 passes none of the checks in this file.
        /// </summary>
        public enum LogLevel
        {
            LEVEL_0,
            LEVEL_1,
            LEVEL_2,
            LEVEL_3,

            /// <summary>
            /// Because several names share one value, Enum.ToString on such a value may return any
            /// of its names. A switch also cannot have case labels for two aliases of the same
            /// value.
            /// </summary>
            LEVEL_UNDEFINED = LEVEL_0,
            LOG_NO_LOG = LEVEL_0,
            Normal = LEVEL_1,
            NORMAL = LEVEL_1,
            LogLevelBasic = LEVEL_1,
            LOG_TYPICAL = LEVEL_1,
            Verbose = LEVEL_2,
            VERBOSE = LEVEL_2,
            LOG_ONLY_RSP_EVENT = LEVEL_2,
            Debug = LEVEL_3,
            LOG_ALL = LEVEL_3
        }

        #endregion Inner Classes

        #region Commands


        /* Send data over EL2Cap CoC channel */
        private void LogCmdCbfcSendData(BelmeRixProtocolCmdBase obj)
        {
            // The conversion runs before the level check, so it happens on every call even when
            // nothing is logged; each handler below uses the same order.
            BelmeRixCmdCbfcSendData cmd = ConvertToType<BelmeRixCmdCbfcSendData>(obj);

            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogCmdCbfcSendData);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogLocalCID(cmd.LocalCID.Value);
                // The payload bytes are rendered by GetRawDataBytesAsString with a space between
                // them, as one tab-indented line after the handle and LocalCID lines.
                LogAppend("\t" + BelmeRixLogResource.LogDataFormat,
                    MelreLinUtils.GetRawDataBytesAsString(cmd.Data.Data, ' '));
            }
        }

        /* Disconnect EL2Cap CoC channel */
        private void LogCmdCbfcSendDisconnect(BelmeRixProtocolCmdBase obj)
        {
            // Only LocalCID is logged for this command; no connection handle is written.
            BelmeRixCmdCbfcSendDisconnect cmd = ConvertToType<BelmeRixCmdCbfcSendDisconnect>(obj);

            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogCmdCbfcSendDisconnect);
                LogLocalCID(cmd.LocalCID.Value);
            }
        }

        /* Register for L2CAP indications */
        private void LogCmdRegisterForCbfcConnectionIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRegisterForCbfcConnectionIndication cmd = ConvertToType<BelmeRixCmdRegisterForCbfcConnectionIndication>(obj);

            // Registration commands need LEVEL_2 (Verbose), so at LEVEL_1 (Normal) they produce no
            // output while sends, disconnects and events still do.
            if (Level >= LogLevel.LEVEL_2)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForCbfcConnectionIndication);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
            }
        }

        /* Register for EL2CAP indications */
        private void LogCmdRegisterForCbfcDisconnectIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRegisterForCbfcDisconnectIndication cmd = ConvertToType<BelmeRixCmdRegisterForCbfcDisconnectIndication>(obj);

            // The title comes first, then the connection handle, then LocalCID, the same order as
            // the send-data command.
            if (Level >= LogLevel.LEVEL_2)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForCbfcDisconnectIndication);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogLocalCID(cmd.LocalCID.Value);
            }
        }

        /* Register for EL2CAP received data notification */
        private void LogCmdRegisterForCbfcDataReceivedNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRegisterForCbfcDataReceivedNotification cmd = ConvertToType<BelmeRixCmdRegisterForCbfcDataReceivedNotification>(obj);

            if (Level >= LogLevel.LEVEL_2)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForCbfcDataReceivedNotification);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogLocalCID(cmd.LocalCID.Value);
            }
        }

        /* Register for EL2Cap Rx Credit Increment indication */
        private void LogCmdRegisterForCbfcRxCreditIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRegisterForCbfcRxCreditIndication cmd = ConvertToType<BelmeRixCmdRegisterForCbfcRxCreditIndication>(obj);

            if (Level >= LogLevel.LEVEL_2)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForCbfcRxCreditIndication);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogLocalCID(cmd.LocalCID.Value);
            }
        }

        /* Register for EL2Cap Tx Credit Increment indication */
        private void LogCmdRegisterForCbfcTxCreditIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixCmdRegisterForCbfcTxCreditIndication cmd = ConvertToType<BelmeRixCmdRegisterForCbfcTxCreditIndication>(obj);

            if (Level >= LogLevel.LEVEL_2)
            {
                LogAppend(BelmeRixLogResource.LogCmdRegisterForCbfcTxCreditIndication);
                LogConnectionHandle(cmd.ConnectionHandle.Value);
                LogLocalCID(cmd.LocalCID.Value);
            }
        }

        #endregion Commands

        #region Events

        /* Indicates connection event */
        private void LogEvtCbfcConnectionIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcConnectionIndication evt = ConvertToType<BelmeRixEvtCbfcConnectionIndication>(obj);

            // The fields always follow the title in a fixed order: handle, LocalCID, LocalPSM,
            // MTU, MPS and Credit.
            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcConnectionIndication);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                LogLocalCID(evt.LocalCID.Value);
                LogLocalPSM(evt.LocalPSM.Value);
                LogMTU(evt.MTU.Value);
                LogMPS(evt.MPS.Value);
                LogCredit(evt.Credit.Value);
            }
        }

        /* Confirmation event */
        private void LogEvtCbfcConnectionConfirmation(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcConnectionConfirmation evt = ConvertToType<BelmeRixEvtCbfcConnectionConfirmation>(obj);

            // The confirmation repeats the indication's fields except LocalPSM, with the response
            // code between LocalCID and MTU.
            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcConnectionConfirmation);
                LogConnectionHandle(evt.ConnectionHandle.Value);
                LogLocalCID(evt.LocalCID.Value);
                // The ushort response code is converted to BelmeRixAutoL2CapCbfcResponseResult before
                // formatting, so the enum value is printed rather than the bare number.
                LogAppend("\t" + BelmeRixLogResource.LogResponseCodeFormat,
                    MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoL2CapCbfcResponseResult, ushort>(evt.ResponseCode.Value));
                LogMTU(evt.MTU.Value);
                LogMPS(evt.MPS.Value);
                LogCredit(evt.Credit.Value);
            }
        }

        /* Indicates disconnection event */
        private void LogEvtCbfcDisconnectIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcDisconnectIndication evt = ConvertToType<BelmeRixEvtCbfcDisconnectIndication>(obj);

            // Only LocalCID is logged; unlike the connection events, no connection handle is
            // written.
            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcDisconnectIndication);
                LogLocalCID(evt.LocalCID.Value);
            }
        }

        /* Confirmation event */
        private void LogEvtCbfcDisconnectConfirmation(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcDisconnectConfirmation evt = ConvertToType<BelmeRixEvtCbfcDisconnectConfirmation>(obj);

            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcDisconnectConfirmation);
                LogLocalCID(evt.LocalCID.Value);
                // Result goes through the same conversion as the connection response code and uses
                // the response-code format, not LogResultFormat.
                LogAppend("\t" + BelmeRixLogResource.LogResponseCodeFormat,
                    MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoL2CapCbfcResponseResult, ushort>(evt.Result.Value));
            }
        }

        /* Indicates EL2Cap CoC channel data received event */
        private void LogEvtCbfcDataReceivedNotification(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcDataReceivedNotification evt = ConvertToType<BelmeRixEvtCbfcDataReceivedNotification>(obj);

            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcDataReceivedNotification);
                LogLocalCID(evt.LocalCID.Value);
                // A result line is written between LocalCID and the data bytes. The data uses the
                // same space-separated rendering as the send-data command.
                LogAppend("\t" + BelmeRixLogResource.LogResponseCodeFormat,
                    MelreLinBaseUtils.ConvertValueToEnum<BelmeRixAutoL2CapCbfcResponseResult, ushort>(evt.Result.Value));
                LogAppend("\t" + BelmeRixLogResource.LogDataFormat,
                    MelreLinUtils.GetRawDataBytesAsString(evt.Data.Data, ' '));
            }
        }

        /* Indicates EL2Cap Rx Credit value increment event */
        private void LogEvtCbfcRxCreditIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcRxCreditIndication evt = ConvertToType<BelmeRixEvtCbfcRxCreditIndication>(obj);

            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcRxCreditIndication);
                LogLocalCID(evt.LocalCID.Value);
                // The Rx and Tx credit events log the same two fields; only the title resource
                // differs.
                LogCredit(evt.Credit.Value);
            }
        }

        /* Indicates EL2Cap Tx Credit value increment event */
        private void LogEvtCbfcTxCreditIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcTxCreditIndication evt = ConvertToType<BelmeRixEvtCbfcTxCreditIndication>(obj);

            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcTxCreditIndication);
                LogLocalCID(evt.LocalCID.Value);
                LogCredit(evt.Credit.Value);
            }
        }

        /* Indicates EL2Cap data write indication event */
        private void LogEvtCbfcDataWriteIndication(BelmeRixProtocolCmdBase obj)
        {
            BelmeRixEvtCbfcDataWriteIndication evt = ConvertToType<BelmeRixEvtCbfcDataWriteIndication>(obj);

            if (Level >= LogLevel.LEVEL_1)
            {
                LogAppend(BelmeRixLogResource.LogEvtCbfcDataWriteIndication);
                LogLocalCID(evt.LocalCID.Value);
                // Unlike the other result fields here, this one is formatted directly, with no
                // conversion to BelmeRixAutoL2CapCbfcResponseResult.
                LogAppend("\t" + BelmeRixLogResource.LogResultFormat, evt.Result.Value);
            }
        }

        #endregion Events

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path does any work. The finalizer passes false, so it leaves
        /// the lock, publisher, queue and m_logPublisherSync untouched.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser == true)
            {
                // The flag is written while holding m_lock, and before the publisher and queue are
                // shut down below.
                lock (m_lock)
                {
                    m_disposed = true;
                }

                m_logPublisher.CancelAsync();
                m_logMsgQueue.Dispose();

                // Set comes last, so anything waiting on m_logPublisherSync is released only after
                // cancellation has been requested and the queue has been disposed.
                m_logPublisherSync.Set();
            }
        }

        ~BelmeRixCmdLogHelper()
        {
            Dispose(false);
        }

        #endregion Dispose
    }
}
