/*
 * A borderless form that edits a byte value as hex text, meant to be hosted in a drop-down of a
 * Windows Forms editor service. The constructor loads the initial bytes into the hex box. OK reads
 * the box back into Result, and Cancel restores the initial bytes. Either button then calls Close,
 * whose FormClosed handler removes itself and asks the editor service to close the drop-down.
 * Result thus holds the edited bytes after OK and the initial bytes after Cancel.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public partial class BelmeRixAttrValueEditor : Form
    {
        #region Instance variables

        private readonly BelmeRixAttrValueEditorInitInfo m_initInfo;

        private byte[] m_currentData;

        #endregion Instance variables

        #region Properties

        public byte[] Result
        {
            get
            {
                return m_currentData;
            }
        }

        #endregion Properties

        #region Constructors
        
        public BelmeRixAttrValueEditor(BelmeRixAttrValueEditorInitInfo info)
        {
            InitializeComponent();

            // A non-top-level form can be added as a child control, which lets it sit inside the
            // drop-down instead of its own window.
            TopLevel = false;
            m_initInfo = info;
            m_currentData = m_initInfo.InitData;
            // When the initial data is null, the text box keeps its designer state and Result
            // stays null until OK is pressed.
            if (m_currentData != null)
            {
                // populate view with the provided data
                m_valueTxtBox.SetHexByteStream(m_currentData);
            }

            // The handler unsubscribes itself, so a single close asks the editor service to close
            // its drop-down only once.
            FormClosed += BelmeRixAttrValuEditor_FormClosed;
        }

        #endregion Constructors

        #region Methods

        private void m_okButton_Click(object sender, EventArgs e)
        {
            m_currentData = m_valueTxtBox.GetHexByteStream();
            Close();
        }

        private void m_cancelButton_Click(object sender, EventArgs e)
        {
            // Any edits are discarded by pointing Result back at the initial array.
            m_currentData = m_initInfo.InitData;
            Close();
        }

        private void BelmeRixAttrValuEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            FormClosed -= BelmeRixAttrValuEditor_FormClosed;
            m_initInfo.Wfes.CloseDropDown();
        }

        #endregion Methods
    }

    /// <summary>
    /// Bundles the initial bytes and the editor service whose drop-down the editor closes; private
    /// setters fix all values at construction.
    /// </summary>
    public class BelmeRixAttrValueEditorInitInfo
    {
        #region Properties

        public byte[] InitData
        {
            get;
            private set;
        }

        public IWindowsFormsEditorService Wfes
        {
            get;
            private set;
        }

        public char SplitChar
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructors

        public BelmeRixAttrValueEditorInitInfo(byte[] data, char splitChar, IWindowsFormsEditorService wfes)
        {
            InitData = data;
            Wfes = wfes;
            SplitChar = splitChar;
        }

        #endregion Constructors
    }
}
