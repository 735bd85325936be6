/*
 * Turns a named GATT command page into a raised framework command. The constructor creates one
 * BelmeRixGattCommandsProviderGroup and an empty name-to-handler map, then Init fills the map with
 * Func<bool> handlers. Execute later finds a handler by page name and runs it. A handler reads the
 * user's inputs from the provider group with GetPropertyObject and wraps them, with the peer's
 * connection handle, in a BelmeRixCmd object inside BelmeRixCommandClickedEventArgs, then passes
 * them to JalriDex.RaiseCommand. Exceptions from any of these steps are written to the application
 * log and become a false result, so callers get a bool rather than an exception.
 */
using System;

using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile;

namespace RensaTor.Profiles.PeerDisplays.Generic
{
    /// <summary>
    /// This is an Intermediate Processing Class that is associated with the BelmeRixGattCommandsProvider and 
    /// the BelmeRixGattCommandsViewer control.  It acts as the controller.  This means that it acts to relay
    /// user commands using the JalriDex reference to trigger Gatt command flows.
    /// </summary>
    internal class BelmeRixGattCommandsProviderGroupController : IBelmeRixCommandsProviderGroupController
    {
        #region Private Member Data

        /// <summary>
        /// Peer device object to get connection into from
        /// </summary>
        IBelmeRixConnectedPeerDeviceInfo m_peerDeviceInfo;

        /// <summary>
        /// A reference to the active framework so that event handlers can be registered.
        /// </summary>
        JalriDex m_framework;

        /// <summary>
        /// A reference to the Gatt command provider group.
        /// </summary>
        BelmeRixGattCommandsProviderGroup m_gattCommandsProviderGroup;

        /// <summary>
        /// A map between dialog names (key) and the commands to execute those dialogs (delegate).
        /// </summary>
        System.Collections.Generic.Dictionary<string, RensaTor.Common.Compatibility.Net20.Func<bool>> m_commandPageNameDelegateMap;

        #endregion

        #region Private Properties

