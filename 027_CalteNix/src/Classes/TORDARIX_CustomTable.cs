/*
 * Wraps an Inventor custom table as its title, a filtered list of column titles and one row
 * wrapper per table row. The constructor settles the column titles first and then builds every row
 * from an array of them, so each row is given only the columns that passed the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace CalteNix.Classes
{
    internal class TORDARIX_CustomTable
    {
        private List<String> _columnTitles;
        private string _title = "";
        private List<TORDARIX_CustomTableRow> _rows = new List<TORDARIX_CustomTableRow>();

        public TORDARIX_CustomTable(CustomTable argTable, String[] RelColumns)
        {
            _title = argTable.Title;
            List<String> _tblColumnTitles = new List<string>();
            foreach (Column column in argTable.Columns)
            {
                // A column is kept only if TORDARIX_TMM_Inventor.RelevantColumns matches its title
                // under HeaderOnlyComparer, the title is not already listed, and
                // DrawingNode.ApplyFilters returns false for it. For example, two columns both
                // titled "QTY" give one entry, in first-seen order.
                if(TORDARIX_TMM_Inventor.RelevantColumns.Contains(column.Title, new HeaderOnlyComparer()))
                {
                    if (!_tblColumnTitles.Contains(column.Title) && !DrawingNode.ApplyFilters(column.Title, ""))
                        _tblColumnTitles.Add(column.Title);
                } 
            }
            _columnTitles = _tblColumnTitles;

            foreach (Row row in argTable.Rows)
            {
                _rows.Add(new TORDARIX_CustomTableRow(row, _columnTitles.ToArray()));
            }
        }

        
        public string Title { get => _title; set => _title = value; }
        internal List<TORDARIX_CustomTableRow> Rows { get => _rows; set => _rows = value; }
        public List<string> ColumnTitles { get => _columnTitles; set => _columnTitles = value; }

        public override string ToString()
        {
            return _title;
        }
    }
}
