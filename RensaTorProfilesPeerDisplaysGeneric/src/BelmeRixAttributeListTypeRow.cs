namespace RensaTor.Profiles.PeerDisplays.Generic
{
    using System.Drawing;

    using RensaTor.GUI.Controls;
    using RensaTor.Automation;
    using RensaTor.Common;
    using Profiles.GenericProfile;

    /// <summary>
    /// Parent class to represent several declarations in a categorized GATT tree.
    /// </summary>
    public abstract class BelmeRixAttributeListTypeRow : CyTableViewRow
    {
        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixAttributeListTypeRow" />.
        /// </summary>
        /// <param name="description">string entered in this header</param>
        /// <param name="color">color of the header</param>
        public BelmeRixAttributeListTypeRow(string description, Color color)
        {
            this.MinHeight = DefaultHeight;
            this.Readonly = true;
            this.Expanded = true;
            // The description sits in the middle of five cells so header rows line up with the
            // five columns of BelmeRixAttributeListRow; the null cells leave the others blank.
            var cell = new CyTableViewColoredCell(description, color);
            // Changes the style object the new cell holds, making only this header text bold.
            cell.CellStyle.FontStyle = FontStyle.Bold;
            Cells.Add(null);
            Cells.Add(null);
            Cells.Add(cell);
            Cells.Add(null);
            Cells.Add(null);

        }
    }

    /// <summary>
    /// Primary service declaration header row.
    /// </summary>
    public class BelmeRixAttributePrimaryServiceHeaderRow : BelmeRixAttributeListTypeRow
    {
        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixAttributePrimaryServiceHeaderRow" />.
        /// </summary>
        /// <param name="attr">primary service</param>
        public BelmeRixAttributePrimaryServiceHeaderRow(IBelmeRixAutoBleAttr attr)
            : base(
                string.Format("{0}: {1}",
                              CyneRenResource.PrimaryServiceDeclaration,
                              CyneRenUtils.GetUUIDName(
                                MelreLinUtils.ConvertBytesToUUID(attr.Value))), 
                              Color.LightGray)
        {
            // Tag holds the service attribute, so GetAssociatedAttribute returns it for header
            // rows too.
            this.Tag = attr;
        }
    }
    
    /// <summary>
    /// Secondary service declaration header row.
    /// </summary>
    public class BelmeRixAttributeSecondaryServiceHeaderRow : BelmeRixAttributeListTypeRow
    {
        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixAttributeSecondaryServiceHeaderRow" />.
        /// </summary>
        /// <param name="attr">secondary service</param>
        public BelmeRixAttributeSecondaryServiceHeaderRow(IBelmeRixAutoBleService attr)
            : base(
                string.Format("{0}: {1}",
                              CyneRenResource.SecondaryServiceDeclaration,
                              CyneRenUtils.GetUUIDName(
                                MelreLinUtils.ConvertBytesToUUID(attr.Value))), 
                              Color.LightGray)
        {
            this.Tag = attr;
        }
    }

    /// <summary>
    /// Characteristic declaration header row.
    /// </summary>
    public class BelmeRixAttributeCharacteristicHeaderRow : BelmeRixAttributeListTypeRow
    {
        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixAttributeCharacteristicHeaderRow" />.
        /// </summary>
        /// <param name="attr">characteristic</param>
        public BelmeRixAttributeCharacteristicHeaderRow(IBelmeRixAutoBleCharacteristic attr) 
            : base(
                string.Format("{0}: {1}", 
                              CyneRenResource.CharacteristicDeclaration, 
                              CyneRenUtils.GetUUIDName(attr.CharacteristicValue.UUID)),
                              Color.LightYellow)
        {
            this.Tag = attr;
        }
    }
}
