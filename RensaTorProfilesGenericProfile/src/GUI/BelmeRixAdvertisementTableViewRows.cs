/*
 * Defines the two row kinds of the advertisement table. A type row holds one text cell with a
 * chosen background (white by default) and serves as a header for each data item. A packet row
 * holds three text cells in the table's column order: description, value and index. Every row is
 * read-only, starts expanded and uses the default height as its minimum height. The two packet-row
 * constructors differ only in how they render the index.
 */
using System;
using System.Drawing;
using RensaTor.GUI;
using RensaTor.GUI.Controls;
using RensaTor.Common;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public class BelmeRixAdvertisementPacketTypeRow : CyTableViewRow
    {
        #region Constructors

        public BelmeRixAdvertisementPacketTypeRow(string displayName) : this(displayName, Color.White)
        {
        }

        public BelmeRixAdvertisementPacketTypeRow(string displayName, Color backcolor)
        {
            MinHeight = DefaultHeight;
            Readonly = true;
            // Rows start expanded, so a newly filled table shows every level until Collapse All is
            // used.
            Expanded = true;

            CyTableViewTextCell row = new CyTableViewTextCell(true, displayName);
            row.CellStyle = new CyTableViewStyle();
            row.CellStyle.BackColor = backcolor;
            Cells.Add(row);
        }

        #endregion Constructors
    }

    public class BelmeRixAdvertisementPacketRow : CyTableViewRow
    {
        #region Constructors

        public BelmeRixAdvertisementPacketRow(string displayName, string value, string index)
        {
            MinHeight = DefaultHeight;
            Readonly = true;
            Expanded = true;

            CyTableViewTextCell row = new CyTableViewTextCell(false, displayName);
            Cells.Add(row);
            row = new CyTableViewTextCell(false, value);
            Cells.Add(row);
            // A whitespace-only index becomes an empty cell, for example "  " becomes ""; index
            // must not be null, because Trim is called on it.
            if (index.Trim().Length == 0)
            {
                row = new CyTableViewTextCell(false, "");
            }
            else
            {
                row = new CyTableViewTextCell(false, index);
            }
            Cells.Add(row);
        }

        public BelmeRixAdvertisementPacketRow(string displayName, string value, int index)
        {
            MinHeight = DefaultHeight;
            Readonly = true;
            Expanded = true;

            CyTableViewTextCell row = new CyTableViewTextCell(false, displayName);
            Cells.Add(row);
            row = new CyTableViewTextCell(false, value);
            Cells.Add(row);
            // An integer index is shown in brackets, so 5 is shown as "[5]".
            row = new CyTableViewTextCell(false, String.Format("[{0}]", index));
            Cells.Add(row);
        }

        #endregion Constructors
    }
}
