/*
 * A list view that adds drag-and-drop reordering of items, with insertion markers, and
 * click-to-sort columns. A drag starts in OnItemDrag, which packages clones of the selected items
 * with the source list; OnDragOver paints a marker at the item under the cursor, and OnDragDrop
 * inserts the clones there and then removes the selected originals from the source list. Markers
 * are painted straight onto the control, and every path that ends the drag invalidates the control
 * so normal painting erases them; m_previousItem is the shared state that tells the handlers which
 * item is currently marked. Column clicks drive a private comparer that sorts numeric texts as
 * numbers and others case-insensitively. Selection changes also keep the external application's
 * select set from being lost.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ralneDex.TORDARIX_Controls
{
    public class TORDARIX_ListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// The item currently carrying the drop marker, or null when no item-level marker is shown.
        /// </summary>
        private ListViewItem m_previousItem;
        private bool m_allowReorder;
        private Color m_lineColor;
        private bool fx_AllowColumnSorting = true;
        /// <summary>
        /// Installed as the item sorter in the constructor, so column sorting is on by default.
        /// </summary>
        private ListViewColumnSorter fx_PropertiesSorter = new ListViewColumnSorter();
        /// <summary>
        /// Holds the first entry of the active document's select set across the base selection
        /// handling.
        /// </summary>
        private object selectedComponent = null;

        public TORDARIX_ListView() : base()
        {
            m_allowReorder = true;
            m_lineColor = Color.Orange;
            ListViewItemSorter = (IComparer)fx_PropertiesSorter;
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
            get { return fx_AllowColumnSorting; }
            // Turning sorting off detaches the comparer; turning it back on reattaches the same
            // instance with its last column and order.
            set
            {
                if (value)
                    ListViewItemSorter = (IComparer)fx_PropertiesSorter;
                else
                    ListViewItemSorter = null;

                fx_AllowColumnSorting = value;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (!m_allowReorder)
            {
                base.OnDragDrop(drgevent);
                return;
            }

            // Drag coordinates arrive in screen space and must be converted before hit-testing
            // items.
            Point cp = PointToClient(new Point(drgevent.X, drgevent.Y));
            ListViewItem dragToItem = GetItemAt(cp.X, cp.Y);

            // The key is the type's full name, the format under which OnItemDrag's DoDragDrop
            // stores the object; data from any other source falls through to the base handling.
            DragItemData dragItemInfo = (DragItemData)drgevent.Data.GetData(typeof(DragItemData).ToString());
            if (dragItemInfo == null)
            {
                base.OnDragDrop(drgevent);
                return;
            }

            if (dragToItem == null)
            {
                // Dropping on empty space appends the dragged items at the end in their original
                // order.
                for (int i = 0; i < dragItemInfo.DragItems.Count; i++)
                {
                    ListViewItem insertItem = (ListViewItem)dragItemInfo.DragItems[i];
                    Items.Add(insertItem);
                }
            }
            else
            {
                int dropIndex = dragToItem.Index;
                if (this == dragItemInfo.ListView)
                {
                    // Within the same list a drop on an item below the first selected one moves
                    // the index one further. Example: A B C D with A dragged onto C gives index 3,
                    // the clone lands after C, and removing A leaves B C A D. Dropping D onto B
                    // uses index 1 and leaves A D B C.
                    if (dropIndex > SelectedItems[0].Index)
                      dropIndex++;
                }

                // Inserting in reverse at one fixed index keeps the dragged items in their
                // original order.
                for (int i = dragItemInfo.DragItems.Count - 1; i >= 0; i--)
                {
                    ListViewItem insertItem = (ListViewItem)dragItemInfo.DragItems[i];
                    Items.Insert(dropIndex, insertItem);
                }
            }

            // The originals are removed from the source list after the clones are inserted, so a
            // drag between two of these lists moves items rather than copying them.
            if (dragItemInfo.ListView != null)
            {
                foreach (ListViewItem tempItem in dragItemInfo.ListView.SelectedItems)
                {
                    dragItemInfo.ListView.Items.Remove(tempItem);
                }
            }

            if (m_previousItem != null)
            {
                m_previousItem = null;
            }

            // Repaints over the marker drawn during OnDragOver.
            Invalidate();
            base.OnDragDrop(drgevent);
        }


        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (!m_allowReorder)
            {
                base.OnDragOver(drgevent);
                return;
            }

            // With no items there is nothing to mark, and the drop is simply allowed as a move.
            if (Items.Count > 0)
            {
                Point cp = PointToClient(new Point(drgevent.X, drgevent.Y));
                ListViewItem dragToItem = GetItemAt(cp.X, cp.Y);

                // Markers are painted on a temporary Graphics outside normal painting, so they
                // stay visible only until the next Invalidate.
                using (Graphics g = CreateGraphics())
                using (Pen pen = new Pen(m_lineColor, 2))
                using (SolidBrush brush = new SolidBrush(m_lineColor))
                {

                // Over empty space the marker goes below the last item (Details and List views) or
                // to its right (icon views), matching the append done in OnDragDrop.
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
                        g.DrawLine(pen, new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height), new Point(dragToItem.Bounds.X + Bounds.Width, dragToItem.Bounds.Y + dragToItem.Bounds.Height));
                        g.FillPolygon(brush, new Point[] { 
                                                                                        new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5), 
                                                                                        new Point(dragToItem.Bounds.X + 5 , dragToItem.Bounds.Y + dragToItem.Bounds.Height), 
                                                                                        new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height + 5) 
                                                                                  });

                        g.FillPolygon(brush, new Point[] { 
                                                                                        new Point(Bounds.Width - 4, dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5), 
                                                                                        new Point(Bounds.Width - 9 , dragToItem.Bounds.Y + dragToItem.Bounds.Height), 
                                                                                        new Point(Bounds.Width - 4, dragToItem.Bounds.Y + dragToItem.Bounds.Height + 5) 
                                                                                  });
                    }
                    else
                    {
                        g.DrawLine(pen, new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y), new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y + dragToItem.Bounds.Height));

                        g.FillPolygon(brush, new Point[] { 
                                                                                        new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width - 5, dragToItem.Bounds.Y), 
                                                                                        new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width + 5 , dragToItem.Bounds.Y), 
                                                                                        new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y + 5) 
                                                                                  });
                        g.FillPolygon(brush, new Point[] { 
                                                                                        new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width - 5, dragToItem.Bounds.Y + dragToItem.Bounds.Height), 
                                                                                        new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width + 5 , dragToItem.Bounds.Y + dragToItem.Bounds.Height), 
                                                                                        new Point(dragToItem.Bounds.X + dragToItem.Bounds.Width, dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5) 
                                                                                  });
                    }

                    base.OnDragOver(drgevent);
                    return;
                }

                // With a non-null target this invalidates whenever the marked item changes,
                // erasing the previous marker before the new one is drawn.
                if (m_previousItem != null && m_previousItem != dragToItem || m_previousItem == null) Invalidate();
                m_previousItem = dragToItem;
                
                if (View == View.Details || View == View.List)
                {
                    // In Details and List views the line runs along the top edge of the target
                    // item across the control's width, with a triangle at each end; other views
                    // get a vertical line on the item's left edge.
                    g.DrawLine(pen, new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y), new Point(dragToItem.Bounds.X + Bounds.Width, dragToItem.Bounds.Y));
                    g.FillPolygon(brush, new Point[] { 
                                                                                new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y - 5), 
                                                                                new Point(dragToItem.Bounds.X + 5 , dragToItem.Bounds.Y), 
                                                                                new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + 5) 
                                                                          });

                    g.FillPolygon(brush, new Point[] { 
                                                                                new Point(Bounds.Width - 4, dragToItem.Bounds.Y - 5), 
                                                                                new Point(Bounds.Width - 9 , dragToItem.Bounds.Y), 
                                                                                new Point(Bounds.Width - 4, dragToItem.Bounds.Y + 5) 
                                                                          });
                }
                else
                {
                    g.DrawLine(pen, new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y), new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + dragToItem.Bounds.Height));
                    g.FillPolygon(brush, new Point[] { 
                                                                                new Point(dragToItem.Bounds.X - 5, dragToItem.Bounds.Y), 
                                                                                new Point(dragToItem.Bounds.X + 5 , dragToItem.Bounds.Y), 
                                                                                new Point(dragToItem.Bounds.X, dragToItem.Bounds.Y + 5) 
                                                                          });
                    g.FillPolygon(brush, new Point[] { 
                                                                                new Point(dragToItem.Bounds.X - 5, dragToItem.Bounds.Y + dragToItem.Bounds.Height), 
                                                                                new Point(dragToItem.Bounds.X + 5 , dragToItem.Bounds.Y + dragToItem.Bounds.Height), 
                                                                                new Point(dragToItem.Bounds.X , dragToItem.Bounds.Y + dragToItem.Bounds.Height - 5) 
                                                                          });
                }
                foreach (ListViewItem listItem in SelectedItems)
                {
                    // Hovering over one of the items being dragged refuses the drop and returns
                    // before the base handler, so DragOver subscribers are not raised for that
                    // position.
                    if (listItem.Index == dragToItem.Index)
                    {
                        drgevent.Effect = DragDropEffects.None;
                        dragToItem.EnsureVisible();
                        return;
                    }
                }

                // Scrolls so the target item is fully shown, letting the user reach items beyond
                // the visible area during the drag.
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

        /// <summary>
        /// DoDragDrop runs the drag loop and returns only after the drop or cancel, so the base
        /// ItemDrag handling runs after the whole drag is over.
        /// </summary>
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            if (!m_allowReorder)
            {
                base.OnItemDrag(e);
                return;
            }

            DoDragDrop(GetDataForDragDrop(), DragDropEffects.Move);
            base.OnItemDrag(e);
        }

        /// <summary>
        /// Losing focus or the drag leaving the control clears the tracked marker item and
        /// repaints, so no stale marker remains.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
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

        /// <summary>
        /// Clicking the current sort column flips between ascending and descending (None also
        /// becomes ascending); clicking another column starts it ascending. BeginUpdate and
        /// EndUpdate suppress redrawing while Sort reorders the items.
        /// </summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            BeginUpdate();

            if (e.Column == fx_PropertiesSorter.SortColumn)
            {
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
                fx_PropertiesSorter.SortColumn = e.Column;
                fx_PropertiesSorter.Order = SortOrder.Ascending;
            }

            Sort();

            base.OnColumnClick(e);

            EndUpdate();

        }

        /// <summary>
        /// Lets code outside the control trigger the same toggle as a user click, so two calls with
        /// the same column restore the previous order.
        /// </summary>
        public void DoManualSort(ColumnClickEventArgs e)
        {
            OnColumnClick(e);
        }

        /// <summary>
        /// Clones are carried instead of the selected items themselves because a ListViewItem can
        /// belong to only one list at a time; the originals are removed in OnDragDrop.
        /// </summary>
        private DragItemData GetDataForDragDrop()
        {
            DragItemData dragItemInfo = new DragItemData(this);
            foreach (ListViewItem tempItem in SelectedItems)
            {
                dragItemInfo.DragItems.Add(tempItem.Clone());
            }

            return dragItemInfo;
        }

        private void ResetOutOfRange()
        {
            if (m_previousItem != null)
            {
                m_previousItem = null;
            }
        }

        /// <summary>
        /// Selecting in the list can clear the external document's select set through event
        /// handlers, so its first entry is saved before the base call and reselected afterwards if
        /// the set is then empty. The flag around the whole block signals other code to ignore
        /// select-set events raised meanwhile, and failures of the reselect and Focus calls are
        /// swallowed.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            TORDARIX_Utility.IgnoreSelectSetEvents = true;
            selectedComponent = null;
            if (TORDARIX_Utility.InvApp != null && TORDARIX_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
                selectedComponent = TORDARIX_Utility.InvApp.ActiveDocument.SelectSet[1];
            base.OnSelectedIndexChanged(e);
            if (TORDARIX_Utility.InvApp != null && TORDARIX_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 && selectedComponent != null)
            {
                try
                {
                    TORDARIX_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent);
                }
                catch { }
            }
            try
            {
                Focus();
            }
            catch { }
            TORDARIX_Utility.IgnoreSelectSetEvents = false;
        }


        /// <summary>
        /// Drag payload: the list the drag started from, and the cloned items in selection order.
        /// </summary>
        private class DragItemData
        {
            private System.Collections.ArrayList m_dragItems;
            private TORDARIX_ListView m_listView;

            public TORDARIX_ListView ListView
            {
                get{return m_listView;}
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

        /// <summary>
        /// Compares two items by the text of one column, with the sign set by the sort order.
        /// </summary>
        private class ListViewColumnSorter : IComparer
        {
            private int ColumnToSort = 0;
            private SortOrder OrderOfSort = SortOrder.None;
            private CaseInsensitiveComparer ObjectCompare = new CaseInsensitiveComparer();
            
            /// <summary>
            /// Hold the two numbers parsed in the most recent numeric comparison.
            /// </summary>
            internal double dX = 0.0;
            internal double dY = 0.0;

            public ListViewColumnSorter() : base()
            {
                ColumnToSort = 0;
                OrderOfSort = SortOrder.None;
                ObjectCompare = new CaseInsensitiveComparer();
            }

            public int Compare(object x, object y)
            {
                int compareResult;

                ListViewItem listviewX = (ListViewItem)x;
                ListViewItem listviewY = (ListViewItem)y;

                // A sort column beyond either item's last subitem is clamped to the last shared
                // one, and the clamp is stored in ColumnToSort. Example: column 3 with items of 2
                // subitems becomes column 1 for this and later comparisons.
                if (ColumnToSort >= Math.Min(listviewX.SubItems.Count, listviewY.SubItems.Count))
                    ColumnToSort = Math.Min(listviewX.SubItems.Count, listviewY.SubItems.Count) - 1;

                if (Information.IsNumeric(listviewX.SubItems[ColumnToSort].Text) && Information.IsNumeric(listviewY.SubItems[ColumnToSort].Text))
                {
                    dX = Convert.ToDouble(listviewX.SubItems[ColumnToSort].Text);
                    dY = Convert.ToDouble(listviewY.SubItems[ColumnToSort].Text);

                    compareResult = dX > dY ? 1 : (dX == dY ? 0 : -1);
                }
                else
                {
                    compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);
                }

                if (OrderOfSort == SortOrder.Ascending)
                {
                    // Ascending sort is selected,
                    // return normal result of compare operation
                    return compareResult;
                }
                else if (OrderOfSort == SortOrder.Descending)
                {
                    // Descending sort is selected,
                    // return negative result of compare operation
                    return (-compareResult);
                }
                else
                {
                    // Return '0' to indicate they are equal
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

        #region "Windows-Code"
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die Bereinigung aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components when disposing managed resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung - ändern Sie den Inhalt dieser Methode nicht mit dem Code-Editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