        /// <summary>
        /// Shortcut property to the message manager for purposes of logging exceptions into the log files.
        /// </summary>
        NorleNo.Common.Base.CyStsMsgMgr CurrentMsgMgr
        {
            // The getter goes to CyApp.GetCurrentApp() on every access rather than caching the
            // manager. Each use therefore sees whatever manager the current application holds at
            // that moment, and LogException may fetch it up to three times for one exception.
            get
            {
                return (CyApp.GetCurrentApp().MessageManager);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the command provider group controller.
        /// </summary>
        /// <param name="peerDeviceInfo"></param>
        /// <param name="framework"></param>
        public BelmeRixGattCommandsProviderGroupController(IBelmeRixConnectedPeerDeviceInfo peerDeviceInfo, JalriDex framework)
        {
            // Only the reference is stored here. Each handler reads ConnectionHandle when it runs,
            // not at construction, so the handle sent is the one this object reports at execution
            // time.
            m_peerDeviceInfo = peerDeviceInfo;
            // The framework reference is the only route out of this class. Every handler reaches
            // the rest of the program by calling RaiseCommand on it with this controller as the
            // sender.
            m_framework = framework;
            // This is the single group instance. CommandsProviderGroup returns it, and every
            // handler queries it, so values set on the object that property returns are the ones
            // the handlers send.
            m_gattCommandsProviderGroup = new BelmeRixGattCommandsProviderGroup();
            
            // The dictionary is created with no comparer, so it uses the default string equality,
            // which is ordinal and case-sensitive. Execute must receive the exact key text, for
            // example "Discover Characteristics by UUID" with a lower-case "by", or the lookup
            // fails.
            m_commandPageNameDelegateMap = new System.Collections.Generic.Dictionary<string, RensaTor.Common.Compatibility.Net20.Func<bool>>();

            // Init has to come after the map is created because every registration adds to that
            // map. Called any earlier, the first Add would throw NullReferenceException from the
            // constructor.
            Init();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// All delegates need to be register here. Keys to these delegates need to match key names (page names) used by the
        /// BelmeRixGattCommandsProviderGroup to construct the command pages.
        /// 
        /// CHANGES: Can easily add new command pages to the BelmeRixGattCommandsProviderGroup and then add a delegate 
        /// handler here that matches the same name of the page (key into the lookup dictionary).
        /// </summary>
        private void Init()
        {
            // Each call adds one key and one handler. Dictionary.Add throws ArgumentException on a
            // duplicate key, so registering a second handler under an existing page name would
            // make construction fail. The order of these calls has no effect on lookups.
            AddDiscoverAllPrimaryServicesDelegate();
            AddDiscoverPrimaryServicesByUUIDDelegate();
            AddFindIncludedServicesDelegate();
            AddDiscoverAllCharacteristicsDelegate();
            AddDiscoverCharacteristicsByUUIDDelegate();
            AddDiscoverAllCharacteristicDescriptorDelegate();
            AddReadCharacteristicValueDelegate();
            AddReadUsingCharacteristicUUIDDelegate();
            AddReadLongCharacteristicValueDelegate();
            AddReadMultipleCharacteristicValuesDelegate();
            AddWriteCharacteristicValueWithoutResponseDelegate();
            AddWriteCharacteristicValueDelegate();
            AddWriteLongCharacteristicValueDelegate();
            AddReliableCharacteristicValueWritesDelegate();
            AddReadCharacteristicDescriptorDelegate();
            AddReadLongCharacteristicDescriptorDelegate();
            AddWriteCharacteristicDescriptorDelegate();
            AddWriteLongCharacteristicDescriptorDelegate();
        }

        /// <summary>
        /// Log exception
        /// </summary>
        /// <param name="e"></param>
        private void LogException(Exception e)
        {
            // When no message manager is available, logging is skipped without any notice. The
            // calling handler has already caught the exception, so nothing escapes from this path
            // either way.
            if (CurrentMsgMgr != null)
            {
                // The message and the stack trace go out as two separate log lines, message first.
                // The exception type is not written, so only its message identifies the failure.
                CurrentMsgMgr.LogFileWriteLine(e.Message);
                CurrentMsgMgr.LogFileWriteLine(e.StackTrace);
            }
        }

        #endregion

        #region Command Delegates

        /// <summary>
        /// Gets the property name of the gatt discover all primary services command and registers the delegate to the private member
        /// delegate map.
        /// </summary>
        private void AddDiscoverAllPrimaryServicesDelegate()
        {
            // This is the only handler that takes no input from the provider group. It needs just
            // the connection handle, which is why it neither checks m_gattCommandsProviderGroup
            // nor calls GetPropertyObject.
            m_commandPageNameDelegateMap.Add("Discover All Primary Services",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        // RaiseCommand receives the command id twice: once as the command to raise
                        // and again inside the event args. The event args also carry the built
                        // command object, and this controller is passed as the sender.
                        m_framework.RaiseCommand(BelmeRixGattCommands.DiscoverAllPrimaryServices,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.DiscoverAllPrimaryServices,
                                new BelmeRixCmdDiscoverAllPrimaryServices(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle))));
                        // This line runs only if building the arguments and calling RaiseCommand
                        // completed without throwing. True therefore means the command was handed
                        // to the framework.
                        ret = true;
                    }
                    catch (Exception e)
                    {
                        // Any exception is logged and turned into false, whether it comes from
                        // reading ConnectionHandle, building BelmeRixWord or raising the command.
                        // Because of this, Execute never sees an exception from this handler.
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });                
        }

