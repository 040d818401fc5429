/*
 * Extends the WinForms ListView with drag-and-drop reordering and click-to-sort columns. A drag
 * starts in OnItemDrag, which packs clones of the selected items and the source list into a
 * private DragItemData. OnDragOver draws an insertion marker at the item under the cursor and
 * tracks that item in m_previousItem. OnDragDrop inserts the clones there and removes the selected
 * items from the source list, so the drag acts as a move, even between two of these lists. Column
 * clicks update the nested ListViewColumnSorter, which the list uses while AllowColumnSorting is
 * true.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace RalmeNo
{
    public class TORDARIX_ListView : ListView
    {
        /// <summary>
        /// The item the marker was last drawn on. OnDragOver compares against it to decide when to
        /// repaint, and it is cleared on drop, drag-leave and focus loss.
        /// </summary>
        private ListViewItem m_previousItem;
        private bool m_allowReorder;
        private Color m_lineColor;
        private bool fx_AllowColumnSorting = true;
        /// <summary>
        /// A single sorter instance is kept for the life of the control, so its column and
        /// direction survive turning AllowColumnSorting off and on.
        /// </summary>
        private ListViewColumnSorter fx_PropertiesSorter = new ListViewColumnSorter();

        private System.ComponentModel.IContainer components = null;

        public TORDARIX_ListView()
        {
            m_allowReorder = true;
            m_lineColor = Color.Orange;
            // Sorting is on from construction, but the sorter's order starts as None, so Compare
            // returns 0 until the first column click.
            this.ListViewItemSorter = fx_PropertiesSorter;
        }

        [Category("Behavior")]
        public bool AllowReorder
        {
            get { return m_allowReorder; }
            set { m_allowReorder = value; }
        }

        [Category("Appearance")]
        public Color LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        [Category("Behavior")]
        public bool AllowColumnSorting
        {
            get
            {
                return fx_AllowColumnSorting;
            }
            // Turning sorting off detaches the sorter rather than discarding it, and OnColumnClick
            // still updates the sorter's state either way.
            set
            {
                if (value)
                    this.ListViewItemSorter = fx_PropertiesSorter;
                else
                    this.ListViewItemSorter = null;
                fx_AllowColumnSorting = value;
            }
        }

        /// <summary>
        /// Only a drag carrying DragItemData is handled here; other data, or AllowReorder set to
        /// false, falls through to the base handler.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (!m_allowReorder)
            {
                base.OnDragDrop(drgevent);
                return;
            }

            Point cp = PointToClient(new Point(drgevent.X, drgevent.Y));
            ListViewItem dragToItem = GetItemAt(cp.X, cp.Y);
            // The format string is the type's full name, which matches the name DataObject uses
            // for an object passed to DoDragDrop.
            DragItemData data = (DragItemData)drgevent.Data.GetData(typeof(DragItemData).ToString());

            if (data == null)
            {
                base.OnDragDrop(drgevent);
                return;
            }

            // On a drop onto empty space, the clones are appended in their drag order.
            if (dragToItem == null)
            {
                for (int i = 0; i < data.DragItems.Count; i++)
                {
                    ListViewItem item = (ListViewItem)data.DragItems[i];
                    Items.Add(item);
                }
            }
            else
            {
                int dropIndex = dragToItem.Index;

                // Within the same list, if the target is below the first selected item, the index
                // moves one further, so the item lands after the target once the originals are
                // removed. Dragging B onto D in A,B,C,D turns index 3 into 4, giving A,B,C,D,B',
                // and removing B leaves A,C,D,B'. Dragging D onto B keeps index 1: A,D',B,C,D
                // becomes A,D',B,C.
                if (data.ListView == this)
                {
                    if (dropIndex > this.SelectedItems[0].Index)
                        dropIndex++;
                }

                // Inserting from the last clone to the first at one fixed index keeps the clones
                // in their original relative order.
                for (int i = data.DragItems.Count - 1; i >= 0; i--)
                {
                    ListViewItem item = (ListViewItem)data.DragItems[i];
                    Items.Insert(dropIndex, item);
                }
            }

            // Removing the source's selected items turns the copy into a move. It happens after
            // insertion, which is why the index shift above is needed.
            if (data.ListView != null)
            {
                foreach (ListViewItem item in data.ListView.SelectedItems)
                {
                    data.ListView.Items.Remove(item);
                }
            }

            // Clearing the tracked target and invalidating erases the insertion line drawn during
            // the drag.
            if (m_previousItem != null)
            {
                m_previousItem = null;
            }

            Invalidate();
            base.OnDragDrop(drgevent);
        }

        /// <summary>
        /// Draws the marker directly through CreateGraphics rather than in OnPaint, and relies on
        /// Invalidate to wipe the previous marker. With no items nothing is drawn and Move is
        /// allowed.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (!m_allowReorder)
            {
                base.OnDragOver(drgevent);
                return;
            }

            if (Items.Count > 0)
            {
                Point cp = PointToClient(new Point(drgevent.X, drgevent.Y));
                ListViewItem dragToItem = GetItemAt(cp.X, cp.Y);
                using (Graphics g = this.CreateGraphics())
                using (Pen pen = new Pen(m_lineColor, 2))
                using (SolidBrush brush = new SolidBrush(m_lineColor))
                {

                // Over blank space the drop appends, so the marker goes after the last item. In
                // Details and List views it runs along the item's bottom edge with small triangles
                // at both ends; in other views it runs along the item's right edge.
                if (dragToItem == null)
                {
                    drgevent.Effect = DragDropEffects.Move;

                    if (m_previousItem != null)
                    {
                        m_previousItem = null;
                        Invalidate();
                    }

                    dragToItem = Items[Items.Count - 1];

                    if (View == View.Details || View == View.List)
                    {
                        g.DrawLine(pen,
                                   new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height),
                                   new Point(dragToItem.Bounds.X + this.Bounds.Width, dragToItem.Bounds.Y + dragToItem.Bounds.Height));

                        g.FillPolygon(brush,
                                      new Point[]{
                                      new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5),
                                      new Point(dragToItem.Bounds.X + 5, dragToItem.Bounds.Y + dragToItem.Bounds.Height),
                                      new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height + 5)}
                        );

                        g.FillPolygon(brush,
                                      new Point[]{
                                      new Point(this.Bounds.Width - 4 , dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5),
                                      new Point(this.Bounds.Width - 9, dragToItem.Bounds.Y + dragToItem.Bounds.Height),
                                      new Point(this.Bounds.Width - 4, dragToItem.Bounds.Y + dragToItem.Bounds.Height + 5)}
                        );
                    }
                    else
                    {
                        g.DrawLine(pen,
                                   new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y),
                                   new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y + dragToItem.Bounds.Height));

                        g.FillPolygon(brush,
                                      new Point[]{
                                      new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width - 5, dragToItem.Bounds.Y),
                                      new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width + 5, dragToItem.Bounds.Y),
                                      new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y + 5)}
                        );

                        g.FillPolygon(brush,
                                      new Point[]{
                                      new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width - 5, dragToItem.Bounds.Y + dragToItem.Bounds.Height),
                                      new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width + 5, dragToItem.Bounds.Y + dragToItem.Bounds.Height),
                                      new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5)}
                        );
                    }

                    base.OnDragOver(drgevent);
                    return;
                }

                // Because dragToItem is non-null here, this repaints whenever the target differs
                // from the previous one, erasing the old marker before the new one is drawn.
                if (m_previousItem != null && m_previousItem != dragToItem || m_previousItem == null)
                {
                    Invalidate();
                }

                m_previousItem = dragToItem;

                // Over an item, the marker sits on its top edge in Details and List views, or on
                // its left edge in other views, matching a drop that inserts before it.
                if (View == View.Details || View == View.List)
                {
                    g.DrawLine(pen,
                               new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y),
                               new Point(dragToItem.Bounds.X + this.Bounds.Width, dragToItem.Bounds.Y));

                    g.FillPolygon(brush,
                                  new Point[]{
                                  new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y - 5),
                                  new Point(dragToItem.Bounds.X + 5, dragToItem.Bounds.Y),
                                  new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + 5)}
                    );

                    g.FillPolygon(brush,
                                  new Point[]{
                                  new Point(this.Bounds.Width - 4 , dragToItem.Bounds.Y - 5),
                                  new Point(this.Bounds.Width - 9, dragToItem.Bounds.Y),
                                  new Point(this.Bounds.Width - 4, dragToItem.Bounds.Y + 5)}
                    );
                }
                else
                {
                    g.DrawLine(pen,
                               new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y),
                               new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height));

                    g.FillPolygon(brush,
                                  new Point[]{
                                  new Point(dragToItem.Bounds.X - 5, dragToItem.Bounds.Y),
                                  new Point(dragToItem.Bounds.X + 5, dragToItem.Bounds.Y),
                                  new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + 5)}
                    );

                    g.FillPolygon(brush,
                                  new Point[]{
                                  new Point(dragToItem.Bounds.X - 5, dragToItem.Bounds.Y + dragToItem.Bounds.Height),
                                  new Point(dragToItem.Bounds.X + 5, dragToItem.Bounds.Y + dragToItem.Bounds.Height),
                                  new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5)}
                    );
                }

                // Hovering over one of the dragged items refuses the drop by setting the effect to
                // None, and the method returns without calling the base handler.
                foreach (ListViewItem lvi in SelectedItems)
                {
                    if (lvi.Index == dragToItem.Index)
                    {
                        drgevent.Effect = DragDropEffects.None;
                        dragToItem.EnsureVisible();
                        return;
                    }
                }

                dragToItem.EnsureVisible();
                }
            }

            drgevent.Effect = DragDropEffects.Move;
            base.OnDragOver(drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (!m_allowReorder)
            {
                Console.WriteLine("AllowOrder = false");
                base.OnDragEnter(drgevent);
                return;
            }
            Console.WriteLine("OK");
            drgevent.Effect = DragDropEffects.Move;
            base.OnDragEnter(drgevent);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            if (!m_allowReorder)
            {
                base.OnItemDrag(e);
                return;
            }
            // DoDragDrop does not return until the drag ends, so the drop has already been handled
            // by the time base.OnItemDrag runs.
            DoDragDrop(GetDataForDragDrop(), DragDropEffects.Move);
            base.OnItemDrag(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Clears the tracked target and repaints, which removes any marker left from a drag;
            // OnDragLeave below does the same.
            ResetOutOfRange();
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            ResetOutOfRange();
            Invalidate();
            base.OnDragLeave(e);
        }

        #region Sorting
        /// <summary>
        /// Clicking the current sort column flips its direction, and clicking another column starts
        /// it ascending. At first SortColumn is 0 and Order is None, so a first click on column 0
        /// takes the flip branch and, since None isn't Ascending, sets Ascending. BeginUpdate and
        /// EndUpdate keep the list from redrawing during the sort.
        /// </summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            this.BeginUpdate();

            if (e.Column == fx_PropertiesSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (fx_PropertiesSorter.Order == SortOrder.Ascending)
                {
                    fx_PropertiesSorter.Order = SortOrder.Descending;
                }
                else
                {
                    fx_PropertiesSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                fx_PropertiesSorter.SortColumn = e.Column;
                fx_PropertiesSorter.Order = SortOrder.Ascending;
            }
            this.Sort();
            base.OnColumnClick(e);
            this.EndUpdate();
        }

        /// <summary>
        /// Runs the same toggle and sort as a header click, for callers that hold a column index.
        /// </summary>
        public void DoManualSort(ColumnClickEventArgs e)
        {
            this.OnColumnClick(e);
        }


        class ListViewColumnSorter : IComparer
        {
            private int ColumnToSort;
            private SortOrder OrderOfSort;
            private CaseInsensitiveComparer ObjectCompare;
            public ListViewColumnSorter()
            {
                ColumnToSort = 0;
                OrderOfSort = SortOrder.None;
                ObjectCompare = new CaseInsensitiveComparer();
            }

            /// <summary>
            /// Compares the two items by the text of one subitem, case-insensitively, and negates
            /// the result for Descending.
            /// </summary>
            public int Compare(object x, object y)
            {
                int compareResult;
                ListViewItem listviewX, listviewY;

                listviewX = (ListViewItem)x;
                listviewY = (ListViewItem)y;

                // If an item has too few subitems, the column is clamped to the last shared index
                // and the clamp is stored, so SortColumn reports the reduced value afterwards. For
                // example, column 3 compared against items with 2 subitems becomes 1.
                if (ColumnToSort >= Math.Min(listviewX.SubItems.Count, listviewY.SubItems.Count))
                    ColumnToSort = Math.Min(listviewX.SubItems.Count, listviewY.SubItems.Count) - 1;

                compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

                if (OrderOfSort == SortOrder.Ascending)
                {
                    return compareResult;
                }
                else if (OrderOfSort == SortOrder.Descending)
                {
                    return (-compareResult);
                }
                else
                {
                    // With order None, every pair compares equal.
                    return 0;
                }
            }

            public int SortColumn
            {
                set
                {
                    ColumnToSort = value;
                }
                get
                {
                    return ColumnToSort;
                }
            }

            public SortOrder Order
            {
                set
                {
                    OrderOfSort = value;
                }
                get
                {
                    return OrderOfSort;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clones are packed because the originals are still in the source list when the drop
        /// inserts the copies, and they are removed only afterwards.
        /// </summary>
        DragItemData GetDataForDragDrop()
        {
            DragItemData dragData = new DragItemData(this);

            foreach (ListViewItem item in SelectedItems)
            {
                dragData.DragItems.Add(item.Clone());
            }

            return dragData;
        }

        private void ResetOutOfRange()
        {
            if (m_previousItem != null)
            {
                m_previousItem = null;
            }
        }

        /// <summary>
        /// components is created only by InitializeComponent, and the null check lets Dispose run
        /// either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Carries the list the drag started from, used on drop for the same-list index shift and
        /// to remove the originals, plus the cloned items to insert.
        /// </summary>
        private class DragItemData
        {
            TORDARIX_ListView m_listView;
            ArrayList m_dragItems;

            public TORDARIX_ListView ListView
            {
                get { return m_listView; }
            }

            public ArrayList DragItems
            {
                get { return m_dragItems; }
            }

            public DragItemData(TORDARIX_ListView listView)
            {
                m_listView = listView;
                m_dragItems = new ArrayList();
            }
        }
    }
}
