#region Using

using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Framework;

#endregion

namespace RensaTor.HardwareMgr
{
    /// <summary>
    /// An instance of this class should be the central point for the 
    /// whole tool for any BLE communication.
    /// 
    /// The class should be initialized with IBelmeRixChannelMgr instances that
    /// represent a transport protocol. For example: Dongle, Enduro, DVK, etc.
    /// 
    /// This class has a simple interface to allow basic usage for inexperienced developers
    /// as well as expert users. The reason here is that this class should always be the middle layer
    /// for all hw behavior. No component should be able to talk directly to any hardware layer!
    /// </summary>
    public class BelmeRixTransportMgr : IDisposable
    {
        #region Fields

        private IList<IBelmeRixChannelMgr> m_channelMgrs;
        private IList<IBelmeRixTargetProvider> m_targetProviders;
        /// <summary>
        /// One factory per requested communicator type. The key is typeof(T) from GetCommunicator,
        /// so it must match the requested type exactly, not a base or derived type.
        /// </summary>
        private Dictionary<Type, Func<Version, object>> m_communicatorInstanceProviders;
        private readonly object m_lock = new object();

        // There is not need to use m_lock here. The caller should deal
        // with that (though we do on add and remove because thats the addition)
        private event EventHandler m_hwChanged;
        
        #endregion
        #region Events
        
        /// <summary>
        /// Subscribing and unsubscribing take m_lock. Raising goes through DoHardwareChanged.
        /// </summary>
        public event EventHandler HardwareChanged
        {
            add { lock (m_lock) { m_hwChanged += value; } }
            remove { lock (m_lock) { m_hwChanged -= value; } }
        }
        
        #endregion
        #region Constructors

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public BelmeRixTransportMgr()
        {
            m_channelMgrs = new List<IBelmeRixChannelMgr>();
            m_targetProviders = new List<IBelmeRixTargetProvider>();
            m_communicatorInstanceProviders = new Dictionary<Type, Func<Version, object>>();
        }

        #endregion

        public IEnumerable<IBelmeRixChannelMgr> ChannelManagers
        {
            get { return m_channelMgrs; }
        }

        /// <summary>
        /// Add a new transports protocol to the transport manager (for example: usb, tcp, Dongle, Enduro, DVK, etc).
        /// </summary>
        /// <param name="channelMgr"></param>
        public void AddChannelMgr(IBelmeRixChannelMgr channelMgr)
        {
            lock (m_lock)
            {
                m_channelMgrs.Add(channelMgr);
                // Channels appearing or disappearing inside a manager are also reported as
                // HardwareChanged.
                channelMgr.ChannelAddedEvent += new EventHandler<EventArgs>(hw_ChannelAddedEvent);
                channelMgr.ChannelRemovedEvent += new EventHandler<EventArgs>(hw_ChannelRemovedEvent);
                // This is raised while m_lock is held, so handlers run inside the lock.
                DoHardwareChanged();
            }
        }

        /// <summary>
        /// Remove a transport protocol from the transport manager.
        /// </summary>
        /// <param name="channelMgr"></param>
        public void RemoveChannelMgr(IBelmeRixChannelMgr channelMgr)
        {
            lock (m_lock)
            {
                // Remove returns false for a manager that was never added. In that case nothing is
                // unsubscribed and no event is raised.
                if (m_channelMgrs.Remove(channelMgr))
                {
                    // A new delegate instance still unsubscribes, because delegate equality
                    // compares target and method.
                    channelMgr.ChannelAddedEvent -= new EventHandler<EventArgs>(hw_ChannelAddedEvent);
                    channelMgr.ChannelRemovedEvent -= new EventHandler<EventArgs>(hw_ChannelRemovedEvent);
                    DoHardwareChanged();
                }
            }
        }

        /// <summary>
        /// Register a factory for instantiating communicators.
        /// </summary>
        /// <param name="communicatorType"></param>
        /// <param name="instantiator"></param>
        public void RegisterCommunicatorInstantiator(Type communicatorType, Func<Version, object> instantiator)
        {
            lock (m_lock)
            {
                // Dictionary.Add throws ArgumentException if this type already has a factory.
                // Unregister it first to replace it.
                m_communicatorInstanceProviders.Add(communicatorType, instantiator);
            }
        }

