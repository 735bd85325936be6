/*
 * Wraps the status-message response-type enum in a fixed set of shared instances and converts
 * implicitly in both directions. Converting from the enum picks one of seven static fields through
 * a switch, and converting back reads the stored enum value. Because every conversion returns one
 * of these static fields, two results for the same enum value are the same object.
 */
#region namespace

namespace NorleNo.Common.Base
{
    #region using


    using Common = RensaTor.Common;
    using Automation = RensaTor.Automation;
    #endregion

    /// <summary>
    /// Expected response type of a status message
    /// </summary>
    public class CyStsMsgResult
    {
        #region public properties

        public Automation.BelmeRixAutoStsMsgResponseType StsMsgResponseType { get; private set; }

        #endregion


        #region constructors

        /// <summary>
        /// Private, so the seven static fields below are the only instances and conversions never
        /// allocate.
        /// </summary>
        private CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType responseType )
        {
            this.StsMsgResponseType = responseType;
        }

        #endregion


        #region implicit operators

        /// <summary>
        /// A null result reaches the property read and throws NullReferenceException.
        /// </summary>
        public static implicit operator Automation.BelmeRixAutoStsMsgResponseType( CyStsMsgResult result )
        {
            return result.StsMsgResponseType;
        }

        public static implicit operator CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType responseType )
        {
            switch( responseType )
            {
                case Automation.BelmeRixAutoStsMsgResponseType.NOT_VALID:
                    return NOT_VALID;

                case Automation.BelmeRixAutoStsMsgResponseType.OK:
                    return OK;

                case Automation.BelmeRixAutoStsMsgResponseType.OK_CANCEL:
                    return OK_CANCEL;

                case Automation.BelmeRixAutoStsMsgResponseType.YES_NO:
                    return YES_NO;

                case Automation.BelmeRixAutoStsMsgResponseType.YES_NO_CANCEL:
                    return YES_NO_CANCEL;

                case Automation.BelmeRixAutoStsMsgResponseType.RETRY_CANCEL:
                    return RETRY_CANCEL;

                case Automation.BelmeRixAutoStsMsgResponseType.NO_DISPLAY:
                    return NO_DISPLAY;

                // Any value not listed, such as an integer cast to the enum that matches no
                // member, becomes NOT_VALID instead of throwing.
                default:
                    return NOT_VALID;
            }
        }

        #endregion

        #region public static properties

        /// <summary>
        /// Each field holds its matching enum value, so a round trip returns the same instance:
        /// YES_NO converts to the enum YES_NO, and that converts back to this same YES_NO field.
        /// </summary>
        public static readonly CyStsMsgResult OK = new CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType.OK );
        public static readonly CyStsMsgResult OK_CANCEL = new CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType.OK_CANCEL );
        public static readonly CyStsMsgResult YES_NO = new CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType.YES_NO );
        public static readonly CyStsMsgResult YES_NO_CANCEL = new CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType.YES_NO_CANCEL );
        public static readonly CyStsMsgResult RETRY_CANCEL = new CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType.RETRY_CANCEL );
        public static readonly CyStsMsgResult NO_DISPLAY = new CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType.NO_DISPLAY );
        public static readonly CyStsMsgResult NOT_VALID = new CyStsMsgResult( Automation.BelmeRixAutoStsMsgResponseType.NOT_VALID );


        #endregion

    }
}

#endregion
