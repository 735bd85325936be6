namespace RensaTor.Profiles.PeerDisplays.Generic
{
	public class Resource1
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new global::System.Resources.ResourceManager("RensaTor.Profiles.PeerDisplays.Generic.Resource1", typeof(Resource1).Assembly);
				}
				return resourceMan;
			}
		}

		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string PeerDisplayName
		{
			get
			{
				return ResourceManager.GetString("PeerDisplayName", resourceCulture);
			}
		}

		internal static string CategoryPageName
		{
			get
			{
				return ResourceManager.GetString("CategoryPageName", resourceCulture);
			}
		}

		internal static string ParameterCategoryFormat
		{
			get
			{
				return ResourceManager.GetString("ParameterCategoryFormat", resourceCulture);
			}
		}

		internal static string StartHandleParamLocalizedName
		{
			get
			{
				return ResourceManager.GetString("StartHandleParamLocalizedName", resourceCulture);
			}
		}

		internal static string EndHandleParamLocalizedName
		{
			get
			{
				return ResourceManager.GetString("EndHandleParamLocalizedName", resourceCulture);
			}
		}

		internal static string AttrHandleParamLocalizedName
		{
			get
			{
				return ResourceManager.GetString("AttrHandleParamLocalizedName", resourceCulture);
			}
		}

		internal static string OffsetParamLocalizedName
		{
			get
			{
				return ResourceManager.GetString("OffsetParamLocalizedName", resourceCulture);
			}
		}

		internal static string ValueParamLocalizedName
		{
			get
			{
				return ResourceManager.GetString("ValueParamLocalizedName", resourceCulture);
			}
		}

		internal static string GattCommandsProviderGroupDisplayName
		{
			get
			{
				return ResourceManager.GetString("GattCommandsProviderGroupDisplayName", resourceCulture);
			}
		}

		internal static string PrimaryServiceDiscoveryGroup
		{
			get
			{
				return ResourceManager.GetString("PrimaryServiceDiscoveryGroup", resourceCulture);
			}
		}

		internal static string DiscoverAllPrimaryServicesPageName
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllPrimaryServicesPageName", resourceCulture);
			}
		}

		internal static string DiscoverAllPrimaryServicesPageDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllPrimaryServicesPageDesc", resourceCulture);
			}
		}

		internal static string DiscoverPrimaryServicesByUUIDPageName
		{
			get
			{
				return ResourceManager.GetString("DiscoverPrimaryServicesByUUIDPageName", resourceCulture);
			}
		}

		internal static string DiscoverPrimaryServicesByUUIDParamUUID
		{
			get
			{
				return ResourceManager.GetString("DiscoverPrimaryServicesByUUIDParamUUID", resourceCulture);
			}
		}

		internal static string DiscoverPrimaryServicesByUUIDParamUUIDDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverPrimaryServicesByUUIDParamUUIDDesc", resourceCulture);
			}
		}

		internal static string RelationshipDiscoveryGroupName
		{
			get
			{
				return ResourceManager.GetString("RelationshipDiscoveryGroupName", resourceCulture);
			}
		}

		internal static string FindIncludedServicesPageName
		{
			get
			{
				return ResourceManager.GetString("FindIncludedServicesPageName", resourceCulture);
			}
		}

		internal static string FindIncludedServicesStartHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("FindIncludedServicesStartHandleParamDesc", resourceCulture);
			}
		}

		internal static string FindIncludedServicesEndHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("FindIncludedServicesEndHandleParamDesc", resourceCulture);
			}
		}

		internal static string CharacteristicDiscoveryGroupName
		{
			get
			{
				return ResourceManager.GetString("CharacteristicDiscoveryGroupName", resourceCulture);
			}
		}

		internal static string DiscoverAllCharacteristicsPageName
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllCharacteristicsPageName", resourceCulture);
			}
		}

		internal static string DiscoverAllCharacteristicsStartHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllCharacteristicsStartHandleParamDesc", resourceCulture);
			}
		}

		internal static string DiscoverAllCharacteristicsEndHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllCharacteristicsEndHandleParamDesc", resourceCulture);
			}
		}

		internal static string DiscoverCharacteristicsByUUIDPageName
		{
			get
			{
				return ResourceManager.GetString("DiscoverCharacteristicsByUUIDPageName", resourceCulture);
			}
		}

		internal static string DiscoverCharacteristicsByUUIDStartHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverCharacteristicsByUUIDStartHandleParamDesc", resourceCulture);
			}
		}

		internal static string DiscoverCharacteristicsByUUIDEndHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverCharacteristicsByUUIDEndHandleParamDesc", resourceCulture);
			}
		}

		internal static string DiscoverCharacteristicsByUUIDParamUUIDLocalizedName
		{
			get
			{
				return ResourceManager.GetString("DiscoverCharacteristicsByUUIDParamUUIDLocalizedName", resourceCulture);
			}
		}

		internal static string DiscoverCharacteristicsByUUIDParamUUIDDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverCharacteristicsByUUIDParamUUIDDesc", resourceCulture);
			}
		}

		internal static string CharacteristicDescriptorDiscoveryGroupName
		{
			get
			{
				return ResourceManager.GetString("CharacteristicDescriptorDiscoveryGroupName", resourceCulture);
			}
		}

		internal static string DiscoverAllCharacteristicDescriptorsPageName
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllCharacteristicDescriptorsPageName", resourceCulture);
			}
		}

		internal static string DiscoverAllCharacteristicDescriptorsStartHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllCharacteristicDescriptorsStartHandleParamDesc", resourceCulture);
			}
		}

		internal static string DiscoverAllCharacteristicDescriptorsEndHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("DiscoverAllCharacteristicDescriptorsEndHandleParamDesc", resourceCulture);
			}
		}

		internal static string CharacteristicValueReadGroupName
		{
			get
			{
				return ResourceManager.GetString("CharacteristicValueReadGroupName", resourceCulture);
			}
		}

		internal static string ReadCharacteristicValuePageName
		{
			get
			{
				return ResourceManager.GetString("ReadCharacteristicValuePageName", resourceCulture);
			}
		}

		internal static string ReadCharacteristicValueAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadCharacteristicValueAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string ReadUsingCharacteristicUUIDPageName
		{
			get
			{
				return ResourceManager.GetString("ReadUsingCharacteristicUUIDPageName", resourceCulture);
			}
		}

		internal static string ReadUsingCharacteristicUUIDStartHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadUsingCharacteristicUUIDStartHandleParamDesc", resourceCulture);
			}
		}

		internal static string ReadUsingCharacteristicUUIDEndHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadUsingCharacteristicUUIDEndHandleParamDesc", resourceCulture);
			}
		}

		internal static string ReadUsingCharacteristicUUIDParamUUIDLocalizedName
		{
			get
			{
				return ResourceManager.GetString("ReadUsingCharacteristicUUIDParamUUIDLocalizedName", resourceCulture);
			}
		}

		internal static string ReadUsingCharacteristicUUIDParamUUIDDesc
		{
			get
			{
				return ResourceManager.GetString("ReadUsingCharacteristicUUIDParamUUIDDesc", resourceCulture);
			}
		}

		internal static string ReadLongCharacteristicValuesPageName
		{
			get
			{
				return ResourceManager.GetString("ReadLongCharacteristicValuesPageName", resourceCulture);
			}
		}

		internal static string ReadLongCharacteristicValuesAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadLongCharacteristicValuesAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string ReadLongCharacteristicValuesOffsetParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadLongCharacteristicValuesOffsetParamDesc", resourceCulture);
			}
		}

		internal static string ReadMultipleCharacteristicValuesPageName
		{
			get
			{
				return ResourceManager.GetString("ReadMultipleCharacteristicValuesPageName", resourceCulture);
			}
		}

		internal static string ReadMultipleCharacteristicHandlesAttrHandleParamLocalizedName
		{
			get
			{
				return ResourceManager.GetString("ReadMultipleCharacteristicHandlesAttrHandleParamLocalizedName", resourceCulture);
			}
		}

		internal static string ReadMultipleCharacteristicHandlesAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadMultipleCharacteristicHandlesAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string CharacteristicValueWriteGroupName
		{
			get
			{
				return ResourceManager.GetString("CharacteristicValueWriteGroupName", resourceCulture);
			}
		}

		internal static string WriteCharacteristicValueWithoutResponsePageName
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicValueWithoutResponsePageName", resourceCulture);
			}
		}

		internal static string WriteCharacteristicValueWithoutResponseAttrhandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicValueWithoutResponseAttrhandleParamDesc", resourceCulture);
			}
		}

		internal static string WriteCharacteristicValueWithoutResponseValueParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicValueWithoutResponseValueParamDesc", resourceCulture);
			}
		}

		internal static string WriteCharacteristicValuePageName
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicValuePageName", resourceCulture);
			}
		}

		internal static string WriteCharacteristicValueAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicValueAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string WriteCharacteristicValueParamValueDesc
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicValueParamValueDesc", resourceCulture);
			}
		}

		internal static string WriteLongCharacteristicValuePageName
		{
			get
			{
				return ResourceManager.GetString("WriteLongCharacteristicValuePageName", resourceCulture);
			}
		}

		internal static string WriteLongCharacteristicValueAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteLongCharacteristicValueAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string WriteLongCharacteristicValueParamValueDesc
		{
			get
			{
				return ResourceManager.GetString("WriteLongCharacteristicValueParamValueDesc", resourceCulture);
			}
		}

		internal static string ReliableCharacteristicValueWritesPageName
		{
			get
			{
				return ResourceManager.GetString("ReliableCharacteristicValueWritesPageName", resourceCulture);
			}
		}

		internal static string CharacteristicDescriptorGroupName
		{
			get
			{
				return ResourceManager.GetString("CharacteristicDescriptorGroupName", resourceCulture);
			}
		}

		internal static string ReadCharacteristicDescriptorPageName
		{
			get
			{
				return ResourceManager.GetString("ReadCharacteristicDescriptorPageName", resourceCulture);
			}
		}

		internal static string ReadCharacteristicDescriptorAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadCharacteristicDescriptorAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string ReadLongCharacteristicDescriptorPageName
		{
			get
			{
				return ResourceManager.GetString("ReadLongCharacteristicDescriptorPageName", resourceCulture);
			}
		}

		internal static string ReadLongCharacteristicDescriptorAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadLongCharacteristicDescriptorAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string ReadLongCharacteristicDescriptorOffsetParamDesc
		{
			get
			{
				return ResourceManager.GetString("ReadLongCharacteristicDescriptorOffsetParamDesc", resourceCulture);
			}
		}

		internal static string WriteCharacteristicDescriptorPageName
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicDescriptorPageName", resourceCulture);
			}
		}

		internal static string WriteCharacteristicDescriptorAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicDescriptorAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string WriteCharacteristicDescriptorValueParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteCharacteristicDescriptorValueParamDesc", resourceCulture);
			}
		}

		internal static string WriteLongCharacteristicDescriptorPageName
		{
			get
			{
				return ResourceManager.GetString("WriteLongCharacteristicDescriptorPageName", resourceCulture);
			}
		}

		internal static string WriteLongCharacteristicDescriptorAttrHandleParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteLongCharacteristicDescriptorAttrHandleParamDesc", resourceCulture);
			}
		}

		internal static string WriteLongCharacteristicDescriptorOffsetParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteLongCharacteristicDescriptorOffsetParamDesc", resourceCulture);
			}
		}

		internal static string WriteLongCharacteristicDescriptorValueParamDesc
		{
			get
			{
				return ResourceManager.GetString("WriteLongCharacteristicDescriptorValueParamDesc", resourceCulture);
			}
		}

		internal Resource1()
		{
		}
	}
}
