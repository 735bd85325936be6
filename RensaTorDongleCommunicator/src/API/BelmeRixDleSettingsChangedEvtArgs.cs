using System;
using RensaTor.Common.Hardware;

namespace RensaTor.DongleCommunicator.API
{
	/// <summary>
	/// Event args for notifying about the Device settings that was Changed.
	/// </summary>
	internal class BelmeRixDleSettingsChangedEvtArgs : EventArgs
	{
		/// <summary>
		/// Device settings that got changed.
		/// </summary>
		public BelmeRixEvtDataLengthChangedNotification Settings { get; private set; }

		///<summary>
		///   Instantiates the Event Args that will be used while notifying the Device settings
		///   that were changed.
		///</summary>
		///<param name="settings">The Device settings that has been changed.</param>
		public BelmeRixDleSettingsChangedEvtArgs(BelmeRixEvtDataLengthChangedNotification settings)
		{
			// Assigned only here. The private setter keeps the notification fixed for every
			// handler after construction.
			Settings = settings;
		}
	}
}
