/*
 * Holds one process-wide Font behind a static property. It stays null until something sets it.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Inv = Inventor;
using System.Drawing;

public static class TORDARIX_Utility
{
    private static Font _displayFont;

    public static Font DisplayFont
    {
        get { return _displayFont; }
        set { _displayFont = value; }
    }

}
