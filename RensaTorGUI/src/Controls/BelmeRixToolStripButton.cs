using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    /// <summary>
    /// This class creates a button that is custom filtered and fits into the BelmeRixToolStrip.
    /// </summary>
    /// <threadsafety static="false" instance="false"/>
    [ToolboxItemFilter("belmerix", System.ComponentModel.ToolboxItemFilterType.Prevent)]
    public class BelmeRixToolStripButton : ToolStripButton
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixToolStripButton"/> class.
        /// </summary>
        /// <param name="category">Category of the button.</param>
        /// <param name="name">Name of the button.</param>
        public BelmeRixToolStripButton(string category, string name)
        {
            // The base is constructed without text, so Text comes only from Init and is set to
            // name.
            this.Init(category, name, name);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixToolStripButton" /> class.
        /// </summary>
        /// <param name="category">Category of the button.</param>
        /// <param name="name">Name of the button.</param>
        /// <param name="text">Text to display on the button</param>
        public BelmeRixToolStripButton(string category, string name, string text)
            : base(text)
        {
            this.Init(category, name, text);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixToolStripButton" /> class.
        /// </summary>
        /// <param name="category">Category of the button.</param>
        /// <param name="name">Name of the button.</param>
        /// <param name="image">Bitmap to load as image</param>
        public BelmeRixToolStripButton(string category, string name, Image image)
            : base(image)
        {
            // The image constructor has no text argument, so Text is set to name.
            this.Init(category, name, name);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixToolStripButton" /> class.
        /// </summary>
        /// <param name="category">Parent/Category name.</param>
        /// <param name="name">Internal name for this button to id the button.</param>
        /// <param name="text">Text to place on the image, also this is the display name that is shown.</param>
        /// <param name="image">Image representation of the button.</param>
        public BelmeRixToolStripButton(string category, string name, string text, Image image)
            : base(text, image)
        {
            this.Init(category, name, text);
        }

        /// <summary>
        /// Initialize names for any object implants blended in.
        /// Also do common initialization activities.
        /// </summary>
        /// <param name="category">Parent/Category Name</param>
        /// <param name="name">reference name of the button, somewhat internal.</param>
        /// <param name="displayName">The Name of the displayed Text, usally its the same as display.</param>
        private void Init(string category, string name, string displayName)
        {
            // Category and CommandName have private setters. Every constructor passes through
            // here, so both are fixed once construction ends.
            Category = category;
            CommandName = name;
            this.Text = displayName;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <value>The category of the button.</value>
        [CategoryAttribute("User Defined")]
        [Description("Group for this tool strip button.")]
        [DisplayName("Category")]
        public string Category { get; private set; }

        /// <summary>
        /// Gets the name of the command.
        /// </summary>
        /// <value>The name of the command.</value>
        [CategoryAttribute("User Defined")]
        [Description("The Name defining what this Command is, this many not be the same as the short display name.")]
        [DisplayName("Command Name")]
        public string CommandName { get; private set; }

        #region IDisposable Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged 
        /// resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The guard skips disposal whenever no components container was created, and the base
            // is always disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
