#region namespace NorleNo.Common.Base
namespace NorleNo.Common.Base
{
    #region using
    using System;
    using System.Windows.Forms;

    using RensaTor.Common;
    using RensaTor.Common.Base;
    using System.Collections.Generic;
    using System.Security;

    using Automation = RensaTor.Automation;
    #endregion

    #region public class CyStsMsgDisp : ICyStsMsgDisp

    /// <summary>
    /// manages the display of status messages
    /// </summary>
    public abstract class CyStsMsgDisp : ICyStsMsgDisp
    {
        #region public enum CyUserResponseMode

        /// <summary>
        /// Mode in which to handle the user.
        /// </summary>
        [Flags]
        public enum CyUserResponseMode
        {
            /// <summary>
            /// The console subclass compares the mode against ATTENDED with ==. If another flag is
            /// combined with ATTENDED, that display will not prompt.
            /// </summary>
            ATTENDED = 0x02,
            UNATTENDED = 0x04,
            /// <summary>
            /// Zero, which is also the value ResponseMode has until a subclass sets it.
            /// </summary>
            CLEAR = 0x00,
        }

        #endregion

        #region public class CyDialogResult

        /// <summary>
        /// Result of a displayed status message
        /// </summary>
        public class CyDialogResult
        {
            #region public properties

            public Automation.BelmeRixAutoStsMsgResponse StsMsgResponse { get; private set; }

            #endregion


            #region constructors

            private CyDialogResult( Automation.BelmeRixAutoStsMsgResponse msgResponse )
            {
                this.StsMsgResponse = msgResponse;
            }

            #endregion


            #region implicit operators

            /// <summary>
            /// A null result throws NullReferenceException here.
            /// </summary>
            public static implicit operator Automation.BelmeRixAutoStsMsgResponse( CyDialogResult result )
            {
                return result.StsMsgResponse;
            }

            public static implicit operator CyDialogResult( Automation.BelmeRixAutoStsMsgResponse response )
            {
                switch( response )
                {
                    case Automation.BelmeRixAutoStsMsgResponse.NOT_VALID:
                        return NOT_VALID;

                    case Automation.BelmeRixAutoStsMsgResponse.OK:
                        return OK;

                    case Automation.BelmeRixAutoStsMsgResponse.CANCEL:
                        return CANCEL;

                    case Automation.BelmeRixAutoStsMsgResponse.YES:
                        return YES;

                    case Automation.BelmeRixAutoStsMsgResponse.NO:
                        return NO;

                    case Automation.BelmeRixAutoStsMsgResponse.NOT_DISPLAYED:
                        return NOT_DISPLAYED;

                    case Automation.BelmeRixAutoStsMsgResponse.USER_NOT_PROMPTED:
                        return USER_NOT_PROMPTED;

                    case Automation.BelmeRixAutoStsMsgResponse.RETRY:
                        return RETRY;

                    case Automation.BelmeRixAutoStsMsgResponse.NONE:
                        return NONE;

                    // Any response value that is not mapped becomes NOT_VALID.
                    default:
                        return NOT_VALID;
                }
            }

            #endregion

            #region public static properties

            /// <summary>
            /// These fields must stay declared in the class so that the conversion operator returns
            /// initialised instances.
            /// </summary>
            public static readonly CyDialogResult OK = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.OK );
            public static readonly CyDialogResult CANCEL = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.CANCEL );
            public static readonly CyDialogResult YES = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.YES );
            public static readonly CyDialogResult NO = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.NO );
            public static readonly CyDialogResult NOT_DISPLAYED = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.NOT_DISPLAYED );
            public static readonly CyDialogResult USER_NOT_PROMPTED = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.USER_NOT_PROMPTED );
            public static readonly CyDialogResult RETRY = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.RETRY );
            public static readonly CyDialogResult NONE = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.NONE );
            public static readonly CyDialogResult NOT_VALID = new CyDialogResult( Automation.BelmeRixAutoStsMsgResponse.NOT_VALID );

            #endregion
        }
        #endregion
        /// <summary>
        /// writes a message without a message type
        /// </summary>
        /// <param name="msg">the message</param>
        public void Write( string msg )
        {
            // Passes no locations.
            Write( msg, CyStsMsgLevel.LEVEL_0, null );
        }

        /// <summary>
        /// Writes a message with a message type
        /// </summary>
        /// <param name="msg">the message</param>
        /// <param name="level">the level of the message</param>
        public void Write( string msg, CyStsMsgLevel level )
        {
            Write( msg, level, null );
        }

        /// <summary>
        /// Displays the message
        /// </summary>
        /// <param name="msgMgr">the message manager instance of the message</param>
        /// <param name="module">the module name</param>
        /// <param name="msg">the status message</param>
        /// <param name="msgSummary">the summary of the message</param>
        /// <param name="msgDesc">the description of the message</param>
        /// <returns>the result of the dialog box message, if applicable</returns>
        public abstract CyDialogResult DisplayMsg( CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc );

        /// <summary>
        /// Writes a message to the display.
        /// </summary>
        /// <param name="msg">the message to write.</param>
        /// <param name="level">the level of the message</param>
        /// <param name="locs">the collection of locations for the message</param>
        public abstract void Write( string msg, CyStsMsgLevel level, IEnumerable<CyDocLoc> locs);

        /// <summary>
        /// A collection of associated Displays.
        /// </summary>
        public abstract IEnumerable<ICyStsMsgDisp> Displays { get; }


        #region public properties

        /// <summary>
        /// Gets and sets the user response mode of the display
        /// </summary>
        public CyUserResponseMode ResponseMode
        {
            get
            {
                return m_responseMode;
            }

            set
            {
                m_responseMode = value;
            }
        }

        /// <summary>
        /// Owner of this display.
        /// </summary>
        public CyStsMsgMgr Owner
        {
            get
            {
                return m_owner;
            }
            set
            {
                m_owner = value;
            }
        }

        /// <summary>
        /// Requests the window try to gain focus.
        /// </summary>
        public virtual void FocusDisplay()
        {
        }

        public virtual void StartAutoScroll()
        {
        }
        #endregion

        /// <summary>
        /// Subclasses are expected to set ResponseMode in their constructors.
        /// </summary>
        protected CyStsMsgDisp()
        {
        }

        
        
        #region members
        private CyUserResponseMode m_responseMode;
        private CyStsMsgMgr m_owner;
        #endregion


    }

    #endregion
}
#endregion
