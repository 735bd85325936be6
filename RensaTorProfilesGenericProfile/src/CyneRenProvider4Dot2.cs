/*
 * Accepts only dongle targets whose DeviceIdKey property parses to PSOC_4200BL, and builds a
 * CyneRen4Dot2 profile for each of them. Unlike the 4.1 provider, it has no protocol-version
 * branch. Its profile info holds a fixed name and description taken from resources.
 */
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common.Hardware;
using RensaTor.Common.Hardware;
using RensaTor.ProfileMgr;
using RensaTor.ProfileMgr.Automation;

namespace RensaTor.Profiles.GenericProfile
{
	public class CyneRenProvider4Dot2 : IBelmeRixProfileProvider
	{
		public CyneRenProvider4Dot2()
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
		/// Each check runs only if the previous one passed, so a non-dongle target, a missing
		/// property, an unparsed value or another device id ends with false.
		/// </summary>
		public bool IsTargetSupported(IBelmeRixTransportTarget target)
		{
			bool retVal = target is IBelmeRixDongleTarget;
			if(retVal)
			{
				string value;
				retVal = target.TargetInfo.TryGetPropertyValue("DeviceIdKey", out value);
				if(retVal)
				{
					BelmeRixDeviceId deviceId;
					retVal = MelreLinBaseUtils.TryConvertStringToEnum<BelmeRixDeviceId>(value, out deviceId);
					if(retVal)
					{
						retVal = deviceId == BelmeRixDeviceId.PSOC_4200BL;
					}
				}
			}
			return retVal;
		}

		public IBelmeRixProfile CreateProfile(IBelmeRixTransportTarget target)
		{
			// Every target is given the same profile class with a new factory, whatever its
			// firmware version.
			return new CyneRen4Dot2(new CyneRen4Dot2Factory(), target);
		}

		/// <summary>
		/// Name and Description are set once from resources and stay fixed, since their setters are
		/// private.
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
                return new BelmeRixAutoProfileInfo(this);
			}
		}

		#region Member

		private CyneRenInfo m_profileInfo;

		#endregion
	}
}
