/*
 * A ListView that lets the user reorder selected items by drag and drop and sort by clicking a
 * column header. OnItemDrag puts clones of the selected items into a DragItemData and starts a
 * Move drag. OnDragOver draws an insertion marker in LineColor at the hovered item, or after the
 * last item, and records the hovered item in m_previousItem. OnDragDrop inserts the clones and
 * then removes the source list's selected items. Sorting goes through one shared
 * ListViewColumnSorter, whose column and order OnColumnClick updates before calling Sort.
 * Selection changes also save and restore an outside selection through FX64_Utility.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
	public class FX64_ListView : ListView
	{
		/// <summary>
		/// Drag payload that holds the list the drag began in and the cloned items. OnDragDrop
		/// looks it up by the full name of this type, so data from any other source gives null.
		/// </summary>
		private class DragItemData
		{
			private FX64_ListView m_listView;

			private ArrayList m_dragItems;

			public FX64_ListView ListView => m_listView;

			public ArrayList DragItems => m_dragItems;

			public DragItemData(FX64_ListView listView)
			{
				m_listView = listView;
				m_dragItems = new ArrayList();
			}
		}

		/// <summary>
		/// Item comparer installed as ListViewItemSorter. It compares the text of one subitem
		/// column, in the direction set by Order.
		/// </summary>
		private class ListViewColumnSorter : IComparer
		{
			private int ColumnToSort;

			private System.Windows.Forms.SortOrder OrderOfSort;

			private CaseInsensitiveComparer ObjectCompare;

			internal double dX;

			internal double dY;

			public int SortColumn
			{
				get
				{
					return ColumnToSort;
				}
				set
				{
					ColumnToSort = value;
				}
			}

			public System.Windows.Forms.SortOrder Order
			{
				get
				{
					return OrderOfSort;
				}
				set
				{
					OrderOfSort = value;
				}
			}

			public ListViewColumnSorter()
			{
				ColumnToSort = 0;
				OrderOfSort = System.Windows.Forms.SortOrder.None;
				ObjectCompare = new CaseInsensitiveComparer();
			}

			/// <summary>
			/// If the column is out of range for either item, ColumnToSort itself is lowered and
			/// keeps that value for later calls. For example, column 3 compared against an item
			/// with 2 subitems becomes column 1.
			/// </summary>
			public int Compare(object x, object y)
			{
				int result;
				ListViewItem itemX = (ListViewItem)x;
				ListViewItem itemY = (ListViewItem)y;
				if (ColumnToSort >= itemX.SubItems.Count)
				{
					ColumnToSort = itemX.SubItems.Count - 1;
				}
				if (ColumnToSort >= itemY.SubItems.Count)
				{
					ColumnToSort = itemY.SubItems.Count - 1;
				}
				string textX = itemX.SubItems[ColumnToSort].Text;
				string textY = itemY.SubItems[ColumnToSort].Text;
				// When both texts are numeric they are compared as doubles, so "9" sorts before
				// "10"; a plain text comparison would put "10" first.
				if (Microsoft.VisualBasic.Information.IsNumeric(textX) && Microsoft.VisualBasic.Information.IsNumeric(textY))
				{
					dX = System.Convert.ToDouble(textX);
					dY = System.Convert.ToDouble(textY);
					if (dX > dY)
					{
						result = 1;
					}
					else if (dX == dY)
					{
						result = 0;
					}
					else
					{
						result = -1;
					}
				}
				else
				{
					result = ObjectCompare.Compare(textX, textY);
				}
				if (OrderOfSort == System.Windows.Forms.SortOrder.Ascending)
				{
					return result;
				}
				if (OrderOfSort == System.Windows.Forms.SortOrder.Descending)
				{
					return -result;
				}
				// With Order None every pair compares equal, which is the state before the first
				// column click.
				return 0;
			}
		}

		/// <summary>
		/// Item the drop marker was last drawn at. It lets OnDragOver repaint only when the hovered
		/// item changes, and it is cleared on drop, drag leave and focus loss.
		/// </summary>
		private ListViewItem m_previousItem;

		private bool m_allowReorder;

		private Color m_lineColor;

		private bool fx_AllowColumnSorting = true;

		/// <summary>
		/// Single sorter instance shared by the constructor, AllowColumnSorting and OnColumnClick,
		/// so the column and order persist between sorts.
		/// </summary>
		private ListViewColumnSorter fx_PropertiesSorter = new ListViewColumnSorter();

		private object selectedComponent;

		private IContainer components;

		[Category("Behavior")]
		public bool AllowReorder
		{
			get
			{
				return m_allowReorder;
			}
			set
			{
				m_allowReorder = value;
			}
		}

		[Category("Appearance")]
		public Color LineColor
		{
			get
			{
				return m_lineColor;
			}
			set
			{
				m_lineColor = value;
			}
		}

        [Category("Behavior")]
        public bool AllowColumnSorting
		{
			get
			{
				return fx_AllowColumnSorting;
			}
			set
			{
				if (value)
				{
					base.ListViewItemSorter = fx_PropertiesSorter;
				}
				else
				{
					base.ListViewItemSorter = null;
				}
				fx_AllowColumnSorting = value;
			}
		}

		/// <summary>
		/// Reordering is on by default, the marker is orange, and the sorter is attached from the
		/// start.
		/// </summary>
		public FX64_ListView()
		{
			m_allowReorder = true;
			m_lineColor = Color.Orange;
			base.ListViewItemSorter = fx_PropertiesSorter;
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			if (!m_allowReorder)
			{
				base.OnDragDrop(drgevent);
				return;
			}
			// Drag event coordinates are in screen space and must be converted before hit-testing.
			Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
			ListViewItem itemAt = GetItemAt(point.X, point.Y);
			DragItemData dragItemData = (DragItemData)drgevent.Data.GetData(typeof(DragItemData).ToString());
			if (dragItemData == null)
			{
				base.OnDragDrop(drgevent);
				return;
			}
			// A drop below all items appends the clones in their dragged order.
			if (itemAt == null)
			{
				for (int i = 0; i < dragItemData.DragItems.Count; i++)
				{
					ListViewItem value = (ListViewItem)dragItemData.DragItems[i];
					base.Items.Add(value);
				}
			}
			else
			{
				// Within the same list, a target after the first selected item is bumped by one
				// because the originals still sit above it until they are removed. For example,
				// with the selection at 1 and a drop on 4, the clone is inserted at 5 and ends at
				// 4 once index 1 is removed.
				int num = itemAt.Index;
				if (this == dragItemData.ListView && num > base.SelectedItems[0].Index)
				{
					num++;
				}
				// Inserting from last to first at the same index leaves the clones in their
				// original order.
				for (int num2 = dragItemData.DragItems.Count - 1; num2 >= 0; num2--)
				{
					ListViewItem value2 = (ListViewItem)dragItemData.DragItems[num2];
					base.Items.Insert(num, value2);
				}
			}
			// Removing the items still selected in the source list turns the copy into a move.
			if (dragItemData.ListView != null)
			{
				foreach (ListViewItem selectedItem in dragItemData.ListView.SelectedItems)
				{
					dragItemData.ListView.Items.Remove(selectedItem);
				}
			}
			if (m_previousItem != null)
			{
				m_previousItem = null;
			}
			Invalidate();
			base.OnDragDrop(drgevent);
		}

		/// <summary>
		/// Paints the drop marker directly on the control's surface. Invalidate erases it by
		/// forcing a repaint.
		/// </summary>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if (!m_allowReorder)
			{
				base.OnDragOver(drgevent);
				return;
			}
			// With no items nothing is drawn, and the drag is still accepted as a move.
			if (base.Items.Count > 0)
			{
				Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
				ListViewItem itemAt = GetItemAt(point.X, point.Y);
				using (Graphics graphics = CreateGraphics())
				using (Pen pen = new Pen(m_lineColor, 2f))
				using (SolidBrush brush = new SolidBrush(m_lineColor))
				{
				// When the pointer is over empty space, the marker is drawn at the last item to
				// show an append.
				if (itemAt == null)
				{
					drgevent.Effect = DragDropEffects.Move;
					if (m_previousItem != null)
					{
						m_previousItem = null;
						Invalidate();
					}
					itemAt = base.Items[base.Items.Count - 1];
					// Details and List views get a horizontal line with a triangle at each end.
					// Other views get a vertical line with triangles at top and bottom.
					if (base.View == View.Details || base.View == View.List)
					{
						graphics.DrawLine(pen, new Point(itemAt.Bounds.X, itemAt.Bounds.Y + itemAt.Bounds.Height), new Point(itemAt.Bounds.X + base.Bounds.Width, itemAt.Bounds.Y + itemAt.Bounds.Height));
						graphics.FillPolygon(brush, new Point[3]
						{
							new Point(itemAt.Bounds.X, itemAt.Bounds.Y + itemAt.Bounds.Height - 5),
							new Point(itemAt.Bounds.X + 5, itemAt.Bounds.Y + itemAt.Bounds.Height),
							new Point(itemAt.Bounds.X, itemAt.Bounds.Y + itemAt.Bounds.Height + 5)
						});
						graphics.FillPolygon(brush, new Point[3]
						{
							new Point(base.Bounds.Width - 4, itemAt.Bounds.Y + itemAt.Bounds.Height - 5),
							new Point(base.Bounds.Width - 9, itemAt.Bounds.Y + itemAt.Bounds.Height),
							new Point(base.Bounds.Width - 4, itemAt.Bounds.Y + itemAt.Bounds.Height + 5)
						});
					}
					else
					{
						graphics.DrawLine(pen, new Point(itemAt.Bounds.X + itemAt.Bounds.Width, itemAt.Bounds.Y), new Point(itemAt.Bounds.X + itemAt.Bounds.Width, itemAt.Bounds.Y + itemAt.Bounds.Height));
						graphics.FillPolygon(brush, new Point[3]
						{
							new Point(itemAt.Bounds.X + itemAt.Bounds.Width - 5, itemAt.Bounds.Y),
							new Point(itemAt.Bounds.X + itemAt.Bounds.Width + 5, itemAt.Bounds.Y),
							new Point(itemAt.Bounds.X + itemAt.Bounds.Width, itemAt.Bounds.Y + 5)
						});
						graphics.FillPolygon(brush, new Point[3]
						{
							new Point(itemAt.Bounds.X + itemAt.Bounds.Width - 5, itemAt.Bounds.Y + itemAt.Bounds.Height),
							new Point(itemAt.Bounds.X + itemAt.Bounds.Width + 5, itemAt.Bounds.Y + itemAt.Bounds.Height),
							new Point(itemAt.Bounds.X + itemAt.Bounds.Width, itemAt.Bounds.Y + itemAt.Bounds.Height - 5)
						});
					}
					base.OnDragOver(drgevent);
					return;
				}
				// A repaint is queued only when the target differs from the previous one, so the
				// old marker is cleared without repainting on every mouse move.
				if ((m_previousItem != null && m_previousItem != itemAt) || m_previousItem == null)
				{
					Invalidate();
				}
				m_previousItem = itemAt;
				if (base.View == View.Details || base.View == View.List)
				{
					graphics.DrawLine(pen, new Point(itemAt.Bounds.X, itemAt.Bounds.Y), new Point(itemAt.Bounds.X + base.Bounds.Width, itemAt.Bounds.Y));
					graphics.FillPolygon(brush, new Point[3]
					{
						new Point(itemAt.Bounds.X, itemAt.Bounds.Y - 5),
						new Point(itemAt.Bounds.X + 5, itemAt.Bounds.Y),
						new Point(itemAt.Bounds.X, itemAt.Bounds.Y + 5)
					});
					graphics.FillPolygon(brush, new Point[3]
					{
						new Point(base.Bounds.Width - 4, itemAt.Bounds.Y - 5),
						new Point(base.Bounds.Width - 9, itemAt.Bounds.Y),
						new Point(base.Bounds.Width - 4, itemAt.Bounds.Y + 5)
					});
				}
				else
				{
					graphics.DrawLine(pen, new Point(itemAt.Bounds.X, itemAt.Bounds.Y), new Point(itemAt.Bounds.X, itemAt.Bounds.Y + itemAt.Bounds.Height));
					graphics.FillPolygon(brush, new Point[3]
					{
						new Point(itemAt.Bounds.X - 5, itemAt.Bounds.Y),
						new Point(itemAt.Bounds.X + 5, itemAt.Bounds.Y),
						new Point(itemAt.Bounds.X, itemAt.Bounds.Y + 5)
					});
					graphics.FillPolygon(brush, new Point[3]
					{
						new Point(itemAt.Bounds.X - 5, itemAt.Bounds.Y + itemAt.Bounds.Height),
						new Point(itemAt.Bounds.X + 5, itemAt.Bounds.Y + itemAt.Bounds.Height),
						new Point(itemAt.Bounds.X, itemAt.Bounds.Y + itemAt.Bounds.Height - 5)
					});
				}
				// Hovering over an item that is itself selected refuses the drop, so an item
				// cannot be dropped onto itself.
				foreach (ListViewItem selectedItem in base.SelectedItems)
				{
					if (selectedItem.Index == itemAt.Index)
					{
						drgevent.Effect = DragDropEffects.None;
						itemAt.EnsureVisible();
						return;
					}
				}
				itemAt.EnsureVisible();
				}
			}
			drgevent.Effect = DragDropEffects.Move;
			base.OnDragOver(drgevent);
		}

		/// <summary>
		/// Offers Move as soon as a drag enters, unless reordering is disabled.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (!m_allowReorder)
			{
				System.Console.WriteLine("AllowOrder = false");
				base.OnDragEnter(drgevent);
				return;
			}
			System.Console.WriteLine("OK");
			drgevent.Effect = DragDropEffects.Move;
			base.OnDragEnter(drgevent);
		}

		/// <summary>
		/// DoDragDrop does not return until the drag ends, so the whole drop has been handled
		/// before base.OnItemDrag runs.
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
		/// Clears hover tracking and repaints so no stale marker stays on screen.
		/// </summary>
		protected override void OnLostFocus(System.EventArgs e)
		{
			ResetOutOfRange();
			Invalidate();
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Same cleanup as on focus loss, for a drag that leaves the control.
		/// </summary>
		protected override void OnDragLeave(System.EventArgs e)
		{
			ResetOutOfRange();
			Invalidate();
			base.OnDragLeave(e);
		}

		/// <summary>
		/// Clicking the current column toggles the direction; any other column becomes the sort
		/// column, ascending. Since the first order is None, the first click on column 0 sorts
		/// ascending. BeginUpdate and EndUpdate hold off redrawing while the sort runs.
		/// </summary>
		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			base.BeginUpdate();
			if (e.Column == fx_PropertiesSorter.SortColumn)
			{
				if (fx_PropertiesSorter.Order == System.Windows.Forms.SortOrder.Ascending)
				{
					fx_PropertiesSorter.Order = System.Windows.Forms.SortOrder.Descending;
				}
				else
				{
					fx_PropertiesSorter.Order = System.Windows.Forms.SortOrder.Ascending;
				}
			}
			else
			{
				fx_PropertiesSorter.SortColumn = e.Column;
				fx_PropertiesSorter.Order = System.Windows.Forms.SortOrder.Ascending;
			}
			Sort();
			base.OnColumnClick(e);
			base.EndUpdate();
		}

		/// <summary>
		/// Runs the same toggle-and-sort logic as a real header click.
		/// </summary>
		public void DoManualSort(ColumnClickEventArgs e)
		{
			OnColumnClick(e);
		}

		/// <summary>
		/// Clones are carried so the payload is independent of the originals, which OnDragDrop
		/// removes after inserting.
		/// </summary>
		private DragItemData GetDataForDragDrop()
		{
			DragItemData dragItemData = new DragItemData(this);
			foreach (ListViewItem selectedItem in base.SelectedItems)
			{
				ListViewItem listViewItem = (ListViewItem)selectedItem.Clone();
				dragItemData.DragItems.Add(listViewItem);
			}
			return dragItemData;
		}

		private void ResetOutOfRange()
		{
			if (m_previousItem != null)
			{
				m_previousItem = null;
			}
		}

		/// <summary>
		/// Raises IgnoreSelectSetEvents for the whole handler. It remembers element 1 of the
		/// outside SelectSet before base handlers run, and reselects it if those handlers left the
		/// set empty. Any exception from reselecting or focusing is logged rather than thrown.
		/// </summary>
		protected override void OnSelectedIndexChanged(System.EventArgs e)
		{
			FX64_Utility.IgnoreSelectSetEvents = true;
			selectedComponent = null;
			if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
			{
				selectedComponent = FX64_Utility.InvApp.ActiveDocument.SelectSet[1];
			}
			base.OnSelectedIndexChanged(e);
			if (FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 && selectedComponent != null)
			{
				try
				{
					FX64_Utility.InvApp.ActiveDocument.SelectSet.Select(selectedComponent);
				}
				catch (System.Exception ex)
				{
					FX64_Utility.LogException(ex, "OnSelectedIndexChanged", "C:\\Users\\developer\\source\\repos\\Project\\GARTATRO\\FX64_Controls\\FX64_ListView.cs", 570);
				}
			}
			try
			{
				Focus();
			}
			catch (System.Exception ex)
			{
				FX64_Utility.LogException(ex, "OnSelectedIndexChanged", "C:\\Users\\developer\\source\\repos\\Project\\GARTATRO\\FX64_Controls\\FX64_ListView.cs", 577);
			}
			FX64_Utility.IgnoreSelectSetEvents = false;
		}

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
	}
}
