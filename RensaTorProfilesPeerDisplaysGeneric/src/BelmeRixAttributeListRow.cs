namespace RensaTor.Profiles.PeerDisplays.Generic
{
    using System.Collections.Generic;
    using System.Drawing;

    using RensaTor.GUI.Controls;
    using RensaTor.Automation;
    using RensaTor.Common;
    using RensaTor.Common.Datatypes;
    using Profiles.GenericProfile;


    /// <summary>
    /// A single row (flat view) in the attribute list.
    /// </summary>
    public class BelmeRixAttributeListRow : CyTableViewRow
    {
        /// <summary>
        /// Default style of the attribute value cells.
        /// </summary>
        private static readonly CyTableViewStyle DEFAULT_VALUE_CELL_STYLE = new CyTableViewStyle();

        /// <summary>
        /// List of attributes value cells which are highlighted at present.
        /// </summary>
        private static List<CyTableViewCell> m_lastHiglightedValueCells = new List<CyTableViewCell>();

        /// <summary>
        /// To lock the collection.
        /// </summary>
        private static readonly object m_lock = new object();

        /// <summary>
        /// Attribute value field index.
        /// </summary>
        private const int VALUE_FIELD_INDEX = 3;

        /// <summary>
        /// Style to use to highlight cells when an attribute item value updated.
        /// </summary>
        private readonly CyTableViewStyle HIGHLIGHT_VALUE_CELL_STYLE;

        /// <summary>
        /// Ble attribute object.
        /// </summary>
        private IBelmeRixAutoBleAttr m_attribute = null;

        /// <summary>
        /// Clears the highlighting applied over value cells.
        /// </summary>
        public static void ClearCellHighlighting()
        {
            // Remove highlights from cells
            lock (m_lock)
            {
                // The list is static and shared by every row, so this clears highlights across all
                // rows of all views, not just one table.
                foreach (CyTableViewCell lastCell in m_lastHiglightedValueCells)
                {
                    try
                    {
                        // A cell whose row was already discarded can throw when restyled; that
                        // cell is skipped so the rest still get cleared.
                        lastCell.CellStyle = DEFAULT_VALUE_CELL_STYLE;
                    }
                    catch (System.ObjectDisposedException)
                    {
                    }
                }

                // Called inside the lock here, but ClearHighlightCellList takes no lock itself, so
                // other callers clear the list unguarded.
                ClearHighlightCellList();
            }
        }

        /// <summary>
        /// Clears the cell list for highlighted rows.
        /// </summary>
        public static void ClearHighlightCellList()
        {
            // Only forgets the cells; their highlight style stays on screen, so this suits the
            // refresh paths that discard the rows anyway.
            m_lastHiglightedValueCells.Clear();
        }

        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixAttributeListRow" />.
        /// </summary>
        /// <param name="attribute">attribute</param>
        public BelmeRixAttributeListRow(IBelmeRixAutoBleAttr attribute)
        {
            m_attribute = attribute;
            this.MinHeight = DefaultHeight;
            this.Readonly = true;
            this.Expanded = true;

            CyTableViewCell cell = null;
            
            // Handle as four upper-case hex digits, for example 42 becomes "0x002A".
            cell = new CyTableViewTextCell(false, string.Format("0x{0:X4}", attribute.Handle));
            Cells.Add(cell);

            // A 16- or 32-bit UUID keeps its own string form; only a full 128-bit UUID is
            // reformatted as raw bytes below.
            string value = attribute.UUID.ToString();
            if (!attribute.UUID.IsUUID16Valid && !attribute.UUID.IsUUID32Valid)
            {
                byte[] bytes = attribute.UUID.UUID128;
                // Array.Reverse works in place, so if UUID128 hands back its own array rather than
                // a copy, the attribute's UUID bytes are reversed too.
                System.Array.Reverse(bytes);   // reversing because it seems to be otherwise
                value = MelreLinUtils.GetRawDataBytesAsString(bytes, '\0');
            }

            cell = new CyTableViewTextCell(false, value);
            Cells.Add(cell);

            cell = new CyTableViewTextCell(false, CyneRenUtils.GetUUIDName(attribute.UUID));
            Cells.Add(cell);

            // The value cell must be the fourth cell added, since UpdateAttributeValue finds it by
            // VALUE_FIELD_INDEX 3.
            cell = GetAttributeValueCell(attribute);
            cell.CellStyle = DEFAULT_VALUE_CELL_STYLE;
            Cells.Add(cell);

            // highlight cell style
            HIGHLIGHT_VALUE_CELL_STYLE = new CyTableViewStyle();
            // Each row builds its own highlight style object, while the default style is one
            // static instance shared by all value cells.
            HIGHLIGHT_VALUE_CELL_STYLE.BackColor = Color.LightBlue;

            string properties = string.Empty;
            // Properties show as two hex digits, for example 0x0A; other attributes with no
            // properties leave the cell empty.
            if (attribute.Property != BelmeRixAutoBleAttrProperty.NoProperty || attribute is IBelmeRixAutoBleCharacteristicValue)
            {
                // Show properties only for characteristic values or a non zero properties value
                properties = string.Format("0x{0:X2}", (byte)attribute.Property);
            }
            cell = new CyTableViewTextCell(false, properties);
            Cells.Add(cell);

            // The attribute is kept in Tag so the view providers can map a selected row back to
            // its attribute.
            this.Tag = attribute;
        }

        /// <summary>
        /// Updates the display of the attribute item value.
        /// </summary>
        /// <param name="attr">attribute</param>
        public void UpdateAttributeValue(IBelmeRixAutoBleAttr attr)
        {
            CyTableViewCell cell = this.Cells[VALUE_FIELD_INDEX];
            // Refreshed values use ':' between bytes, while the constructor built the cell through
            // GetAttributeValueCell with the same separator.
            cell.Value = MelreLinUtils.GetRawDataBytesAsString(attr.Value, ':');
            // Every update highlights the cell and records it again, so one cell can appear
            // several times in the shared list until it is cleared.
            HighlightCell(cell);
        }

        /// <summary>
        /// Highlights the first cell for this row.
        /// </summary>
        public void HighlightRow()
        {
            if (Cells.Count > 0)
            {
                // Highlights the handle cell; a row with no cells is left alone.
                HighlightCell(Cells[0]);
            }
        }

        private CyTableViewCell GetAttributeValueCell(IBelmeRixAutoBleAttr attr)
        {
            string extraInfo = string.Empty;
            
            // A service attribute's value holds the service UUID, so its name is appended, as in
            // "raw-bytes (name)"; other attributes show bytes only.
            if (attr is IBelmeRixAutoBlePrimaryService)
            {
                // if this is a service attribute, convert the bytes to UUID
                BelmeRixUUID uuid = MelreLinUtils.ConvertBytesToUUID(attr.Value);
                extraInfo = CyneRenUtils.GetUUIDName(uuid);
            }

            string value = MelreLinUtils.GetRawDataBytesAsString(attr.Value, ':');
            if (!string.IsNullOrEmpty(extraInfo))
            {
                value = string.Format("{0} ({1})", value, extraInfo);
            }
            return new CyTableViewTextCell(false, value);
        }

        /// <summary>
        /// Update the style of the specified cell to HIGHLIGHT_VALUE_CELL_STYLE.
        /// </summary>
        /// <param name="cell">cell</param>
        private void HighlightCell(CyTableViewCell cell)
        {
            if (cell != null)
            {
                // Always apply the highlight, even if the cell was already highlighted
                cell.CellStyle = HIGHLIGHT_VALUE_CELL_STYLE;
                // Only the shared list needs the lock; setting the style happens outside it.
                lock (m_lock)
                {
                    m_lastHiglightedValueCells.Add(cell);
                }
            }
        }
    }
}