        /// <summary>
        /// UnRegister a factory for instantiating communicators.
        /// </summary>
        /// <param name="communicatorType"></param>
        public void UnRegisterCommunicatorInstantiator(Type communicatorType)
        {
            lock (m_lock)
            {
                // Removing a type with no factory does nothing.
                m_communicatorInstanceProviders.Remove(communicatorType);
            }
        }

        /// <summary>
        /// Get a communicator from the transport manager.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetCommunicator<T>(Version version)
        {
            // With no factory registered, the result stays default(T): null for interfaces and
            // classes.
            T communicator = default(T);

            Func<Version, object> provider = null;
            Type communicatorType = typeof(T);
            // The lock covers only the lookup. The factory itself runs outside m_lock.
            lock (m_lock)
            {
                m_communicatorInstanceProviders.TryGetValue(communicatorType, out provider);
            }

            if (provider != null)
            {
                // The cast throws InvalidCastException if the factory returns an object that isn't
                // a T. A null result passes through for reference types.
                communicator = (T)provider(version);
            }
            
            return communicator;
        }

        /// <summary>
        /// Registers a target provider.
        /// </summary>
        /// <param name="targetProvider"></param>
        public void RegisterTargetProvider(IBelmeRixTargetProvider targetProvider)
        {
            lock (m_lock)
            {
                // Registering the same provider twice keeps a single entry.
                if (!m_targetProviders.Contains(targetProvider))
                {
                    m_targetProviders.Add(targetProvider);
                }
            }
        }

        /// <summary>
        /// Unregisters a target provider.
        /// </summary>
        /// <param name="targetProvider"></param>
        public void UnRegisterTargetProvider(IBelmeRixTargetProvider targetProvider)
        {
            lock (m_lock)
            {
                if (m_targetProviders.Contains(targetProvider))
                {
                    m_targetProviders.Remove(targetProvider);
                }
            }
        }

        /// <summary>
        /// Callback for channel manager to give a target instance of its type of transport type.
        /// </summary>
        /// <param name="targetInfo"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IBelmeRixTransportTarget CreateTarget(IBelmeRixTargetInfo targetInfo, IBelmeRixTransportChannel channel)
        {
            IBelmeRixTransportTarget target = null;

            // The first provider, in registration order, that supports the info and returns a
            // non-null target wins. The result is null when none does.
            foreach (IBelmeRixTargetProvider provider in this.m_targetProviders)
            {
                if (provider.IsTargetSupported(targetInfo))
                {
                    target = provider.CreateTarget(targetInfo, channel);

                    // A provider that claims support but returns null does not stop the search.
                    if (target != null)
                    {
                        break;
                    }
                }
            }
            
            return target;
        }

        /// <summary>
        /// Common place to report to the world that new hardware has been
        /// added or removed.
        /// </summary>
        private void DoHardwareChanged()
        {
            CyBasic.RaiseEvent(m_hwChanged, this, EventArgs.Empty);
        }

        void hw_ChannelRemovedEvent(object sender, EventArgs e)
        {
            DoHardwareChanged();
        }

        void hw_ChannelAddedEvent(object sender, EventArgs e)
        {
            DoHardwareChanged();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // Subscribers are dropped first, so the RemoveChannelMgr calls below notify no
                // outside listener.
                m_hwChanged = null;

                // Clean up the channel managers
                List<IBelmeRixChannelMgr> removeList = new List<IBelmeRixChannelMgr>(this.ChannelManagers);
                // RemoveChannelMgr changes m_channelMgrs. Iterating a copy avoids the exception
                // List throws when modified during enumeration.
                foreach (IBelmeRixChannelMgr channelMgr in removeList)
                {
                    // Unsubscribing before Dispose keeps events the manager raises while shutting
                    // down from reaching this instance.
                    this.RemoveChannelMgr(channelMgr);
                    channelMgr.Dispose();
                }

                this.m_targetProviders.Clear();
                this.m_channelMgrs.Clear();
                this.m_communicatorInstanceProviders.Clear();

                // From here on, the other members dereference null fields. The instance is not
                // usable after disposal.
                this.m_targetProviders = null;
                this.m_channelMgrs = null;
                this.m_communicatorInstanceProviders = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, so nothing is released there. Only an explicit Dispose
        /// cleans up.
        /// </summary>
        ~BelmeRixTransportMgr()
        {
            Dispose(false);
        }

        #endregion
    }
}
