/*
 * Builds a modal box from a status message. A two-column table holds the type icon beside three
 * stacked text rows, with a row of buttons below them, and the form and table size themselves to
 * their content. The answer set chosen by msgResult decides which buttons are added and which ones
 * Enter and Esc press. The button clicked becomes the box's DialogResult.
 */
#region namespace NorleNo.Common.Base.Controls
namespace NorleNo.Common.Base.Controls
{
    #region using
    using System.Drawing;
    using System.Windows.Forms;

    using Automation = RensaTor.Automation;
    #endregion

    /// <summary>
    /// Modal box that shows a status message: an icon for the message type, the summary, the
    /// description, the message line and one button per answer the message offers.
    /// </summary>
    public class CyMessageBox : CyDialog
    {
        /// <param name="idText">the message line (CyStsMsg.MsgIdDisplayString)</param>
        /// <param name="summary">the summary, shown in bold</param>
        /// <param name="desc">the description</param>
        /// <param name="msgType">chooses the icon</param>
        /// <param name="msgResult">chooses the buttons</param>
        /// <param name="useOwner">true when the application's window is missing or hidden: the box
        /// then stands on its own, centred on the screen and shown in the task bar</param>
        public CyMessageBox( string idText, string summary, string desc, CyStsMsgType msgType, CyStsMsgResult msgResult, bool useOwner )
        {
            this.Text = Application.ProductName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Padding = new Padding( 10 );
            // Overrides the CyDialog defaults of CenterParent and no task bar entry. A box with no
            // visible owner can then still be found, and it is placed at the centre of the screen.
            if( useOwner )
            {
                this.ShowInTaskbar = true;
                this.StartPosition = FormStartPosition.CenterScreen;
            }

            TableLayoutPanel layout = new TableLayoutPanel();
            layout.AutoSize = true;
            layout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            layout.ColumnCount = 2;
            layout.Dock = DockStyle.Fill;

            m_icon = new PictureBox();
            m_icon.Size = new Size( 32, 32 );
            m_icon.Image = GetIcon( msgType ).ToBitmap();
            layout.Controls.Add( m_icon, 0, 0 );
            // The icon spans rows 0 to 2, which hold the summary, description and message line, so
            // all the text sits to its right.
            layout.SetRowSpan( m_icon, 3 );

            m_summary = NewLabel( summary );
            // The bold font is derived from the form's font, so it keeps the same family and size.
            m_summary.Font = new Font( this.Font, FontStyle.Bold );
            layout.Controls.Add( m_summary, 1, 0 );

            m_desc = NewLabel( desc );
            layout.Controls.Add( m_desc, 1, 1 );

            m_idText = NewLabel( idText );
            m_idText.ForeColor = SystemColors.GrayText;
            layout.Controls.Add( m_idText, 1, 2 );

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Fill;
            // Row 3 spans both columns, so the buttons can line up against the right edge below
            // the text.
            layout.Controls.Add( buttons, 0, 3 );
            layout.SetColumnSpan( buttons, 2 );

            // Added right to left, so the last button added is the leftmost.
            switch( (Automation.BelmeRixAutoStsMsgResponseType)msgResult )
            {
                case Automation.BelmeRixAutoStsMsgResponseType.OK_CANCEL:
                    // CancelButton is the button Esc presses, and AcceptButton is the one Enter
                    // presses.
                    this.CancelButton = AddButton( buttons, CyStsMsgResource.CANCEL, DialogResult.Cancel );
                    this.AcceptButton = AddButton( buttons, CyStsMsgResource.OK, DialogResult.OK );
                    break;

                case Automation.BelmeRixAutoStsMsgResponseType.YES_NO:
                    // In YES_NO, Esc answers No because No is the cancel button.
                    this.CancelButton = AddButton( buttons, CyStsMsgResource.NO, DialogResult.No );
                    this.AcceptButton = AddButton( buttons, CyStsMsgResource.YES, DialogResult.Yes );
                    break;

                case Automation.BelmeRixAutoStsMsgResponseType.YES_NO_CANCEL:
                    // The buttons are added as Cancel, No, Yes, so they show left to right as Yes,
                    // No, Cancel.
                    this.CancelButton = AddButton( buttons, CyStsMsgResource.CANCEL, DialogResult.Cancel );
                    AddButton( buttons, CyStsMsgResource.NO, DialogResult.No );
                    this.AcceptButton = AddButton( buttons, CyStsMsgResource.YES, DialogResult.Yes );
                    break;

                case Automation.BelmeRixAutoStsMsgResponseType.RETRY_CANCEL:
                    this.CancelButton = AddButton( buttons, CyStsMsgResource.CANCEL, DialogResult.Cancel );
                    this.AcceptButton = AddButton( buttons, CyStsMsgResource.RETRY, DialogResult.Retry );
                    break;

                default:
                    this.AcceptButton = AddButton( buttons, CyStsMsgResource.OK, DialogResult.OK );
                    // With a single OK button, Esc and Enter both press it, so any other answer
                    // type still gives a box that closes with OK.
                    this.CancelButton = this.AcceptButton;
                    break;
            }

            this.Controls.Add( layout );
        }

        private static Label NewLabel( string text )
        {
            Label label = new Label();
            label.AutoSize = true;
            // A height of 0 sets no height limit, so longer text wraps at 480 pixels and grows
            // downward.
            label.MaximumSize = new Size( 480, 0 );
            label.Margin = new Padding( 6 );
            label.Text = text;
            // A null or empty text hides its label, and a hidden control takes no space in the
            // auto-sized table, so a missing description leaves no gap.
            label.Visible = !string.IsNullOrEmpty( text );
            return label;
        }

        private static Button AddButton( FlowLayoutPanel panel, string text, DialogResult result )
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            panel.Controls.Add( button );
            // Returned so the caller can make it the accept or cancel button.
            return button;
        }

        private static Icon GetIcon( CyStsMsgType msgType )
        {
            switch( msgType )
            {
                case CyStsMsgType.ERROR:
                case CyStsMsgType.FATAL_ERROR:
                case CyStsMsgType.ASSERT:
                    return SystemIcons.Error;
                case CyStsMsgType.WARNING:
                    return SystemIcons.Warning;
                case CyStsMsgType.QUESTION:
                    return SystemIcons.Question;
                // Any type not listed above gets the information icon.
                default:
                    return SystemIcons.Information;
            }
        }

        private readonly PictureBox m_icon;
        private readonly Label m_summary;
        private readonly Label m_desc;
        private readonly Label m_idText;
    }
}
#endregion
