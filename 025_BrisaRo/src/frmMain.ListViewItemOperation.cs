/*
 * Declares a private nested enum inside frmMain naming three list view item operations: add, edit
 * and delete.
 */
using System.Windows.Forms;
using Microsoft.VisualBasic;
using RalmeNo;

namespace BrisaRo
{
    public partial class frmMain : Form
    {
        private enum ListViewItemOperation
        {
            Add,
            Edit,
            Delete
        }
    }
}
