using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORDARIX_TMM_Stop
{
    /// <summary>
    /// The translation add-in's stop helper. args are the "left top" screen position of the
    /// window. Its Stop button closes the window, the process ends, and the add-in reads that as
    /// stopped; the add-in kills the helper itself when its job ends.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Form form = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, ControlBox = false, ShowInTaskbar = false, TopMost = true, Text = "TORDARIX TMM",
                                   StartPosition = FormStartPosition.Manual, Location = new Point(int.Parse(args[0]), int.Parse(args[1])), ClientSize = new Size(96, 32) };
            Button cmdStop = new Button { Text = "Stop", Location = new Point(8, 4), Size = new Size(80, 24) };
            cmdStop.Click += (s, e) => form.Close();
            form.Controls.Add(cmdStop);
            Application.Run(form);
        }
    }
}
