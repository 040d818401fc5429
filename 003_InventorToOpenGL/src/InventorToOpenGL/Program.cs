using System;
using System.Windows.Forms;

namespace InventorToOpenGL
{
    /// <summary>
    /// Main runs on an STA thread, which Windows Forms and the COM calls into Inventor need.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
