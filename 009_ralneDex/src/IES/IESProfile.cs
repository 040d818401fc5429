/*
 * Loads photometric data from an IES text file and draws one vertical slice of its candela
 * distribution as a polar plot. Setting FilePath, which the constructor does, runs ReadIesFile.
 * That method finds the TILT=NONE line, reads ten header numbers and then three more, and fills
 * the vertical angles, the horizontal angles and one candela row per horizontal angle. DrawGraph
 * uses those lists: CalculateTargetVectors turns the vertical angles into directions, each
 * direction is scaled by its candela value, and the points are joined on a bitmap shown in a
 * PictureBox. Parsing and drawing errors are logged through TORDARIX_Utility.Log instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ralneDex.IES
{
    /// <summary>
    /// Holds the parsed header, angle lists and candela table of one IES file, together with the
    /// drawing routine that reads them.
    /// </summary>
    [Serializable()]
    public class FX64_IES
    {
        private string filePath = null;
        /// <summary>
        /// Assigning a path re-parses the file at once, so the angle and candela lists always
        /// describe the file named here.
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; ReadIesFile(); }
        }

        private List<double> _verticalAngles = new List<double>();
        public List<double> VerticalAngles
        {
            get { return _verticalAngles; }
            set { _verticalAngles = value; }
        }

        private List<double> _horizontalAngles = new List<double>();
        public List<double> HorizontalAngles
        {
            get { return _horizontalAngles; }
            set { _horizontalAngles = value; }
        }

        /// <summary>
        /// Each inner list is one candela row holding VerticalAngleCount values, in the order of
        /// the vertical angles. Rows are appended in file order, so row k is meant to match
        /// HorizontalAngles[k].
        /// </summary>
        private List<List<double>> _candelaValues = new List<List<double>>();
        public List<List<double>> CandelaValues
        {
            get { return _candelaValues; }
            set { _candelaValues = value; }
        }

        List<TORDARIX_IES_Attribute> attributes = new List<TORDARIX_IES_Attribute>();

        /// <summary>
        /// Stays at -1 until a TILT=NONE header is parsed. ReadIesFile does not reset it, so a
        /// later file without that header keeps the previous file's value.
        /// </summary>
        public double StartLumen = -1;
        public double CandelaMultiplicator = 1;
        /// <summary>
        /// Both counts are -1 until the header is read. The angle loops stop only when the list
        /// length equals one of these counts.
        /// </summary>
        private int VerticalAngleCount = -1;
        private int HorizontalAngleCount = -1;
        /// <summary>
        /// True when the units field, header position 6, equals 2; any other code leaves it false.
        /// </summary>
        private bool Metric = false;
          /// <summary>
          /// The numbers match the photometric type codes written in the file, so code 1 is TypeC,
          /// 2 is TypeB and 3 is TypeA.
          /// </summary>
          public  enum PhotometricType
        {
               TypeA = 3,
               TypeB = 2,
               TypeC = 1
        }
PhotometricType photmetric_Type = PhotometricType.TypeC;
      public  PhotometricType Photometric_Type
    {
        get {      return photmetric_Type; }
        set {     photmetric_Type = value; }
    }
    
    /// <summary>
    /// Header positions 7, 8 and 9 are stored here in file order. Like ThreeValues, these keep
    /// their old contents when a re-read finds no header.
    /// </summary>
    public double[] Aperture = new double[3];
    /// <summary>
    /// Filled by position from the first three numbers that follow the ten header values.
    /// </summary>
    public double[] ThreeValues = new double[3];
	
        /// <summary>
        /// Parsing happens inside the constructor because the FilePath setter calls ReadIesFile.
        /// </summary>
        public FX64_IES(string IesFilePath)
        {
            FilePath = IesFilePath;
        }

        /// <summary>
        /// Only the block after a line exactly equal to "TILT=NONE" is parsed. Any other TILT line,
        /// or leading spaces, leaves the lists empty. Numbers may use a comma or a dot as the
        /// decimal mark, because commas are replaced before invariant parsing.
        /// </summary>
        private void ReadIesFile()
        {
            StreamReader reader = null;
            // Only the lists and the two counts are reset here. The header scalars keep their
            // previous values until a new header overwrites them.
            _verticalAngles = new List<double>();
            _horizontalAngles = new List<double>();
            _candelaValues = new List<List<double>>();
            VerticalAngleCount = -1;
            HorizontalAngleCount = -1;
            try
            {
                reader = new StreamReader(filePath);
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    if (line == "TILT=NONE")
                    {
                            List<string> propValues = new List<string>();
                            string[] split = null;
                            // Header values may be spread over any number of lines, so tokens are
                            // collected line by line until at least ten are held. If the file ends
                            // first, ReadLine returns null and the exception goes to the catch.
                            while (propValues.Count < 10)
                            {
                                split = reader.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < split.Length; i++)
                                {
                                    propValues.Add(split[i]);
                                }
                            }
                            split = new string[propValues.Count];
                            for (int i = 0; i < propValues.Count; i++)
                            {
                                split[i] = propValues[i];
                            }
                            // Maps header positions to fields. Position 0 is skipped, and any
                            // token beyond position 9 is ignored. For a header "1 1000 1 37 5 1 2
                            // 0 0 0", StartLumen becomes 1000, there are 37 vertical and 5
                            // horizontal angles, the type is TypeC and Metric is true.
                            for (int i = 0; i < split.Length; i++)
                            {
                                switch (i)
                                {
                                    case 1:
                                        {
                                            StartLumen = Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                                            break;
                                        }
                                    case 2:
                                        {
                                            CandelaMultiplicator = Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                                            break;
                                        }
                                    case 3:
                                        {
                                            VerticalAngleCount = Convert.ToInt32(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                                            break;
                                        }
                                    case 4:
                                        {
                                            HorizontalAngleCount = Convert.ToInt32(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                                            break;
                                        }
                                    case 6:
                                        {
                                            Metric = (Convert.ToInt32(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo) == 2) ? true : false;
                                            break;
                                        }
                                    case 5:
                                        {
                                            // Unlike the other fields, this value is converted
                                            // without the comma replacement or the invariant
                                            // format. Codes 2 and 3 select TypeB and TypeA, and
                                            // every other integer falls back to TypeC.
                                            switch (Convert.ToInt32(split[i]))
                                            {
                                                default:
                                                    {
                                                        Photometric_Type = PhotometricType.TypeC;
                                                        break;
                                                    }
                                                case 2:
                                                    {
                                                        Photometric_Type = PhotometricType.TypeB;
                                                        break;
                                                    }
                                                case 3:
                                                    {
                                                        Photometric_Type = PhotometricType.TypeA;
                                                        break;
                                                    }
                                            }
                                            break;
                                        }
                                    case 7:
                                        {
                                            Aperture[0] = Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                                            break;
                                    }
                                    case 8:
                                        {
                                            Aperture[1] = Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                                            break;
                                    }
                                    case 9:
                                        {
                                            Aperture[2] = Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                                            break;
                                        }
                                }
                            }



                            propValues = new List<string>();

                            // The same token gathering as the header, but for three values. These
                            // lines must hold exactly three tokens, since each token is written to
                            // ThreeValues by position.
                            while (propValues.Count < 3)
                            {
                                split = reader.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < split.Length; i++)
                                {
                                    propValues.Add(split[i]);
                                }
                            }
                            split = new string[propValues.Count];
                            for (int i = 0; i < propValues.Count; i++)
                            {
                                split[i] = propValues[i];
                            }
                            for (int i = 0; i < split.Length; i++)
                            {
                                ThreeValues[i] = Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo);
                            }
                            //vertical angles
                            while (!reader.EndOfStream)
                            {
                                // Angles are split on spaces only. Reading stops as soon as the
                                // total equals VerticalAngleCount at the end of a line.
                                split = reader.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < split.Length; i++)
                                {
                                    _verticalAngles.Add(Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo));
                                }
                                if (_verticalAngles.Count == VerticalAngleCount)
                                {
                                    break;
                                }
                            }
                            //horizontal angles
                            while (!reader.EndOfStream)
                            {
                                // The horizontal angles follow straight after the vertical ones
                                // and stop at HorizontalAngleCount in the same way.
                                split = reader.ReadLine().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < split.Length; i++)
                                {
                                    HorizontalAngles.Add(Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo));
                                }
                                if (HorizontalAngles.Count == HorizontalAngleCount)
                                {
                                    break;
                                }
                            }
                            //candela values
                            List<double> cdValues = new List<double>();
                            // Reads to the end of the file, splitting on spaces and tabs. Every
                            // run of VerticalAngleCount values becomes one row; for example, 3
                            // vertical and 2 horizontal angles give 6 values and 2 rows. Values
                            // left over at the end of the file never form a row.
                            while (!reader.EndOfStream)
                            {
                                split = reader.ReadLine().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < split.Length; i++)
                                {
                                    cdValues.Add(Convert.ToDouble(split[i].Replace(",", "."), System.Globalization.NumberFormatInfo.InvariantInfo));
                                }
                                if (cdValues.Count == VerticalAngleCount)
                                {
                                    _candelaValues.Add(cdValues);
                                    cdValues = new List<double>();
                                }
                            }
                     }
                }
            }

            catch
            {
                   // Any parse or I/O error ends up here. The lists keep whatever was read before
                   // the failure.
                   TORDARIX_Utility.Log("Exception in ReadIesFile " );

            }
            finally
            {
                // Closes the file whether parsing succeeded or failed.
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// horAngleIndex selects both the horizontal angle and the candela row to plot. For types C
        /// and A, the row 180 degrees across is drawn in orange when that angle exists in the list.
        /// If CandelaValues is empty, Max throws and the error is logged.
        /// </summary>
        public void DrawGraph(PictureBox Canvas, int horAngleIndex)
        {
            try
            {
                var SmoothMode = SmoothingMode.HighQuality;
                var cQuality = CompositingQuality.HighQuality;
                var iMode = InterpolationMode.HighQualityBicubic;

                Bitmap bmp = new Bitmap(Canvas.Width, Canvas.Height);
                Graphics grph = Graphics.FromImage(bmp);
                int midx = Canvas.Width / 2;
                int midy = Canvas.Height / 2;

                // The largest candela value in the whole table scales both the rings and the
                // curve, so plots of different slices of the same file share one scale.
                double maxValue = CandelaValues.SelectMany(dbl => dbl).Max(); //target value
                double ratio = (Canvas.Height / 2) / maxValue;
                // Simplifies to Canvas.Height / 12. A 300-pixel-high canvas gives a radius of 25,
                // so the five rings reach 25 to 125 pixels.
                Radius = (maxValue / 6) * ratio;
                grph.SmoothingMode = SmoothMode;
                grph.CompositingQuality = cQuality;
                grph.InterpolationMode = iMode;
                Pen GrayPen = new Pen(Color.DarkGray, 1);
                Pen OrangePen = new Pen(Color.Orange, 1);
                grph.DrawLine(GrayPen, new Point(midx, 0), new Point(midx, Canvas.Height));
                grph.DrawLine(GrayPen, new Point(0, midy), new Point(Canvas.Width, midy));
                for (int i = 1; i < 6; i++)
                {
                    grph.DrawEllipse(GrayPen, new Rectangle(midx - Convert.ToInt32(Radius) * i, midy - Convert.ToInt32(Radius) * i, Convert.ToInt32(Radius) * 2 * i, Convert.ToInt32(Radius) * 2 * i));
                }
                Canvas.Image = bmp;
                Canvas.Invalidate();

                // From here on GrayPen draws in red; it draws the curve for the selected
                // horizontal angle.
                GrayPen = new Pen(Color.Red);
                List<double[]> verticals = new List<double[]>();

                // Maps candela values to pixels so the maximum reaches half the canvas width. For
                // example, with a width of 400 and a maximum of 1000, formFac is 0.2, so 500 cd
                // lies 100 pixels from the center.
                double formFac = (midx) / maxValue;

                double[] thisTarget = new double[] { };

                double[] lastTarget = null;

                bool opposite = false;
                int horAng_opp = 0;

                List<double[]> verticals_Opposite = new List<double[]>();
                double[] thisTarget_Opposite = new double[] { };
                double[] lastTarget_Opposite = null;

                // Type B data gets no opposite curve, because opposite stays false.
                if (Photometric_Type == PhotometricType.TypeC || Photometric_Type == PhotometricType.TypeA)
                {

                    double horAng = _horizontalAngles[horAngleIndex];
                    // Wraps the opposite angle into the range 0 to 360; for example, 90 gives 270,
                    // and 270 gives 450 and then 90.
                    double opp = horAng + 180;
                    if (opp >= 360)
                        opp -= 360;

                    // Contains compares doubles exactly, so the opposite curve only appears when
                    // the file lists that exact angle.
                    opposite = _horizontalAngles.Contains(opp);
                    if (opposite)
                        horAng_opp = _horizontalAngles.IndexOf(opp);

                }

                for (int i = 0; i < VerticalAngles.ToArray().Length; i++)
                {
                    if (i == 0)
                    {
                        // The direction vectors are built once, on the first pass. The opposite
                        // side uses negated vertical angles, which mirrors its curve across the
                        // vertical axis.
                        verticals = CalculateTargetVectors(VerticalAngles.ToArray());
                        if (opposite)
                            verticals_Opposite = CalculateTargetVectors(VerticalAngles.ToArray().Select(va => va = va * -1).ToArray());
                    }

                    // TORDARIX_Math.SetVectorLength is called with the direction for vertical
                    // angle i and the candela value times formFac as the length.
                    thisTarget = TORDARIX_Math.SetVectorLength(verticals[i], CandelaValues[horAngleIndex][i] * formFac);
                    if (opposite)
                        thisTarget_Opposite = TORDARIX_Math.SetVectorLength(verticals_Opposite[i], CandelaValues[horAng_opp][i] * formFac);

                    if (lastTarget != null)
                    {
                        // Points are offset by the canvas center. Bitmap y grows downward, so
                        // direction (0, 1), which is angle 0, plots below the center.
                        grph.DrawLine(GrayPen, new Point(Convert.ToInt32(lastTarget[0]) + midx, Convert.ToInt32(lastTarget[1]) + midy), new Point(Convert.ToInt32(thisTarget[0]) + midx, Convert.ToInt32(thisTarget[1]) + midy));
                    }

                    if (opposite && lastTarget_Opposite != null)
                    {
                        grph.DrawLine(OrangePen, new Point(Convert.ToInt32(lastTarget_Opposite[0]) + midx, Convert.ToInt32(lastTarget_Opposite[1]) + midy), new Point(Convert.ToInt32(thisTarget_Opposite[0]) + midx, Convert.ToInt32(thisTarget_Opposite[1]) + midy));
                    }

                    // Stores a copy of the current point so the next iteration can draw a segment
                    // from it.
                    lastTarget = new double[] { thisTarget[0], thisTarget[1], thisTarget[2] };

                    if (opposite)
                    {
                        lastTarget_Opposite = new double[] { thisTarget_Opposite[0], thisTarget_Opposite[1], thisTarget_Opposite[2] };
                    }

                    // Reassigning the same bitmap and invalidating it makes the PictureBox repaint
                    // after each segment.
                    Canvas.Image = bmp;
                    Canvas.Invalidate();
                }
                Canvas.Image = bmp;
            }
            catch
            {
                   TORDARIX_Utility.Log("Exception in TORDARIX_IES > DrawGraph");
            }
        }

        /// <summary>
        /// Converts each angle in degrees into a vector in the x-y plane. Angle 0 points along +y,
        /// and angles increase toward +x, then -y, then -x. Angles of 360 or more match no branch
        /// and add no vector.
        /// </summary>
        private List<double[]> CalculateTargetVectors(double[] sections)
        {
            List<double[]> upVectors = new List<double[]>();
            double[] verticalUp = new double[3];
            double[] verticalDn = new double[3];
            double angle = 0;
            double calcAng = 0;
            for (int i = 0; i < sections.Length; i++)
            {
                calcAng = sections[i];
                // Wraps only once, so -90 becomes 270, and -30 becomes 330.
                if (calcAng < 0)
                    calcAng += 360;
                // Exact quarter angles map straight to the unit axis vectors, with no tangent
                // needed.
                if (calcAng == 0)
                    upVectors.Add(new double[] { 0, 1, 0 });
                else if (calcAng == 90)
                    upVectors.Add(new double[] { 1, 0, 0 });
                else if (calcAng == 180)
                    upVectors.Add(new double[] { 0, -1, 0 });
                else if (calcAng == 270)
                    upVectors.Add(new double[] { -1, 0, 0 });
                else if (calcAng > 0 && calcAng < 90)
                {
                    verticalUp = new double[] { 0, 1, 0 };
                    angle = calcAng;
                    // For an angle a strictly inside a quadrant, TranslatePoint is given the unit
                    // axis vector and a perpendicular offset of length tan(a). For example, 30
                    // degrees gives an offset of about 0.577 along +x from (0, 1).
                    upVectors.Add(TORDARIX_Math.TranslatePoint(verticalUp, TORDARIX_Math.SetVectorLength(new double[] { 1, 0, 0 }, Math.Tan((angle / 180) * Math.PI))));
                }
                else if (calcAng > 90 && calcAng < 180)
                {
                    verticalUp = new double[] { 1, 0, 0 };
                    angle = calcAng - 90;
                    // Same construction in the second quadrant: the start is +x, the offset runs
                    // along -y, and the angle is measured from 90.
                    upVectors.Add(TORDARIX_Math.TranslatePoint(verticalUp, TORDARIX_Math.SetVectorLength(new double[] { 0, -1, 0 }, Math.Tan((angle / 180) * Math.PI))));
                }
                else if (calcAng > 180 && calcAng < 270)
                {
                    verticalUp = new double[] { 0, -1, 0 };
                    angle = calcAng - 180;
                    // In the third quadrant the start is -y, the offset runs along -x, and the
                    // angle is measured from 180.
                    upVectors.Add(TORDARIX_Math.TranslatePoint(verticalUp, TORDARIX_Math.SetVectorLength(new double[] { -1, 0, 0 }, Math.Tan((angle / 180) * Math.PI))));
                }
                else if (calcAng > 270 && calcAng < 360)
                {
                    verticalUp = new double[] { -1, 0, 0 };
                    angle = calcAng - 270;
                    // In the fourth quadrant the start is -x, the offset runs along +y, and the
                    // angle is measured from 270.
                    upVectors.Add(TORDARIX_Math.TranslatePoint(verticalUp, TORDARIX_Math.SetVectorLength(new double[] { 0, 1, 0 }, Math.Tan((angle / 180) * Math.PI))));
                }
            }
            return upVectors;
        }

        /// <summary>
        /// Spacing between the grid rings. It is recomputed by DrawGraph before use, so the default
        /// of 5 does not affect the plot.
        /// </summary>
        double Radius = 5;
    }

    /// <summary>
    /// Treats two TORDARIX_IES objects as equal when their file names without extension match.
    /// Folder and extension are ignored, but letter case counts under string.Equals.
    /// </summary>
    public class IES_Comparer : IEqualityComparer<TORDARIX_IES>
    {
        bool IEqualityComparer<TORDARIX_IES>.Equals(TORDARIX_IES x, TORDARIX_IES y)
        {
            // For example, "C:\a\lamp.ies" and "D:\b\lamp.txt" compare equal, while "Lamp.ies" and
            // "lamp.ies" do not.
            return Path.GetFileNameWithoutExtension(x.FilePath).Equals(Path.GetFileNameWithoutExtension(y.FilePath));
        }

        int IEqualityComparer<TORDARIX_IES>.GetHashCode(TORDARIX_IES obj)
        {
            // Hashes the same file-name string that Equals compares, so equal items land in the
            // same hash bucket.
            return Path.GetFileNameWithoutExtension(obj.FilePath).GetHashCode();
        }
    }


    /// <summary>
    /// A serializable name and value pair of strings.
    /// </summary>
    [Serializable()]
    class TORDARIX_IES_Attribute
    {
        private string attName = null;
        public string AttName
        {
            get { return attName; }
            set { attName = value; }
        }

        private string attValue = null;
        public string AttValue
        {
            get { return attValue; }
            set { attValue = value; }
        }

        /// <summary>
        /// Leaves both the name and the value null.
        /// </summary>
        public TORDARIX_IES_Attribute()
        {
        }
        public TORDARIX_IES_Attribute(string Name, string Value)
        {
            attName = Name;
            attValue = Value;
        }
    }
}
