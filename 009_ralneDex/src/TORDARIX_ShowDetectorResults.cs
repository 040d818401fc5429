/*
 * Keeps the latest detector data in a static property and opens a results window for it, owned by
 * the Inventor main frame.
 */
using Inventor;
using System.Windows.Forms;

namespace ralneDex
{
    public class TORDARIX_ShowDetectorResults
    {
        private static TORDARIX_DetectorData _detectorData = null;
        public static TORDARIX_DetectorData DetectorData { get { return _detectorData; } set { _detectorData = value; } }


        public static void ShowDetectorResults(Form parentDlg)
        {
            // With no data stored, the call does nothing. The window is shown modelessly.
            if (_detectorData != null)
            {
                frmDetectorResults dlg = new frmDetectorResults(DetectorData, parentDlg);
                dlg.Show(TORDARIX_Utility.InvMainFrame);
            }
        }
    }

}
