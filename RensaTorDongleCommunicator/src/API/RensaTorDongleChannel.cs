using System;
using System.Collections.Generic;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator.API
{
	/// <summary>
	/// The Main Transport Channel class for the Smart Bluetooth Device. It is the only implementation
	/// of the IBelmeRixDongleChannel interface, and makes use of an implementation of the Channel
	/// Implementation through the IBelmeRixDongleChannelImpl interface.
	/// </summary>
	internal class RensaTorDongleChannel : IBelmeRixDongleChannel
	{
		/// <summary>
		/// Reference to the Channel Implementation, whose lifetime is controlled 
		/// by the Channel containing it.
		/// </summary>
		private IBelmeRixDongleChannelImpl m_channelImpl;

		/// <summary>
		/// The lock object for this class.
		/// </summary>
		private readonly object m_lock = new object();

		/// <summary>
		/// The list of client objects registered for the notification of the
		/// event of this channel being about to be closed.
		/// </summary>
		private Dictionary<object, Action<IBelmeRixDongleChannel>> m_channelClosingRegistry;

		/// <summary>
		/// The Main Constructor for the class.
		/// </summary>
		/// <param name="channelImpl"></param>
		public RensaTorDongleChannel(IBelmeRixDongleChannelImpl channelImpl)
		{
			//Store the impl
			m_channelImpl = channelImpl;
			// Keyed by the client object, so each client holds at most one closing callback.
			m_channelClosingRegistry = new Dictionary<object, Action<IBelmeRixDongleChannel>>();

			//Register to the Data-Received Event of the Impl to know that some data has been received asynchronously.
			m_channelImpl.OnDataReceived += m_channelImpl_OnDataReceived;
		}

		/// <summary>
		/// Called by Sub-system objects/classes to Send a `packet' of data over the channel.
		/// Uses the channel implementation's SendData method to implement the actual send over the impl.
		/// </summary>
		/// <param name="packet">A `packet' of data to be sent.</param>
		/// <returns>A CyErr denoting the `Success' or `Failure' of this operation.</returns>
		public CyErr SendData(BelmeRixDonglePacket packet)
		{
			// Sends go straight to the implementation, without taking m_lock.
			return m_channelImpl.SendData(packet);
		}

		/// <summary>
		/// A Public event to which client objects can register to get a notification
		/// of an event when data is received.
		/// </summary>
		public event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> OnDataReceived
		{
			add
			{
				lock (m_lock)
				{
					// Add and remove take m_lock because subscribers may change on one thread
					// while data arrives on another.
					m_dataReceived += value;
				}
			}
			remove
			{
				lock (m_lock)
				{
					m_dataReceived -= value;
				}
			}
		}

		/// <summary>
		/// Allows registration to be notified of any channel-closings that are about to happen.
		/// One primary reason for this is that, many consumer applications will be using a
		/// dongle-communicator interface built directly above a physical device, not through the
		/// use of a channel-manager. Therefore it is very likely that the dongle-communicator
		/// interface will be de-linked from the underlying physical device in case of the device
		/// being unplugged. To avoid the communicator-classes from being unaware of the device
		/// being removed, the channel will be unacquired and the client-classes will be notified
		/// so that they can clean up their structures and perform as if a device (say, a Bluetooth-Device)
		/// being unplugged.
		///
		/// Clients are expected not to just `clean-up' in response to this notification, but also to
		/// terminate any and all operation-invocations that might have been going on the Channel.
		/// One more reason for this might be to just `free' the channel and there by enable another
		/// device (of the same type - Dongle or Target) to use this channel.
		/// </summary>
		/// <param name="client">The Client-class registering - used for identification and subsequent deregistration.</param>
		/// <param name="cb">A notification callback that will be called when the channel is about to be closed.</param>
		public void RegisterForChannelClosingEvent(object client, Action<IBelmeRixDongleChannel> cb)
		{
			lock (m_lock)
			{
				// A repeat registration from the same client is ignored and the first callback
				// stays. A null client makes Dictionary throw ArgumentNullException.
				if (!m_channelClosingRegistry.ContainsKey(client))
				{
					m_channelClosingRegistry.Add(client, cb);
				}
			}
		}

		/// <summary>
		/// Unregisters the Client class for the channel-closing notification.
		/// Further such notifications will not be received.
		/// </summary>
		/// <param name="client">The client-class to be unregistered.</param>
		public void UnRegisterForChannelClosingEvent(object client)
		{
			// A null client is ignored here, whereas registering with a null client throws.
			if (client == null) return;

			lock (m_lock)
			{
				if (m_channelClosingRegistry.ContainsKey(client))
				{
					m_channelClosingRegistry.Remove(client);
				}
			}
		}

		/// <summary>
		/// The unique name of the channel.
		/// </summary>
		public string Name
		{
			get { return m_channelImpl.Name; }
		}

		/// <summary>
		/// Whether the channel is acquired or not.
		/// </summary>
		public bool IsAcquired
		{
			get { return m_channelImpl.IsAcquired; }
		}

		/// <summary>
		/// The Channel-Manager that `manages' this Transport channel.
		/// </summary>
		public IBelmeRixChannelMgr ChannelMgr
		{
			// Always null: this channel is not owned by a channel manager, so callers must handle
			// a null manager.
			get { return null; }
		}

		/// <summary>
		/// Enumerates the available targets on this channel.
		/// </summary>
		public IEnumerable<IBelmeRixTransportTarget> Targets
		{
			get { return null; }
		}

		/// <summary>
		/// Enumerates the available devices on this channel.
		/// This method always returns true.
		/// </summary>
		public bool EnumerateDevices()
		{
			return true;
		}

		/// <summary>
		/// Acquires the channel.
		/// </summary>
		/// <returns>A CyErr denoting the success/failure of this operation.</returns>
		public CyErr AcquireChannel()
		{
			return m_channelImpl.AcquireChannel();
		}

		/// <summary>
		/// UnAcquires the channel.
		/// </summary>
		public CyErr UnAcquireChannel()
		{
			var err = CyErr.OK;
			try
			{
				// Clients are notified before the implementation is unacquired, so they can stop
				// their operations while the channel still works. An unacquired channel sends no
				// notification.
				if (IsAcquired)
				{
					NotifyChannelClosingToRegisteredClients();
					err = m_channelImpl.UnAcquireChannel();
				}
			}
			catch (Exception e)
			{
				// An exception from a closing callback or from the implementation is returned as a
				// CyErr. Callbacks after a throwing one are not called, and the channel stays
				// acquired.
				err = new CyErr(e);
			}

			return err;
		}

		/// <summary>
		/// Notifies all registered clients (about the channel-being-closed) and also deregisters them.
		/// </summary>
		private void NotifyChannelClosingToRegisteredClients()
		{
			// The callbacks are copied and cleared under the lock but invoked outside it, so a
			// callback can register or unregister without deadlocking. Each registration fires at
			// most once, so clients must register again after the channel is reacquired.
			List<Action<IBelmeRixDongleChannel>> cbList = null;
			//First make a copy of the registered callbacks
			lock (m_lock)
			{
				//Make a copy of the callbacks
				cbList = new List<Action<IBelmeRixDongleChannel>>(m_channelClosingRegistry.Values);

				//Remove the Registration Entries 
				//(Doing this at Notify time to have an atomic operation that consumes 
				// the notification)
				m_channelClosingRegistry.Clear();
			}

			//Notify all the registered callbacks.
			foreach (var cb in cbList)
			{
				if (cb != null)
				{
					cb(this);
				}
			}
		}

		#region Impl Event Related Members and Methods

		/// <summary>
		/// Event that handles Data received from the Impl.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Data passed with the event.</param>
		private void m_channelImpl_OnDataReceived(object sender, BelmeRixDongleChannelDataReceivedEventArgs e)
		{
			// The args are rebuilt so that subscribers see this channel, not the implementation,
			// as the data's channel.
			var eventArgs = new BelmeRixDongleChannelDataReceivedEventArgs(this, e.Data);
			// With no subscribers, the received data is dropped.
			if (m_dataReceived != null) m_dataReceived(this, eventArgs);
		}
		#endregion

		#region DataReceived Event Definition (Private)
		/// <summary>
		/// Private event firing from inside the object.
		/// </summary>
		private event EventHandler<BelmeRixDongleChannelDataReceivedEventArgs> m_dataReceived;
		#endregion

		#region Dispose

		/// <summary>
		/// Boiler Plate IDisposable interface implementation.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Overriding the Base-Instance disposer.
		/// wasUser = True denotes that the Dispose method was called from the user's code and this is clean Shutdown condition.
		/// wasUser = False denotes that the application is terminating without calling the Shutdown method of the whole
		/// dongle communicator stack which is messy. In such a case the Destructor should be suppressed.
		/// </summary>
		/// <param name="wasUser">Whether the dispose method was called by user.</param>
		protected void Dispose(bool wasUser)
		{
			if (wasUser)
			{
				// The order matters: unacquiring first notifies clients while the implementation
				// is still alive, and only then is it disposed.
				UnAcquireChannel();
				m_channelImpl.Dispose();

				//Clear the closingChannel-Registry
				m_channelClosingRegistry.Clear();
				// Once the registry is null, RegisterForChannelClosingEvent and
				// UnRegisterForChannelClosingEvent must not be called on this instance.
				m_channelClosingRegistry = null;

				lock (m_lock)
				{
					//Send an Unblocking Pulse to whoever is waiting for any kind of request.
					System.Threading.Monitor.PulseAll(m_lock);
				}
			}
		}

		~RensaTorDongleChannel()
		{
			// Passes false, so the implementation and the registry are left untouched, since they
			// may already be finalized.
			Dispose(false);
		}
		#endregion
	}
}
