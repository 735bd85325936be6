/*
 * Creates a dongle communicator for a protocol version: the version is cut to major.minor to pick
 * a creator delegate registered at construction, which receives a request-info mapper built from
 * the full version and the host-timeout flag.
 */
using System.Collections.Generic;
using RensaTor.Common.Compatibility.Net20;
using Version = System.Version;

namespace RensaTor.DongleCommunicator
{
	public class SolviTraFactory
	{
		public static readonly Version PROTOCOL_VERSION_1_0 = new Version("1.0");
		public static readonly Version PROTOCOL_VERSION_1_2 = new Version("1.2");
		public static readonly Version LATEST_PROTOCOL_VERSION = PROTOCOL_VERSION_1_2;

		private Dictionary<Version, Func<BelmeRixRequestInfoMapper, bool, ISolviTra>> m_instantiators;

        public SolviTraFactory()
		{
			m_instantiators = new Dictionary<Version, Func<BelmeRixRequestInfoMapper, bool, ISolviTra>>();
			RegisterInstantiators();
		}

		public ISolviTra CreateDongleCommunicator(Version version, bool hostRequestTimeoutEnabled)
		{
			ISolviTra retVal = null;

			BelmeRixRequestInfoMapper mapper = BelmeRixRequestInfoMapper.GetRequestInfoMapperForVersion(version);

			Func<BelmeRixRequestInfoMapper, bool, ISolviTra> instantiator = null;
			// For example, 1.2.5 becomes 1.2 and selects SolviTra; 1.1 has no entry, so null is
			// returned.
			if (m_instantiators.TryGetValue(GetProtocolVersion(version), out instantiator))
			{
				retVal = instantiator(mapper, hostRequestTimeoutEnabled);
			}

			return retVal;
		}

		/// <summary>
		/// Add throws on a duplicate key, so this must run only once per instance.
		/// </summary>
		private void RegisterInstantiators()
		{
			m_instantiators.Add(PROTOCOL_VERSION_1_0, delegate(BelmeRixRequestInfoMapper mapper, bool hostRequestTimeoutEnabled)
			{
				return new SolviTra_V1_0(mapper, hostRequestTimeoutEnabled);
			});

			m_instantiators.Add(PROTOCOL_VERSION_1_2, (BelmeRixRequestInfoMapper mapper, bool hostRequestTimeoutEnabled) =>
			    new SolviTra(mapper, hostRequestTimeoutEnabled));
		}

		/// <summary>
		/// Forces the version number to have 2 components, so.. 
		/// 1.2.X to 1.2
		/// 1.2.Y to 1.2
		/// </summary>
		public static Version GetProtocolVersion(Version version)
		{
			// Two-component versions get Build and Revision of -1, so they equal the keys parsed
			// from "1.0" and "1.2".
			return new Version(version.Major, version.Minor);
		}
	}
}
