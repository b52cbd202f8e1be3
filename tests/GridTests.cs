using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelviRel;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// Sorting and selection rules of the grid, with columns and rows set up as the screens set
    /// them up.
    /// </summary>
    public class GridTests
    {
        /// <summary>
        /// The grid with its mouse and key handling reachable: a click on a row or header
        /// (row -1) with modifier keys, and a key press.
        /// </summary>
        class Grid : ControlDataView
        {
            public void Click(int row, int column, Keys modifiers = Keys.None) { SelectItem(row, column, modifiers); }
            public void Key(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }
            public void MouseDownAt(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        }

        /// <summary>
        /// The same click and key press on a screen's own grid.
        /// </summary>
        internal static void Click(ControlDataView grid, int row, int column, Keys modifiers = Keys.None)
        {
            typeof(ControlDataView).GetMethod("SelectItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { row, column, modifiers });
        }

        internal static void Key(ControlDataView grid, Keys keys)
        {
            typeof(ControlDataView).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(keys) });
        }

        static List<string> Column(ControlDataView grid, int column)
        {
            return grid.mRows.Select(r => r.mCells[column].mText).ToList();
        }

        /// <summary>
        /// The events screen: date column (SortType.DateTime, as Helper.ToDateTimeFull writes
        /// it), controller, status.
        /// </summary>
        static Grid EventsGrid()
        {
            Grid grid = new Grid();
            grid.mSelRows = true;
            grid.AddColumn("Data", 140, DataType.Text, SortType.DateTime, 1, true, false, false, Align.Left);
            grid.AddColumn("Kontroler", 100, DataType.Text, SortType.Text, 2, true, false, false, Align.Left);
            grid.AddColumn("Status", 250, DataType.Text, SortType.Text, 3, true, false, false, Align.Left);
            DateTime[] times = { new DateTime(2024, 3, 2, 9, 5, 0), new DateTime(2023, 12, 31, 23, 59, 59), new DateTime(2024, 3, 2, 8, 0, 0), new DateTime(2024, 1, 15, 12, 0, 0) };
            foreach (DateTime time in times)
            {
                DataViewRow row = new DataViewRow(time);
                row.Add(Helper.ToDateTimeFull(time));
                row.Add("K" + time.Day);
                row.Add("Wejście");
                grid.AddRow(row);
            }
            grid.SortRows();
            grid.UpdateData();
            return grid;
        }

        [Fact]
        public void EventsSortByDateThenHeaderClickReverses()
        {
            Grid grid = EventsGrid();
            // The first sortable column sorts at first: dates in time order, not text order.
            Assert.Equal(new[] { "2023-12-31 23:59:59", "2024-01-15 12:00:00", "2024-03-02 08:00:00", "2024-03-02 09:05:00" }, Column(grid, 0));

            grid.Size = new System.Drawing.Size(600, 300);
            grid.UpdateData();
            grid.MouseDownAt(10, 5);
            Assert.Equal("2024-03-02 09:05:00", grid.mRows[0].mCells[0].mText);
            Assert.Equal(0, grid.mRows[0].mIndex);
        }

        [Fact]
        public void CardsSortByNumberColumn()
        {
            // The cards screen: "Numer" and "Licz. odbić" sort as numbers, ties go by the columns
            // of lower sort priority ("Numer").
            Grid grid = new Grid();
            grid.mSelRows = true;
            grid.AddColumn("Numer", 100, DataType.Text, SortType.Number, 1, true, false, false, Align.Center);
            grid.AddColumn("Pracownik", 160, DataType.Custom, SortType.Text, 2, true, false, false, Align.Center);
            grid.AddColumn("Licz. odbić", 100, DataType.Text, SortType.Number, 7, true, false, false, Align.Center);
            string[][] cards = { new[] { "010", "Nowak Jan", "12" }, new[] { "9", "", "3" }, new[] { "100", "Kowalska Anna", "" }, new[] { "002", "Łuczak Ewa", "12" } };
            foreach (string[] card in cards)
            {
                DataViewRow row = new DataViewRow(card);
                foreach (string text in card) row.Add(text);
                grid.AddRow(row);
            }
            grid.SortRows();
            Assert.Equal(new[] { "002", "9", "010", "100" }, Column(grid, 0));

            // Sorted by the count, empty first, equal counts by number.
            grid.Size = new System.Drawing.Size(600, 300);
            grid.UpdateData();
            grid.MouseDownAt(270, 5);
            Assert.Equal(new[] { "100", "9", "002", "010" }, Column(grid, 0));
        }

        [Fact]
        public void AccessCardColumnSortsByTagInt()
        {
            // The access screen puts the parsed virtual number as the card cell's tag.
            ControlDataView grid = new ControlDataView();
            grid.AddColumn("Karta", 160, DataType.Text, SortType.TagInt, 0, true, false, false, Align.Left);
            foreach (string number in new[] { "10", "9", "100" })
            {
                DataViewRow row = new DataViewRow(number);
                row.Add(number + " - Nowak Jan", int.Parse(number));
                grid.AddRow(row);
            }
            grid.SortRows();
            Assert.Equal(new object[] { "9", "10", "100" }, grid.mRows.Select(r => r.mTag).ToArray());
        }

        [Fact]
        public void SeveralRowsWithCtrlAndShiftThenRemovedInALoop()
        {
            Grid grid = EventsGrid();
            int events = 0;
            grid.EventSelection += (sender, item) => events++;

            grid.Click(0, 1);
            grid.Click(2, 1, Keys.Control);
            Assert.Equal(ControlDataView.Sel.Row, grid.mSelectionType);
            Assert.Equal(2, grid.mSelection.Count);
            Assert.Same(grid.mRows[2], grid.mSelectedItem);

            grid.Click(3, 0, Keys.Shift);
            Assert.Equal(new[] { grid.mRows[2], grid.mRows[3] }, grid.mSelection.Cast<DataViewRow>());
            Assert.Equal(2, grid.GetSelectedRow());
            Assert.Equal(3, events);

            // As the cards screen removes its selected cards: a loop over the selection.
            foreach (DataViewRow row in grid.mSelection) grid.RemoveRow(row);
            grid.ClearSelections();
            grid.UpdateData();
            Assert.Equal(2, grid.mRows.Count);
            Assert.Equal(ControlDataView.Sel.None, grid.mSelectionType);
            Assert.Null(grid.mSelectedItem);
        }

        [Fact]
        public void WithoutSelRowsOnlyOneRow()
        {
            Grid grid = EventsGrid();
            grid.mSelRows = false;
            grid.Click(0, 0);
            grid.Click(1, 0, Keys.Control);
            Assert.Single(grid.mSelection);
            Assert.Same(grid.mRows[1], grid.mSelection[0]);

            grid.mSel = false;
            grid.ClearSelections();
            grid.Click(2, 0);
            Assert.Empty(grid.mSelection);
        }

        /// <summary>
        /// The access time zones screen: the name column selects rows, the day columns cells,
        /// and pasted cells go to the screen one pair at a time.
        /// </summary>
        [Fact]
        public void TimeZonesCellsRowsAndCopy()
        {
            Grid grid = new Grid();
            grid.mSelCell = grid.mSelCells = grid.mSelColumn = grid.mSelColumns = grid.mSelRows = true;
            grid.AddColumn("Nazwa", 160, DataType.Text, SortType.Text, 0, true, false, false, Align.Center);
            grid.AddColumn("Poniedziałek", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            grid.AddColumn("Wtorek", 80, DataType.Text, SortType.Text, 0, true, false, true, Align.Center);
            foreach (string name in new[] { "A", "B", "C" })
            {
                DataViewRow row = new DataViewRow(name);
                row.Add(name);
                row.Add(name + "1", 2);
                row.Add(name + "2", 3);
                grid.AddRow(row);
            }
            grid.UpdateData();

            grid.Click(1, 0);
            Assert.Equal(ControlDataView.Sel.Row, grid.mSelectionType);

            grid.Click(0, 1);
            grid.Click(1, 2, Keys.Shift);
            Assert.Equal(ControlDataView.Sel.Cell, grid.mSelectionType);
            Assert.Equal(4, grid.mSelection.Count);
            Assert.Equal(4, grid.mSelectedData);
            Assert.Same(grid.mRows[1].mCells[2], grid.mSelectionCell);
            Assert.Same(grid.mRows[1], grid.mSelectedItem);
            Assert.Equal(2, grid.GetSelectedRow());

            List<string> pasted = new List<string>();
            int finished = 0;
            grid.EventCopyCell += (sender, copy, paste) => pasted.Add(copy.mText + ">" + paste.mRow.mTag + paste.mTag);
            grid.EventCopyCellsFinished += sender => finished++;

            grid.Click(0, 1);
            grid.Key(Keys.C | Keys.Control);
            grid.Click(1, 1);
            grid.Click(2, 2, Keys.Control);
            grid.Key(Keys.V | Keys.Control);
            Assert.Equal(new[] { "A1>B2", "A1>C3" }, pasted);
            Assert.Equal(1, finished);
        }
    }
}
