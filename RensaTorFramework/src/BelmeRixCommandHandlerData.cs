/*
 * Records one handler registration for a command: the target, the delegate, two activation flags
 * and a payload. Everything except IsCurrentlyValid is fixed at construction, so that flag is the
 * only state callers can change.
 */
using System;
using RensaTor.Common.Base;

// ReSharper disable CheckNamespace

namespace RensaTor.Framework
{
    #region BelmeRixCommandHandlerData

    public class BelmeRixCommandHandlerData
    {
        #region Attributes

        private IBelmeRixCommandTarget m_target;
        /// <summary>
        /// Kept as plain flags; this class never evaluates them.
        /// </summary>
        private bool m_whenHasFocus;
        private bool m_whenOnlyHandler;
        private EventHandler<BelmeRixCommandClickedEventArgs> m_handler;
        private object m_commandData;
        /// <summary>
        /// Starts false in the constructor, and nothing in this class sets it, so it stays false
        /// until a caller assigns IsCurrentlyValid.
        /// </summary>
        private bool m_isCurrentlyValid;

        #endregion

        #region Properties

        public IBelmeRixCommandTarget Target
        {
            get { return m_target; }
        }

        public bool WhenHasFocus
        {
            get { return m_whenHasFocus; }
        }

        public bool WhenOnlyHandler
        {
            get { return m_whenOnlyHandler; }
        }

        public EventHandler<BelmeRixCommandClickedEventArgs> Handler
        {
            get { return m_handler; }
        }

        public object CommandData
        {
            get { return m_commandData; }
        }

        public bool IsCurrentlyValid
        {
            get { return m_isCurrentlyValid; }
            set { m_isCurrentlyValid = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the arguments as given, with no null checks; commandData may be null.
        /// </summary>
        public BelmeRixCommandHandlerData(IBelmeRixCommandTarget target,
            EventHandler<BelmeRixCommandClickedEventArgs> handler,
            bool whenHasFocus,
            bool whenOnlyHandler,
            object commandData)
        {
            m_target = target;
            m_handler = handler;
            m_whenHasFocus = whenHasFocus;
            m_whenOnlyHandler = whenOnlyHandler;
            m_commandData = commandData;
            m_isCurrentlyValid = false;
        }

        #endregion
    }

    #endregion
}
