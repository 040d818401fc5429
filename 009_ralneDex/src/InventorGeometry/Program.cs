/*
 * Starts the Windows Forms application with visual styles enabled and runs frmExport as its main
 * form until it closes.
 */
using System;
using System.Windows.Forms;

namespace InventorGeometry
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmExport());
        }
    }
}
