using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RalmeNo
{
    /// <summary>
    /// Direct print settings: whether to print, the drawing order, and the printer configurations
    /// (each a list of printers, one per drawing sheet format).
    /// </summary>
    [Serializable]
    public class FX64Printer
    {
        public FX64Printer()
        {
        }

        public bool Activated { get; set; }
        public bool SortDrawingsBySheetsize { get; set; }
        public bool SortDrawingsAlphabetic { get; set; }
        public FX64PrinterConfigurations Configurations { get; set; } = new FX64PrinterConfigurations();
    }

    [Serializable]
    public class FX64PrinterConfigurations
    {
        public List<FX64PrinterConfiguration> PrinterConfigurations { get; set; } = new List<FX64PrinterConfiguration>();

        /// <summary>The configuration marked active; null when none is.</summary>
        [XmlIgnore]
        public FX64PrinterConfiguration CurrentConfiguration
        {
            get { return PrinterConfigurations.Find(c => c.ActiveConfiguration); }
        }
    }

    /// <summary>
    /// A named set of printers; the active one is used by the job server.
    /// </summary>
    [Serializable]
    public class FX64PrinterConfiguration
    {
        public string ConfigurationName { get; set; } = "";
        public bool ActiveConfiguration { get; set; }
        public List<Printer> Printers { get; set; } = new List<Printer>();
    }

    /// <summary>
    /// How a sheet is scaled onto the printer's paper.
    /// </summary>
    public enum PrinterScaleMode
    {
        none = 0,
        custom = 1,
        fitpaper = 2,
        bestfit = 3
    }

    /// <summary>
    /// One printer of a configuration: which drawing sheet format it prints, on which paper,
    /// tray and scale.
    /// </summary>
    [Serializable]
    public class Printer
    {
        public Printer()
        {
        }

        public string PrinterName { get; set; } = "";
        public FX64PaperSize DrawingPaperSize { get; set; }
        public FX64PaperSize PrinterPaperSize { get; set; }
        public string PaperSourceName { get; set; }
        public int PaperSourceIndex { get; set; }
        public int PaperSourceRawKind { get; set; }
        public bool PaperSourceByIndex { get; set; }
        public PrinterScaleMode ScaleMode { get; set; } = PrinterScaleMode.none;
        public double CustomScaleValue { get; set; } = 100;
        public bool Rotate90 { get; set; }
        public bool AllColorsBlack { get; set; }
        public bool RemoveLineWeight { get; set; }
        public bool PrintToFile { get; set; }
        public string PrintToFileExtension { get; set; } = ".ps";
        public bool SwitchHeight { get; set; }
        public bool SwitchWidth { get; set; }
        public bool UseCustomPaperSizes { get; set; }

        public override string ToString()
        {
            return PrinterName;
        }
    }

    /// <summary>
    /// A paper or sheet format in millimetres, with the texts shown for its sides.
    /// </summary>
    [Serializable]
    public class FX64PaperSize
    {
        public FX64PaperSize()
        {
        }

        public FX64PaperSize(string formatName, double width, double height, string displayWidth, string displayHeight)
        {
            FormatName = formatName;
            Width = width;
            Height = height;
            DisplayWidth = displayWidth;
            DisplayHeight = displayHeight;
        }

        public string FormatName { get; set; } = "";
        public double Width { get; set; }
        public double Height { get; set; }
        public string DisplayWidth { get; set; } = "";
        public string DisplayHeight { get; set; } = "";
    }
}
