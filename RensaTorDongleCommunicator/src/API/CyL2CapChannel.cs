namespace RensaTor.DongleCommunicator.API
{
	/// <summary>
	/// Represents a L2CAP Channel object with a unique identifier and the associated values.
	/// </summary>
	internal class CyL2CapChannel : ZalbeVoBase, ICyL2CapChannel
	{
		/// <summary>
		/// All parameters are fixed at construction and exposed through private setters. Local and
		/// remote MTU, MPS and credit are kept separately because each side of the channel states
		/// its own.
		/// </summary>
		internal CyL2CapChannel(ISolviTra communicator, ushort channelID, ushort localPSM, ushort mtu,
		                        ushort mps, ushort initialCredit, ushort remoteMTU, ushort remoteMPS,
		                        ushort remoteInitialCredit)
			: base(communicator)
		{
			ChannelID = channelID;
			LocalPSM = localPSM;
			MTU = mtu;
			MPS = mps;
			InitialCredit = initialCredit;
			RemoteMTU = remoteMTU;
			RemoteMPS = remoteMPS;
			RemoteInitialCredit = remoteInitialCredit;
		}

		/// <summary>
		/// The identifier given at creation. Nothing in this class checks that it is unique.
		/// </summary>
		public ushort ChannelID { get; private set; }

		/// <summary>
		/// Represents the Local PSM of the L2CAP Channel.
		/// </summary>
		public ushort LocalPSM { get; private set; }

		/// <summary>
		/// Represents the MTU of of the L2CAP Channel.
		/// </summary>
		public ushort MTU { get; private set; }

		/// <summary>
		/// Represents the MPS of the L2CAP Channel.
		/// </summary>
		public ushort MPS { get; private set; }

		/// <summary>
		/// Represents the Initial Credit of the L2CAP Channel.
		/// </summary>
		public ushort InitialCredit { get; private set; }

		/// <summary>
		/// Represents the Remote MTU of the L2CAP Channel.
		/// </summary>
		public ushort RemoteMTU { get; private set; }

		/// <summary>
		/// Represents the Remote MPS of the L2CAP Channel.
		/// </summary>
		public ushort RemoteMPS { get; private set; }

		/// <summary>
		/// Represents the Remote Initial Credit of the L2CAP Channel.
		/// </summary>
		public ushort RemoteInitialCredit { get; private set; }
	}
}
