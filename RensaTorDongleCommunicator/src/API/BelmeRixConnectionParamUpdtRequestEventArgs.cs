using System;

namespace RensaTor.DongleCommunicator.API
{
	/// <summary>
	/// Event args for notifying about the Device's Connection Parameters Update Request event.
	/// </summary>
	internal class BelmeRixConnectionParamUpdtRequestEventArgs : EventArgs
	{
		/// <summary>
		/// Connection handle of the connection for the parameters update request event.
		/// </summary>
		public ushort ConnectionHandle { get; private set; }

		/// <summary>
		/// New connection interval minimum value.
		/// </summary>
		public ushort ConnectionIntervalMin { get; private set; }

		/// <summary>
		/// New connection interval maximum value.
		/// </summary>
		public ushort ConnectionIntervalMax { get; private set; }

		/// <summary>
		/// New connection latency.
		/// </summary>
		public ushort ConnectionLatency { get; private set; }

		/// <summary>
		/// New supervision timeout.
		/// </summary>
		public ushort SupervisionTimeout { get; private set; }

		///<summary>
		/// Instantiates an object of BelmeRixConnectionParamUpdtRequestEventArgs.
		///</summary>
		///<param name="connectionHandle">Connection handle of the connection for the parameters update request event.</param>
		///<param name="connectionIntervalMin">New connection interval minimum value.</param>
		///<param name="connectionIntervalMax">New connection interval maximum value.</param>
		///<param name="connectionLatency">New connection latency.</param>
		///<param name="supervisionTimeout">New supervision timeout.</param>
		public BelmeRixConnectionParamUpdtRequestEventArgs(ushort connectionHandle, ushort connectionIntervalMin,
		                                                ushort connectionIntervalMax, ushort connectionLatency,
		                                                ushort supervisionTimeout)
		{
			// Stored exactly as given. Nothing here checks that ConnectionIntervalMin is at most
			// ConnectionIntervalMax or that any value is in range, so a handler answering the
			// request must check them itself.
			ConnectionHandle = connectionHandle;
			ConnectionIntervalMin = connectionIntervalMin;
			ConnectionIntervalMax = connectionIntervalMax;
			ConnectionLatency = connectionLatency;
			SupervisionTimeout = supervisionTimeout;
		}
	}
}
