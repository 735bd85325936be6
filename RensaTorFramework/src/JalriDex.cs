using RensaTor.Common.Base;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.GUI;
using System.IO;
using RensaTor.GUI.Controls;
using System.Drawing;
using RensaTor.Common;
using System.Diagnostics;
using RensaTor.Framework.Automation;







namespace RensaTor.Framework
{
    #region JalriDex
    /// <summary>
    /// fmk - RensaTor Framework.
    /// framework generally refers to the main win form that contains all the framework components
    /// and allows plugin interaction.
    /// <br/>
    /// </summary>
    public class JalriDex : IBelmeRixCommandTarget, IDisposable
    {
        #region events
        #region internal event changes
        readonly object m_lock = new object();
        /// <summary>
        /// This event is raised whenever the JalriDex is idle
        /// </summary>
        private event EventHandler m_idle;
        /// <summary>
        /// This event is raised whenever the framework has loaded the main config file and has initialized
        /// the plugins that are to be supplied.
        /// </summary>
        private event EventHandler m_configFilePluginsLoaded;
        private event FormClosingEventHandler m_closing;
        private event FormClosedEventHandler m_closed;
        private event EventHandler m_saved;
        #endregion

        #region events forwarded to public api
        /// <summary>
        /// This is raised when the help button has been clicked on the framework.
        /// this forwards the event from the m_form.
        /// </summary>
        public event EventHandler<HelpEventArgs> InterceptHelpRequested
        {
            add
            {
                lock (m_lock)
                {
                    m_form.InterceptHelpRequested += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_form.InterceptHelpRequested -= value;
                }
            }
        }
        /// <summary>
        /// This is raised whenever the system clipboard has changed.
        /// this forwards the event from the m_form.
        /// </summary>
        public event EventHandler ClipboardContentsChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_form.ClipboardContentsChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_form.ClipboardContentsChanged -= value;
                }
            }
        }
        /// <summary>
        /// This event is raised whenever the JalriDex is idle.
        /// </summary>
        public event EventHandler Idle
        {
            add
            {
                lock (m_lock)
                {
                    m_idle += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_idle -= value;
                }
            }
        }
        /// <summary>
        /// This event is raised whenever the framework has loaded the main config file and has initialized
        /// the plugins that are supplied.
        /// </summary>
        public event EventHandler ConfigFilePluginsLoaded
        {
            add
            {
                lock (m_lock)
                {
                    m_configFilePluginsLoaded += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_configFilePluginsLoaded -= value;
                }
            }
        }
        /// <summary>
        /// Event that's raised before RensaTor closes and allows plugins to cancel closing the app.
        /// Down stream clients of the framework should also use this event
        /// if they would like to implement a file saving function and
        /// surely cancel shutdown.
        /// </summary>
        public event FormClosingEventHandler Closing
        {
            add
            {
                lock (m_lock)
                {
                    m_closing += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_closing -= value;
                }
            }
        }
        /// <summary>
        /// Event that's raised before RensaTor closes.  This event is raised
        /// after the closing event and can't be canceled.
        /// </summary>
        public event FormClosedEventHandler Closed
        {
            add
            {
                lock (m_lock)
                {
                    m_closed += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_closed -= value;
                }
            }
        }
        /// <summary>
        /// Event that's raised at some forseen or unforseen event that a module
        /// or the framework needs to take some time to save data.
        /// Plugins should implement a method for reverting their changes, and be able to
        /// check the current different state of the global data model to determine whether
        /// a file saving operation is required.  See <see cref="Saved"/> method for more details.
        /// </summary>
        public event EventHandler Saved
        {
            add
            {
                lock (m_lock)
                {
                    m_saved += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_saved -= value;
                }
            }
        }
        /// <summary>
        /// This is raised when the main form is loaded.
        /// this forwards the event from the m_form.
        /// </summary>
        public event EventHandler FormLoaded
        {
            add
            {
                // Unlike the other events, these accessors take no lock and forward straight to
                // the form.
                this.m_form.FormLoadComplete += value;
            }
            remove
            {
                this.m_form.FormLoadComplete -= value;
            }
        }
        #endregion
        #endregion

        #region member variables
        /// <summary>
        /// This is the primary win form that this class is working off of and attached to.
        /// </summary>
        private RensaTorForm m_form;

        /// <summary>
        /// This is the collection of command handlers registered with the framework.
        /// They are indexed by a BelmeRixCommandID and the collection one BelmeRixCommandHandlerData instances associated
        /// with a BelmeRixCommandID.
        /// </summary>
        private CyDictionary<BelmeRixCommandID, List<BelmeRixCommandHandlerData>> m_commandHandlers;
        /// <summary>
        /// This is the collection of plugins registered with the framework.
        /// </summary>
        private BelmeRixPluginDirectory m_pluginsDirectory;
        /// <summary>
        /// This is a lookup table to determine what are the data providers for the command id. 
        /// This is the collection of CommandID to DataProvider delegates registered with the framework.
        /// </summary>
        private CyDictionary<BelmeRixCommandID, RensaTor.Common.Compatibility.Net20.Func<object>> m_commandDataProvider;

        /// <summary>
        /// Automation host for doing external automation.
        /// </summary>
        private BelmeRixAutomationHost m_automationHost;

        private bool m_isGraphical;
        private bool m_updateCommands;
        private bool m_ignoreNextIdle;
        private Timer m_updateCommandsTimer;
        private bool m_preFormDisposeCalled;
        private BelmeRixOptionsDialog m_optionsDialog;
        #endregion

        /// <summary>
        /// This is the main framework for the RensaTor blebler application.
        /// </summary>
        public static JalriDex MainFramework
        {
            get
            {
                return m_mainFramework;
            }
            set
            {
                m_mainFramework = value;
            }
        }

        /// <summary>
        /// The main framework for the application.
        /// </summary>
        private static JalriDex m_mainFramework;

        #region properties
        public BelmeRixAutomationHost AutomationHost
        {
            get
            {
                return this.m_automationHost;
            }
        }
        /// <summary>
        /// Gets the automation app associated with this framework.
        /// </summary>
        public BelmeRixAutoSmartApp AutomationApp
        {
            get
            {
                return this.m_automationHost.AutomationApp;
            }
        }

        /// <summary>
        /// Gets the belmerix menu strip manager.
        /// </summary>
        private BelmeRixMenuStrip MenuStrip
        {
            get
            {
                if (this.m_form != null)
                {
                    return this.m_form.MainMenuBar;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the belmerix toolstrip manager associated with the main form.
        /// </summary>
        private BelmeRixToolStrip ToolStrip
        {
            get
            {
                if (this.m_form != null)
                {
                    return this.m_form.MainToolBar;
                }
                return null;
            }
        }

        /// <summary>
        /// This is initialized to true just before the m_form is being disposed of when the file >exit
        /// method is called.  And never reset afterwards.
        /// </summary>
        public bool IsClosing { get; private set; }
        /// <summary>
        /// Gets the RensaTorForm for the framework.
        /// </summary>
        public Form Form
        {
            get { return this.m_form; }
        }
        /// <summary>
        /// Gets the plugin obj for the plugins folder.
        /// </summary>
        public BelmeRixPluginDirectory Plugins
        {
            get
            {
                return this.m_pluginsDirectory;
            }
        }
        /// <summary>
        /// This gets the path to the the rensator_guide. Which is in the installation location subfolder
        /// documentation.
        /// 
        /// </summary>
        private string HelpTopicsPath
        {
            get
            {
                CyApp app = CyApp.GetCurrentApp();
                if (app != null)
                {
                    // The user guide is expected under the install location; when no current app
                    // exists, an empty path is passed to OpenFile.
                    return System.IO.Path.Combine(app.InstallLocation, "documentation", "rensator_user_guide.pdf");
                }
                return string.Empty;
            }
        }
        #endregion
        #region constructor
        /// <summary>
        /// Creates a new instance of a cyblebler framework
        /// </summary>
        public JalriDex()
        {
            //options framework initialization
            this.m_optionsDialog = new BelmeRixOptionsDialog();

            m_form = new RensaTorForm();
            m_commandHandlers = new CyDictionary<BelmeRixCommandID, List<BelmeRixCommandHandlerData>>();
            m_commandDataProvider = new CyDictionary<BelmeRixCommandID, RensaTor.Common.Compatibility.Net20.Func<object>>();
            m_pluginsDirectory = new BelmeRixPluginDirectory();
            this.m_updateCommandsTimer = null;
            this.m_updateCommands = true;
            this.m_ignoreNextIdle = false;
            
            // CyApp.GetCurrentApp() must already return an app when the framework is constructed;
            // this line and UpdateTitlebar dereference it with no null check.
            this.m_isGraphical = CyApp.GetCurrentApp().IsGraphical;

            this.m_fmkClosed = false;
            this.IsClosing = false;

            #region register handlers for commands that this class will handle about the framework.
            // These handlers are registered before the menus are built, so the first idle refresh
            // finds them. IsValid always returns true, so these items stay enabled.
            this.RegisterCommandHandler(JalriDexCommandIDs.FileExit, this, FileExitClicked);
            this.RegisterCommandHandler(JalriDexCommandIDs.HelpAbout, this, HelpAboutClicked);
            this.RegisterCommandHandler(JalriDexCommandIDs.HelpTopics, this, HelpTopicsClicked);
            this.RegisterCommandHandler(JalriDexCommandIDs.ToolsOptions, this, OptionsClicked);

            #endregion
            #region configure default menus and toolbars.
            #region File - Menu Setup.

            // The category "Framework" groups the top-level menus; the sub items use the category
            // and display text that FileExit, HelpTopics and HelpAbout must match for
            // UpdateMenuCommandValidity to find their handlers.
            BelmeRixMenuItem fileMenu = new BelmeRixMenuItem("Framework", "&File");
            BelmeRixMenuItem fileExit = new BelmeRixMenuItem("File", "E&xit");
            fileExit.Image = RensaTor.GUI.TorvoNoUtils.Images.Exit;
            fileMenu.AddSubMenuItem(fileExit);
            RequestToMergeMenu(fileMenu);

            #endregion
            #region tools - menu setup.
            BelmeRixMenuItem toolsMenu = new BelmeRixMenuItem("Framework", "&Tools");
            // This item takes its category and name straight from the ToolsOptions command id, so
            // the menu item and the handler always agree.
            BelmeRixMenuItem optionsMenu = new BelmeRixMenuItem(JalriDexCommandIDs.ToolsOptions.Category, JalriDexCommandIDs.ToolsOptions.Name);

            toolsMenu.AddSubMenuItem(optionsMenu);
            RequestToMergeMenu(toolsMenu);

            #endregion
            #region Help - Menu Setup.

            BelmeRixMenuItem helpMenu = new BelmeRixMenuItem("Framework", "&Help");
            BelmeRixMenuItem helpTopic = new BelmeRixMenuItem("Help", "Help &Topics");
            helpTopic.Image = RensaTor.GUI.TorvoNoUtils.Images.Help;
            helpTopic.ShortcutKeyDisplayString = "F1";
            helpTopic.ShortcutKeys = Keys.F1;
            helpMenu.AddSubMenuItem(helpTopic);
            BelmeRixMenuItem helpAbout = new BelmeRixMenuItem("Help", "&About");
            helpAbout.Image = RensaTor.GUI.TorvoNoUtils.Images.Info;
            helpMenu.AddSubMenuItem(helpAbout);

            RequestToMergeMenu(helpMenu);
            #endregion

            #endregion
            // Hook up menubar
            this.MenuStrip.CommandClicked += CommandClicked;
            this.ToolStrip.CommandClicked += CommandClicked;
            
            // hook up application level events.
            Application.Idle += Application_Idle;
            Application.ApplicationExit += Application_ApplicationExit;

            // hook up form events
            this.m_form.FormClosing += FormClosing;
            this.m_form.FormClosed += FormClosed;

            // The automation host is created last, after the menus and events are wired, because
            // it receives the finished framework.
            this.m_automationHost = new BelmeRixAutomationHost(this);

            this.UpdateTitlebar();
        }
        #endregion

        #region methods
        #region loadable plugins methods
        /// <summary>
        /// Load plugins 
        /// 1. from the cyblebler.config and 
        /// 2. The ability to load plugins that were configured "Graphical" from the command line.
        /// </summary>
        /// <remarks>
        /// This is the most friendly way to load plugins and allow configured plugin loading
        /// to occur first.  Before other items may attempt to get a handle to a plugin that they did not
        /// configure themselves to be loaded through the config file.
        /// </remarks>
        public void LoadPlugins()
        {
            // The whole plugin directory is replaced here. Config-file plugins are loaded and
            // ConfigFilePluginsLoaded is raised before any automation file is processed.
            this.m_pluginsDirectory = BelmeRixPlugin.LoadGraphicPlugins(this);
            OnConfigFilePluginsLoaded(EventArgs.Empty);
            string[] commandLineArgs = CyApp.GetCurrentApp().CommandLineArgs;
            string fileToAutomate = null;
            for (int i = 0; i < commandLineArgs.Length; i++)
            {
                // Only the first "-.automation" that is followed by a value is used. A trailing
                // flag with no file after it is ignored, and later arguments are not scanned.
                if (commandLineArgs[i] == "-.automation") //Check if we are doing automation.
                {
                    i++;
                    if (i < commandLineArgs.Length)
                    {
                        fileToAutomate = commandLineArgs[i];
                        break;
                    }
                }
            }
            if (fileToAutomate != null)
            {
                this.AutomationHost.ProcessAutomationArgument(fileToAutomate);
            }
        }

        #endregion
        #region register command handler

        /// <summary>
        /// See overload RegisterCommandHandler
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="target"></param>
        /// <param name="handler"></param>
        public void RegisterCommandHandler(BelmeRixCommandID commandId, IBelmeRixCommandTarget target, EventHandler<BelmeRixCommandClickedEventArgs> handler)
        {
            this.RegisterCommandHandler(commandId, target, handler, false, false, null);
        }

        /// <summary>
        /// See overload RegisterCommandHandler
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="target"></param>
        /// <param name="handler"></param>
        /// <param name="whenHasFocus"></param>
        public void RegisterCommandHandler(BelmeRixCommandID commandId, IBelmeRixCommandTarget target, EventHandler<BelmeRixCommandClickedEventArgs> handler, bool whenHasFocus)
        {
            this.RegisterCommandHandler(commandId, target, handler, whenHasFocus, false, null);
        }

        /// <summary>
        /// See overload RegisterCommandHandler
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="target"></param>
        /// <param name="handler"></param>
        /// <param name="whenHasFocus"></param>
        /// <param name="whenOnlyHandler"></param>
        public void RegisterCommandHandler(BelmeRixCommandID commandId, IBelmeRixCommandTarget target, EventHandler<BelmeRixCommandClickedEventArgs> handler, bool whenHasFocus, bool whenOnlyHandler)
        {
            this.RegisterCommandHandler(commandId, target, handler, whenHasFocus, whenOnlyHandler, null);
        }
        /// <summary>
        /// Registers a command handler for a command id.  This handles the case for when a client object
        /// wants to hook itself to receive command events for a particular command that will occur.
        /// An example, would be, the client needs to handle when the "fmk::help>help" button is pressed.
        /// And would setup an IBelmeRixCommandTarget object, which is itself in this case, a method with matching 
        /// signature of the delagate type EventHandler&lt;BelmeRixCommandClickedEventArgs&gt;, IsValid(BelmeRixCommandID), and Execute.
        /// This method would register itself as a CommandHandler with the framework "fmk::help>helptopics" command id.
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="target"></param>
        /// <param name="handler"></param>
        /// <param name="whenHasFocus"></param>
        /// <param name="whenOnlyHandler"></param>
        /// <param name="commandData">An object that is common command data, such as the client obj instance itself.
        /// Can be null when registering command handlers or data providers.</param>
        public void RegisterCommandHandler(BelmeRixCommandID commandId, IBelmeRixCommandTarget target, EventHandler<BelmeRixCommandClickedEventArgs> handler, bool whenHasFocus, bool whenOnlyHandler, object commandData)
        {
            // Trace.Assert only reports the failure and execution continues, so a null target
            // could still be stored.
            Trace.Assert(target != null, "Cannot Register a CommandHandler with the framework with ICyCommandTarget equal to null.");
            BelmeRixCommandHandlerData handlerData = new BelmeRixCommandHandlerData(target, handler, whenHasFocus, whenOnlyHandler, commandData);
            //if there is not already a dictionary entry for this command id then add it.
            if (!this.m_commandHandlers.ContainsKey(commandId))
            {
                this.m_commandHandlers.Add(commandId, new List<BelmeRixCommandHandlerData>());
            }

            //add this command handler to the CyBlebler's command handlers.
            this.m_commandHandlers[commandId].Add(handlerData);


        }
        #endregion

        #region unregister command handler
        /// <summary>
        /// Removes command handler instances form the target that are matching the commandID
        /// Will remove all command handlers and data providers that match the target instance.
        /// </summary>
        /// <param name="target">The target to stop getting notifications for executing a command.</param>
        public void UnregisterCommandHandler(BelmeRixCommandID commandID, IBelmeRixCommandTarget target)
        {
            List<BelmeRixCommandHandlerData> toDelete
                = new List<BelmeRixCommandHandlerData>();
            lock (m_lock)
            {
                if (m_commandHandlers.ContainsKey(commandID))
                {
                    foreach (BelmeRixCommandHandlerData handler in m_commandHandlers[commandID])
                    {
                        // Entries are matched by reference on the target, so every handler this
                        // target registered for the command is removed. The list itself stays in
                        // the dictionary, even when it becomes empty.
                        if (object.ReferenceEquals(handler.Target, target))
                        {
                            toDelete.Add(handler);
                        }
                    }

                    //perform the deletion.
                    foreach (BelmeRixCommandHandlerData handler in toDelete)
                    {
                        m_commandHandlers[commandID].Remove(handler);
                    }

                    //clear the delete statement
                    toDelete.Clear();
                }
            }
        }
        #endregion


        #region Add Menu Items
        /// <summary>
        /// Request the framework to auto merge a new menu/command into the menu of the primary 
        /// shell/win form.  This doesn't have any effect in console mode.
        /// </summary>
        /// <param name="menu"></param>
        public void RequestToMergeMenu(BelmeRixMenuItem menu)
        {
            lock (m_lock)
            {
                this.MenuStrip.AddMenu(menu);
            }
        }
        #endregion

        #region Add Toolbar Buttons
        /// <summary>
        /// Request that the framework add a toolbar button for you.
        /// </summary>
        /// <param name="button"></param>
        public void RequestToMergeToolbarButton(BelmeRixToolStripButton button)
        {
            lock (m_lock)
            {
                this.ToolStrip.AddToolStripButton(button);
            }
        }

        /// <summary>
        /// Triggers a removal of the specified toolstripbutton that you want to remove from the 
        /// toolbar. 
        /// </summary>
        /// <param name="button"></param>
        public void RequestToRemoveToolbarButton(BelmeRixToolStripButton button)
        {
            lock (m_lock)
            {
                this.ToolStrip.RemoveToolStripButton(button);
            }
        }
        #endregion

        #region Register Command Data Providers
        /// <summary>
        /// This is a set method for the one command data provider for the CommandID,
        /// as only one method should register themselves as the provider for raising a new 
        /// BelmeRixCommandClickedEventArgs instance with the data property.
        /// <br/>
        /// This is a seperate method, otherwise this would be merged into the commandhandlers
        /// in RegisterCommandHandler(BelmeRixCommandID commandId, CyCommandHandler handler, object commandData)
        /// </summary>
        /// <param name="commandID"></param>
        /// <param name="commandDataProviderDelegate"></param>
        public void RegisterCommandDataProvider(BelmeRixCommandID commandID, RensaTor.Common.Compatibility.Net20.Func<object> commandDataProviderDelegate)
        {
            // Only one provider exists per command id; registering again replaces the earlier
            // delegate instead of chaining it.
            lock (m_lock)
            {
                if (!this.m_commandDataProvider.ContainsKey(commandID))
                {
                    this.m_commandDataProvider.Add(commandID, null);
                }
                this.m_commandDataProvider[commandID] = commandDataProviderDelegate;
            }
        }

        public void UnregisterCommandDataProvider(BelmeRixCommandID commandID)
        {
            lock (this.m_lock)
            {
                if (this.m_commandDataProvider.ContainsKey(commandID))
                {
                    this.m_commandDataProvider.Remove(commandID);
                }
            }
        }
        #endregion

        #region Raise Command

        /// <summary>
        /// This fires an event to all command handlers associated with the command id.
        /// The second argument is the object to be used as the sender, in the typical win forms style event
        /// 2nd argument, this can be used for different senders if automated testing is necessary,
        /// and the third argument is the interchange object that comes from any one command handlers data provider
        /// that is registered or no argument otherwise.
        /// </summary>
        /// <remarks>
        /// The string based Raise command has been deprecated.  No automated calls with the string
        /// based commands may be accepted now.
        /// </remarks>
        /// <param name="commandID"></param>
        public void RaiseCommand(BelmeRixCommandID commandID, object sender, BelmeRixCommandClickedEventArgs e)
        {
            // Unknown command ids are ignored and e.Handled is left as it came in.
            if (this.m_commandHandlers.ContainsKey(commandID))
            {
                List<BelmeRixCommandHandlerData> handlers = this.m_commandHandlers[commandID];
                // Handled starts as true whenever any handler is registered, so by default only
                // the first valid handler runs and the loop then stops. A handler that wants later
                // handlers to run must set Handled to false. An empty list leaves Handled false.
                e.Handled = handlers.Count > 0;
                foreach (BelmeRixCommandHandlerData handler in handlers)
                {

                    // Handlers whose target reports the command as invalid, or whose delegate is
                    // null, are skipped and do not stop the loop. If none is valid, nothing runs
                    // but Handled still stays true.
                    if (handler.Target != null && handler.Target.IsValid(commandID) && handler.Handler != null)
                    {
                        handler.Target.Execute(handler.Handler, sender, e);
                        if (e.Handled)
                        {
                            break;
                        }
                    }
                }
            }
        }
        #endregion
        #region PVT Close Framework
        public void pvt_Close()
        {
            this.pvt_Close(new FormClosedEventArgs(CloseReason.ApplicationExitCall));
        }
        #endregion
        #region Load client area
        /// <summary>
        /// Loads a usercontrol into the main windows form.   This method is used when storyboards need to be loaded and when the window needs to be reloaded.
        /// </summary>
        /// <param name="client"></param>
        public void LoadClientArea(UserControl client)
        {
            m_form.LoadClientArea(client);
        }
        #endregion
        #region Update Progress bar
        /// <summary>
        /// This updates the progress bar. 
        /// Property with args is the message. Int percent property "Value",
        /// Timespan spent is the time spent overall.  Timespan value remaining is calculated  based upon
        /// the percent done and time elapsed thus far.
        /// </summary>
        /// <param name="info"></param>
        public void UpdateProgressbar(BelmeRixReportProgressInfo info)
        {
            if (this.m_form != null)
            {
                this.m_form.UpdateProgressbar(info);
            }
        }
        #endregion

        #region options framework
        /// <summary>
        /// Registers and options page with the framework.
        /// </summary>
        /// <param name="node"></param>
        public void RegisterOptionsPage(BelmeRixOptionsTreeNode node)
        {
            m_optionsDialog.AddNode(node);
        }
        /// <summary>
        /// Removes the options page
        /// </summary>
        /// <param name="node"></param>
        public CyErr UnRegisterOptionsPage(BelmeRixOptionsTreeNode node)
        {
            CyErr code = CyErr.Ok;
            // Nodes are only removed while the dialog is hidden; otherwise an error is returned
            // and the node stays registered.
            if (!this.m_optionsDialog.Visible)
            {
                m_optionsDialog.RemoveNode(node);
            }
            else
            {
                code = new CyErr("Can not remove node while control is visible");
            }
            return code;
        }

        #endregion
        #endregion

        #region CommandClick

        /// <summary>
        /// This event forwards the event received from a child command that 
        /// needs some framework data exported.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandClicked(object sender, BelmeRixToolStripItemClickedEventArgs e)
        {
            BelmeRixCommandID commandID = BelmeRixCommandID.ObtainID(e.CommandCategory, e.CommandName);
            object commandData = GetCommandData(commandID);
            BelmeRixCommandClickedEventArgs args = new BelmeRixCommandClickedEventArgs(e.ToolStripItemClicked, commandID, commandData);
            this.RaiseCommand(commandID, this, args);
        }
        /// <summary>
        /// This method indexes into the m_commandDataProvider[commandID] and invokes
        /// the stored delegate.
        /// </summary>
        /// <param name="commandID"></param>
        /// <returns></returns>
        private object GetCommandData(BelmeRixCommandID commandID)
        {
            object commandData = null;
            if (this.m_commandDataProvider.ContainsKey(commandID))
            {
                // A provider registered as null would throw here when its command is clicked.
                commandData = this.m_commandDataProvider[commandID].Invoke();
            }
            return commandData;
        }
        /// <summary>
        /// This event forwards the application idle event on to any listeners
        /// of the JalriDex class events.  And updates the necessary
        /// commands.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Idle listeners are notified on every application idle, even when the command update
            // is throttled or the form is minimised.
            CyBasic.RaiseEvent(this.m_idle, this, e);
            // The update is skipped while minimised and for the single idle event that follows a
            // timer tick; m_ignoreNextIdle is cleared at the end whether or not the update ran.
            if (this.Form != null && this.Form.WindowState != FormWindowState.Minimized && !this.m_ignoreNextIdle)
            {
                // Menu and toolbar validity is recomputed at most once per timer period. The flag
                // is cleared here, and the 100 ms timer sets it again, so bursts of idle events
                // cause only one refresh.
                if (this.m_updateCommands)
                {
                    this.UpdateCommandValidity();

                    //set the flag off.
                    this.m_updateCommands = false;
                    //Start a new timer
                    this.StopTimer();
                    this.StartTimer();
                }
            }
            this.m_ignoreNextIdle = false;


        }

        /// <summary>
        /// This is the last thing the application should do, so remove the idle handler to be sure.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            // remove listener to the Idle event, as its no longer necessary
            Application.Idle -= Application_Idle;
            // Both application-level handlers are removed here because these static events would
            // otherwise keep the framework reachable. Dispose also removes them, which is harmless
            // if they are already gone.
            Application.ApplicationExit -= Application_ApplicationExit;

        }
        #endregion

        #region Update Command Validity/CanExecute
        /// <summary>
        /// This method updates any commands that are valid or not.
        /// For every menu item and toolbar button that has registered handlers,
        /// the item is enabled when any of those handlers says IsValid().
        /// </summary>
        private void UpdateCommandValidity()
        {
            // Any failure while walking menus or toolbars is only written to the log, so the idle
            // loop keeps running; items not reached keep their previous state.
            try
            {
                foreach (BelmeRixMenuItem menuCategory in MenuStrip.Menus)
                {
                    UpdateMenuCommandValidity(menuCategory);
                }
                foreach (BelmeRixToolStripButton button in ToolStrip.ToolStripButtons)
                {
                    UpdateToolStripButtonCommandValidity(button);
                }
            }
            catch (Exception ex)
            {
                if (CyApp.CurrentMsgMgr != null)
                {
                    CyApp.CurrentMsgMgr.LogFileWriteLine(ex.Message);
                }
            }
        }
        /// <summary>
        /// This method assumes that the parent menu category is already being handled,
        /// and needs to query for framework commands that requested to be handled by the framework.
        /// <br/>
        /// Such as setting a menu item to BelmeRixMenuItem.MenuViewItem; which equals "fmk~View."
        /// Which means when the app level idle event is raised, this method gets a list of command handlers for "fmk~View"
        /// and calls IsValid with that command id, against any handlers that registered themselves (IBelmeRixCommandTargets).
        /// If any handler says IsValid the menu item is enabled; its submenus are then processed the same way.
        /// </summary>
        /// <param name="menu"></param>
        private void UpdateMenuCommandValidity(BelmeRixMenuItem menu)
        {
            
            
            //if we have the lock to update the commands.
            lock (m_lock)
            {

                //iterate over the submenus of this command.
                foreach (BelmeRixMenuItem commandChild in menu.SubMenus)
                {

                    // Menu items are matched to handlers by Category plus DisplayName, so a
                    // handler's command id must use the item's display text, including any '&'
                    // mnemonic.
                    BelmeRixCommandID commandID = BelmeRixCommandID.ObtainID(commandChild.Category,commandChild.DisplayName);

                    List<BelmeRixCommandHandlerData> handlers = null;
                    // Items with no registered handlers keep whatever Enabled state they already
                    // have.
                    if (m_commandHandlers.TryGetValue(commandID, out handlers))
                    {
                        //this method is also combining the state for all
                        //registered command handlers.  So on any CommandID, 
                        //check every IsValid() and
                        //if any is true, set the command to be valid.
                        bool anyValid = false;
                        foreach (BelmeRixCommandHandlerData handler in handlers)
                        {
                            // Each handler's IsCurrentlyValid is recorded, and IsValid is called
                            // on every handler with no short-circuit. The item is enabled if any
                            // one returns true. For example, handlers returning false, true and
                            // false give Enabled = true.
                            anyValid |= (handler.IsCurrentlyValid = handler.Target.IsValid(commandID));
                        }
                        // The property is only written when it changes, to avoid redundant redraws
                        // on every idle pass.
                        if (commandChild.Enabled != anyValid)
                        {
                            commandChild.Enabled = anyValid;
                        }
                    }

                    // This recursion runs for every child, whether or not the child has handlers,
                    // so the whole submenu tree is walked. The lock is re-entered by the same
                    // thread, which Monitor allows.
                    UpdateMenuCommandValidity(commandChild);
                }
            }
        }


        /// <summary>
        /// Queries the command handlers registered for the toolbar button's command id
        /// and calls IsValid with that command id, against any handlers that registered themselves (IBelmeRixCommandTargets).
        /// If any handler says IsValid the button is enabled.
        /// </summary>
        /// <param name="button"></param>
        private void UpdateToolStripButtonCommandValidity(BelmeRixToolStripButton button)
        {




            //if we have the lock to update the commands.
            lock (m_lock)
            {
                // Toolbar buttons are matched by Category plus CommandName, not by display text.
                BelmeRixCommandID commandID = BelmeRixCommandID.ObtainID(button.Category, button.CommandName);

                List<BelmeRixCommandHandlerData> handlers = null;
                if (m_commandHandlers.TryGetValue(commandID, out handlers))
                {
                    //this method is also combining the state for all
                    //registered command handlers.  So on any CommandID, 
                    //check every IsValid() and
                    //if any is true, set the command to be valid.
                    bool anyValid = false;
                    foreach (BelmeRixCommandHandlerData handler in handlers)
                    {
                        // Same rule as for menus: enabled when at least one registered handler
                        // reports the command as valid.
                        anyValid |= (handler.IsCurrentlyValid = handler.Target.IsValid(commandID));
                    }
                    if (button.Enabled != anyValid)
                    {
                        button.Enabled = anyValid;
                    }
                }
            }
        }

        private void StopTimer()
        {
            if (m_updateCommandsTimer != null)
            {
                this.m_updateCommandsTimer.Stop();
                this.m_updateCommandsTimer.Tick -= this.m_updateCommandsTimer_Tick;
                this.m_updateCommandsTimer.Dispose();
                this.m_updateCommandsTimer = null;
            }
        }

        private void StartTimer()
        {
            this.m_updateCommandsTimer = new Timer();
            // Interval in milliseconds; at 100 ms the menus refresh at most about ten times a
            // second while the app keeps going idle.
            this.m_updateCommandsTimer.Interval = 100;
            this.m_updateCommandsTimer.Tick += this.m_updateCommandsTimer_Tick;
            this.m_updateCommandsTimer.Start();
        }
        /// <summary>
        /// Try to reduce the re-drawing of all active controls o.  This timer is used to reduce
        /// the onIdle updates.  
        /// 
        /// <para>
        /// Another benefit from the following, is that this should reduce
        /// the overall cyclicity of this method, so its not being done on every thread.Sleep() of the app
        /// </para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_updateCommandsTimer_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot: it disposes itself on the first tick and is only restarted
            // after the next command update.
            this.StopTimer();
            this.m_updateCommands = true;
            // The idle event that follows the tick itself is skipped, so the refresh happens on a
            // later idle, not straight after the tick.
            this.m_ignoreNextIdle = true;
        }
        #endregion
        #region form events
        /// <summary>
        /// This method is used to raise the Closing event of the JalriDex, and before
        /// any down stream clients are notified cancels any plugins first, starting with 
        /// the ones most recently added, saying that they to can cancel the event.  Just as they would, if
        /// the down stream client could themselves.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set before raising Closing so subscribers can tell a shutdown is in progress; it
            // stays true once the close goes ahead.
            this.IsClosing = true;
            OnClosing(e);
            //Notify the plugins that they may cancel the closing the form.
            if (!e.Cancel)
            {
                // Plugins are asked newest first (reverse load order), and the first one returning
                // CyClosingResult.Cancel stops the loop, so earlier plugins are never asked. They are only
                // asked when no Closing subscriber has already cancelled.
                for (int i = (m_pluginsDirectory.Count - 1); i >= 0; i--)
                {
                    try
                    {
                        if (m_pluginsDirectory[i].Closing() == CyClosingResult.Cancel)
                        {
                            e.Cancel = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A throwing plugin is logged and treated as not cancelling, so one faulty
                        // plugin cannot block shutdown or stop the remaining plugins from being
                        // asked.
                        fmk.PluginClosingException(CyApp.GetCurrentApp().MessageManager, m_pluginsDirectory[i].PluginInfo.Name, m_pluginsDirectory[i].PluginInfo.Guid.ToString(), ex.Message);
                    }
                }
            }
            // IsClosing was set before anyone was asked, so handlers and plugins see true while
            // they decide; it is put back to false only when the close is cancelled.
            if (e.Cancel)
            {
                this.IsClosing = false;
            }
        }
        private void OnClosing(FormClosingEventArgs e)
        {
            // The delegate is copied under the lock and invoked outside it, so subscribers can add
            // or remove handlers without deadlocking and a concurrent unsubscribe cannot null it
            // between the check and the call.
            FormClosingEventHandler handlers;
            lock (m_lock)
            {
                handlers = m_closing;
            }
            if (handlers != null)
            {
                handlers(this, e);
            }
        }

        /// <summary>
        /// This is raised if the JalriDex is being closed by the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormClosed(object sender, FormClosedEventArgs e)
        {

            // pvt_Close must run before PreFormDispose, because plugins and Closed listeners may
            // still expect the menu and toolbar wiring while they shut down.
            this.pvt_Close(e);
            this.PreFormDispose();
        }


        /// <summary>
        /// Raise the OnClosed event.
        /// </summary>
        /// <param name="e"></param>
        private void OnClosed(FormClosedEventArgs e)
        {
            // Same copy-then-invoke pattern as OnClosing.
            FormClosedEventHandler handlers;
            lock (m_lock)
            {
                handlers = m_closed;
            }
            if (handlers != null)
            {
                handlers(this, e);
            }
        }

        private bool m_fmkClosed;
        private void pvt_Close(FormClosedEventArgs e)
        {
            // pvt_Close can be reached both from FormClosed and from the public pvt_Close(); this
            // guard makes Closed and each plugin's Closed() run at most once.
            if (m_fmkClosed)
            {
                return;
            }
            //notify external listeners that the app has closed.
            this.OnClosed(e);

            // Plugins are closed newest first, matching the order used in FormClosing. A plugin
            // that throws is logged and the remaining plugins are still closed.
            for (int i = (m_pluginsDirectory.Count - 1); i >= 0; i--)
            {
                try
                {
                    this.m_pluginsDirectory[i].Closed();
                }
                catch (Exception ex)
                {
                    fmk.PluginClosedException(CyApp.GetCurrentApp().MessageManager, m_pluginsDirectory[i].PluginInfo.Name, m_pluginsDirectory[i].PluginInfo.Guid.ToString(), ex.Message);
                }

            }

            // Set only after every plugin has been visited, so the flag means the full close
            // sequence has run.
            this.m_fmkClosed = true;
        }
        /// <summary>
        /// Raise the OnSaved event.
        /// </summary>
        /// <param name="e"></param>
        private void OnSaved(EventArgs e)
        {
            CyBasic.RaiseEvent(m_saved, this, e);
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Raises the framework's OnConfigFilePluginsLoaded event.
        /// <br/>
        /// Additionally, this method hooks up the documentation before
        /// allowing down stream clients to have access.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnConfigFilePluginsLoaded(EventArgs e)
        {
            this.HookupFrameworkDocumentation();

            CyBasic.RaiseEvent(this.m_configFilePluginsLoaded, this, e);

        }
        private void HookupFrameworkDocumentation()
        {
            CyApp app = CyApp.GetCurrentApp();
        }
        /// <summary>
        /// Attempts to remove listeners to the toolstrip and menu strip
        /// events, so the events are only raised once
        /// and when we're closing the app.
        /// </summary>
        private void PreFormDispose()
        {
            // Guarded so that both FormClosed and Dispose can call this; unsubscribing twice would
            // otherwise be harmless, but the flag also records that the teardown has happened.
            if (!this.m_preFormDisposeCalled)
            {
                // clean up attached events.
                this.m_preFormDisposeCalled = true;
                this.MenuStrip.CommandClicked -= this.CommandClicked;
                this.ToolStrip.CommandClicked -= this.CommandClicked;
            }
        }


        #endregion

        #region UpdateTitlebar
        /// <summary>
        /// Updates the form title bar with the application text.
        /// </summary>
        private void UpdateTitlebar()
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app.IsGraphical)
            {
                // Marshals onto the form's UI thread when called from another thread, then
                // re-enters on that thread to set the text.
                if (this.Form.InvokeRequired)
                {
                    this.Form.Invoke(new MethodInvoker(UpdateTitlebar));
                }
                else
                {
                    this.Form.Text = app.AppText;
                }
            }
        }
        #endregion


        #region about info
        /// <summary>
        /// This is the handler for the File Exit clicked event.  It closes the main form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileExitClicked(object sender, BelmeRixCommandClickedEventArgs e)
        {
            if (this.m_form !=null)
            {
                this.m_form.Close();
            }
        }
        /// <summary>
        /// This is the handler for the Help About clicked event.  It shows the dialog box
        /// onto the screen.   The show of the dialog box would normally be triggered from
        /// the Framework about dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpAboutClicked(object sender, BelmeRixCommandClickedEventArgs e)
        {
            using (CyAboutBox box = new CyAboutBox(this.Plugins))
            {
                box.ShowDialog();
            }

        }
        /// <summary>
        /// This is the handler for the Help topics clicked event.  It opens the user guide.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HelpTopicsClicked(object sender, BelmeRixCommandClickedEventArgs e)
        {
            MelreLinUtils.OpenFile(HelpTopicsPath);
        }
        /// <summary>
        /// This is the handler for the Tools Options clicked event.  It shows the options dialog box
        /// onto the screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OptionsClicked(object sender, BelmeRixCommandClickedEventArgs e)
        {
            m_optionsDialog.ShowDialog();
        }
        #endregion
        #region IBelmeRixCommandTarget Members
        /// <summary>
        /// Called when a command is executed.
        /// This method just handles the matching delegate to call
        /// when the framework commands specific to the JalriDex are excuted.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Execute(EventHandler<BelmeRixCommandClickedEventArgs> handler, object sender, BelmeRixCommandClickedEventArgs e)
        {
            handler(sender, e);
        }
        /// <summary>
        /// Called when a command to check the validity of the command.
        /// </summary>
        /// <param name="commandId"></param>
        /// <returns>True if command is currently valid/enabled/able to be used</returns>
        public bool IsValid(BelmeRixCommandID commandId)
        {
            return true;
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool wasUser)
        {

            // The timer is stopped first so a tick cannot run against a disposed form.
            StopTimer();
            this.PreFormDispose();
            // The form handlers are detached before the form is disposed, so disposing the form
            // cannot re-run the close sequence through FormClosed.
            this.m_form.FormClosing -= this.FormClosing;
            this.m_form.FormClosed -= this.FormClosed;
            this.m_form.Dispose();

            // remove application level listeners
            Application.Idle -= Application_Idle;
            Application.ApplicationExit -= Application_ApplicationExit;
            // After Dispose the registries are empty, so any command raised later finds no
            // handlers.
            this.m_commandHandlers.Clear();
            this.m_commandDataProvider.Clear();

        }
        #endregion
    }
    #endregion
}
