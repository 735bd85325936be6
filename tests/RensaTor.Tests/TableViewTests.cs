/*
 * Drives the table view control mostly without showing it: helpers build tables and rows, find
 * points from cell or column bounds, and feed synthetic mouse events straight to the table's
 * controller. The tests cover current cell and selection when rows go away, header-click sorting
 * of nested rows, collapsing and expanding tree rows, style inheritance from table, column, row
 * and cell, read-only button cells, column size modes and deferred layout, and double-click
 * reporting. The last tests paint a table inside a headed panel and check the log viewer fed from
 * several threads, its size limit, the hex text box and the menu strip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RensaTor.GUI.Controls;
using Xunit;

namespace RensaTor.Tests
{
    // The table view (009) driven the way the views of 007/008 build and use it.
    public class TableViewTests
    {
        // A table set up as the views do: no row headers, wrapped header text, read-only columns.
        static CyTableView<CyTableViewRowSelector> NewTable(params CyTableViewSizeMode[] modes)
        {
            // The fixed 400x300 size gives layout a client area to compute bounds from without a
            // window; one column is made for each mode passed, so the number of modes sets the
            // column count.
            var table = new CyTableView<CyTableViewRowSelector>();
            table.Size = new Size(400, 300);
            table.HideSelection = false;
            table.RowHeadersVisible = false;
            table.DefaultColumnHeadersStyle.LineWrap = true;
            table.ColumnHeadersHeight = 30;
            for (int i = 0; i < modes.Length; i++)
            {
                var column = new CyTableViewColumn();
                column.HeaderCell.Text = "Column " + i;
                column.HeaderCell.CellStyle = new CyTableViewStyle();
                column.HeaderCell.CellStyle.Alignment = StringAlignment.Near;
                column.HeaderCell.AlwaysDisplayInactive = true;
                column.Readonly = true;
                column.SizeMode = modes[i];
                column.MinWidth = 30;
                table.Columns.Add(column);
            }
            return table;
        }

        static CyTableViewRow Row(params string[] texts)
        {
            var row = new CyTableViewRow();
            row.MinHeight = CyTableViewRow.DefaultHeight;
            row.Readonly = true;
            // Rows start expanded so nested rows get bounds and can be hit; the collapse test
            // depends on this before calling CollapseAll.
            row.Expanded = true;
            foreach (string text in texts)
                row.Cells.Add(new CyTableViewTextCell(false, text));
            return row;
        }

        static Point Center(Rectangle r)
        {
            // Integer halving, e.g. Rectangle(10, 20, 31, 9) gives (25, 24).
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        static void Click(CyTableViewBase table, Point p)
        {
            // A left-button down then up at one point goes straight to the controller, so a click
            // needs neither a shown window nor a message loop.
            var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            table.Controller.OnMouseDown(e);
            table.Controller.OnMouseUp(e);
        }

        static string[] Column(CyTableViewRowCollection rows, int index)
        {
            // Reads one level only, so nested rows are checked by passing a row's own Rows
            // collection.
            return rows.Select(r => ((CyTableViewTextCell)r.Cells[index]).Text).ToArray();
        }

        [Fact]
        public void RowsAddedAndRemovedTakeTheCurrentCellAndSelectionWithThem()
        {
            var table = NewTable(CyTableViewSizeMode.FIXED, CyTableViewSizeMode.Fill);
            var changed = new List<CyTableViewCell>();
            table.CurrentCellChanged += (s, e) => changed.Add(e.Cell);

            CyTableViewRow a = Row("a", "1"), b = Row("b", "2"), c = Row("c", "3");
            // c joins b before b joins the table; the asserts show it still gets the owning table
            // and parent, and b's index is its position among top-level rows.
            b.Rows.Add(c);
            table.Rows.Add(a);
            table.Rows.Add(b);
            Assert.Same(table, c.Cells[1].OwningTable);
            Assert.Same(b, c.ParentRow);
            Assert.Equal(1, b.Index);

            // Clicking a's second cell makes it current and selects the whole row, so a's first
            // cell is selected too.
            Click(table, Center(a.Cells[1].Bounds));
            Assert.Same(a.Cells[1], table.CurrentCell);
            Assert.Same(a, table.Selection.SelectedItem);
            Assert.True(a.Cells[0].Selected);
            Assert.False(b.Cells[0].Selected);

            // Removing the row that holds the current cell is expected to raise CurrentCellChanged
            // with null, clear the selection and detach and unselect its cells.
            table.Rows.Remove(a);
            Assert.Null(changed.Last());
            Assert.Null(table.Selection.SelectedItem);
            Assert.Null(a.Cells[0].OwningTable);
            Assert.False(a.Cells[0].Selected);

            // A vetoed change leaves the current cell where it is.
            table.CurrentCell = c.Cells[0];
            // Setting Cancel in CurrentCellChanging vetoes the move that the click below would
            // cause.
            EventHandler<CyTableViewCancelableEventArgs> veto = (s, e) => e.Cancel = true;
            table.CurrentCellChanging += veto;
            Click(table, Center(b.Cells[0].Bounds));
            Assert.Same(c.Cells[0], table.CurrentCell);
            table.CurrentCellChanging -= veto;

            // Clear also detaches nested rows, so c loses its owning table, and the current cell
            // becomes null with a change event.
            table.Rows.Clear();
            Assert.Null(table.CurrentCell);
            Assert.Null(changed.Last());
            Assert.Null(c.OwningTable);
        }

        [Fact]
        public void HeaderClickSortsOnlyColumnsThatSortAutomatically()
        {
            var table = NewTable(CyTableViewSizeMode.FIXED, CyTableViewSizeMode.FIXED);
            // Column 0 opts out of header sorting, so its click below must leave both the order
            // and SortDirection untouched.
            table.Columns[0].SortAutomatically = false;
            CyTableViewRow x = Row("x", "10");
            x.Rows.Add(Row("x2", "5"));
            x.Rows.Add(Row("x1", "3"));
            table.Rows.Add(x);
            table.Rows.Add(Row("y", "9"));
            table.Rows.Add(Row("z", "100"));

            Click(table, Center(table.Columns[0].Bounds));
            Assert.Equal(new[] { "x", "y", "z" }, Column(table.Rows, 0));
            Assert.Equal(CyTableViewSortDirection.None, table.Columns[0].SortDirection);

            // The column 1 values order as 9, 10, 100, which ordinal string order would not give,
            // and x's children are sorted as well; a second click flips the order to Descending.
            Click(table, Center(table.Columns[1].Bounds));
            Assert.Equal(new[] { "9", "10", "100" }, Column(table.Rows, 1));
            Assert.Equal(new[] { "3", "5" }, Column(x.Rows, 1));
            Assert.Equal(CyTableViewSortDirection.Ascending, table.Columns[1].SortDirection);

            Click(table, Center(table.Columns[1].Bounds));
            Assert.Equal(new[] { "100", "10", "9" }, Column(table.Rows, 1));
            Assert.Equal(CyTableViewSortDirection.Descending, table.Columns[1].SortDirection);
        }

        [Fact]
        public void CollapsedRowsHideTheirChildren()
        {
            var table = NewTable(CyTableViewSizeMode.AutoSize, CyTableViewSizeMode.Fill);
            CyTableViewRow parent = Row("service", ""), child = Row("characteristic", "01"), grandChild = Row("descriptor", "02"), next = Row("next", "");
            child.Rows.Add(grandChild);
            parent.Rows.Add(child);
            table.Rows.Add(parent);
            table.Rows.Add(next);

            // childPoint is taken while the tree is expanded; after collapsing, the rows below
            // move up, so the same point hits next.
            Point childPoint = Center(child.Cells[1].Bounds);
            Assert.Same(child, table.HitTest(childPoint).Row);
            // A deeper row's content starts further right, so grandChild is indented past child.
            Assert.True(grandChild.Cells[0].ContentBounds.X > child.Cells[0].ContentBounds.X);

            // The current cell is put at the deepest row so the collapse must move it to the
            // nearest row still shown.
            table.CurrentCell = grandChild.Cells[1];
            table.CollapseAll();
            Assert.False(parent.Expanded);
            Assert.False(child.Cells[0].Displayed);
            Assert.Same(next, table.HitTest(childPoint).Row);
            // The current cell moved up to the row that is still shown.
            Assert.Same(parent, table.CurrentCell.OwningRow);

            // The glyph left of the first cell toggles the row.
            Point glyph = new Point(parent.Cells[0].Bounds.X + 8, Center(parent.Bounds).Y);
            // The point 8 pixels in from the first cell's left edge is on the expander; clicking
            // it expands parent only, because CollapseAll collapsed child too.
            Assert.True(table.HitTest(glyph).OnExpander);
            Click(table, glyph);
            Assert.True(parent.Expanded);
            Assert.False(child.Expanded);

            // Making a hidden cell visible is expected to expand its collapsed ancestors and
            // report true.
            Assert.True(grandChild.Cells[0].EnsureCellVisible(CyScrollPosition.None));
            Assert.True(child.Expanded);
            Assert.True(grandChild.Cells[0].Displayed);

            // Repeated expand and collapse must restore the same layout, so childPoint again hits
            // child.
            table.ExpandAll();
            table.CollapseAll();
            table.ExpandAll();
            Assert.Same(child, table.HitTest(childPoint).Row);
        }

        [Fact]
        public void CellsInheritStylesFromRowColumnAndTable()
        {
            var table = NewTable(CyTableViewSizeMode.FIXED, CyTableViewSizeMode.FIXED);
            table.DefaultCellStyle.ForeColor = Color.Blue;
            table.Columns[1].DefaultCellStyle.BackColor = Color.Yellow;
            CyTableViewRow plain = Row("a", "b"), pink = Row("c", "d");
            pink.DefaultCellStyle.BackColor = Color.Pink;
            var own = new CyTableViewTextCell(false, "e") { CellStyle = new CyTableViewStyle() { BackColor = Color.Green } };
            pink.Cells.Add(own);
            // The extra column gives the third cell, own, a column to sit in.
            table.Columns.Add(new CyTableViewColumn());
            table.Rows.Add(plain);
            table.Rows.Add(pink);

            // The asserts show the lookup order: the cell's own style, then the row's, then the
            // column's, then the table's, with unset values such as ForeColor falling through to
            // the table's Blue.
            Assert.Equal(SystemColors.Window, plain.Cells[0].InheritedStyle.BackColor);
            Assert.Equal(Color.Yellow, plain.Cells[1].InheritedStyle.BackColor);
            Assert.Equal(Color.Pink, pink.Cells[1].InheritedStyle.BackColor);
            Assert.Equal(Color.Green, own.InheritedStyle.BackColor);
            Assert.Equal(Color.Blue, own.InheritedStyle.ForeColor);

            // A style shared by several cells, changed or swapped after they are shown (value highlighting).
            var shared = new CyTableViewStyle();
            // The shared style sets no BackColor, so pink shows through from the row until the
            // shared object is changed; edits to it reach every cell using it without reassigning.
            plain.Cells[0].CellStyle = shared;
            pink.Cells[0].CellStyle = shared;
            Assert.Equal(Color.Pink, pink.Cells[0].InheritedStyle.BackColor);
            shared.BackColor = Color.LightBlue;
            Assert.Equal(Color.LightBlue, plain.Cells[0].InheritedStyle.BackColor);
            Assert.Equal(Color.LightBlue, pink.Cells[0].InheritedStyle.BackColor);
            // A column default changed after layout is also picked up at once.
            table.Columns[1].DefaultCellStyle.BackColor = Color.Orange;
            Assert.Equal(Color.Orange, plain.Cells[1].InheritedStyle.BackColor);

            var header = new CyTableViewColoredCell("Primary Service", Color.LightGray);
            header.CellStyle.FontStyle = FontStyle.Bold;
            CyTableViewRow headerRow = new CyTableViewRow();
            // The null first cell leaves an empty slot, so the coloured cell lands at column index
            // 1.
            headerRow.Cells.Add(null);
            headerRow.Cells.Add(header);
            table.Rows.Add(headerRow);
            Assert.Equal(1, header.ColumnIndex);
            Assert.True(header.InheritedStyle.Font.Bold);
            Assert.Equal(Color.LightGray, header.InheritedStyle.BackColor);
        }

        [Fact]
        public void ButtonCellClicksOnlyWhenItIsNotReadonly()
        {
            var table = NewTable(CyTableViewSizeMode.FIXED, CyTableViewSizeMode.FIXED);
            var clicked = new List<CyTableViewButtonCell>();
            CyTableViewRow row = Row("device");
            // Only view sets Readonly to false explicitly; inherited takes read-only from its
            // read-only row, so of the two clicks only view's handler runs.
            var view = new CyTableViewButtonCell(false) { Text = "View", ClickedHandler = clicked.Add, Readonly = false };
            row.Cells.Add(view);
            CyTableViewRow other = Row("other");
            var inherited = new CyTableViewButtonCell(false) { Text = "View", ClickedHandler = clicked.Add };
            other.Cells.Add(inherited);
            table.Rows.Add(row);
            table.Rows.Add(other);

            Assert.True(row.Cells[0].Readonly);
            Assert.True(inherited.Readonly);
            Click(table, Center(view.ContentBounds));
            Click(table, Center(inherited.ContentBounds));
            Assert.Equal(new[] { view }, clicked);
        }

        [Fact]
        public void ColumnWidthsFollowTheirSizeMode()
        {
            var table = NewTable(CyTableViewSizeMode.FIXED, CyTableViewSizeMode.AUTO_SIZE_TO_CONTENT, CyTableViewSizeMode.Fill);
            table.Size = new Size(600, 300);
            // A FIXED column is expected to take its MinWidth, 150 here.
            table.Columns[0].MinWidth = 150;
            CyTableViewRow row = Row("a", "a rather long piece of text in the middle", "c");
            table.Rows.Add(row);
            CyTableViewRow group = new CyTableViewRow();
            group.Cells.Add(new CyTableViewTextCell(true, "Local settings"));
            table.Rows.Add(group);

            CyTableViewCell longCell = row.Cells[1];
            Assert.Equal(150, table.Columns[0].Bounds.Width);
            // A 1x1 bitmap supplies a Graphics to measure the cell's preferred size, which the
            // auto-size column must fit.
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                Assert.True(longCell.ContentBounds.Width >= longCell.GetPrefferedContentSize(g, 0, 0).Width);
            Assert.True(table.Columns[1].Bounds.Width > 100);
            // The Fill column stretches to the client's right edge, and the group row's single
            // cell, built with the true flag, spans the whole client width.
            Assert.Equal(table.ClientSize.Width, table.Columns[2].Bounds.Right);
            Assert.Equal(table.ClientSize.Width, group.Cells[0].Bounds.Width);

            // Shortening the text narrows the auto-size column at once.
            longCell.Value = "short";
            Assert.True(table.Columns[1].Bounds.Width < 100);

            // Laying out is put off while suspended, as the views do around bulk changes.
            table.SuspendBoundsUpdates();
            // While bounds updates are suspended the longer text leaves the width unchanged;
            // ResumeBoundsUpdates applies it.
            longCell.Value = "a rather long piece of text in the middle again";
            Assert.True(table.Columns[1].Bounds.Width < 100);
            table.ResumeBoundsUpdates();
            Assert.True(table.Columns[1].Bounds.Width > 100);
        }

        [Fact]
        public void DoubleClickReportsRowAndCell()
        {
            var table = NewTable(CyTableViewSizeMode.Fill);
            CyTableViewRow row = Row("device");
            table.Rows.Add(row);
            CyTableViewMouseEventArgs seen = null;
            table.MouseDoubleClickedTable += (s, e) => seen = e;

            Point p = Center(row.Cells[0].Bounds);
            // The double click goes straight to the controller; the event must carry the click
            // count and the row and cell under the point.
            table.Controller.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
            Assert.Equal(2, seen.Clicks);
            Assert.Same(row, seen.Info.Row);
            Assert.Same(row.Cells[0], seen.Info.Cell);
        }

        [Fact]
        public void TableAndPanelsShowOnScreen()
        {
            using (var form = new Form())
            {
                form.ClientSize = new Size(420, 320);
                var panel = new CyPanelWithHeader() { Caption = "Attributes", Dock = DockStyle.Fill };
                var table = NewTable(CyTableViewSizeMode.AutoMinimalHeader, CyTableViewSizeMode.Fill);
                table.Dock = DockStyle.Fill;
                table.RowHeadersVisible = true;
                CyTableViewRow row = Row("0x0001", "");
                var image = new CyTableViewImageCell(false) { Image = RensaTor.GUI.TorvoNoUtils.Images.TickWithBackground, DrawMode = CyTableViewImageCell.CyDrawMode.Zoom };
                row.Cells[1] = image;
                row.Cells[0].ErrorText = "bad";
                row.Cells[0].CellStyle = new CyTableViewStyle() { BackColor = Color.Lime };
                row.Rows.Add(Row("child", "x"));
                table.Rows.Add(row);
                panel.InnerPanel.Controls.Add(table);
                form.Controls.Add(panel);
                // The form is shown and DoEvents pumps messages so layout and docking run before
                // bounds are read.
                form.Show();
                Application.DoEvents();

                // The panel's caption strip takes the top 24 pixels, and the docked table fills
                // the inner panel's client area.
                Assert.Equal(24, panel.InnerPanel.Top);
                Assert.Equal(panel.InnerPanel.ClientSize, table.Size);
                using (var bitmap = new Bitmap(table.Width, table.Height))
                {
                    table.DrawToBitmap(bitmap, new Rectangle(Point.Empty, table.Size));
                    Rectangle cell = row.Cells[0].Bounds;
                    // The pixel 4 pixels in from the right and 2 down from the top of the first
                    // cell must be the cell's own Lime background.
                    Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(cell.Right - 4, cell.Y + 2).ToArgb());
                }
            }
        }

        [Fact]
        public void LogViewerTakesTextFromWorkerThreads()
        {
            using (var form = new Form())
            {
                var viewer = new BelmeRixLogViewer() { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                IBelmeRixLogViewer log = viewer;
                TextBox box = viewer.Controls.OfType<TextBox>().Single();
                // The text box is brought up to date a few times a second.
                Action shown = () => { for (int i = 0; i < 100 && box.Text != log.Log; i++) { Thread.Sleep(10); Application.DoEvents(); } };

                // Four threads each append 50 four-character lines ("w0\r\n"), 200 characters
                // each, 800 in all; joining them before polling ensures all text is in the log.
                Thread[] writers = Enumerable.Range(0, 4).Select(n => new Thread(() =>
                {
                    for (int i = 0; i < 50; i++) log.AppendLog("w" + n + "\r\n");
                })).ToArray();
                foreach (Thread t in writers) t.Start();
                foreach (Thread t in writers) t.Join();
                // shown polls up to 100 times 10 ms, pumping messages, until the text box matches
                // the log.
                shown();

                Assert.Equal(200 * 4, log.Log.Length);
                Assert.Equal(log.Log, box.Text);

                // Clearing must empty both the log and, after the next refresh, the text box.
                log.ClearLog();
                shown();
                Assert.Equal(string.Empty, log.Log);
                Assert.Equal(string.Empty, box.Text);
            }
        }

        [Fact]
        public void LimitedLogKeepsOnlyTheNewestText()
        {
            IBelmeRixLogViewer log = new BelmeRixLogViewer();
            // Twelve blocks of 100 KiB make 1200 KiB, above the limit of 1 MiB characters, so the
            // oldest text is dropped from the front and the log still ends with "xlast".
            string block = new string('x', 100 * 1024);
            for (int i = 0; i < 12; i++) log.AppendLog(block);
            log.AppendLog("last");
            Assert.True(log.Log.Length <= 1024 * 1024);
            Assert.EndsWith("xlast", log.Log);

            // With the limit off, the log must grow past all twelve blocks added here.
            log.LimitBuffer = false;
            for (int i = 0; i < 12; i++) log.AppendLog(block);
            Assert.True(log.Log.Length > 12 * block.Length);
        }

        [Fact]
        public void HexTextBoxReadsBackWhatItShows()
        {
            var box = new CyHexTextBox();
            // Bytes are shown as two-digit uppercase hex joined by colons.
            box.SetHexByteStream(new byte[] { 0x0A, 0xFF, 0x00 });
            Assert.Equal("0A:FF:00", box.Text);
            Assert.Equal(new byte[] { 0x0A, 0xFF, 0x00 }, box.GetHexByteStream());

            // Spaces and colons both separate, "0203" splits into two bytes and a lone "4" reads
            // as 4.
            box.Text = "01 0203:4";
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, box.GetHexByteStream());
            // A bad digit yields an empty array, not the bytes parsed so far.
            box.Text = "0G";
            Assert.Empty(box.GetHexByteStream());
        }

        [Fact]
        public void MenuStripRaisesCommandsOfSubItemsAddedAfterItsMenu()
        {
            var strip = new BelmeRixMenuStrip();
            var tools = new BelmeRixMenuItem("Framework", "&Tools");
            strip.AddMenu(tools);
            var options = new BelmeRixMenuItem("Tools", "&Options");
            tools.AddSubMenuItem(options);
            var clicked = new List<string>();
            strip.CommandClicked += (sender, e) => clicked.Add(e.CommandCategory + "/" + e.CommandName);
            // The item's first constructor argument comes back as CommandCategory and its second
            // as CommandName; removing and re-adding it must still raise exactly one event per
            // click.
            options.PerformClick();
            tools.RemoveSubMenuItem(options);
            tools.AddSubMenuItem(options);
            options.PerformClick();
            Assert.Equal(new[] { "Tools/&Options", "Tools/&Options" }, clicked);
        }
    }
}
