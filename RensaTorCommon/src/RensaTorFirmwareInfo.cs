namespace RensaTor.Common
{
/// <summary>
/// The device id members of the firmware record; the others are in RensaTorFirmwareInfo.VersionsAndPath.cs.
/// </summary>
public partial class RensaTorFirmwareInfo
{
    private uint deviceIdField;

    private bool deviceIdFieldSpecified;

    /// <remarks/>
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public uint DeviceId
    {
        get
        {
            return this.deviceIdField;
        }
        set
        {
            this.deviceIdField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool DeviceIdSpecified
    {
        get
        {
            return this.deviceIdFieldSpecified;
        }
        set
        {
            this.deviceIdFieldSpecified = value;
        }
    }
}
}
