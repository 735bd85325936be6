#region namespace NorleNo.Common.Base
namespace NorleNo.Common.Base
{
    /// <summary>
    /// The document (file) a status message is about, as given to CyStsMsgMgr.CyFormatMsg.
    /// </summary>
    public class CyDocLoc
    {
        public CyDocLoc( string fileName )
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
#endregion
