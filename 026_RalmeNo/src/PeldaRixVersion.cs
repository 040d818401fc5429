using System;
using System.Reflection;

namespace RalmeNo
{
    /// <summary>
    /// Build of the plot library, shown in the settings editor and passed to the info dialog.
    /// </summary>
    public static class PeldaRixVersion
    {
        public static string PlotVersionLong
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}
