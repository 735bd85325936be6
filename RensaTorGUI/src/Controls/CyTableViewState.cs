/*
 * Bit flags for table element state; each value is a distinct power of two, so several combine.
 */
using System;

namespace RensaTor.GUI.Controls
{
    [Flags]
    public enum CyTableViewState
    {
        None = 0,
        AncestorCollapsed = 1,
        Displayed = 2,
        Frozen = 4,
        Readonly = 8,
        Selected = 16,
        Visible = 32,
        Resizable = 64,
        Reorderable = 128,
        Selectable = 256,
        IsPlaceholder = 512,
    }
}
