/*
 * Keeps one static detector data set, shared by all callers, and opens a results window for it on
 * request.
 */
using System.Windows.Forms;

namespace ralneDex
{
    public class FX64_ShowDetectorResults
    {
        private static FX64_DetectorData _detectorData = null;
        public static FX64_DetectorData DetectorData
        {
            get
            {
                return _detectorData;
            }
            set
            {
                _detectorData = value;
            }
        }
        /// <summary>
        /// Does nothing while no data is set. Otherwise each call opens a new modeless window owned
        /// by the Inventor main frame, so repeated calls open additional windows.
        /// </summary>
        public static void ShowDetectorResults(Form parentDlg)
        {
            if (_detectorData != null)
            {
                frmDetectorResults frm = new frmDetectorResults(DetectorData, parentDlg);                
                frm.Show(FX64_Utility.InvMainFrame);
            }
        }
        public FX64_ShowDetectorResults()
        {                        
        }
    }

}