        /// <summary>
        /// This registers the handler for the page that discovers primary services matching one
        /// UUID. It reads a single UUID input and does not send a handle range.
        /// </summary>
        private void AddDiscoverPrimaryServicesByUUIDDelegate()
        {
            m_commandPageNameDelegateMap.Add("Discover Primary Services By UUID",
                delegate
                {
                    bool ret = false;

                    // Every handler that reads inputs wraps the whole sequence of steps in one try
                    // block. A failure at any step, including an early property read, skips the
                    // remaining reads and the raise.
                    try
                    {
                        // Every handler that reads inputs has this guard. When the group reference
                        // is null, nothing is raised and the handler returns false without
                        // logging.
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value;
                            // The second argument is the same string as this handler's map key.
                            // The first and third are the strings the group is queried with to
                            // reach the UUID input. The call's own return value is not used, so
                            // the handler relies only on the out value.
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Primary Service Discovery",
                                "Discover Primary Services By UUID",
                                "UUID",
                                out value);

                            // The as cast gives null both when no value came back and when the
                            // value has another type. It does not throw in either case.
                            BelmeRixUUID uuid = value as BelmeRixUUID;
                            // If the UUID is missing or has the wrong type, the handler raises
                            // nothing and returns false with nothing logged. This is the only
                            // input check that ends quietly instead of through the catch block.
                            if (uuid != null)
                            {
                                // The command carries the connection handle and the UUID object as
                                // read. Its handle range is not taken from the group.
                                m_framework.RaiseCommand(BelmeRixGattCommands.DiscoverPrimaryServicesByUUID,
                                    this,
                                    new BelmeRixCommandClickedEventArgs(
                                        BelmeRixGattCommands.DiscoverPrimaryServicesByUUID,
                                        new BelmeRixCmdDiscoverPrimaryServicesByUUID(
                                            new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                            uuid)));
                                ret = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler for finding included services within an attribute handle
        /// range. It reads two inputs, the start and end handles, in that order.
        /// </summary>
        private void AddFindIncludedServicesDelegate()
        {
            m_commandPageNameDelegateMap.Add("Find Included Services",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Relationship Discovery",
                                "Find Included Services",
                                "Start Handle",
                                out value);

                            // Unboxing to ushort succeeds only if the stored object is a boxed
                            // ushort. A null value throws NullReferenceException and a boxed int
                            // throws InvalidCastException, and both end in the catch block with
                            // false.
                            ushort startHandle = (ushort)value;

                            // The same out variable is reused for the second read. The start
                            // handle has already been unboxed into its own local, so overwriting
                            // value here does not change it.
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Relationship Discovery",
                                "Find Included Services",
                                "End Handle",
                                out value);

                            ushort endHandle = (ushort)value;

                            // The start and end handles are passed as read, with no ordering or
                            // range check here. For example, a start of 0x0010 and an end of
                            // 0x0001 would both be wrapped and sent unchanged.
                            m_framework.RaiseCommand(BelmeRixGattCommands.FindIncludedServices,
                                this,
                                new BelmeRixCommandClickedEventArgs(
                                    BelmeRixGattCommands.FindIncludedServices,
                                    new BelmeRixCmdFindIncludedServices(
                                        new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                        new BelmeRixWord(startHandle),
                                        new BelmeRixWord(endHandle))));
                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler that discovers every characteristic between two handles. Its
        /// inputs and checks are the same as for finding included services, but it uses a different
        /// page and command.
        /// </summary>
        private void AddDiscoverAllCharacteristicsDelegate()
        {
            m_commandPageNameDelegateMap.Add("Discover All Characteristics",
            delegate
            {
                bool ret = false;

                try
                {
                    if (m_gattCommandsProviderGroup != null)
                    {
                        object value;
                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Discovery",
                            "Discover All Characteristics",
                            "Start Handle",
                            out value);

                        // A ushort holds 0 to 65535, so the handle always fits the 16-bit
                        // BelmeRixWord it is wrapped in below.
                        ushort startHandle = (ushort)value;

                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Discovery",
                            "Discover All Characteristics",
                            "End Handle",
                            out value);

                        ushort endHandle = (ushort)value;

                        // The command takes the connection handle first, then the start handle,
                        // then the end handle, each as its own BelmeRixWord.
                        m_framework.RaiseCommand(BelmeRixGattCommands.DiscoverAllCharacteristics,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.DiscoverAllCharacteristics,
                                new BelmeRixCmdDiscoverAllCharacteristics(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(startHandle),
                                    new BelmeRixWord(endHandle))));
                        ret = true;
                    }
                }
                catch(Exception e)
                {
                    LogException(e);
                    ret = false;
                }

                return ret;
            });
        }

        /// <summary>
        /// This registers the handler for characteristic discovery filtered by UUID within a handle
        /// range. It reads three inputs from the group: start handle, end handle and UUID.
        /// </summary>
        private void AddDiscoverCharacteristicsByUUIDDelegate()
        {
            m_commandPageNameDelegateMap.Add("Discover Characteristics by UUID",
            delegate
            {
                bool ret = false;

                try
                {
                    if (m_gattCommandsProviderGroup != null)
                    {
                        object value;
                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Discovery",
                            "Discover Characteristics by UUID",
                            "Start Handle",
                            out value);

                        ushort startHandle = (ushort)value;

                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Discovery",
                            "Discover Characteristics by UUID",
                            "End Handle",
                            out value);

                        ushort endHandle = (ushort)value;

                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Discovery",
                            "Discover Characteristics by UUID",
                            "UUID",
                            out value);

                        // The value is read with an as cast, so a wrong type gives null here
                        // rather than throwing, unlike the handle casts above.
                        BelmeRixUUID uuid = value as BelmeRixUUID;

                        // The argument order differs from the range-only commands: the UUID comes
                        // right after the connection handle and before the start and end handles.
                        m_framework.RaiseCommand(BelmeRixGattCommands.DiscoverCharacteristicsByUUID,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.DiscoverCharacteristicsByUUID,
                                new BelmeRixCmdDiscoverCharacteristicsByUUID(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    uuid,
                                    new BelmeRixWord(startHandle),
                                    new BelmeRixWord(endHandle))));
                        ret = true;
                    }
                }
                catch(Exception e)
                {
                    LogException(e);
                    ret = false;
                }

