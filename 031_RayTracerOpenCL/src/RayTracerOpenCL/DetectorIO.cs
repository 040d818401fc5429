/*
 * Saves a detector's results to one folder and loads them back. The folder holds an XML header
 * with the grid size, physical size and maxima, plus raw binary grids for flux, hits and lumens,
 * plus PNG images. Save writes the header through XML.writeXML first and then each grid as
 * doubles. Load reads the header first, because its width and height decide how many doubles it
 * reads from each .dat file, and then builds a DetectorData. Flux and the colorimetry and
 * greyscale images are optional when saving and loading, while hits, lumens and the lumen-gray
 * image are written and opened unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RayTracerOpenCL
{
    /// <summary>
    /// Static helpers that turn a whole object into XML and back with XmlSerializer; errors are
    /// shown in a message box instead of being thrown.
    /// </summary>
    public class XML
    {
        public static T readXML<T>(string filePath)
        {
            try
            {
                System.Xml.Serialization.XmlSerializer serializer;
                serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                TextReader reader = new StreamReader(filePath);
                T instance = (T)serializer.Deserialize(reader);
                reader.Close();
                return instance;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.StackTrace);
                // Callers get default(T) on any failure, which is null for reference types such as
                // DetectorDefinition.
                return default(T);
            }
        }
        /// <summary>
        /// Write one object of any class to an .xml file.
        /// </summary>
        /// <typeparam name="T">Type of the object.</typeparam>
        /// <param name="instance">Object instance.</param>
        /// <param name="filePath">File path.</param>
        public static void writeXML<T>(T instance, string filePath)
        {
            // Errors are reported and swallowed, so Save goes on to write the .dat and .png files
            // even if the header could not be written.
            try
            {
                System.Xml.Serialization.XmlSerializer serializer;
                serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                TextWriter writer = new StreamWriter(filePath);
                serializer.Serialize(writer, instance);
                writer.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + ex.StackTrace);
            }
        }
    }

    /// <summary>
    /// Each instance is bound to one folder, fixed at construction; Save, Load and CheckFolder all
    /// build their paths from it.
    /// </summary>
    public class DetectorIO
    {
        #region ~definitions of file names
        /// <summary>
        /// Save and Load pair up the files by these fixed names.
        /// </summary>
        const string DetectorXML = "detector.xml";
        const string FluxDat = "flux.dat";
        const string HitsDat = "hits.dat";
        const string LumensDat = "lumens.dat";
        const string ColorimetryPng = "colorimetry.png";
        const string GreyscalePng = "greyscale.png";
        const string LumenGrayPng = "lumengray.png";
        const string SpectrumDat = "spectrum.dat";
        #endregion

        /// <summary>
        /// Lists all eight names, including flux.dat and the two PNGs that Save skips when their
        /// data is null, so CheckFolder rejects a folder saved without them.
        /// </summary>
        List<string> requiredFiles = new List<string>
        {
            DetectorXML, FluxDat, HitsDat, LumensDat, ColorimetryPng,
            GreyscalePng, LumenGrayPng, SpectrumDat
        };

        public DetectorIO(string folderName)
        {
            // Backslashes become the platform separator, so "out\det1" turns into "out/det1" where
            // the separator is '/'.
            _folderName = folderName.Replace('\\', Path.DirectorySeparatorChar);
        }
        static Func<string, string> er;

        /// <summary>
        /// Save a detector data to .dat files as well as .xml files.
        /// </summary>
        public void Save(DetectorData detectorData)
        {
            // Does nothing if the folder already exists; the files below are then overwritten
            // through FileMode.Create.
            Directory.CreateDirectory(FolderName);

            // The header holds the grid width and height that Load needs to size its arrays before
            // reading any .dat file.
            DetectorDefinition detectorDefinition = new DetectorDefinition(detectorData);
            string detDefFile = Path.Combine(FolderName, DetectorXML);
            XML.writeXML(detectorDefinition, detDefFile);

            // When flux is null no flux.dat is written, and Load then hands back a null flux grid.
            if (detectorData.Flux != null)
            {
                string fluxFile = Path.Combine(FolderName, FluxDat);
                using (var writer = new BinaryWriter(File.Open(fluxFile, FileMode.Create)))
                {
                    var arr = detectorData.Flux;
                    // Row-major order with the first index outer, each value as an 8-byte double:
                    // a 2x3 grid writes [0,0],[0,1],[0,2],[1,0],[1,1],[1,2], 48 bytes in all, and
                    // Load reads them back in the same order.
                    for (int i = 0; i < arr.GetLength(0); i++)
                        for (int j = 0; j < arr.GetLength(1); j++)
                        {
                            writer.Write(arr[i, j]);
                        }
                }
            }

            string hitsFile = Path.Combine(FolderName, HitsDat);
            using (var writer = new BinaryWriter(File.Open(hitsFile, FileMode.Create)))
            {
                // Hits are written unconditionally, in the same layout as flux.
                var arr = detectorData.Hits;
                for (int i = 0; i < arr.GetLength(0); i++)
                    for (int j = 0; j < arr.GetLength(1); j++)
                    {
                        writer.Write(arr[i, j]);
                    }
            }

            string lumensFile = Path.Combine(FolderName, LumensDat);
            using (var writer = new BinaryWriter(File.Open(lumensFile, FileMode.Create)))
            {
                // Lumens are written unconditionally, in the same layout as flux.
                var arr = detectorData.Lumens;
                for (int i = 0; i < arr.GetLength(0); i++)
                    for (int j = 0; j < arr.GetLength(1); j++)
                    {
                        writer.Write(arr[i, j]);
                    }
            }

            // Both colour and greyscale images are optional; Load checks whether each file exists.
            if (detectorData.ColorfulImage != null)
            {
                var pngFile = Path.Combine(FolderName, ColorimetryPng);
                detectorData.ColorfulImage.Save(pngFile);
            }

            if (detectorData.GrayscaleImage != null)
            {
                var pngFile = Path.Combine(FolderName, GreyscalePng);
                detectorData.GrayscaleImage.Save(pngFile);
            }

            var lumenGrayFile = Path.Combine(FolderName, LumenGrayPng);
            detectorData.LumenGrayImage.Save(lumenGrayFile);
        }

        /// <summary>
        /// Load a detector data from .dat files as well as .xml files.
        /// </summary>
        public DetectorData Load()
        {
            DetectorDefinition detectorDefinition;
            string detDef = Path.Combine(FolderName, DetectorXML);
            // Must come first: width and height from the header set the size of every grid read
            // below.
            detectorDefinition = XML.readXML<DetectorDefinition>(detDef);


            // Reads exactly width*height doubles; a shorter file throws EndOfStreamException, and
            // any extra bytes are ignored.
            double[,] fluxArr = new double[detectorDefinition.width, detectorDefinition.height];
            string fluxFile = Path.Combine(FolderName, FluxDat);
            if (File.Exists(fluxFile))
            {
                using (var reader = new BinaryReader(File.Open(fluxFile, FileMode.Open)))
                {
                    for (int i = 0; i < fluxArr.GetLength(0); i++)
                        for (int j = 0; j < fluxArr.GetLength(1); j++)
                            fluxArr[i, j] = reader.ReadDouble();
                }
            }
            else
            {
                // A missing flux.dat gives a null flux grid instead of zeros, which matches Save
                // skipping a null flux.
                fluxArr = null;
            }

            double[,] hitsArr = new double[detectorDefinition.width, detectorDefinition.height];
            string hitsFile = Path.Combine(FolderName, HitsDat);
            // FileMode.Open throws if hits.dat is absent, so this file is required.
            using (var reader = new BinaryReader(File.Open(hitsFile, FileMode.Open)))
            {
                for (int i = 0; i < hitsArr.GetLength(0); i++)
                    for (int j = 0; j < hitsArr.GetLength(1); j++)
                        hitsArr[i, j] = reader.ReadDouble();
            }

            double[,] lumensArr = new double[detectorDefinition.width, detectorDefinition.height];
            string lumensFile = Path.Combine(FolderName, LumensDat);
            using (var reader = new BinaryReader(File.Open(lumensFile, FileMode.Open)))
            {
                for (int i = 0; i < lumensArr.GetLength(0); i++)
                    for (int j = 0; j < lumensArr.GetLength(1); j++)
                        lumensArr[i, j] = reader.ReadDouble();
            }

            Bitmap colorfulImg;
            string colorfulFile = Path.Combine(FolderName, ColorimetryPng);
            // Image.FromFile keeps the file locked until it is disposed; copying into a new Bitmap
            // keeps the pixels and lets the using block release the file.
            if (File.Exists(colorfulFile))
                using (var img = Image.FromFile(colorfulFile))
                    colorfulImg = new Bitmap(img);
            else
                colorfulImg = null;

            Bitmap greyscaleImg;
            string greyscaleFile = Path.Combine(FolderName, GreyscalePng);
            if (File.Exists(greyscaleFile))
                using (var img = Image.FromFile(greyscaleFile))
                    greyscaleImg = new Bitmap(img);
            else
                greyscaleImg = null;

            Bitmap lumenGrayImg;
            string lumenGrayFile = Path.Combine(FolderName, LumenGrayPng);
            // No existence check here, so lumengray.png is required like hits.dat and lumens.dat.
            using (var img = Image.FromFile(lumenGrayFile))
                lumenGrayImg = new Bitmap(img);

            // The header's objectSizeX and objectSizeY become the detector's DetectorSizeX and
            // DetectorSizeY.
            return new DetectorData(detectorDefinition.width, detectorDefinition.height,
                                    detectorDefinition.objectSizeX, detectorDefinition.objectSizeY,
                                    fluxArr, hitsArr, lumensArr, colorfulImg, greyscaleImg,
                                    lumenGrayImg, detectorDefinition.maxLumen,
                                    detectorDefinition.maxFlux, detectorDefinition.maxColor);
        }

        /// <summary>
        /// Check most basic elements of a detector.
        /// </summary>
        public bool CheckFolder()
        {
            // Compares bare file names with exact, case-sensitive string equality, and stops with
            // a message at the first required file that is missing.
            var filenames = Directory.GetFiles(FolderName).Select(path => Path.GetFileName(path)).ToList();
            foreach (var filename in requiredFiles)
            {
                if (!filenames.Contains(filename))
                {
                    string info = string.Format("File {0} not found in {1}", filename, FolderName);
                    MessageBox.Show(info, "Debug Info");
                    return false;
                }
            }
            return true;
        }

        #region ~private variables
        string _folderName = "";

        public string FolderName { get { return _folderName; } }
        #endregion


        /// <summary>
        /// Public fields and a parameterless constructor are what XmlSerializer needs to write and
        /// rebuild this header.
        /// </summary>
        [Serializable]
        public class DetectorDefinition
        {
            public int width;
            public int height;
            public double objectSizeX;
            public double objectSizeY;
            public double maxLumen;
            public double maxFlux;
            public double maxColor;

            public DetectorDefinition()
            {
                // Fields missing from the XML keep these defaults: -1 for the grid size and
                // maxima, 0 for the physical size.
                width = -1;
                height = -1;
                objectSizeX = 0.0;
                objectSizeY = 0.0;
                maxLumen = -1.0;
                maxFlux = -1.0;
                maxColor = -1.0;
            }
            /// <summary>
            /// Copies the scalar description of a DetectorData; the grids and images are stored
            /// separately in the .dat and .png files.
            /// </summary>
            public DetectorDefinition(DetectorData detectorData)
            {
                this.width = detectorData.GridWidth;
                this.height = detectorData.GridHeight;
                this.objectSizeX = detectorData.DetectorSizeX;
                this.objectSizeY = detectorData.DetectorSizeY;
                this.maxLumen = detectorData.MaxLumen;
                this.maxFlux = detectorData.MaxFlux;
                this.maxColor = detectorData.MaxColor;
            }
        }
    }
}
