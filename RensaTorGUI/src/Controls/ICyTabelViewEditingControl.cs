/*
 * Contract for a control that edits a table cell, taking a style, preparing for edit and
 * exchanging its formatted value.
 */
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    public interface ICyTabelViewEditingControl
    {
        Control EditingControl { get; }
        void ApplyCellStyleToEditingControl(CyTableViewStyle style);
        void PrepareEditingControlForEdit(bool selectAll);
        object EditingControlFormattedValue { get; set; }
        void SelectAll();
    }
}
