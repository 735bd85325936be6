/*
 * Contract for an editable table cell: it creates its editing control, holds the edit value and
 * decides key handling.
 */
using System.Windows.Forms;

namespace RensaTor.GUI.Controls
{
    interface ICyTableViewEditingCell
    {
        ICyTabelViewEditingControl CreateEditingControl();
        object CellEditValue { get; set; }
        bool KeyEntersEditMode(KeyEventArgs e);
        bool EditingControlWantsKey(Keys keyData);
        void EditingControlShowing();
        void PositionEditingControl();
    }
}
