using System;

namespace RensaTor.DongleCommunicator.API
{
	/// <summary>
	/// Event args for notifying about the Connection Parameters Event that occurred.
	/// </summary>
	internal class BelmeRixConnectionParamsChangedEvtArgs : EventArgs
	{
		/// <summary>
		/// Connection handle of the connection, the parameters are related to.
		/// </summary>
		public ushort ConnectionHandle { get; private set; }

		/// <summary>
		/// Connection interval.
		/// </summary>
		public ushort ConnectionInterval { get; private set; }

		/// <summary>
		/// Connection latency.
		/// </summary>
		public ushort ConnectionLatency { get; private set; }

		/// <summary>
		/// Supervision timeout.
		/// </summary>
		public ushort SupervisionTimeout { get; private set; }

		///<summary>
		/// Instantiates an object of BelmeRixConnectionParamsChangedEvtArgs.
		///</summary>
		///<param name="connectionHandle">Connection handle of the connection, the parameters are related to.</param>
		///<param name="connectionInterval">Connection interval.</param>
		///<param name="connectionLatency">Connection latency.</param>
		///<param name="supervisionTimeout">Supervision timeout.</param>
		public BelmeRixConnectionParamsChangedEvtArgs(ushort connectionHandle, ushort connectionInterval,
		                                           ushort connectionLatency, ushort supervisionTimeout)
		{
			// All four values are stored exactly as given, with no scaling or range check, and the
			// private setters keep them read-only after construction.
			ConnectionHandle = connectionHandle;
			ConnectionInterval = connectionInterval;
			ConnectionLatency = connectionLatency;
			SupervisionTimeout = supervisionTimeout;
		}
	}
}
