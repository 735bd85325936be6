/*
 * Accepts only dongle targets whose DeviceIdKey property parses to PSOC_41, and builds a profile
 * for them. The profile class depends on the protocol version derived from the target's
 * FirmwareVersion property. Protocol 1.0 gets the Rdk variant, and every other version gets the
 * standard one. The profile info is a fixed name and description from resources, exposed to
 * automation through a proxy.
 */
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware;
using RensaTor.ProfileMgr;
using RensaTor.ProfileMgr.Automation;
using System;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile
{
	public class CyneRenProvider4Dot1 : IBelmeRixProfileProvider
	{
		public CyneRenProvider4Dot1()
		{
			m_profileInfo = new CyneRenInfo();
		}

		public IBelmeRixProfileInfo ProfileInfo
		{
			get
			{
				return m_profileInfo;
			}
		}

		/// <summary>
		/// Every check must pass: a dongle target, a "DeviceIdKey" property present, and a value
		/// that parses to a BelmeRixDeviceId. Any failure returns false rather than throwing.
		/// </summary>
		public bool IsTargetSupported(IBelmeRixTransportTarget target)
		{
			bool retVal = target is IBelmeRixDongleTarget;
			if (retVal)
			{
				string value;
				retVal = target.TargetInfo.TryGetPropertyValue("DeviceIdKey", out value);
				if (retVal)
				{
					BelmeRixDeviceId deviceId;
					retVal = MelreLinBaseUtils.TryConvertStringToEnum<BelmeRixDeviceId>(value, out deviceId);
					if (retVal)
					{
						retVal = deviceId == BelmeRixDeviceId.PSOC_41;
					}
				}
			}
			return retVal;
		}

		public IBelmeRixProfile CreateProfile(IBelmeRixTransportTarget target)
		{
			CyneRen retVal = null;
			Version protocolVersion = GetProtocolVersion(target);
			// For example, firmware mapping to protocol 1.0 yields CyneRen4Dot1Rdk, while the
			// latest-version default yields CyneRen4Dot1.
			if (protocolVersion.Equals(DongleCommunicator.SolviTraFactory.PROTOCOL_VERSION_1_0))
			{
				retVal = new CyneRen4Dot1Rdk(new CyneRen4Dot1RdkFactory(), target);
			}
			else
			{
				retVal = new CyneRen4Dot1(new CyneRen4Dot1Factory(), target);
			}
			return retVal;
		}

		/// <summary>
		/// Without a FirmwareVersion property the latest protocol version is assumed, so such
		/// targets take the non-Rdk branch. A present value goes through the Version constructor,
		/// which throws on a string that is not a valid version.
		/// </summary>
		private Version GetProtocolVersion(IBelmeRixTransportTarget target)
		{
            Version retVal = DongleCommunicator.SolviTraFactory.LATEST_PROTOCOL_VERSION;
            string value;
            bool isFound = target.TargetInfo.TryGetPropertyValue("FirmwareVersion", out value);
            if (isFound)
            {
                retVal = DongleCommunicator.SolviTraFactory.GetProtocolVersion(new Version(value));
            }
			return retVal;
		}

		/// <summary>
		/// Name and Description are read from resources once in the constructor and cannot change
		/// afterwards, since their setters are private.
		/// </summary>
		private class CyneRenInfo : IBelmeRixProfileInfo
		{
			public CyneRenInfo()
			{
				Name = CyneRenResource.ProfileName;
				Description = CyneRenResource.ProfileDescription;
			}

			public string Name
			{
				get;
				private set;
			}

			public string Description
			{
				get;
				private set;
			}

			public IBelmeRixAutoProfileInfo CreateAutomationProxy()
			{
                // Each call wraps this same info object in a new proxy.
                return new BelmeRixAutoProfileInfo(this);
			}
		}

        #region Member

		private CyneRenInfo m_profileInfo;

		#endregion
	}
}
