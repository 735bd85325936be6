/*
 * Bundles the editor service with a BelmeRixAutoAuthenticationKeyFlag so an editor for that flag
 * receives both; the constructor sets the two properties and nothing outside the class can change
 * them.
 */
using System.Windows.Forms.Design;
using RensaTor.Automation;
namespace RensaTor.Profiles.GenericProfile.GUI
{
    public class BelmeRixAuthenticationKeyFlagEditorInfo
    {
        /// <summary>
        /// Windows form services
        /// </summary>
        public IWindowsFormsEditorService Wfes
        {
            get;
            private set;
        }

        public BelmeRixAutoAuthenticationKeyFlag KeyFlag
        {
            get;
            private set;
        }

        public BelmeRixAuthenticationKeyFlagEditorInfo(IWindowsFormsEditorService wfes, BelmeRixAutoAuthenticationKeyFlag keyFlag)
        {
            Wfes = wfes;
            KeyFlag = keyFlag;
        }
    }
}
