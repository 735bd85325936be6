using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RensaTor.GUI.Controls;

namespace RensaTor.GUI.Designer
{
    /// <summary>
    /// Custom Designer for BelmeRixMenuItem control.
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    public class BelmeRixMenuItemDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Verb to display the menu item action list
        /// </summary>
        /// <value>The verbs.</value>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // A new collection is built on every read, so the designer always sees exactly one
                // verb.
                DesignerVerbCollection menuVerbs = new DesignerVerbCollection();
                // The anonymous handler ignores its sender and arguments and always routes to
                // ShowMenuItemTasks.
                menuVerbs.Add(new DesignerVerb("Edit Menu Items", delegate(object sender, System.EventArgs e) { ShowMenuItemTasks(); }));
                return menuVerbs;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixMenuItemDesigner" /> class.
        /// </summary>
        public BelmeRixMenuItemDesigner()
        {
        }

        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">The component to associate with the designer.</param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // Execute base first
            base.Initialize(component);
        }

        
        /// <summary>
        /// Show the menu item collection editor.
        /// </summary>
        private void ShowMenuItemTasks()
        {
        }
    }
}
