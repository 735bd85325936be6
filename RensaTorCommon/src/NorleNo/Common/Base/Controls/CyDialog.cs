#region namespace NorleNo.Common.Base.Controls
namespace NorleNo.Common.Base.Controls
{
    #region using
    using System.Windows.Forms;
    #endregion

    /// <summary>
    /// Base form of the modal dialogs: centred on its owner and kept out of the task bar.
    /// </summary>
    public class CyDialog : Form
    {
        public CyDialog()
        {
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
        }
    }
}
#endregion
