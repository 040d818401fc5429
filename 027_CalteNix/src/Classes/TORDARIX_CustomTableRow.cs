/*
 * Builds one table row's list of cell values, keeping only cells whose column title appears in the
 * given list of relevant columns. Before that check, a cell is skipped if it is blank, matches
 * DrawingNode.ApplyFilters, or contains derived, physical, prompt or sheet markup.
 */
namespace CalteNix.Classes
{
    using Inventor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class TORDARIX_CustomTableRow
    {
        private List<string> _cells = new List<string>();

        public TORDARIX_CustomTableRow(Row argRow, string[] RelColumns)
        {
            // The index runs from 1 to Count inclusive because Inventor collections are 1-based.
            // The same index picks the column whose title is tested.
            for (int i = 1; i < argRow.Count + 1; i++)
            {
                if (argRow[i].Value.Trim() == "") continue;
                if (DrawingNode.ApplyFilters(argRow[i].Value, "")) continue;
                if (argRow[i].Value.Contains("<Derived")) continue;
                if (argRow[i].Value.Contains("<Physical")) continue;
                if (argRow[i].Value.Contains("<Prompt")) continue;
                if (argRow[i].Value.Contains("<Sheet")) continue;
                if (this.RelevantColumn(RelColumns, argRow.Parent.Columns[i].Title)) _cells.Add(argRow[i].Value);
            }
            return;
        }

        private bool RelevantColumn(string[] RelColumns, string CurrentColumn)
        {
            foreach (string Column in RelColumns)
            {
                if (Column == CurrentColumn) return true;
            }
            return false;
        }

        public List<string> Cells
        {
            get
            {
                return _cells;
            }
            set
            {
                _cells = value;
            }
        }
    }
}
