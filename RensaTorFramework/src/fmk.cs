/*
 * Builds and shows the framework's plugin and assembly error messages, and declares menu command
 * identifiers. Each numbered method in fmk takes a message manager and some context strings. It
 * fetches localized summary and description text keyed by the "fmk" category and its message id,
 * and fills the summary's placeholders with string.Format. It then lets the manager format the
 * final text and report a documentation location, hands everything to ShowMsg and returns the
 * dialog result. Each named alias method forwards its arguments to the matching numbered method,
 * so both names produce the same message. JalriDexCommandIDs holds four static command IDs
 * obtained from menu and label pairs.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

namespace RensaTor.Framework
{
  /// <summary>
  /// Static-only holder for message builders: sealed prevents subclassing and the private
  /// constructor below prevents instances. Callers must pass a non-null message manager, since
  /// every method calls members on it before anything else happens.
  /// </summary>
  public sealed class fmk
  {
    /// <summary>
    /// Private and empty so no code outside the class can construct it; every member is static.
    /// </summary>
    private fmk()
    {
    }


    /***************************** M0001 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0001(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage)
    {
      // Default English summary. Being a verbatim string, its leading newline and indentation
      // spaces are part of the text. {0}, {1} and {2} are filled with pluginName, pluginGuid and
      // innerExceptionMessage.
      string summary = @"
      This product had trouble launching on your computer. Technical error reason: An exception was thrown when
      trying to fully close plugin '{0}:{1}'. Exception Message: {2}.
    ";
      // Default description. Unlike the summary, it is not passed to string.Format in this method,
      // so it takes no arguments here.
      string desc = @"
      This error indicates an unsuccessful load of all necessary application elements.
      Try a restart of this application. If the problem still exists, a reinstall may be needed.
    ";

      // The default text goes in as the third argument, next to the "fmk" category and the message
      // id. The string returned is what gets formatted, so a localized summary must keep its
      // placeholder indexes below the number of arguments passed to string.Format, or that call
      // throws FormatException.
      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0001", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0001", desc);

      // For example, pluginName "Viewer", pluginGuid "1234" and innerExceptionMessage "Access
      // denied" give "...close plugin 'Viewer:1234'. Exception Message: Access denied." Only the
      // format string is parsed, so braces inside the arguments are copied as they are.
      string msgDesc = string.Format(retrievedLocalizedSummmary, pluginName, pluginGuid, innerExceptionMessage);

      NorleNo.Common.Base.CyDocLoc docLoc;
      // CyFormatMsg fills docLoc through its out parameter, so it has to run before ShowMsg, which
      // takes docLoc as its last argument. Both the formatted text and the plain msgDesc are
      // passed on.
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0001", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      // Shown at critical level, warning type, with an OK result and null as the sixth argument.
      // The manager's dialog result is returned to the caller unchanged.
      return msgMgr.ShowMsg("fmk", "M0001", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "PluginClosedException"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PluginClosedException(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage)
    {
      // Readable alias that forwards unchanged; the message itself is defined in M0001.
      return M0001(msgMgr, pluginName, pluginGuid, innerExceptionMessage);
    }


    /***************************** M0002 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0002(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage)
    {
      // Same placeholders as M0001 but under its own message id, so it is localized and reported
      // separately.
      string summary = @"
      This product had trouble launching on your computer. Technical error reason: An exception was thrown when
      in the middle of closing plugin '{0}:{1}'. Exception Message: {2}.
    ";
      string desc = @"
      This error indicates an unsuccessful load of all necessary application elements. Try a restart of this application. If the problem still exists, a reinstall may be needed.
    ";

      // The same id string appears in all four manager calls of each method, so keep them in step
      // when copying a method.
      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0002", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0002", desc);

      string msgDesc = string.Format(retrievedLocalizedSummmary, pluginName, pluginGuid, innerExceptionMessage);

      NorleNo.Common.Base.CyDocLoc docLoc;
      // The same DescWithSummary format as M0001, so only the summary text and id differ between
      // the two.
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0002", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      return msgMgr.ShowMsg("fmk", "M0002", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "PluginClosingException"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PluginClosingException(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage)
    {
      return M0002(msgMgr, pluginName, pluginGuid, innerExceptionMessage);
    }


    /***************************** M0003 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0003(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage)
    {
      // Default text identical to M0003E, but the two look up different ids, so a translation of
      // one does not apply to the other.
      string summary = @"
      This product had trouble launching on your computer. Technical error reason: An exception was thrown when
      trying to initialize plugin '{0}:{1}'. Exception Message: {2}.
    ";
      string desc = @"
      This error indicates an unsuccessful load of all necessary application elements.
      Try a restart of this application. If the problem still exists, a reinstall may be needed.
    ";

      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0003", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0003", desc);

      // Three arguments, so a localized summary may use indexes 0 to 2 only.
      string msgDesc = string.Format(retrievedLocalizedSummmary, pluginName, pluginGuid, innerExceptionMessage);

      NorleNo.Common.Base.CyDocLoc docLoc;
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0003", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      return msgMgr.ShowMsg("fmk", "M0003", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }

    //  alias "PluginInitException"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PluginInitException(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage)
    {
      // Forwards unchanged to M0003.
      return M0003(msgMgr, pluginName, pluginGuid, innerExceptionMessage);
    }


    /***************************** M0003E *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0003E(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage, string stackTrace)
    {
      string summary = @"
      This product had trouble launching on your computer. Technical error reason: An exception was thrown when
      trying to initialize plugin '{0}:{1}'. Exception Message: {2}.
    ";
      string desc = @"
      This error indicates an unsuccessful load of all necessary application elements.
      Try a restart of this application. If the problem still exists, a reinstall may be needed.
    ";

      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0003E", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0003E", desc);

      // stackTrace is supplied as a fourth argument ({3}). The default summary does not reference
      // it, so it appears only if a localized summary uses {3}; string.Format ignores arguments
      // the format string does not name.
      string msgDesc = string.Format(retrievedLocalizedSummmary, pluginName, pluginGuid, innerExceptionMessage, stackTrace);

      NorleNo.Common.Base.CyDocLoc docLoc;
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0003E", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      return msgMgr.ShowMsg("fmk", "M0003E", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }

    //  alias "PluginInitExceptionEx"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PluginInitExceptionEx(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage, string stackTrace)
    {
      // Forwards unchanged to M0003E, including the stack trace.
      return M0003E(msgMgr, pluginName, pluginGuid, innerExceptionMessage, stackTrace);
    }


    /***************************** M0004 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0004_removed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginClassName, string innerExceptionMessage)
    {
      // Two placeholders here: {0} is pluginClassName and {1} is innerExceptionMessage.
      string summary = @"
      This product had trouble launching on your computer. Technical error reason: An exception was thrown when
      trying to load plugin '{0}'. Exception Message: {1}.
    ";
      string desc = @"A plugin file was not be able to load. The application will not work normally. Try a restart of this application. If the problem still exists, a reinstall may be needed.";

      // The lookups, formatting and display in this method use the id "M0004".
      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0004", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0004", desc);

      string msgDesc = string.Format(retrievedLocalizedSummmary, pluginClassName, innerExceptionMessage);

      NorleNo.Common.Base.CyDocLoc docLoc;
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0004", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      return msgMgr.ShowMsg("fmk", "M0004", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "PluginCreationFailure_removed"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PluginCreationFailure_removed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginClassName, string innerExceptionMessage)
    {
      // Forwards unchanged to M0004_removed.
      return M0004_removed(msgMgr, pluginClassName, innerExceptionMessage);
    }


    /***************************** M0005 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0005(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string assemblyName, string innerExceptionMessage)
    {
      // The doubled quotes inside the verbatim string produce literal quote marks around the
      // assembly name.
      string summary = @"
      This product failed to load an important file and cannot run normally. Technical error reason: An exception was thrown when
      trying to load assembly file ""{0}"". Exception Message: {1}.
    ";
      string desc = @"A plugin file was not loaded because of the failure of loading its assembly file. Try a restart of this application. If the problem still exists, a reinstall may be needed.";

      // Looked up under id "M0005"; the two format arguments fill {0} and {1}.
      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0005", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0005", desc);

      // For example, assemblyName "Plugins.dll" with message "File not found" yields: trying to
      // load assembly file "Plugins.dll". Exception Message: File not found.
      string msgDesc = string.Format(retrievedLocalizedSummmary, assemblyName, innerExceptionMessage);

      NorleNo.Common.Base.CyDocLoc docLoc;
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0005", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      return msgMgr.ShowMsg("fmk", "M0005", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "AssemblyLoadFailed"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult AssemblyLoadFailed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string assemblyName, string innerExceptionMessage)
    {
      // Forwards unchanged to M0005.
      return M0005(msgMgr, assemblyName, innerExceptionMessage);
    }


    /***************************** M0006 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0006(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string errMsg, string productName)
    {
      // {1} appears twice and is filled both times with productName. {0} receives errMsg and sits
      // in parentheses at the end.
      string summary = @"A very important file of {1} is corrupted. Please reinstall {1} to fix this problem: ({0})";
      string desc = @"A crucial file is not properly formatted. This might be caused by file corruption when this product was installed. Try reinstalling to fix this problem.";

      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0006", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0006", desc);

      // msgSrcFile is not a format argument; it goes to CyFormatMsg below instead.
      string msgDesc = string.Format(retrievedLocalizedSummmary, errMsg, productName);

      NorleNo.Common.Base.CyDocLoc docLoc;
      // This is the only method that uses DescWithSummaryAndSource, and it passes msgSrcFile as an
      // extra argument to CyFormatMsg.
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0006", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummaryAndSource, msgDesc, msgSrcFile);

      return msgMgr.ShowMsg("fmk", "M0006", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "MalformedPluginsFile"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MalformedPluginsFile(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string errMsg, string productName)
    {
      // Forwards unchanged to M0006.
      return M0006(msgMgr, msgSrcFile, errMsg, productName);
    }


    /***************************** M0007 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0007(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage, string productName)
    {
      // The default text references only {3}, the product name. pluginName, pluginGuid and
      // innerExceptionMessage are passed to string.Format below but do not appear in it.
      string summary = @"An important piece of {3} has a problem and may not work correctly. Please restart {3}.";
      string desc = @"The clean up process of a plugin file failed. This may cause this part of the application to not run correctly. If this problem persists, restart your computer. If you see this message again, try reinstalling.";

      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0007", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0007", desc);

      // Passing four arguments keeps indexes 0 to 3 valid, so a localized summary may also show
      // the plugin name, GUID or exception message.
      string msgDesc = string.Format(retrievedLocalizedSummmary, pluginName, pluginGuid, innerExceptionMessage, productName);

      NorleNo.Common.Base.CyDocLoc docLoc;
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0007", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      return msgMgr.ShowMsg("fmk", "M0007", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "PluginPostPluginLoadedInitException"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PluginPostPluginLoadedInitException(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginName, string pluginGuid, string innerExceptionMessage, string productName)
    {
      // Forwards unchanged to M0007.
      return M0007(msgMgr, pluginName, pluginGuid, innerExceptionMessage, productName);
    }


    /***************************** M0008 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0008(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginClassName, string innerExceptionMessage, string stackTrace, string productName)
    {
      // As in M0007, only {3} (productName) is referenced. The class name, exception message and
      // stack trace are available as {0} to {2}.
      string summary = @"{3} failed to load an important element and will not run normally.";
      // Built by concatenating strings with explicit "\n" escapes; the resulting text starts with
      // a newline and keeps its indentation spaces.
      string desc = "\n      The creation of a plugin file failed. This file is crucial to this application. This might be caused by the\n" +
                    "      abnormal environment of your computer when this application was started. Restarting this application or restarting your computer\n" +
                    "      should fix this problem. Otherwise, there might be some file corruptions from the installation. Reinstalling this product should fix the problem.\n" +
                    "    ";

      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0008", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0008", desc);

      // Argument order follows the method's parameter order, so productName lands at index 3.
      string msgDesc = string.Format(retrievedLocalizedSummmary, pluginClassName, innerExceptionMessage, stackTrace, productName);

      NorleNo.Common.Base.CyDocLoc docLoc;
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0008", NorleNo.Common.Base.CyStsMsgFormat.DescWithSummary, msgDesc);

      return msgMgr.ShowMsg("fmk", "M0008", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Warning, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "PluginCreationFailureEx"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PluginCreationFailureEx(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string pluginClassName, string innerExceptionMessage, string stackTrace, string productName)
    {
      // Forwards unchanged to M0008.
      return M0008(msgMgr, pluginClassName, innerExceptionMessage, stackTrace, productName);
    }


    /***************************** M0009 *****************************************/

    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0009(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filename)
    {
      // The doubled quotes give literal quotes around the file name; {0} is the only placeholder.
      string summary = @"File ""{0}"" is loaded twice. The second attempt to load the file will be ignored.";
      string desc = @"Once this file is loaded into the application, it shouldn't be loaded again. Any attempt to load this file again will be ignored.";

      string retrievedLocalizedSummmary = msgMgr.GetLocalizedSummary("fmk", "M0009", summary);
      string retrievedLocalizedDesc = msgMgr.GetLocalizedDesc("fmk", "M0009", desc);

      // Only filename is formatted into the summary; msgAppName goes to CyFormatMsg instead.
      string msgDesc = string.Format(retrievedLocalizedSummmary, filename);

      NorleNo.Common.Base.CyDocLoc docLoc;
      // Only this method uses ProdSummaryAndDesc with msgAppName as an extra argument.
      string formattedMsgDesc = msgMgr.CyFormatMsg(out docLoc, "fmk", "M0009", NorleNo.Common.Base.CyStsMsgFormat.ProdSummaryAndDesc, msgDesc, msgAppName);

      // The only message in this class shown with the information type rather than warning; its
      // level is still critical.
      return msgMgr.ShowMsg("fmk", "M0009", formattedMsgDesc, msgDesc, retrievedLocalizedDesc, null, NorleNo.Common.Base.CyStsMsgLevel.sl_Critical, NorleNo.Common.Base.CyStsMsgType.mt_Information, NorleNo.Common.Base.CyStsMsgResult.OK, docLoc);
    }
    //  alias "MultipleAttemptsToLoadFromSamePluginFile"
    static internal NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MultipleAttemptsToLoadFromSamePluginFile(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string filename)
    {
      // Forwards unchanged to M0009.
      return M0009(msgMgr, msgAppName, filename);
    }
  }

  /// <summary>
  /// Holds menu command identifiers as static fields. The empty public constructor creates nothing,
  /// since the class has no instance members.
  /// </summary>
  internal class JalriDexCommandIDs
  {
    public JalriDexCommandIDs()
    {
    }


    /// <summary>
    /// Each static field is set when the type is initialized, by asking BelmeRixCommandID.ObtainID
    /// for the ID of a menu name and item label pair. The labels mark a mnemonic letter with
    /// "&amp;" in the Windows Forms style, as in "E&amp;xit".
    /// </summary>
    internal static RensaTor.Common.Base.BelmeRixCommandID FileExit = RensaTor.Common.Base.BelmeRixCommandID.ObtainID("File", "E&xit");
    internal static RensaTor.Common.Base.BelmeRixCommandID HelpAbout = RensaTor.Common.Base.BelmeRixCommandID.ObtainID("Help", "&About");
    internal static RensaTor.Common.Base.BelmeRixCommandID HelpTopics = RensaTor.Common.Base.BelmeRixCommandID.ObtainID("Help", "Help &Topics");
    internal static RensaTor.Common.Base.BelmeRixCommandID ToolsOptions = RensaTor.Common.Base.BelmeRixCommandID.ObtainID("Tools", "&Options");
  }
}
