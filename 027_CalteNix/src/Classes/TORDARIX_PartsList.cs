/*
 * Wraps an Inventor parts list as its title, a filtered list of column titles and one row wrapper
 * per parts list row. Column titles are chosen first, then each row is built from an array of
 * those titles. The filtering matches the custom table wrapper, with an added check that skips
 * null titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace CalteNix.Classes
{
    internal class TORDARIX_PartsList
    {
        private List<String> _columnTitles;
        private string _title = "";
        private List<TORDARIX_PartsListRow> _rows = new List<TORDARIX_PartsListRow>();

        public TORDARIX_PartsList(PartsList argPartsList, String[] RelColumns)
        {
            _title = argPartsList.Title;
            List<String> _tblColumnTitles = new List<string>();
            foreach (PartsListColumn column in argPartsList.PartsListColumns)
            {
                // Untitled columns are dropped before the relevance lookup, so neither the
                // comparer nor the title list ever receives a null.
                if (!(column.Title == null))
                {
                    if (TORDARIX_TMM_Inventor.RelevantColumns.Contains(column.Title, new HeaderOnlyComparer()))
                    {
                        if (!_tblColumnTitles.Contains(column.Title) && !DrawingNode.ApplyFilters(column.Title, ""))
                        {
                            _tblColumnTitles.Add(column.Title);
                        }

                    }
                }
            }
            _columnTitles = _tblColumnTitles;

            // Rows are built only after the column titles are final, so every row receives the
            // same title array.
            foreach (PartsListRow row in argPartsList.PartsListRows)
            {
                _rows.Add(new TORDARIX_PartsListRow(row, _columnTitles.ToArray()));
            }

            

        }
        public string Title { get => _title; set => _title = value; }
        internal List<TORDARIX_PartsListRow> Rows { get => _rows; set => _rows = value; }
        public List<string> ColumnTitles { get => _columnTitles; set => _columnTitles = value; }

        public override string ToString()
        {
            return _title;
        }
    }
}
