/*
 * Collects the cell texts of one Inventor parts list row into Cells, in column order, keeping a
 * value only when its column title is in TORDARIX_TMM_Inventor.RelevantColumns and neither
 * ApplyFilters nor the tag checks have rejected it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace CalteNix.Classes
{
    class TORDARIX_PartsListRow
    {
        private List<string> _cells = new List<string>();

        public TORDARIX_PartsListRow(PartsListRow argRow, String[] RelColumns)
        {
            // Inventor collections are 1-based, so Index1 runs from 1 to Count and selects both
            // the cell and its column's title.
            int Index1 = 1;
            while (Index1 < argRow.Count + 1) {
                
                if (DrawingNode.ApplyFilters(argRow[Index1].Value, "")) { }
                else if (argRow[Index1].Value.Contains("<Derived")) { }
                else if (argRow[Index1].Value.Contains("<Physical")) { }
                else if (argRow[Index1].Value.Contains("<Prompt")) { }
                else if (argRow[Index1].Value.Contains("<Sheet")) { }
                else if(TORDARIX_TMM_Inventor.RelevantColumns.Contains(argRow.Parent.PartsListColumns[Index1].Title)) { _cells.Add(argRow[Index1].Value); }
                Index1++;
            }
        }
        /// <summary>
        /// Exact, case-sensitive match against RelColumns; an empty array gives false.
        /// </summary>
        private bool RelevantColumn(string[] RelColumns, string CurrentColumn)
        {
            foreach(var Column in RelColumns)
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
