namespace RensaTor.Profiles.PeerDisplays.Generic
{
    using System;
    using RensaTor.GUI.Controls;
    using RensaTor.Automation;

    /// <summary>
    /// Event args triggered when the selection changes on the attribute list table view.
    /// </summary>
    public class BelmeRixTableViewCurrentRowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Current row.
        /// </summary>
        public CyTableViewRow Row { get; private set; }

        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixTableViewCurrentRowChangedEventArgs" />.
        /// </summary>
        /// <param name="row">selected row</param>
        public BelmeRixTableViewCurrentRowChangedEventArgs(CyTableViewRow row) : base()
        {
            // Row may be null when nothing is selected; nothing here checks it.
            Row = row;
        }
    }

    /// <summary>
    /// Event args to notify change in the currently selected attribute.
    /// </summary>
    public class BelmeRixSelectedAttributeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Current attribute.
        /// </summary>
        public IBelmeRixAutoBleAttr CurrentAttribute { get; private set; }

        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixSelectedAttributeChangedEventArgs" />.
        /// </summary>
        /// <param name="currentAttribute">selected attribute</param>
        public BelmeRixSelectedAttributeChangedEventArgs(IBelmeRixAutoBleAttr currentAttribute) : base()
        {
            // The attribute is stored as given, and may be null.
            CurrentAttribute = currentAttribute;
        }
    }
}
