namespace RensaTor.Profiles.GenericProfile
{
    using System;
    using System.Collections.Generic;
    using NorleNo.Common.Base; // For CyStsMsgMgr class & other Status & Message management classes
    using System.Windows.Forms;
    using static NorleNo.Common.Base.CyStsMsgDisp;
    using System.Resources;

    /// <summary>
    /// Static holder for the dialogs of the generic profile. Each status has a numbered method
    /// (M####) that builds and shows the dialog, and a named wrapper that only forwards to it.
    /// Every message is looked up under the group key "gpm" plus its own id. The id and the group
    /// must match the resource file's entries, or the built-in default text is shown.
    /// </summary>
    public sealed class gpm
    {
        /// <summary>
        /// Private constructor, so the class cannot be instantiated. All members are static and
        /// take the message manager as a parameter.
        /// </summary>
        private gpm()
        {
        }

        #region M1000
        /// <summary>
        /// <b>General gatt status:</b> GattInvalidOffset
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1000(CyStsMsgMgr msgMgr, string command)
        {
            // The default summary is used when no localized text exists for "gpm"/"M1000". Its
            // "{0}" is filled with the command name. For example, "Read" gives "Read failed.
            // Offset value is invalid.".
            String M1000_x_Sum_Default = "{0} failed. Offset value is invalid.";
            String M1000_x_Desc_Default = "The specified offset is not valid. The offset value is greater than the length of the value.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1000", M1000_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1000", M1000_x_Desc_Default);
            // String.Format throws FormatException if the summary has a placeholder index above
            // {0}, or an unmatched brace. The same applies to a localized summary.
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            // This returns the id shown with the dialog and fills docLoc, which ShowMsg needs.
            // That is why it must run before ShowMsg. The summary-is-format flag tells the manager
            // that msg is the already formatted summary.
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1000", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1000", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1000

        #region GattInvalidOffset
        /// <summary>
        /// <b>Gatt error code </b>: GattInvalidOffset
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>       
        internal static CyDialogResult GattInvalidOffset(CyStsMsgMgr msgMgr, string command)
        {
            // The named wrapper keeps callers independent of the message number. Changing the
            // number here re-targets every caller at once.
            return M1000(msgMgr, command);
        }
        #endregion GattInvalidOffset

        #region GattInvalidAttributeHandle

        #region M1001
        /// <summary>
        /// <b>General gatt status:</b> GattInvalidAttributeHandle
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1001(CyStsMsgMgr msgMgr, string command)
        {
            String M1001_x_Sum_Default = "{0} failed. Invalid attribute handle";
            String M1001_x_Desc_Default = "The attribute handle specified in the request is invalid. Check the attribute handle and try again";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1001", M1001_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1001", M1001_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1001", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1001", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1001

        #region GattInvalidAttributeHandle
        /// <summary>
        /// <b>Gatt error code </b>: GattInvalidAttributeHandle
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInvalidAttributeHandle(CyStsMsgMgr msgMgr, string command)
        {
            return M1001(msgMgr, command);
        }
        #endregion GattInvalidAttributeHandle
        
        #endregion GattInvalidAttributeHandle

        #region GattNullParamterNotAllowed

        #region M1002
        /// <summary>
        /// <b>General gatt status:</b> GattNullParamterNotAllowed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1002(CyStsMsgMgr msgMgr, string command)
        {
            String M1002_x_Sum_Default = "{0} failed. Parameter value cannot be null";
            String M1002_x_Desc_Default = "The parameter value cannot be null. Fix the issue and try again. ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1002", M1002_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1002", M1002_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1002", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1002", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1002

        #region GattNullParamterNotAllowed
        /// <summary>
        /// <b>Gatt error code </b>: GattNullParamterNotAllowed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattNullParamterNotAllowed(CyStsMsgMgr msgMgr, string command)
        {
            return M1002(msgMgr, command);
        }
        #endregion GattNullParamterNotAllowed
        
        #endregion GattNullParamterNotAllowed

        #region GattReadNotPermitted

        #region M1003
        /// <summary>
        /// <b>General gatt status:</b> GattReadNotPermitted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1003(CyStsMsgMgr msgMgr, string command)
        {
            String M1003_x_Sum_Default = "{0} failed. Read not permitted.";
            String M1003_x_Desc_Default = "Read is not permitted on at least one of the attributes. Check the attribute property in the attribute details tab.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1003", M1003_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1003", M1003_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1003", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1003", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1003

        #region GattReadNotPermitted
        /// <summary>
        /// <b>Gatt error code </b>: GattReadNotPermitted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattReadNotPermitted(CyStsMsgMgr msgMgr, string command)
        {
            return M1003(msgMgr, command);
        }
        #endregion GattReadNotPermitted
        
        #endregion GattReadNotPermitted

        #region GattWriteNotPermitted

        #region M1004
        /// <summary>
        /// <b>General gatt status:</b> GattWriteNotPermitted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1004(CyStsMsgMgr msgMgr, string command)
        {
            String M1004_x_Sum_Default = "{0} failed. Write not permitted.";
            String M1004_x_Desc_Default = "Write is not permitted on at least one of the attributes. Check the attribute property in the attribute details tab.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1004", M1004_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1004", M1004_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1004", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1004", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1004

        #region GattWriteNotPermitted
        /// <summary>
        /// <b>Gatt error code </b>: GattWriteNotPermitted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattWriteNotPermitted(CyStsMsgMgr msgMgr, string command)
        {
            return M1004(msgMgr, command);
        }
        #endregion GattWriteNotPermitted
        
        #endregion GattWriteNotPermitted

        #region GattInvalidPDU

        #region M1005
        /// <summary>
        /// <b>General gatt status:</b> GattInvalidPDU
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1005(CyStsMsgMgr msgMgr, string command)
        {
            String M1005_x_Sum_Default = "{0} failed. Invalid attribute PDU.";
            // Empty description: the dialog shows only the formatted summary. Any localized
            // description for M1005 still replaces it.
            String M1005_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1005", M1005_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1005", M1005_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1005", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1005", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1005

        #region GattInvalidPDU
        /// <summary>
        /// <b>Gatt error code </b>: GattInvalidPDU
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInvalidPDU(CyStsMsgMgr msgMgr, string command)
        {
            return M1005(msgMgr, command);
        }
        #endregion GattInvalidPDU
        
        #endregion GattInvalidPDU

        #region GattInsufficientAuthentication

        #region M1006
        /// <summary>
        /// <b>General gatt status:</b> GattInsufficientAuthentication
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1006(CyStsMsgMgr msgMgr, string command)
        {
            String M1006_x_Sum_Default = "{0} failed. Insufficient authentication.";
            String M1006_x_Desc_Default = "Attempt to access an attribute handle failed due to insufficient authentication. Authenticate the link and try again. The device security settings, in the master configuration settings dialog, needs to be changed to match with the peer device requirements. After changing the settings, re-initiate the pairing procedure.";
            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1006", M1006_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1006", M1006_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1006", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1006", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1006

        #region GattInsufficientAuthentication
        /// <summary>
        /// <b>Gatt error code </b>: GattInsufficientAuthentication
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInsufficientAuthentication(CyStsMsgMgr msgMgr, string command)
        {
            return M1006(msgMgr, command);
        }
        #endregion GattInsufficientAuthentication
        
        #endregion GattInsufficientAuthentication

        #region GattRequestNotSupported

        #region M1007
        /// <summary>
        /// <b>General gatt status:</b> GattRequestNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1007(CyStsMsgMgr msgMgr, string command)
        {
            String M1007_x_Sum_Default = "{0} failed. Request is not supported by the peripheral device.";
            String M1007_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1007", M1007_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1007", M1007_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1007", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1007", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1007

        #region GattRequestNotSupported
        /// <summary>
        /// <b>Gatt error code </b>: GattRequestNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattRequestNotSupported(CyStsMsgMgr msgMgr, string command)
        {
            return M1007(msgMgr, command);
        }
        #endregion GattRequestNotSupported
        
        #endregion GattRequestNotSupported

        #region GattInsufficientAuthorization

        #region M1008
        /// <summary>
        /// <b>General gatt status:</b> GattInsufficientAuthorization
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1008(CyStsMsgMgr msgMgr, string command)
        {
            String M1008_x_Sum_Default = "{0} failed. Insufficient authorization.";
            String M1008_x_Desc_Default = "The peripheral device does not provide you the authorization to access the attribute handle";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1008", M1008_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1008", M1008_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1008", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1008", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1008

        #region GattInsufficientAuthorization
        /// <summary>
        /// <b>Gatt error code </b>: GattInsufficientAuthorization
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInsufficientAuthorization(CyStsMsgMgr msgMgr, string command)
        {
            return M1008(msgMgr, command);
        }
        #endregion GattInsufficientAuthorization
        
        #endregion GattInsufficientAuthorization

        #region GattPrepareQueueFull

        #region M1009
        /// <summary>
        /// <b>General gatt status:</b> GattPrepareQueueFull
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1009(CyStsMsgMgr msgMgr, string command)
        {
            // This is the only GATT message that asks a question. Its text tells the user that
            // 'Yes' writes the queued data and 'No' discards it.
            String M1009_x_Sum_Default = "{0} failed. Prepare write queue of the peer device is full. Click 'Yes' to write the already queued data. Click 'No' to discard the data in the queue.";
            String M1009_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1009", M1009_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1009", M1009_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1009", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1009", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.YES_NO, docLoc);
        }
        #endregion M1009

        #region GattPrepareQueueFull
        /// <summary>
        /// <b>Gatt error code </b>: GattPrepareQueueFull
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattPrepareQueueFull(CyStsMsgMgr msgMgr, string command)
        {
            // Callers must act on the returned Yes/No to either execute or discard the prepared
            // writes. Nothing in this method does either.
            return M1009(msgMgr, command);
        }
        #endregion GattPrepareQueueFull
        
        #endregion GattPrepareQueueFull

        #region GattAttributeNotFound

        #region M1010
        /// <summary>
        /// <b>General gatt status:</b> GattAttributeNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1010(CyStsMsgMgr msgMgr, string command)
        {
            String M1010_x_Sum_Default = "{0} failed. Attribute not found";
            String M1010_x_Desc_Default = "No attribute of the specified attribute type was found within the given attribute handle range";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1010", M1010_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1010", M1010_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1010", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1010", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1010

        #region GattAttributeNotFound
        /// <summary>
        /// <b>Gatt error code </b>: GattAttributeNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattAttributeNotFound(CyStsMsgMgr msgMgr, string command)
        {
            return M1010(msgMgr, command);
        }
        #endregion GattAttributeNotFound
        
        #endregion GattAttributeNotFound

        #region GattAttributeNotLong

        #region M1011
        /// <summary>
        /// <b>General gatt status:</b> GattAttributeNotLong
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1011(CyStsMsgMgr msgMgr, string command)
        {
            String M1011_x_Sum_Default = "{0} failed. Attribute not long";
            String M1011_x_Desc_Default = "The attribute does not support read long or write long procedures. Use simple read or write procedure for the attribute";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1011", M1011_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1011", M1011_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1011", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1011", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1011

        #region GattAttributeNotLong
        /// <summary>
        /// <b>Gatt error code </b>: GattAttributeNotLong
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattAttributeNotLong(CyStsMsgMgr msgMgr, string command)
        {
            return M1011(msgMgr, command);
        }
        #endregion GattAttributeNotLong
        
        #endregion GattAttributeNotLong

        #region GattInsufficientEncryptionKeySize

        #region M1012
        /// <summary>
        /// <b>General gatt status:</b> GattInsufficientEncryptionKeySize
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1012(CyStsMsgMgr msgMgr, string command)
        {
            String M1012_x_Sum_Default = "{0} failed. Insufficient encryption key size";
            String M1012_x_Desc_Default = "Access to the attribute failed due to insufficient encryption key size. The peripheral device requires a minimum encryption key size which is greater than the current key size. Change the encryption key size in Master Configuration settings dialog and initiate pairing again, to apply the new encryption key size."	;

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1012", M1012_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1012", M1012_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1012", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1012", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1012

        #region GattInsufficientEncryptionKeySize
        /// <summary>
        /// <b>Gatt error code </b>: GattInsufficientEncryptionKeySize
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInsufficientEncryptionKeySize(CyStsMsgMgr msgMgr, string command)
        {
            return M1012(msgMgr, command);
        }
        #endregion GattInsufficientEncryptionKeySize
        
        #endregion GattInsufficientEncryptionKeySize

        #region GattInvalidAttributeValueLength

        #region M1013
        /// <summary>
        /// <b>General gatt status:</b> GattInvalidAttributeValueLength
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1013(CyStsMsgMgr msgMgr, string command)
        {
            String M1013_x_Sum_Default = "{0} failed. Invalid attribute value length";
            String M1013_x_Desc_Default = "The attribute value length is invalid for the operation";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1013", M1013_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1013", M1013_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1013", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1013", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1013

        #region GattInvalidAttributeValueLength
        /// <summary>
        /// <b>Gatt error code </b>: GattInvalidAttributeValueLength
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInvalidAttributeValueLength(CyStsMsgMgr msgMgr, string command)
        {
            return M1013(msgMgr, command);
        }
        #endregion GattInvalidAttributeValueLength
        
        #endregion GattInvalidAttributeValueLength

        #region GattUnlikelyError

        #region M1014
        /// <summary>
        /// <b>General gatt status:</b> GattUnlikelyError
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1014(CyStsMsgMgr msgMgr, string command)
        {
            String M1014_x_Sum_Default = "{0} failed. Unlikely error";
            String M1014_x_Desc_Default = "The request has encountered an error that was unlikely, and therefore could not complete the request";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1014", M1014_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1014", M1014_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1014", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1014", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1014

        #region GattUnlikelyError
        /// <summary>
        /// <b>Gatt error code </b>: GattUnlikelyError
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattUnlikelyError(CyStsMsgMgr msgMgr, string command)
        {
            return M1014(msgMgr, command);
        }
        #endregion GattUnlikelyError
        
        #endregion GattUnlikelyError

        #region GattInsufficientEncryption

        #region M1015
        /// <summary>
        /// <b>General gatt status:</b> GattInsufficientEncryption
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1015(CyStsMsgMgr msgMgr, string command)
        {
            String M1015_x_Sum_Default = "{0} failed. Insufficient encryption";
            String M1015_x_Desc_Default = "Access to the attribute failed due to insufficient encryption. Check the security mode and level in the Master Configuration settings dialog and initiate pairing again to encrypt the link.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1015", M1015_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1015", M1015_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1015", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1015", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1015

        #region GattInsufficientEncryption
        /// <summary>
        /// <b>Gatt error code </b>: GattInsufficientEncryption
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInsufficientEncryption(CyStsMsgMgr msgMgr, string command)
        {
            return M1015(msgMgr, command);
        }
        #endregion GattInsufficientEncryption
        
        #endregion GattInsufficientEncryption

        #region GattUnsupportedGroupType

        #region M1016
        /// <summary>
        /// <b>General gatt status:</b> GattUnsupportedGroupType
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1016(CyStsMsgMgr msgMgr, string command)
        {
            String M1016_x_Sum_Default = "{0} failed. Unsupported group type";
            String M1016_x_Desc_Default = "The attribute type is not a supported group attribute as defined by a higher layer specification";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1016", M1016_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1016", M1016_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1016", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1016", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1016

        #region GattUnsupportedGroupType
        /// <summary>
        /// <b>Gatt error code </b>: GattUnsupportedGroupType
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattUnsupportedGroupType(CyStsMsgMgr msgMgr, string command)
        {
            return M1016(msgMgr, command);
        }
        #endregion GattUnsupportedGroupType
        
        #endregion GattUnsupportedGroupType

        #region GattInsufficientResources

        #region M1017
        /// <summary>
        /// <b>General gatt status:</b> GattInsufficientResources
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1017(CyStsMsgMgr msgMgr, string command)
        {
            String M1017_x_Sum_Default = "{0} failed. Insufficient resources";
            String M1017_x_Desc_Default = "The peripheral device does not have the required resources to complete the request.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1017", M1017_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1017", M1017_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1017", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1017", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1017

        #region GattInsufficientResources
        /// <summary>
        /// <b>Gatt error code </b>: GattInsufficientResources
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInsufficientResources(CyStsMsgMgr msgMgr, string command)
        {
            return M1017(msgMgr, command);
        }
        #endregion GattInsufficientResources
        
        #endregion GattInsufficientResources

        #region GattUuidNotInBtSpace

        #region M1018
        /// <summary>
        /// <b>General gatt status:</b> GattUuidNotInBtSpace
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1018(CyStsMsgMgr msgMgr, string command)
        {
            String M1018_x_Sum_Default = "{0} failed. UUID not in Bluetooth space";
            String M1018_x_Desc_Default = "The specified UUID is not in the Bluetooth defined UUID space.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1018", M1018_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1018", M1018_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1018", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1018", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1018

        #region GattUuidNotInBtSpace
        /// <summary>
        /// <b>Gatt error code </b>: GattUuidNotInBtSpace
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattUuidNotInBtSpace(CyStsMsgMgr msgMgr, string command)
        {
            return M1018(msgMgr, command);
        }
        #endregion GattUuidNotInBtSpace
        
        #endregion GattUuidNotInBtSpace

        #region GattIncorrectUuidFormat

        #region M1019
        /// <summary>
        /// <b>General gatt status:</b> GattIncorrectUuidFormat
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1019(CyStsMsgMgr msgMgr, string command)
        {
            String M1019_x_Sum_Default = "{0} failed. Incorrect UUID format";
            String M1019_x_Desc_Default = "The format of the specified UUID is incorrect";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1019", M1019_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1019", M1019_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1019", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1019", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1019

        #region GattIncorrectUuidFormat
        /// <summary>
        /// <b>Gatt error code </b>: GattIncorrectUuidFormat
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattIncorrectUuidFormat(CyStsMsgMgr msgMgr, string command)
        {
            return M1019(msgMgr, command);
        }
        #endregion GattIncorrectUuidFormat
        
        #endregion GattIncorrectUuidFormat

        #region GattUuidFormatUnsupported

        #region M1020
        /// <summary>
        /// <b>General gatt status:</b> GattUuidFormatUnsupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1020(CyStsMsgMgr msgMgr, string command)
        {
            String M1020_x_Sum_Default = "{0} failed. UUID format not supported";
            String M1020_x_Desc_Default = "The specified UUID format is not supported";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1020", M1020_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1020", M1020_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1020", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1020", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1020

        #region GattUuidFormatUnsupported
        /// <summary>
        /// <b>Gatt error code </b>: GattUuidFormatUnsupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattUuidFormatUnsupported(CyStsMsgMgr msgMgr, string command)
        {
            return M1020(msgMgr, command);
        }
        #endregion GattUuidFormatUnsupported
        
        #endregion GattUuidFormatUnsupported

        #region GattCcdImproperlyConfigured

        #region M1021
        /// <summary>
        /// <b>General gatt status:</b> GattCcdImproperlyConfigured
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1021(CyStsMsgMgr msgMgr, string command)
        {
            String M1021_x_Sum_Default = "{0} failed. Client Characteristic Configuration Descriptor (CCCD) improperly configured.";
            String M1021_x_Desc_Default = "The CCCD is not configured as required by the profile or service";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1021", M1021_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1021", M1021_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1021", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1021", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1021

        #region GattCcdImproperlyConfigured
        /// <summary>
        /// <b>Gatt error code </b>: GattCcdImproperlyConfigured
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattCcdImproperlyConfigured(CyStsMsgMgr msgMgr, string command)
        {
            return M1021(msgMgr, command);
        }
        #endregion GattCcdImproperlyConfigured
        
        #endregion GattCcdImproperlyConfigured

        #region GattProcedureInProgress

        #region M1022
        /// <summary>
        /// <b>General gatt status:</b> GattProcedureInProgress
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1022(CyStsMsgMgr msgMgr, string command)
        {
            String M1022_x_Sum_Default = "{0} failed. GATT procedure already in-progress.";
            String M1022_x_Desc_Default = "This request cannot be serviced as a GATT procedure is already in-progress. Wait for the previous GATT procedure to complete and then try again.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1022", M1022_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1022", M1022_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1022", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1022", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1022

        #region GattProcedureInProgress
        /// <summary>
        /// <b>Gatt error code </b>: GattProcedureInProgress
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattProcedureInProgress(CyStsMsgMgr msgMgr, string command)
        {
            return M1022(msgMgr, command);
        }
        #endregion GattProcedureInProgress
        
        #endregion GattProcedureInProgress

        #region GattOutOfRange

        #region M1023
        /// <summary>
        /// <b>General gatt status:</b> GattOutOfRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1023(CyStsMsgMgr msgMgr, string command)
        {
            String M1023_x_Sum_Default = "{0} failed. Attribute value is out of range";
            String M1023_x_Desc_Default = "The attribute value is out of range as defined by the profile or service";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1023", M1023_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1023", M1023_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1023", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1023", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1023

        #region GattOutOfRange
        /// <summary>
        /// <b>Gatt error code </b>: GattOutOfRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattOutOfRange(CyStsMsgMgr msgMgr, string command)
        {
            return M1023(msgMgr, command);
        }
        #endregion GattOutOfRange
        
        #endregion GattOutOfRange

        #region GattMoreMatchingResultFound

        #region M1024
        /// <summary>
        /// <b>General gatt status:</b> GattMoreMatchingResultFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1024(CyStsMsgMgr msgMgr, string command)
        {
            // No "{0}" here. String.Format ignores the surplus command argument, so the summary is
            // shown unchanged.
            String M1024_x_Sum_Default = "More matching results found";
            String M1024_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1024", M1024_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1024", M1024_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1024", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1024", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1024

        #region GattMoreMatchingResultFound
        /// <summary>
        /// <b>Gatt error code </b>: GattMoreMatchingResultFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattMoreMatchingResultFound(CyStsMsgMgr msgMgr, string command)
        {
            return M1024(msgMgr, command);
        }
        #endregion GattMoreMatchingResultFound
        
        #endregion GattMoreMatchingResultFound

        #region GattNoMatchingResult

        #region M1025
        /// <summary>
        /// <b>General gatt status:</b> GattNoMatchingResult
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1025(CyStsMsgMgr msgMgr, string command)
        {
            String M1025_x_Sum_Default = "No matching result";
            String M1025_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1025", M1025_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1025", M1025_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1025", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1025", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1025

        #region GattNoMatchingResult
        /// <summary>
        /// <b>Gatt error code </b>: GattNoMatchingResult
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattNoMatchingResult(CyStsMsgMgr msgMgr, string command)
        {
            return M1025(msgMgr, command);
        }
        #endregion GattNoMatchingResult
        
        #endregion GattNoMatchingResult

        #region GattHandleNotFound

        #region M1026
        /// <summary>
        /// <b>General gatt status:</b> GattHandleNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1026(CyStsMsgMgr msgMgr, string command)
        {
            String M1026_x_Sum_Default = "{0} failed. Attribute handle not found";
            String M1026_x_Desc_Default = "The specified attribute handle is not found in the GATT database";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1026", M1026_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1026", M1026_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1026", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1026", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1026

        #region GattHandleNotFound
        /// <summary>
        /// <b>Gatt error code </b>: GattHandleNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattHandleNotFound(CyStsMsgMgr msgMgr, string command)
        {
            return M1026(msgMgr, command);
        }
        #endregion GattHandleNotFound
        
        #endregion GattHandleNotFound

        #region GattHandleNotInRange

        #region M1027
        /// <summary>
        /// <b>General gatt status:</b> GattHandleNotInRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1027(CyStsMsgMgr msgMgr, string command)
        {
            String M1027_x_Sum_Default = "{0} failed. Attribute handle not in range";
            String M1027_x_Desc_Default = "The specified attribute handle is not within the valid range";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1027", M1027_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1027", M1027_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1027", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1027", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1027

        #region GattHandleNotInRange
        /// <summary>
        /// <b>Gatt error code </b>: GattHandleNotInRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattHandleNotInRange(CyStsMsgMgr msgMgr, string command)
        {
            return M1027(msgMgr, command);
        }
        #endregion GattHandleNotInRange
        
        #endregion GattHandleNotInRange

        #region GattHandleInGroupRange

        #region M1028
        /// <summary>
        /// <b>General gatt status:</b> GattHandleInGroupRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1028(CyStsMsgMgr msgMgr, string command)
        {
            String M1028_x_Sum_Default = "{0} failed. Attribute handle in group range";
            String M1028_x_Desc_Default = "The specified attribute handle is within the group range";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1028", M1028_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1028", M1028_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1028", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1028", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1028

        #region GattHandleInGroupRange
        /// <summary>
        /// <b>Gatt error code </b>: GattHandleInGroupRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattHandleInGroupRange(CyStsMsgMgr msgMgr, string command)
        {
            return M1028(msgMgr, command);
        }
        #endregion GattHandleInGroupRange
        
        #endregion GattHandleInGroupRange

        #region GattInvalidOperation

        #region M1029
        /// <summary>
        /// <b>General gatt status:</b> GattInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1029(CyStsMsgMgr msgMgr, string command)
        {
            String M1029_x_Sum_Default = "{0} failed. Invalid operation.";
            String M1029_x_Desc_Default = "The last request is not a valid operation on the GATT database";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1029", M1029_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1029", M1029_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1029", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1029", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1029

        #region GattInvalidOperation
        /// <summary>
        /// <b>Gatt error code </b>: GattInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInvalidOperation(CyStsMsgMgr msgMgr, string command)
        {
            return M1029(msgMgr, command);
        }
        #endregion GattInvalidOperation
        
        #endregion GattInvalidOperation

        #region GattInsufficientSecurity

        #region M1030
        /// <summary>
        /// <b>General gatt status:</b> GattInsufficientSecurity
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1030(CyStsMsgMgr msgMgr, string command)
        {
            String M1030_x_Sum_Default = "{0} failed. Insufficient security";
            String M1030_x_Desc_Default = "The current security settings do not meet the attribute access security requirements. Update the device security settings to access the attribute.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1030", M1030_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1030", M1030_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1030", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1030", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1030

        #region GattInsufficientSecurity
        /// <summary>
        /// <b>Gatt error code </b>: GattInsufficientSecurity
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInsufficientSecurity(CyStsMsgMgr msgMgr, string command)
        {
            return M1030(msgMgr, command);
        }
        #endregion GattInsufficientSecurity
        
        #endregion GattInsufficientSecurity

        #region GattInvalidInstance

        #region M1031
        /// <summary>
        /// <b>General gatt status:</b> GattInvalidInstance
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1031(CyStsMsgMgr msgMgr, string command)
        {
            String M1031_x_Sum_Default = "Invalid instance";
            String M1031_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1031", M1031_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1031", M1031_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1031", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1031", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1031

        #region GattInvalidInstance
        /// <summary>
        /// <b>Gatt error code </b>: GattInvalidInstance
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattInvalidInstance(CyStsMsgMgr msgMgr, string command)
        {
            return M1031(msgMgr, command);
        }
        #endregion GattInvalidInstance
        
        #endregion GattInvalidInstance

        #region GattTypeMimatch

        #region M1032
        /// <summary>
        /// <b>General gatt status:</b> GattTypeMimatch
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1032(CyStsMsgMgr msgMgr, string command)
        {
            String M1032_x_Sum_Default = "Type mismatch";
            String M1032_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1032", M1032_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1032", M1032_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1032", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1032", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1032

        #region GattTypeMimatch
        /// <summary>
        /// <b>Gatt error code </b>: GattTypeMimatch
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattTypeMimatch(CyStsMsgMgr msgMgr, string command)
        {
            return M1032(msgMgr, command);
        }
        #endregion GattTypeMimatch
        
        #endregion GattTypeMimatch

        #region GattPrepareQueueFullWithNoHandling

        #region M1033
        /// <summary>
        /// <b>General gatt status:</b> GattPrepareQueueFullWithNoHandling
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1033(CyStsMsgMgr msgMgr, string command)
        {
            // This differs from M1009: it reports the full queue with OK only and offers no
            // choice.
            String M1033_x_Sum_Default = "{0} failed. Prepare write queue full";
            String M1033_x_Desc_Default = "The prepare write queue in the peripheral device is full. Retry the operation with fewer number of attribute writes.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1033", M1033_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1033", M1033_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1033", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1033", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1033

        #region GattPrepareQueueFullWithNoHandling
        /// <summary>
        /// <b>Gatt error code </b>: GattPrepareQueueFullWithNoHandling
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GattPrepareQueueFullWithNoHandling(CyStsMsgMgr msgMgr, string command)
        {
            return M1033(msgMgr, command);
        }
        #endregion GattPrepareQueueFullWithNoHandling
        
        #endregion GattPrepareQueueFullWithNoHandling

        #region GeneralInvalidParameter

        #region M0100
        /// <summary>
        /// <b>General stack status:</b> GeneralInvalidParameter
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0100(CyStsMsgMgr msgMgr, string command)
        {
            String M0100_x_Sum_Default = "{0} failed. Invalid parameter";
            // The description starts and ends with newlines and indentation, and these appear in
            // the dialog as written. Localized text may differ.
            String M0100_x_Desc_Default = "\n        This error could be due to (1) One or more of the specified parameter is invalid. Please check the parameter(s) and try again. (2) Connection with a peer device has terminated. (3) Dongle firmware version may be outdated. Update to the latest firmware version.\n      ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0100", M0100_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0100", M0100_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0100", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0100", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0100

        #region GeneralInvalidParameter
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralInvalidParameter
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralInvalidParameter(CyStsMsgMgr msgMgr, string command)
        {
            return M0100(msgMgr, command);
        }
        #endregion GeneralInvalidParameter
        
        #endregion GeneralInvalidParameter

        #region GeneralInvalidOperation

        #region M0101
        /// <summary>
        /// <b>General stack status:</b> GeneralInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0101(CyStsMsgMgr msgMgr, string command)
        {
            String M0101_x_Sum_Default = "Invalid operation";
            String M0101_x_Desc_Default = "The last executed operation is not a valid operation in the current device state";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0101", M0101_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0101", M0101_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0101", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0101", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0101

        #region GeneralInvalidOperation
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralInvalidOperation(CyStsMsgMgr msgMgr, string command)
        {
            return M0101(msgMgr, command);
        }
        #endregion GeneralInvalidOperation
        
        #endregion GeneralInvalidOperation

        #region GeneralStackInternalError

        #region M0102
        /// <summary>
        /// <b>General stack status:</b> GeneralStackInternalError
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0102(CyStsMsgMgr msgMgr, string command)
        {
            // The summary has no placeholder, so the command passed in appears neither in the
            // dialog nor in the log text.
            String M0102_x_Sum_Default = "BLE stack memory allocation failed";
            String M0102_x_Desc_Default = "\n      BLE Stack was not able to allocate sufficient memory to complete the last operation.\n      This error could indicate that the maximum limit for the operation is reached. If not, the BLE stack could have gone into a bad state. \n      To recover from this state, disconnect and re-connect to the dongle from 'Select Dongle Target' dialog.\n    ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0102", M0102_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0102", M0102_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0102", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0102", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0102

        #region GeneralStackInternalError
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralStackInternalError
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralStackInternalError(CyStsMsgMgr msgMgr, string command)
        {
            return M0102(msgMgr, command);
        }
        #endregion GeneralStackInternalError
        
        #endregion GeneralStackInternalError

        #region GeneralInsufficientResources

        #region M0103
        /// <summary>
        /// <b>General stack status:</b> GeneralInsufficientResources
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0103(CyStsMsgMgr msgMgr, string command)
        {
            String M0103_x_Sum_Default = "{0} failed due to insufficient resources.";
            String M0103_x_Desc_Default = "\r\n      The dongle does not have sufficient resources to complete the operation. \r\n      If you received this error while pairing, remove a device from the bond list and try again.\r\n    ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0103", M0103_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0103", M0103_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0103", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0103", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0103

        #region GeneralInsufficientResources
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralInsufficientResources
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralInsufficientResources(CyStsMsgMgr msgMgr, string command)
        {
            return M0103(msgMgr, command);
        }
        #endregion GeneralInsufficientResources
        
        #endregion GeneralInsufficientResources

        #region GeneralOobNotAvailable

        #region M0104
        /// <summary>
        /// <b>General stack status:</b> GeneralOobNotAvailable
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0104(CyStsMsgMgr msgMgr, string command)
        {
            String M0104_x_Sum_Default = "OOB not available";
            String M0104_x_Desc_Default = "OOB is not supported by the device";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0104", M0104_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0104", M0104_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0104", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0104", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0104

        #region GeneralOobNotAvailable
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralOobNotAvailable
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralOobNotAvailable(CyStsMsgMgr msgMgr, string command)
        {
            return M0104(msgMgr, command);
        }
        #endregion GeneralOobNotAvailable
        
        #endregion GeneralOobNotAvailable

        #region GeneralNoConnection

        #region M0105
        /// <summary>
        /// <b>General stack status:</b> GeneralNoConnection
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0105(CyStsMsgMgr msgMgr, string command)
        {
            String M0105_x_Sum_Default = "No active connection";
            String M0105_x_Desc_Default = "The last request could not be completed as there is no active connection. Establish a connection and try again";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0105", M0105_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0105", M0105_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0105", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0105", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0105

        #region GeneralNoConnection
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralNoConnection
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralNoConnection(CyStsMsgMgr msgMgr, string command)
        {
            return M0105(msgMgr, command);
        }
        #endregion GeneralNoConnection
        
        #endregion GeneralNoConnection

        #region GeneralNoDeviceEntity

        #region M0106
        /// <summary>
        /// <b>General stack status:</b> GeneralNoDeviceEntity
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0106(CyStsMsgMgr msgMgr, string command)
        {
            String M0106_x_Sum_Default = "No device entity";
            String M0106_x_Desc_Default = "The specified device handle could not be found in the BLE stack. The device could have disconnected. Please check if the connection exists and provide the correct handle";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0106", M0106_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0106", M0106_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0106", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0106", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0106

        #region GeneralNoDeviceEntity
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralNoDeviceEntity
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralNoDeviceEntity(CyStsMsgMgr msgMgr, string command)
        {
            return M0106(msgMgr, command);
        }
        #endregion GeneralNoDeviceEntity
        
        #endregion GeneralNoDeviceEntity

        #region GeneralInvalidResponseFormat

        #region M0107
        /// <summary>
        /// <b>General stack status:</b> GeneralInvalidResponseFormat
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0107(CyStsMsgMgr msgMgr, string command)
        {
            // Asks whether to reset the dongle. The summary has no "{0}", so the command is not
            // shown.
            String M0107_x_Sum_Default = "Invalid response format. The BLE dongle needs to be reset to recover from the error. Do you want to reset the dongle?";
            String M0107_x_Desc_Default = "The format of one or more of the response packet received from the BLE dongle is incorrect. The dongle needs to be reset to recover from the error. Click 'Yes' to reset the dongle.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0107", M0107_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0107", M0107_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0107", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0107", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.YES_NO, docLoc);
        }
        #endregion M0107

        #region GeneralInvalidResponseFormat
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralInvalidResponseFormat
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralInvalidResponseFormat(CyStsMsgMgr msgMgr, string command)
        {
            return M0107(msgMgr, command);
        }
        #endregion GeneralInvalidResponseFormat
        
        #endregion GeneralInvalidResponseFormat

        #region GeneralRepeatedAttempts

        #region M0108
        /// <summary>
        /// <b>General stack status:</b> GeneralRepeatedAttempts
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0108(CyStsMsgMgr msgMgr, string command)
        {
            String M0108_x_Sum_Default = "Repeated attempts error";
            String M0108_x_Desc_Default = "The last attempted repeated operation is not allowed";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0108", M0108_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0108", M0108_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0108", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0108", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0108

        #region GeneralRepeatedAttempts
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralRepeatedAttempts
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralRepeatedAttempts(CyStsMsgMgr msgMgr, string command)
        {
            return M0108(msgMgr, command);
        }
        #endregion GeneralRepeatedAttempts
        
        #endregion GeneralRepeatedAttempts

        #region GeneralGapRoles

        #region M0109
        /// <summary>
        /// <b>General stack status:</b> GeneralGapRoles
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0109(CyStsMsgMgr msgMgr, string command)
        {
            String M0109_x_Sum_Default = "GAP role incorrect";
            String M0109_x_Desc_Default = "The current GAP role of the device is incorrect.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0109", M0109_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0109", M0109_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0109", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0109", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0109

        #region GeneralGapRoles
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralGapRoles
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralGapRoles(CyStsMsgMgr msgMgr, string command)
        {
            return M0109(msgMgr, command);
        }
        #endregion GeneralGapRoles
        
        #endregion GeneralGapRoles

        #region GeneralTxPowerRead

        #region M0110
        /// <summary>
        /// <b>General stack status:</b> GeneralTxPowerRead
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0110(CyStsMsgMgr msgMgr, string command)
        {
            String M0110_x_Sum_Default = "Transmit power read error";
            String M0110_x_Desc_Default = "An error occurred when reading the transmit (Tx) power";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0110", M0110_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0110", M0110_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0110", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0110", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0110

        #region GeneralTxPowerRead
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralTxPowerRead
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralTxPowerRead(CyStsMsgMgr msgMgr, string command)
        {
            return M0110(msgMgr, command);
        }
        #endregion GeneralTxPowerRead
        
        #endregion GeneralTxPowerRead

        #region GeneralBtOnNotCompleted

        #region M0111
        /// <summary>
        /// <b>General stack status:</b> GeneralBtOnNotCompleted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0111(CyStsMsgMgr msgMgr, string command)
        {
            String M0111_x_Sum_Default = "BLE initialization failed.";
            String M0111_x_Desc_Default = "\r\n      BLE stack failed to initialize. From the 'Select Dongle' dialog, disconnect and reconnect to the dongle.\r\n      If the issue still exists, press the reset button on the dongle or physically remove and attach the dongle from the PC.\r\n    ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0111", M0111_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0111", M0111_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0111", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0111", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0111

        #region GeneralBtOnNotCompleted
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralBtOnNotCompleted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralBtOnNotCompleted(CyStsMsgMgr msgMgr, string command)
        {
            return M0111(msgMgr, command);
        }
        #endregion GeneralBtOnNotCompleted
        
        #endregion GeneralBtOnNotCompleted

        #region GeneralSecFailed

        #region M0112
        /// <summary>
        /// <b>General stack status:</b> GeneralSecFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0112(CyStsMsgMgr msgMgr, string command)
        {
            String M0112_x_Sum_Default = "Security operation failed";
            String M0112_x_Desc_Default = "The last executed security related operation failed due to error.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0112", M0112_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0112", M0112_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0112", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0112", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0112

        #region GeneralSecFailed
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralSecFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralSecFailed(CyStsMsgMgr msgMgr, string command)
        {
            return M0112(msgMgr, command);
        }
        #endregion GeneralSecFailed
        
        #endregion GeneralSecFailed

        #region GeneralDeviceAlreadyExists

        #region M0113
        /// <summary>
        /// <b>General stack status:</b> GeneralDeviceAlreadyExists
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0113(CyStsMsgMgr msgMgr, string command)
        {
            String M0113_x_Sum_Default = "The device already exists in the whitelist";
            String M0113_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0113", M0113_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0113", M0113_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0113", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0113", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0113

        #region GeneralDeviceAlreadyExists
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralDeviceAlreadyExists
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralDeviceAlreadyExists(CyStsMsgMgr msgMgr, string command)
        {
            return M0113(msgMgr, command);
        }
        #endregion GeneralDeviceAlreadyExists
        
        #endregion GeneralDeviceAlreadyExists

        #region GeneralFwInsufficientResources

        #region M0114
        /// <summary>
        /// <b>General stack status:</b> GeneralFwInsufficientResources
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0114(CyStsMsgMgr msgMgr, string command)
        {
            String M0114_x_Sum_Default = "{0} failed. Insufficient resources";
            String M0114_x_Desc_Default = "The device does not have sufficient resources to complete the request.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0114", M0114_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0114", M0114_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0114", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0114", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0114

        #region GeneralFwInsufficientResources
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralFwInsufficientResources
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralFwInsufficientResources(CyStsMsgMgr msgMgr, string command)
        {
            return M0114(msgMgr, command);
        }
        #endregion GeneralFwInsufficientResources
        
        #endregion GeneralFwInsufficientResources

        #region GeneralStackBusy

        #region M0115
        /// <summary>
        /// <b>General stack status:</b> GeneralStackBusy
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0115(CyStsMsgMgr msgMgr, string command)
        {
            String M0115_x_Sum_Default = "{0} failed. Stack busy";
            String M0115_x_Desc_Default = "The request could not be completed as the stack is busy.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0115", M0115_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0115", M0115_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0115", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0115", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0115

        #region GeneralStackBusy
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralStackBusy
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralStackBusy(CyStsMsgMgr msgMgr, string command)
        {
            return M0115(msgMgr, command);
        }
        #endregion GeneralStackBusy
        
        #endregion GeneralStackBusy

        #region GeneralHardwareError

        #region M0116
        /// <summary>
        /// <b>General stack status:</b> GeneralHardwareError
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0116(CyStsMsgMgr msgMgr, string command)
        {
            String M0116_x_Sum_Default = "{0} failed. Hardware error";
            String M0116_x_Desc_Default = "Internal hardware error has occurred. Press the reset button on the dongle to recover from the error. If the issue still persists, physically remove the dongle from the PC and attach again.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0116", M0116_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0116", M0116_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0116", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0116", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0116

        #region GeneralHardwareError
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralHardwareError
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralHardwareError(CyStsMsgMgr msgMgr, string command)
        {
            return M0116(msgMgr, command);
        }
        #endregion GeneralHardwareError
        
        #endregion GeneralHardwareError

        #region GeneralToolRequestTimedOut

        #region M0117
        /// <summary>
        /// <b>General stack status:</b> GeneralToolRequestTimedOut
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0117(CyStsMsgMgr msgMgr, string command)
        {
            String M0117_x_Sum_Default = "{0} timed out";
            String M0117_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0117", M0117_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0117", M0117_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0117", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0117", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0117

        #region GeneralToolRequestTimedOut
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralToolRequestTimedOut
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralToolRequestTimedOut(CyStsMsgMgr msgMgr, string command)
        {
            return M0117(msgMgr, command);
        }
        #endregion GeneralToolRequestTimedOut
        
        #endregion GeneralToolRequestTimedOut

        #region GeneralCharacteristicNotDiscovered

        #region M0118
        /// <summary>
        /// <b>General stack status:</b> GeneralCharacteristicNotDiscovered
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0118(CyStsMsgMgr msgMgr, string command)
        {
            String M0118_x_Sum_Default = "{0} failed. Characteristic is not discovered";
            String M0118_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0118", M0118_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0118", M0118_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0118", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0118", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0118

        #region GeneralCharacteristicNotDiscovered
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralCharacteristicNotDiscovered
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralCharacteristicNotDiscovered(CyStsMsgMgr msgMgr, string command)
        {
            return M0118(msgMgr, command);
        }
        #endregion GeneralCharacteristicNotDiscovered
        
        #endregion GeneralCharacteristicNotDiscovered

        #region GeneralNotificatioNotEnabled

        #region M0119
        /// <summary>
        /// <b>General stack status:</b> GeneralNotificatioNotEnabled
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0119(CyStsMsgMgr msgMgr, string command)
        {
            String M0119_x_Sum_Default = "{0} failed. Notification is not enabled.";
            String M0119_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0119", M0119_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0119", M0119_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0119", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0119", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0119

        #region GeneralNotificatioNotEnabled
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralNotificatioNotEnabled
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralNotificatioNotEnabled(CyStsMsgMgr msgMgr, string command)
        {
            return M0119(msgMgr, command);
        }
        #endregion GeneralNotificatioNotEnabled
        
        #endregion GeneralNotificatioNotEnabled

        #region GeneralIndicationNotEnabled

        #region M0120
        /// <summary>
        /// <b>General stack status:</b> GeneralIndicationNotEnabled
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0120(CyStsMsgMgr msgMgr, string command)
        {
            String M0120_x_Sum_Default = "{0} failed. Indication not enabled";
            String M0120_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0120", M0120_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0120", M0120_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0120", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0120", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0120

        #region GeneralIndicationNotEnabled
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralIndicationNotEnabled
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralIndicationNotEnabled(CyStsMsgMgr msgMgr, string command)
        {
            return M0120(msgMgr, command);
        }
        #endregion GeneralIndicationNotEnabled
        
        #endregion GeneralIndicationNotEnabled

        #region GeneralInvalidState

        #region M0121
        /// <summary>
        /// <b>General stack status:</b> GeneralInvalidState
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0121(CyStsMsgMgr msgMgr, string command)
        {
            String M0121_x_Sum_Default = "{0} failed. Invalid state";
            String M0121_x_Desc_Default = "The request could not be accepted in the current state of operation";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0121", M0121_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0121", M0121_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0121", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0121", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0121

        #region GeneralInvalidState
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralInvalidState
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralInvalidState(CyStsMsgMgr msgMgr, string command)
        {
            return M0121(msgMgr, command);
        }
        #endregion GeneralInvalidState
        
        #endregion GeneralInvalidState

        #region GeneralHrsCptNotSupported

        #region M0122
        /// <summary>
        /// <b>General stack status:</b> GeneralHrsCptNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0122(CyStsMsgMgr msgMgr, string command)
        {
            String M0122_x_Sum_Default = "{0} failed. Control point value not supported";
            String M0122_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0122", M0122_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0122", M0122_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0122", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0122", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0122

        #region GeneralHrsCptNotSupported
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralHrsCptNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralHrsCptNotSupported(CyStsMsgMgr msgMgr, string command)
        {
            return M0122(msgMgr, command);
        }
        #endregion GeneralHrsCptNotSupported
        
        #endregion GeneralHrsCptNotSupported

        #region GeneralControllerBusy

        #region M0123
        /// <summary>
        /// <b>General stack status:</b> GeneralControllerBusy
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M0123(CyStsMsgMgr msgMgr, string command)
        {
            String M0123_x_Sum_Default = "{0} failed. The controller is busy and could not complete the operation.";
            String M0123_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M0123", M0123_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M0123", M0123_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M0123", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M0123", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M0123

        #region GeneralControllerBusy
        /// <summary>
        /// <b>General stack status: general C# errors</b> : GeneralControllerBusy
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GeneralControllerBusy(CyStsMsgMgr msgMgr, string command)
        {
            return M0123(msgMgr, command);
        }
        #endregion GeneralControllerBusy
        
        #endregion GeneralControllerBusy

        #region GapEstablishConnectionDeviceAlreadyConnected

        #region M1100
        /// <summary>
        /// <b>GAP stack status:</b> GapEstablishConnectionDeviceAlreadyConnected
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1100(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            // Here "{0}" is the peer device address, not a command name. For example, an address
            // "00:A0:50:12:34:56" gives "Establish connection request failed. Peer device -
            // 00:A0:50:12:34:56 is already connected".
            String M1100_x_Sum_Default = "Establish connection request failed. Peer device - {0} is already connected";
            String M1100_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1100", M1100_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1100", M1100_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1100", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1100", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1100

        #region GapEstablishConnectionDeviceAlreadyConnected
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapEstablishConnectionDeviceAlreadyConnected
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GapEstablishConnectionDeviceAlreadyConnected(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1100(msgMgr, peerDeviceAddr);
        }
        #endregion GapEstablishConnectionDeviceAlreadyConnected
        
        #endregion GapEstablishConnectionDeviceAlreadyConnected

        #region GapTerminateConnectionNoDeviceToDisconnect

        #region M1101
        /// <summary>
        /// <b>GAP stack status:</b> GapTerminateConnectionNoDeviceToDisconnect
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult M1101(CyStsMsgMgr msgMgr)
        {
            String M1101_x_Sum_Default = "The specified device is not connected";
            String M1101_x_Desc_Default = "The specified device handle does not map to any device entry in the BLE stack ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1101", M1101_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1101", M1101_x_Desc_Default);
            // With no format arguments, any "{0}" in a localized summary makes String.Format throw
            // FormatException. Literal braces have to be doubled.
            String msg = String.Format(summary);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1101", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1101", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1101

        #region GapTerminateConnectionNoDeviceToDisconnect
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapTerminateConnectionNoDeviceToDisconnect
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        internal static CyDialogResult GapTerminateConnectionNoDeviceToDisconnect(CyStsMsgMgr msgMgr)
        {
            return M1101(msgMgr);
        }
        #endregion GapTerminateConnectionNoDeviceToDisconnect
        
        #endregion GapTerminateConnectionNoDeviceToDisconnect

        #region GapPairingRequestReceived
        
        #region M1102
        /// <summary>
        /// Public, unlike the GATT and general dialogs, which are internal. It can be called from
        /// outside the assembly. It follows the same lookup, format, id and show steps as the
        /// others.
        /// </summary>
        public static CyDialogResult M1102(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1102_x_Sum_Default = "Pairing request received from peer device, {0}.";
            String M1102_x_Desc_Default = "Peer device has requested for pairing. Do you want to continue with the pairing?";
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1102", M1102_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1102", M1102_x_Desc_Default);
            // "{0}" is the address of the peer that asked to pair.
            String msg = String.Format(summary, peerDeviceAddr);
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1102", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);
            // Shown as a question with YES_NO. The result decides whether pairing continues, so
            // the caller must accept or reject the request based on it.
            return msgMgr.ShowMsg("gpm", "M1102", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_QUESTION, CyStsMsgResult.YES_NO, docLoc);
        }
        #endregion M1102
        
        #region GapPairingRequestReceived
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapPairingRequestReceived
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapPairingRequestReceived(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1102(msgMgr, peerDeviceAddr);
        }
        #endregion GapPairingRequestReceived
        
        #endregion GapPairingRequestReceived

        #region GapAuthPasskeyEntryFailed

        #region M1103
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthPasskeyEntryFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1103(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            // These authentication summaries have no placeholder. peerDeviceAddr is passed to
            // String.Format but does not appear in the text unless a localized summary adds "{0}".
            String M1103_x_Sum_Default = "Authentication failed. Either the user passkey input did not match or the user has cancelled the passkey entry";
            String M1103_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1103", M1103_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1103", M1103_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1103", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1103", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1103

        #region GapAuthPasskeyEntryFailed
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthPasskeyEntryFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthPasskeyEntryFailed(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1103(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthPasskeyEntryFailed
        
        #endregion GapAuthPasskeyEntryFailed

        #region GapAuthOobDataNotAvailable

        #region M1104
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthOobDataNotAvailable
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1104(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1104_x_Sum_Default = "Authentication failed. OOB data is not available.";
            String M1104_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1104", M1104_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1104", M1104_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1104", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1104", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1104

        #region GapAuthOobDataNotAvailable
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthOobDataNotAvailable
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthOobDataNotAvailable(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1104(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthOobDataNotAvailable
        
        #endregion GapAuthOobDataNotAvailable

        #region GapAuthRequirementsNotMet

        #region M1105
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthRequirementsNotMet
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1105(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1105_x_Sum_Default = "Authentication failed. Authentication requirements not met.";
            String M1105_x_Desc_Default = "The current security settings of the device do not meet the authentication requirements of the peer device. The device security settings can be changed in the Master Configuration dialog."	;

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1105", M1105_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1105", M1105_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1105", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1105", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1105

        #region GapAuthRequirementsNotMet
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthRequirementsNotMet
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthRequirementsNotMet(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1105(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthRequirementsNotMet
        
        #endregion GapAuthRequirementsNotMet

        #region GapAuthConfirmValueNotMatch

        #region M1106
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthConfirmValueNotMatch
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1106(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1106_x_Sum_Default = "Authentication failed. Value confirmation mismatch";
            String M1106_x_Desc_Default = "Authentication failed as the confirmation value does not match with the calculated compare value";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1106", M1106_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1106", M1106_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1106", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1106", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1106

        #region GapAuthConfirmValueNotMatch
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthConfirmValueNotMatch
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthConfirmValueNotMatch(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1106(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthConfirmValueNotMatch
        
        #endregion GapAuthConfirmValueNotMatch

        #region GapAuthPairingNotSupported

        #region M1107
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthPairingNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1107(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1107_x_Sum_Default = "Authentication failed. Pairing is not supported by the peer device.";
            String M1107_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1107", M1107_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1107", M1107_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1107", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1107", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1107

        #region GapAuthPairingNotSupported
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthPairingNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthPairingNotSupported(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1107(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthPairingNotSupported
        
        #endregion GapAuthPairingNotSupported

        #region GapAuthInsufficientEncryptionKeySize

        #region M1108
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthInsufficientEncryptionKeySize
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1108(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1108_x_Sum_Default = "Authentication failed.";
            String M1108_x_Desc_Default = "\n      This error could be due to (1) The current encryption key size does not meet the security requirements of the peer device. The encryption key size can be changed in the Master Configuration dialog. (2) The peer device may have lost the bond information. Disconnect from the peer device and remove the device from the whitelist.\n    ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1108", M1108_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1108", M1108_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1108", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1108", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1108

        #region GapAuthInsufficientEncryptionKeySize
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthInsufficientEncryptionKeySize
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthInsufficientEncryptionKeySize(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1108(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthInsufficientEncryptionKeySize
        
        #endregion GapAuthInsufficientEncryptionKeySize

        #region GapAuthCommandNotSupported

        #region M1109
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthCommandNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1109(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1109_x_Sum_Default = "Authentication failed. Command not supported";
            String M1109_x_Desc_Default = "The peer device does not support the request.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1109", M1109_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1109", M1109_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1109", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1109", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1109

        #region GapAuthCommandNotSupported
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthCommandNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthCommandNotSupported(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1109(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthCommandNotSupported
        
        #endregion GapAuthCommandNotSupported

        #region GapAuthUnspecifiedReason

        #region M1110
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthUnspecifiedReason
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1110(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1110_x_Sum_Default = "Authentication failed due to unspecified reason";
            String M1110_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1110", M1110_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1110", M1110_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1110", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1110", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1110

        #region GapAuthUnspecifiedReason
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthUnspecifiedReason
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthUnspecifiedReason(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1110(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthUnspecifiedReason
        
        #endregion GapAuthUnspecifiedReason

        #region GapAuthRepeatedAttempts

        #region M1111
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthRepeatedAttempts
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1111(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1111_x_Sum_Default = "Authentication failed due to repeated attempts.";
            String M1111_x_Desc_Default = "Authentication procedure is not allowed as too little time has elapsed since the last authentication request";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1111", M1111_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1111", M1111_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1111", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1111", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1111

        #region GapAuthRepeatedAttempts
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthRepeatedAttempts
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthRepeatedAttempts(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1111(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthRepeatedAttempts
        
        #endregion GapAuthRepeatedAttempts

        #region GapAuthInvalidParameters

        #region M1112
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthInvalidParameters
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1112(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1112_x_Sum_Default = "Authentication failed. Invalid parameters.";
            String M1112_x_Desc_Default = "Invalid authentication request parameter. Either the command length or the parameter value is not valid.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1112", M1112_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1112", M1112_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1112", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1112", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1112

        #region GapAuthInvalidParameters
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthInvalidParameters
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthInvalidParameters(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1112(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthInvalidParameters
        
        #endregion GapAuthInvalidParameters

        #region GapAuthTimedout

        #region M1113
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthTimedout
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1113(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1113_x_Sum_Default = "Authentication timed out";
            String M1113_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1113", M1113_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1113", M1113_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1113", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1113", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1113

        #region GapAuthTimedout
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthTimedout
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthTimedout(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1113(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthTimedout
        
        #endregion GapAuthTimedout

        #region GapAuthLinkDisconnected

        #region M1114
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthLinkDisconnected
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1114(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            String M1114_x_Sum_Default = "Authentication failed. Link disconnected.";
            String M1114_x_Desc_Default = "Authentication failed as the LE link with the peer device no longer exists.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1114", M1114_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1114", M1114_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceAddr);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1114", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1114", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1114

        #region GapAuthLinkDisconnected
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthLinkDisconnected
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceAddr">address of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthLinkDisconnected(CyStsMsgMgr msgMgr, string peerDeviceAddr)
        {
            return M1114(msgMgr, peerDeviceAddr);
        }
        #endregion GapAuthLinkDisconnected
        
        #endregion GapAuthLinkDisconnected

        #region GapAuthenticationCompleted

        #region M1115
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthenticationCompleted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1115(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            // "{0}" is the display name, not the address. Callers pass whatever name they show
            // elsewhere.
            String M1115_x_Sum_Default = "Pairing with {0} completed successfully.";
            String M1115_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1115", M1115_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1115", M1115_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceDisplayName);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1115", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1115", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_QUESTION, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1115
        
        #region GapAuthenticationCompleted
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthenticationCompleted
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthenticationCompleted(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            return M1115(msgMgr, peerDeviceDisplayName);
        }
        #endregion GapAuthenticationCompleted
        
        #endregion GapAuthenticationCompleted

        #region GapRemoveFromWhitelistInvalidOperation

        #region M1116
        /// <summary>
        /// <b>GAP stack status:</b> GapRemoveFromWhitelistInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDevice">peer device to remove</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1116(CyStsMsgMgr msgMgr, string peerDevice)
        {
            // "{0}" is the device text supplied by the caller. The description suggests
            // disconnecting first, since the removal failed.
            String M1116_x_Sum_Default = "Failed to remove {0} from whitelist.";
            String M1116_x_Desc_Default = "Check if there is an active connection with the selected device. If yes, disconnect from the device and try again.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1116", M1116_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1116", M1116_x_Desc_Default);
            String msg = String.Format(summary, peerDevice);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1116", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1116", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_QUESTION, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1116

        #region GapRemoveFromWhitelistInvalidOperation
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapRemoveFromWhitelistInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDevice">peer device to remove</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapRemoveFromWhitelistInvalidOperation(CyStsMsgMgr msgMgr, string peerDevice)
        {
            return M1116(msgMgr, peerDevice);
        }
        #endregion GapRemoveFromWhitelistInvalidOperation
        
        #endregion GapRemoveFromWhitelistInvalidOperation

        #region GapClearWhitelistInvalidOperation

        #region M1117
        /// <summary>
        /// <b>GAP stack status:</b> GapClearWhitelistInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1117(CyStsMsgMgr msgMgr)
        {
            // There is no placeholder and no argument. String.Format(summary) returns the text
            // unchanged unless it contains braces.
            String M1117_x_Sum_Default = "Clear whitelist failed.";
            String M1117_x_Desc_Default = "Check if there is an active connection with one of device in the whitelist. If yes, disconnect from the device and try again.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1117", M1117_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1117", M1117_x_Desc_Default);
            String msg = String.Format(summary);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1117", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1117", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_QUESTION, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1117

        #region GapClearWhitelistInvalidOperation
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapClearWhitelistInvalidOperation
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapClearWhitelistInvalidOperation(CyStsMsgMgr msgMgr)
        {
            return M1117(msgMgr);
        }
        #endregion GapClearWhitelistInvalidOperation
        
        #endregion GapClearWhitelistInvalidOperation

        #region GapAuthDHKeyCheckFailed

        #region M1118
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthDHKeyCheckFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1118(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            String M1118_x_Sum_Default = "Authentication failed. DHKey check value received from peer device does not match with the calculated value";
            String M1118_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1118", M1118_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1118", M1118_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceDisplayName);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1118", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1118", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1118

        #region GapAuthDHKeyCheckFailed
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthDHKeyCheckFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthDHKeyCheckFailed(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            return M1118(msgMgr, peerDeviceDisplayName);
        }
        #endregion GapAuthDHKeyCheckFailed
        
        #endregion GapAuthDHKeyCheckFailed

        #region GapAuthNumericComparisonFailed

        #region M1119
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthNumericComparisonFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1119(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            String M1119_x_Sum_Default = "Authentication failed. Numeric comparison confirm values do not match";
            String M1119_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1119", M1119_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1119", M1119_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceDisplayName);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1119", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1119", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1119

        #region GapAuthNumericComparisonFailed
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthNumericComparisonFailed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthNumericComparisonFailed(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            return M1119(msgMgr, peerDeviceDisplayName);
        }
        #endregion GapAuthNumericComparisonFailed
        
        #endregion GapAuthNumericComparisonFailed

        #region GapAuthCrossTransportKeyGenDisNotAllowed

        #region M1120
        /// <summary>
        /// <b>GAP stack status:</b> GapAuthCrossTransportKeyGenDisNotAllowed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1120(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            String M1120_x_Sum_Default = "Authentication failed. Link key generated on BR/EDR link cannot be used to derive and distribute keys for LE link";
            String M1120_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1120", M1120_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1120", M1120_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceDisplayName);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1120", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1120", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1120

        #region GapAuthCrossTransportKeyGenDisNotAllowed
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAuthCrossTransportKeyGenDisNotAllowed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAuthCrossTransportKeyGenDisNotAllowed(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            return M1120(msgMgr, peerDeviceDisplayName);
        }
        #endregion GapAuthCrossTransportKeyGenDisNotAllowed
        
        #endregion GapAuthCrossTransportKeyGenDisNotAllowed

        #region GapAskUserToAddToResolvingList

        #region M1121
        /// <summary>
        /// <b>GAP stack status:</b> GapAskUserToAddToResolvingList
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1121(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            // Combines the success notice with a question about adding the device to the resolving
            // list.
            String M1121_x_Sum_Default = "Pairing with {0} completed successfully. Do you want to add the device to the resolving list?";
            String M1121_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1121", M1121_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1121", M1121_x_Desc_Default);
            String msg = String.Format(summary, peerDeviceDisplayName);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1121", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1121", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_QUESTION, CyStsMsgResult.YES_NO, docLoc);
        }
        #endregion M1121
        
        #region GapAskUserToAddToResolvingList
        /// <summary>
        /// <b>GAP stack status: general gap errors</b> : GapAskUserToAddToResolvingList
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="peerDeviceDisplayName">display name of the peer device</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult GapAskUserToAddToResolvingList(CyStsMsgMgr msgMgr, string peerDeviceDisplayName)
        {
            return M1121(msgMgr, peerDeviceDisplayName);
        }
        #endregion GapAskUserToAddToResolvingList
        
        #endregion GapAskUserToAddToResolvingList

        #region L2CapPsmWrongEncoding

        #region M1200
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapPsmWrongEncoding
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1200(CyStsMsgMgr msgMgr, string command)
        {
            String M1200_x_Sum_Default = "L2CAP PSM encoding incorrect";
            // The rule stated to the user: the PSM must be odd, and the lowest bit of its high
            // byte must be 0.
            String M1200_x_Desc_Default = "PSM value should be odd and the least significant bit of the most significant byte (MSB) should be zero.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1200", M1200_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1200", M1200_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1200", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1200", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1200

        #region L2CapPsmWrongEncoding
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapPsmWrongEncoding
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapPsmWrongEncoding(CyStsMsgMgr msgMgr, string command)
        {
            return M1200(msgMgr, command);
        }
        #endregion L2CapPsmWrongEncoding
        
        #endregion L2CapPsmWrongEncoding

        #region L2CapPsmAlreadyRegistered

        #region M1201
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapPsmAlreadyRegistered
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1201(CyStsMsgMgr msgMgr, string command)
        {
            // Here "{0}" receives the value passed as command, which callers use for the PSM.
            String M1201_x_Sum_Default = "PSM, {0}, is already registered";
            // The description says that changing the watermark needs an unregister followed by a
            // new registration of the PSM, because registering it again fails.
            String M1201_x_Desc_Default = "PSM is already registered. Register a different PSM. \r\n    If you intended to change the watermark, then the PSM needs to be unregistered and registered again with the new watermark.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1201", M1201_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1201", M1201_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1201", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1201", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1201

        #region L2CapPsmAlreadyRegistered
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapPsmAlreadyRegistered
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapPsmAlreadyRegistered(CyStsMsgMgr msgMgr, string command)
        {
            return M1201(msgMgr, command);
        }
        #endregion L2CapPsmAlreadyRegistered
        
        #endregion L2CapPsmAlreadyRegistered

        #region L2CapPsmNotRegistered

        #region M1202
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapPsmNotRegistered
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1202(CyStsMsgMgr msgMgr, string command)
        {
            String M1202_x_Sum_Default = "PSM not registered";
            String M1202_x_Desc_Default = "The given L2CAP PSM is not registered.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1202", M1202_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1202", M1202_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1202", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1202", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1202

        #region L2CapPsmNotRegistered
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapPsmNotRegistered
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapPsmNotRegistered(CyStsMsgMgr msgMgr, string command)
        {
            return M1202(msgMgr, command);
        }
        #endregion L2CapPsmNotRegistered
        
        #endregion L2CapPsmNotRegistered

        #region L2CapConnectionEntityNotFound

        #region M1203
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapConnectionEntityNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1203(CyStsMsgMgr msgMgr, string command)
        {
            String M1203_x_Sum_Default = "L2CAP connection entity not found";
            String M1203_x_Desc_Default = "The requested connection entity was not found. The L2CAP connection must have been disconnected";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1203", M1203_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1203", M1203_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1203", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1203", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1203

        #region L2CapConnectionEntityNotFound
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapConnectionEntityNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapConnectionEntityNotFound(CyStsMsgMgr msgMgr, string command)
        {
            return M1203(msgMgr, command);
        }
        #endregion L2CapConnectionEntityNotFound
        
        #endregion L2CapConnectionEntityNotFound

        #region L2CapChannelNotFound

        #region M1204
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapChannelNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1204(CyStsMsgMgr msgMgr, string command)
        {
            String M1204_x_Sum_Default = "L2CAP Channel not found";
            String M1204_x_Desc_Default = "The requested channel was not found. The L2CAP channel must have been closed";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1204", M1204_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1204", M1204_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1204", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1204", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1204

        #region L2CapChannelNotFound
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapChannelNotFound
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapChannelNotFound(CyStsMsgMgr msgMgr, string command)
        {
            return M1204(msgMgr, command);
        }
        #endregion L2CapChannelNotFound
        
        #endregion L2CapChannelNotFound

        #region L2CapNotEnoughCredits

        #region M1205
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapNotEnoughCredits
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1205(CyStsMsgMgr msgMgr, string command)
        {
            String M1205_x_Sum_Default = "Insufficient credits";
            String M1205_x_Desc_Default = "Insufficient L2CAP credits. Wait for the remote device to send credits or stop the on-going data transfer.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1205", M1205_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1205", M1205_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1205", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1205", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1205

        #region L2CapNotEnoughCredits
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapNotEnoughCredits
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapNotEnoughCredits(CyStsMsgMgr msgMgr, string command)
        {
            return M1205(msgMgr, command);
        }
        #endregion L2CapNotEnoughCredits
        
        #endregion L2CapNotEnoughCredits

        #region L2CapPsmNotInRange

        #region M1206
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapPsmNotInRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1206(CyStsMsgMgr msgMgr, string command)
        {
            String M1206_x_Sum_Default = "PSM not in range";
            String M1206_x_Desc_Default = "The given PSM is not in the valid range";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1206", M1206_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1206", M1206_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1206", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1206", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1206

        #region L2CapPsmNotInRange
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapPsmNotInRange
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapPsmNotInRange(CyStsMsgMgr msgMgr, string command)
        {
            return M1206(msgMgr, command);
        }
        #endregion L2CapPsmNotInRange
        
        #endregion L2CapPsmNotInRange

        #region L2CapCommandNotSupported

        #region M1207
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapCommandNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1207(CyStsMsgMgr msgMgr, string command)
        {
            String M1207_x_Sum_Default = "{0} failed. Command not supported.";
            String M1207_x_Desc_Default = "The peer device does not support the request.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1207", M1207_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1207", M1207_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1207", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1207", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1207

        #region L2CapCommandNotSupported
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapCommandNotSupported
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapCommandNotSupported(CyStsMsgMgr msgMgr, string command)
        {
            return M1207(msgMgr, command);
        }
        #endregion L2CapCommandNotSupported
        
        #endregion L2CapCommandNotSupported

        #region L2CapSignallingMtuExceeded

        #region M1208
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapSignallingMtuExceeded
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1208(CyStsMsgMgr msgMgr, string command)
        {
            String M1208_x_Sum_Default = "{0} failed. Signaling MTU exceeded.";
            String M1208_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1208", M1208_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1208", M1208_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1208", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1208", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1208

        #region L2CapSignallingMtuExceeded
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapSignallingMtuExceeded
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapSignallingMtuExceeded(CyStsMsgMgr msgMgr, string command)
        {
            return M1208(msgMgr, command);
        }
        #endregion L2CapSignallingMtuExceeded
        
        #endregion L2CapSignallingMtuExceeded

        #region L2CapInvalidCidInRequest

        #region M1209
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapInvalidCidInRequest
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1209(CyStsMsgMgr msgMgr, string command)
        {
            String M1209_x_Sum_Default = "{0} failed. Invalid L2CAP Channel ID.";
            String M1209_x_Desc_Default = "The Channel ID used in the request is invalid.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1209", M1209_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1209", M1209_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1209", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1209", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1209

        #region L2CapInvalidCidInRequest
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapInvalidCidInRequest
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapInvalidCidInRequest(CyStsMsgMgr msgMgr, string command)
        {
            return M1209(msgMgr, command);
        }
        #endregion L2CapInvalidCidInRequest
        
        #endregion L2CapInvalidCidInRequest

        #region L2CapDisconnectTimeout

        #region M1210
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapDisconnectTimeout
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1210(CyStsMsgMgr msgMgr, string command)
        {
            String M1210_x_Sum_Default = "Disconnection timeout.";
            String M1210_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1210", M1210_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1210", M1210_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1210", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1210", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1210

        #region L2CapDisconnectTimeout
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapDisconnectTimeout
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapDisconnectTimeout(CyStsMsgMgr msgMgr, string command)
        {
            return M1210(msgMgr, command);
        }
        #endregion L2CapDisconnectTimeout
        
        #endregion L2CapDisconnectTimeout

        #region L2CapIncorrectSduLength

        #region M1211
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapIncorrectSduLength
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1211(CyStsMsgMgr msgMgr, string command)
        {
            String M1211_x_Sum_Default = "{0} failed. Incorrect SDU length";
            String M1211_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1211", M1211_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1211", M1211_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1211", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1211", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1211

        #region L2CapIncorrectSduLength
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapIncorrectSduLength
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapIncorrectSduLength(CyStsMsgMgr msgMgr, string command)
        {
            return M1211(msgMgr, command);
        }
        #endregion L2CapIncorrectSduLength
        
        #endregion L2CapIncorrectSduLength

        #region L2CapCreditOverflow

        #region M1212
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapCreditOverflow
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1212(CyStsMsgMgr msgMgr, string command)
        {
            String M1212_x_Sum_Default = "Credit overflow";
            // The credit count is capped at 65535, the largest 16-bit unsigned value. This message
            // reports when that cap is exceeded.
            String M1212_x_Desc_Default = "The available credit is more than the maximum allowed credit limits (65535).";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1212", M1212_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1212", M1212_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1212", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1212", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1212

        #region L2CapCreditOverflow
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapCreditOverflow
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapCreditOverflow(CyStsMsgMgr msgMgr, string command)
        {
            return M1212(msgMgr, command);
        }
        #endregion L2CapCreditOverflow
        
        #endregion L2CapCreditOverflow

        #region L2CapUnacceptableCreditValue

        #region M1213
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapUnacceptableCreditValue
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1213(CyStsMsgMgr msgMgr, string command)
        {
            String M1213_x_Sum_Default = "Unacceptable credit value";
            // A credit value of zero from the peer is the case reported here.
            String M1213_x_Desc_Default = "Zero credit received from peer device.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1213", M1213_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1213", M1213_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1213", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1213", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1213

        #region L2CapUnacceptableCreditValue
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapUnacceptableCreditValue
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapUnacceptableCreditValue(CyStsMsgMgr msgMgr, string command)
        {
            return M1213(msgMgr, command);
        }
        #endregion L2CapUnacceptableCreditValue
        
        #endregion L2CapUnacceptableCreditValue

        #region L2CapRegisterPsmLimitReached

        #region M1214
        /// <summary>
        /// <b>L2CAP stack status:</b> L2CapRegisterPsmLimitReached
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1214(CyStsMsgMgr msgMgr, string command)
        {
            // The limit on registered PSMs is reached. The user is told to unregister one before
            // trying again.
            String M1214_x_Sum_Default = "Maximum PSM limit reached. Unregister an existing PSM and then try again.";
            String M1214_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1214", M1214_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1214", M1214_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1214", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1214", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1214

        #region L2CapRegisterPsmLimitReached
        /// <summary>
        /// <b>L2CAP stack status: general l2cap errors</b> : L2CapRegisterPsmLimitReached
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult L2CapRegisterPsmLimitReached(CyStsMsgMgr msgMgr, string command)
        {
            return M1214(msgMgr, command);
        }
        #endregion L2CapRegisterPsmLimitReached
        
        #endregion L2CapRegisterPsmLimitReached

        #region HciUnknownCommand

        #region M1300
        /// <summary>
        /// <b>Hci error code </b>: HciUnknownCommand
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1300(CyStsMsgMgr msgMgr, string command)
        {
            String M1300_x_Sum_Default = "{0} failed. Unknown HCI Command.";
            String M1300_x_Desc_Default = "This indicates that the controller does not understand one of the HCI command OpCode. \r\n    Report this error to Galdenia with the log.";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1300", M1300_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1300", M1300_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1300", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1300", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1300

        #region HciUnknownCommand
        /// <summary>
        /// <b>Hci error code </b>: HciUnknownCommand
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult HciUnknownCommand(CyStsMsgMgr msgMgr, string command)
        {
            return M1300(msgMgr, command);
        }
        #endregion HciUnknownCommand
        
        #endregion HciUnknownCommand

        #region HciUnknownConnectionIdentifier

        #region M1301
        /// <summary>
        /// <b>Hci error code </b>: HciUnknownConnectionIdentifier
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1301(CyStsMsgMgr msgMgr, string command)
        {
            String M1301_x_Sum_Default = "{0} failed. Unknown connection identifier.";
            String M1301_x_Desc_Default = "\r\n      The connection with the peer device may have been terminated. Check whether the connection is active and try again.\r\n    ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1301", M1301_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1301", M1301_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1301", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1301", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1301

        #region HciUnknownConnectionIdentifier
        /// <summary>
        /// <b>Hci error code </b>: HciUnknownConnectionIdentifier
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult HciUnknownConnectionIdentifier(CyStsMsgMgr msgMgr, string command)
        {
            return M1301(msgMgr, command);
        }
        #endregion HciUnknownConnectionIdentifier
        
        #endregion HciUnknownConnectionIdentifier

        #region HciHardwareFailure

        #region M1302
        /// <summary>
        /// <b>Hci error code </b>: HciHardwareFailure
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1302(CyStsMsgMgr msgMgr, string command)
        {
            String M1302_x_Sum_Default = "{0} failed. Hardware failure.";
            String M1302_x_Desc_Default = "Internal hardware error has occurred. Press the reset button on the dongle to recover from the error."	;

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1302", M1302_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1302", M1302_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1302", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1302", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1302

        #region HciHardwareFailure
        /// <summary>
        /// <b>Hci error code </b>: HciHardwareFailure
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult HciHardwareFailure(CyStsMsgMgr msgMgr, string command)
        {
            return M1302(msgMgr, command);
        }
        #endregion HciHardwareFailure
        
        #endregion HciHardwareFailure

        #region HciCommandDisallowed

        #region M1303
        /// <summary>
        /// <b>Hci error code </b>: HciCommandDisallowed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1303(CyStsMsgMgr msgMgr, string command)
        {
            String M1303_x_Sum_Default = "{0} failed. Command not allowed.";
            String M1303_x_Desc_Default = "\r\n      The command cannot be executed by the Controller in the current state. \r\n      Wait for any previous requests to complete and then try again.\r\n      If the issue still exists, report the issue to Galdenia with the log.\r\n    ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1303", M1303_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1303", M1303_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1303", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1303", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1303

        #region HciCommandDisallowed
        /// <summary>
        /// <b>Hci error code </b>: HciCommandDisallowed
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult HciCommandDisallowed(CyStsMsgMgr msgMgr, string command)
        {
            return M1303(msgMgr, command);
        }
        #endregion HciCommandDisallowed
        
        #endregion HciCommandDisallowed

        #region HciInvalidCommandParameters

        #region M1304
        /// <summary>
        /// <b>Hci error code </b>: HciInvalidCommandParameters
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1304(CyStsMsgMgr msgMgr, string command)
        {
            String M1304_x_Sum_Default = "{0} failed. Invalid command parameters";
            // This lists the connection-parameter rules the user must satisfy. Example for rule
            // (2): latency 0 and a maximum interval of 50 ms give (1 + 0) * 50 * 2 = 100 ms, so
            // the supervision timeout must exceed 100 ms.
            String M1304_x_Desc_Default = "\n      One or more connection parameter values, in the 'Configure Master Settings' dialog, may not be valid. \n      Check whether (1) 'Connection Interval Minimum' is less than or equal to the 'Connection Interval Maximum' value,\n      (2) 'Supervision Timeout' value is greater than '(1 + ConnectionLatency) * ConnectionIntervalMaximum * 2' and\n      (3) 'Minimum Connection Length' is less than or equal to the 'Maximum Connection Length' value.\n      (4) 'Scan Window' is less than or equal to the 'Scan Interval' value. \n      \n      Refer to Bluetooth 4.1 core specification - Volume 2, Part E, section 7.8.12 for more details\n    ";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1304", M1304_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1304", M1304_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1304", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1304", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1304

        #region HciInvalidCommandParameters
        /// <summary>
        /// <b>Hci error code </b>: HciInvalidCommandParameters
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult HciInvalidCommandParameters(CyStsMsgMgr msgMgr, string command)
        {
            return M1304(msgMgr, command);
        }
        #endregion HciInvalidCommandParameters
        
        #endregion HciInvalidCommandParameters

        #region HciConnectionTerminatedDueToMicFailure

        #region M1305
        /// <summary>
        /// <b>Hci error code </b>: HciConnectionTerminatedDueToMicFailure
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult M1305(CyStsMsgMgr msgMgr, string command)
        {
            // No placeholder: the connection was already ended by the controller, and the command
            // argument is not shown.
            String M1305_x_Sum_Default = "Connection terminated due to Message Integrity Check (MIC) failure on a received packet.";
            String M1305_x_Desc_Default = "";

            // Get the official error message - localized from resource file
            String summary = msgMgr.GetLocalizedSummary("gpm", "M1305", M1305_x_Sum_Default);
            String desc = msgMgr.GetLocalizedDesc("gpm", "M1305", M1305_x_Desc_Default);
            String msg = String.Format(summary, command);
        	//Substitute the caller's values into the error message's placeholders
			
			// Build up the id for the message - and write the log
            CyDocLoc docLoc;
            String id = msgMgr.CyFormatMsg(out docLoc, "gpm", "M1305", CyStsMsgFormat.CYSTS_FORMAT_SUMMARY_IS_FORMAT, msg);

            /// Display the message box to the user           
            return msgMgr.ShowMsg("gpm", "M1305", id, msg, desc, null, CyStsMsgLevel.CYSTS_MSGLEVEL_NORMAL, CyStsMsgType.CYSTS_MSGTYPE_ERROR, CyStsMsgResult.OK, docLoc);
        }
        #endregion M1305

        #region HciConnectionTerminatedDueToMicFailure
        /// <summary>
        /// <b>Hci error code </b>: HciConnectionTerminatedDueToMicFailure
        /// </summary>
        /// <param name="msgMgr">Handle reference to <b>CyStsMsgMgr</b></param>
        /// <param name="command">command being executed</param>
        /// <returns>The <b>DialogResult</b> of ShowMsg()</returns>
        public static CyDialogResult HciConnectionTerminatedDueToMicFailure(CyStsMsgMgr msgMgr, string command)
        {
            return M1305(msgMgr, command);
        }
        #endregion HciConnectionTerminatedDueToMicFailure
        
        #endregion HciConnectionTerminatedDueToMicFailure
    }
}