                return ret;
            });
        }

        /// <summary>
        /// This registers the handler for descriptor discovery over a handle range. It reads a
        /// start handle and an end handle from the group.
        /// </summary>
        private void AddDiscoverAllCharacteristicDescriptorDelegate()
        {
            m_commandPageNameDelegateMap.Add("Discover All Characteristic Descriptors",
            delegate
            {
                bool ret = false;

                try
                {
                    if (m_gattCommandsProviderGroup != null)
                    {
                        object value;
                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Descriptor Discovery",
                            "Discover All Characteristic Descriptors",
                            "Start Handle",
                            out value);

                        ushort startHandle = (ushort)value;

                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Descriptor Discovery",
                            "Discover All Characteristic Descriptors",
                            "End Handle",
                            out value);

                        ushort endHandle = (ushort)value;                       

                        // The command is built from the connection handle and the two range
                        // handles, in the same order as the other range-only discovery commands.
                        m_framework.RaiseCommand(BelmeRixGattCommands.DiscoverAllCharacteristicDescriptors,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.DiscoverAllCharacteristicDescriptors,
                                new BelmeRixCmdDiscoverAllCharacteristicDescriptors(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(startHandle),
                                    new BelmeRixWord(endHandle))));
                        ret = true;
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                    ret = false;
                }

                return ret;
            });
        }

        /// <summary>
        /// This registers the handler that reads one characteristic value by its attribute handle.
        /// It reads that single input from the group.
        /// </summary>
        private void AddReadCharacteristicValueDelegate()
        {
            m_commandPageNameDelegateMap.Add("Read Characteristic Value",
            delegate
            {
                bool ret = false;

                try
                {
                    if (m_gattCommandsProviderGroup != null)
                    {
                        object value;
                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Value Read",
                            "Read Characteristic Value",
                            "Attribute Handle",
                            out value);

                        // If the handle input is missing or has the wrong type, the unbox throws.
                        // The catch block then logs the exception and the handler returns false.
                        ushort attributeHandle = (ushort)value;

                        m_framework.RaiseCommand(BelmeRixGattCommands.ReadCharacteristicValue,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.ReadCharacteristicValue,
                                new BelmeRixCmdReadCharacteristicValue(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(attributeHandle))));

                        ret = true;
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                    ret = false;
                }

                return ret;
            });

        }

        /// <summary>
        /// This registers the handler that reads values by characteristic UUID within a handle
        /// range. It reads the same three inputs, in the same order, as characteristic discovery by
        /// UUID.
        /// </summary>
        private void AddReadUsingCharacteristicUUIDDelegate()
        {
            m_commandPageNameDelegateMap.Add("Read Using Characteristic UUID",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Read",
                                "Read Using Characteristic UUID",
                                "Start Handle",
                                out value);

                            ushort startHandle = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Read",
                                "Read Using Characteristic UUID",
                                "End Handle",
                                out value);

                            ushort endHandle = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Read",
                                "Read Using Characteristic UUID",
                                "UUID",
                                out value);

                            BelmeRixUUID uuid = value as BelmeRixUUID;

                            // The command uses the same argument order as characteristic discovery
                            // by UUID: the connection handle, then the UUID, then the start and
                            // end handles.
                            m_framework.RaiseCommand(BelmeRixGattCommands.ReadUsingCharacteristicUUID,
                                this,
                                new BelmeRixCommandClickedEventArgs(
                                    BelmeRixGattCommands.ReadUsingCharacteristicUUID,
                                    new BelmeRixCmdReadUsingCharacteristicUUID(
                                        new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                        uuid,
                                        new BelmeRixWord(startHandle),
                                        new BelmeRixWord(endHandle))));

                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler that reads a long characteristic value from a given offset.
        /// Note that its map key is the plural "Read Long Characteristic Values".
        /// </summary>
        private void AddReadLongCharacteristicValueDelegate()
        {
            m_commandPageNameDelegateMap.Add("Read Long Characteristic Values",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value = null;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Read",
                                "Read Long Characteristic Values",
                                "Attribute Handle",
                                out value);

                            ushort attributeHandle = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Value Read",
                            "Read Long Characteristic Values",
                            "Offset",
                            out value);

                            // The offset is a ushort like the handle, so it ranges from 0 to
                            // 65535. It is wrapped in its own BelmeRixWord and follows the
                            // attribute handle in the command.
                            ushort offset = (ushort)value;

                            m_framework.RaiseCommand(BelmeRixGattCommands.ReadLongCharacteristicValue,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.ReadLongCharacteristicValue,
                                new BelmeRixCmdReadLongCharacteristicValue(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(attributeHandle),
                                    new BelmeRixWord(offset))));

                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler that reads several characteristic values in one command. It
        /// builds one info entry from each handle in the user's list.
        /// </summary>
        private void AddReadMultipleCharacteristicValuesDelegate()
        {
            m_commandPageNameDelegateMap.Add("Read Multiple Characteristic Values",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value = null;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Read",
                                "Read Multiple Characteristic Values",
                                "Attribute Handles",
                                out value);

                            
                            // This is a direct cast rather than an as cast. A null value passes
                            // the cast and is caught by the null check below, but a value of
                            // another type throws InvalidCastException and the handler returns
                            // false.
                            BelmeRixClonableList<ushort> attributeHandleList = (BelmeRixClonableList<ushort>)value;
                            
                            System.Collections.Generic.List<BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo> infoList = 
                                new System.Collections.Generic.List<BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo>();
                            
                            // If the handle list is null, no command is raised and the handler
                            // returns false without logging. An empty list, by contrast, passes
                            // this check and is sent with a count of 0.
                            if(attributeHandleList != null)
                            {
                                // Each handle becomes one info entry, in list order. For example,
                                // handles 3, 7 and 9 produce three entries in that order.
                                foreach(ushort attributeHandle in attributeHandleList)
                                {
                                    infoList.Add(new BelmeRixCmdReadMultipleCharacteristicValues.BelmeRixReadMultipleCharacteristicValuesInfo(new BelmeRixWord(attributeHandle)));
                                }
                            
                                // The count word is taken from the finished list, so it always
                                // matches the number of entries sent. With handles 3, 7 and 9, the
                                // count is 3.
                                m_framework.RaiseCommand(BelmeRixGattCommands.ReadMultipleCharacteristicValues,
                                    this,
                                    new BelmeRixCommandClickedEventArgs(
                                        BelmeRixGattCommands.ReadMultipleCharacteristicValues,
                                        new BelmeRixCmdReadMultipleCharacteristicValues(
                                            new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                            new BelmeRixWord((ushort)infoList.Count),
                                            infoList)));
                                ret = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler for a write that does not ask for a response. It reads an
        /// attribute handle and a byte-list value.
        /// </summary>
        private void AddWriteCharacteristicValueWithoutResponseDelegate()
        {
            m_commandPageNameDelegateMap.Add("Write Characteristic Value Without Response",
            delegate
            {
                bool ret = false;

                try
                {
                    if (m_gattCommandsProviderGroup != null)
                    {
                        object value;
                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Value Write",
                            "Write Characteristic Value Without Response",
                            "Attribute Handle",
                            out value);

                        ushort attributeHandle = (ushort)value;

                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Value Write",
                            "Write Characteristic Value Without Response",
                            "Value",
                            out value);

                        // The direct cast lets a null value through. The ToArray call below then
                        // throws NullReferenceException, which the catch block turns into false.
                        BelmeRixClonableList<byte> writeValue = (BelmeRixClonableList<byte>)value;

                        // The byte list is converted with ToArray and wrapped in
                        // BelmeRixData<ushort>. That data object is placed after the connection
                        // handle and the attribute handle.
                        m_framework.RaiseCommand(BelmeRixGattCommands.WriteCharacteristicValueWithoutReponse,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.WriteCharacteristicValueWithoutReponse,
                                new BelmeRixCmdWriteCharacteristicValueWithoutResponse(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(attributeHandle),
                                    new BelmeRixData<ushort>(writeValue.ToArray()))));

                        ret = true;
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                    ret = false;
                }

                return ret;
            });
        }

        /// <summary>
        /// This registers the handler for a characteristic value write that expects a response. It
        /// reads the same two inputs as the write without response but raises a different command.
        /// </summary>
        private void AddWriteCharacteristicValueDelegate()
        {
            m_commandPageNameDelegateMap.Add("Write Characteristic Value",
            delegate
            {
                bool ret = false;

                try
                {
                    if (m_gattCommandsProviderGroup != null)
                    {
                        object value;
                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Value Write",
                            "Write Characteristic Value",
                            "Attribute Handle",
                            out value);

                        ushort attributeHandle = (ushort)value;

                        m_gattCommandsProviderGroup.GetPropertyObject(
                         "Characteristic Value Write",
                         "Write Characteristic Value",
                         "Value",
                         out value);

                        // Same cast rule as the other writes: a null value fails later, at
                        // ToArray, and a wrong type fails here, and both make the handler return
                        // false.
                        BelmeRixClonableList<byte> writeValue = (BelmeRixClonableList<byte>)value;

                        m_framework.RaiseCommand(BelmeRixGattCommands.WriteCharacteristicValue,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.WriteCharacteristicValue,
                                new BelmeRixCmdWriteCharacteristicValue(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(attributeHandle),
                                    new BelmeRixData<ushort>(writeValue.ToArray()))));

                        ret = true;
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                    ret = false;
                }

                return ret;
            });
        }

        /// <summary>
        /// This registers the handler for writing a long characteristic value. It reads three
        /// inputs in order: attribute handle, offset and value bytes.
        /// </summary>
        private void AddWriteLongCharacteristicValueDelegate()
        {
            m_commandPageNameDelegateMap.Add("Write Long Characteristic Value",
                delegate
                {
                    bool ret = false;
                    
                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Write",
                                "Write Long Characteristic Value",
                                "Attribute Handle",
                                out value);

                            ushort attributeHandle = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Write",
                                "Write Long Characteristic Value",
                                "Offset",
                                out value);

                            ushort offset = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Write",
                                "Write Long Characteristic Value",
                                "Value",
                                out value);

                            BelmeRixClonableList<byte> writeValue = (BelmeRixClonableList<byte>)value;

                            // The command takes the connection handle, the attribute handle, the
                            // offset and the value data, in that order.
                            m_framework.RaiseCommand(BelmeRixGattCommands.WriteLongCharacteristicValue,
                                this,
                                new BelmeRixCommandClickedEventArgs(
                                    BelmeRixGattCommands.WriteLongCharacteristicValue,
                                    new BelmeRixCmdWriteLongCharacteristicValue(
                                        new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                        new BelmeRixWord(attributeHandle),
                                        new BelmeRixWord(offset),
                                        new BelmeRixData<ushort>(writeValue.ToArray()))));

                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler for a reliable write spanning several items. Each item
        /// supplies its own handle, offset and bytes.
        /// </summary>
        private void AddReliableCharacteristicValueWritesDelegate()
        {
            m_commandPageNameDelegateMap.Add("Reliable Characteristic Value Writes",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Value Write",
                                "Reliable Characteristic Value Writes",
                                "Attribute Handle List",
                                out value);

                            // The direct cast lets a null list through, to be caught by the check
                            // below. A list of another element type throws InvalidCastException
                            // and ends in the catch block.
                            BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem> writeInfoItems = (BelmeRixClonableList<BelmeRixReliableCharacteristicWriteInfoItem>)value;

                            if (writeInfoItems != null)
                            {
                                System.Collections.Generic.List<BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo> reliableCharcteristicValueWritesInfoList =
                                    new System.Collections.Generic.List<BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo>();

                                // Each item becomes one entry, in list order. For example, two
                                // items for handle 0x0020 at offsets 0 and 20 give two entries,
                                // offset 0 first. An item whose Value is null throws at ToArray
                                // and aborts the whole command.
                                foreach (BelmeRixReliableCharacteristicWriteInfoItem item in writeInfoItems)
                                {
                                    reliableCharcteristicValueWritesInfoList.Add(new BelmeRixCmdReliableCharacteristicValueWrites.BelmeRixReliableCharacteristicValueWritesInfo(
                                        new BelmeRixWord(item.AttributeHandle),
                                        new BelmeRixWord(item.Offset),
                                        new BelmeRixData<ushort>(item.Value.ToArray())));
                                }

                                // As with the multiple-read command, the count word comes from the
                                // finished list, so it matches the number of entries sent.
                                m_framework.RaiseCommand(BelmeRixGattCommands.ReliableCharacteristicValueWrites,
                                    this,
                                    new BelmeRixCommandClickedEventArgs(
                                        BelmeRixGattCommands.ReliableCharacteristicValueWrites,
                                        new BelmeRixCmdReliableCharacteristicValueWrites(
                                            new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                            new BelmeRixWord((ushort)reliableCharcteristicValueWritesInfoList.Count),
                                            reliableCharcteristicValueWritesInfoList)));
                            }

                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler that reads one characteristic descriptor by its attribute
        /// handle. It has the same single-input shape as the characteristic value read.
        /// </summary>
        private void AddReadCharacteristicDescriptorDelegate()
        {
            m_commandPageNameDelegateMap.Add("Read Characteristic Descriptor",
            delegate
            {
                bool ret = false;

                try
                {
                    if (m_gattCommandsProviderGroup != null)
                    {
                        object value;
                        m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Descriptor",
                            "Read Characteristic Descriptor",
                            "Attribute Handle",
                            out value);

                        ushort attributeHandle = (ushort)value;

                        // Only the connection handle and the descriptor's attribute handle go into
                        // the command. No offset or range is sent.
                        m_framework.RaiseCommand(BelmeRixGattCommands.ReadCharacteristicDescriptor,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.ReadCharacteristicDescriptor,
                                new BelmeRixCmdReadCharacteristicDescriptor(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(attributeHandle))));

                        ret = true;
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                    ret = false;
                }

                return ret;
            });

        }

        /// <summary>
        /// This registers the handler that reads a long descriptor from an offset. It reads the
        /// attribute handle and then the offset from the "Characteristic Descriptor" section.
        /// </summary>
        private void AddReadLongCharacteristicDescriptorDelegate()
        {
            m_commandPageNameDelegateMap.Add("Read Long Characteristic Descriptor",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value = null;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Descriptor",
                                "Read Long Characteristic Descriptor",
                                "Attribute Handle",
                                out value);

                            ushort attributeHandle = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                            "Characteristic Descriptor",
                            "Read Long Characteristic Descriptor",
                            "Offset",
                            out value);

                            ushort offset = (ushort)value;

                            // The command takes the connection handle, the attribute handle and
                            // the offset, in the same order as the long characteristic value read.
                            m_framework.RaiseCommand(BelmeRixGattCommands.ReadLongCharacteristicDescriptor,
                            this,
                            new BelmeRixCommandClickedEventArgs(
                                BelmeRixGattCommands.ReadLongCharacteristicDescriptor,
                                new BelmeRixCmdReadLongCharacteristicDescriptor(
                                    new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                    new BelmeRixWord(attributeHandle),
                                    new BelmeRixWord(offset))));

                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler for writing a descriptor value. It reads the attribute
        /// handle, then the value bytes, and fails into the catch block if either read has the
        /// wrong type or the value is null.
        /// </summary>
        private void AddWriteCharacteristicDescriptorDelegate()
        {
            m_commandPageNameDelegateMap.Add("Write Characteristic Descriptor",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Descriptor",
                                "Write Characteristic Descriptor",
                                "Attribute Handle",
                                out value);

                            ushort attributeHandle = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Descriptor",
                                "Write Characteristic Descriptor",
                                "Value",
                                out value);

                            BelmeRixClonableList<byte> writeValue = (BelmeRixClonableList<byte>)value;

                            // The value bytes are converted with ToArray and wrapped in
                            // BelmeRixData<ushort>, as in the characteristic value writes.
                            m_framework.RaiseCommand(BelmeRixGattCommands.WriteCharacteristicDescriptor,
                                this,
                                new BelmeRixCommandClickedEventArgs(
                                    BelmeRixGattCommands.WriteCharacteristicDescriptor,
                                    new BelmeRixCmdWriteCharacteristicDescriptor(
                                        new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                        new BelmeRixWord(attributeHandle),
                                        new BelmeRixData<ushort>(writeValue.ToArray()))));

                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        /// <summary>
        /// This registers the handler for writing a long descriptor. It reads three inputs in
        /// order: attribute handle, offset and value bytes.
        /// </summary>
        private void AddWriteLongCharacteristicDescriptorDelegate()
        {
            m_commandPageNameDelegateMap.Add("Write Long Characteristic Descriptor",
                delegate
                {
                    bool ret = false;

                    try
                    {
                        if (m_gattCommandsProviderGroup != null)
                        {
                            object value;
                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Descriptor",
                                "Write Long Characteristic Descriptor",
                                "Attribute Handle",
                                out value);

                            ushort attributeHandle = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Descriptor",
                                "Write Long Characteristic Descriptor",
                                "Offset",
                                out value);

                            ushort offset = (ushort)value;

                            m_gattCommandsProviderGroup.GetPropertyObject(
                                "Characteristic Descriptor",
                                "Write Long Characteristic Descriptor",
                                "Value",
                                out value);

                            BelmeRixClonableList<byte> writeValue = (BelmeRixClonableList<byte>)value;

                            // The argument order matches the long characteristic value write:
                            // connection handle, attribute handle, offset, then the data.
                            m_framework.RaiseCommand(BelmeRixGattCommands.WriteLongCharacteristicDescriptor,
                                this,
                                new BelmeRixCommandClickedEventArgs(
                                    BelmeRixGattCommands.WriteLongCharacteristicDescriptor,
                                    new BelmeRixCmdWriteLongCharacteristicDescriptor(
                                        new BelmeRixWord(m_peerDeviceInfo.ConnectionHandle),
                                        new BelmeRixWord(attributeHandle),
                                        new BelmeRixWord(offset),
                                        new BelmeRixData<ushort>(writeValue.ToArray()))));

                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                        ret = false;
                    }

                    return ret;
                });
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The command provider group.
        /// </summary>
        public BelmeRixCommandsProviderGroup CommandsProviderGroup
        {
            // The getter returns the same group instance that the handlers query, typed as the
            // base BelmeRixCommandsProviderGroup. Inputs set through this property are therefore
            // what Execute sends.
            get { return m_gattCommandsProviderGroup; }
        }

        #endregion

        #region Interface Impelementation (IBelmeRixCommandProviderGroupController)

        /// <summary>
        /// Method exposed to invoke commands in the gatt command provider group through the controller/command provider group
        /// delegation and command provider group command execution.
        /// </summary>
        /// <param name="insensitivePageName"></param>
        /// <returns></returns>
        public bool Execute(string insensitivePageName)
        {
            bool ret = false;

            RensaTor.Common.Compatibility.Net20.Func<bool> operation = null;

            // TryGetValue avoids KeyNotFoundException, so an unknown page name simply returns
            // false with nothing logged. A null name, however, makes Dictionary throw
            // ArgumentNullException, and that exception is not caught here.
            if (m_commandPageNameDelegateMap.TryGetValue(insensitivePageName, out operation))
            {
                // Every registered handler catches its own exceptions, so this call returns the
                // handler's bool rather than throwing. False can therefore mean a failed read, a
                // failed raise or a missing input.
                ret = operation.Invoke();
            }

            return ret;
        }

        #endregion
    }
}
