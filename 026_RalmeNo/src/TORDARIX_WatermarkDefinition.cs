/*
 * Holds the settings of one text watermark as a serializable object. These cover colour, font size
 * and style, rotation, text, justification, two alternative ways of placing it, and fields tying
 * it to an assembly document. ForeColor is the only computed member: it packs and unpacks three
 * colour bytes and is excluded from XML, so the bytes are what gets stored. Every other property
 * reads and writes its field directly, and both placement modes keep their values whatever
 * PositionType says.
 */
using System;
using System.Xml.Serialization;

namespace RalmeNo
{
    [Serializable]
    public class TORDARIX_WatermarkDefinition
    {

        //Color
        private byte _colorRed = 0;
        private byte _colorGreen = 0;
        private byte _colorBlue = 0;

        //Text
        private float _fontSize = 8;
        private bool _bold = false;
        private bool _italic = false;
        //Text Rotation
        private float _rotation = 0;
        /// <summary>
        /// The default text array has one element. The constructor and the Text setter store the
        /// given array reference as is, so null or empty arrays are kept unchanged.
        /// </summary>
        private string[] _text = new string[] { "TORDARIX Plot 2022" };

        // Pre- and Post-BOM text of the BOM quantity view watermark
        private string[] _PreAndPostText = new string[] { "This Part is used", "times in the Assembly" };

    /// <summary>
    /// The name of the Assembly document where this watermark comes from
    /// </summary>
        private string _assemblyDocument = "";

    /// <summary>
    /// Only filled in for this special watermark. Sparingly used somewhere keep a relation
    /// from which assembly this watermark was filled from
    /// </summary>
        private long _vaultParentAssemblyID = -1;

        /// <summary>
        /// New objects start as PlainText, and the full constructor sets PlainText again, so
        /// BOM_Quantity_Text comes only from the WatermarkType setter or from deserialized XML.
        /// </summary>
        private WatermarkTypeEnum _watermarkType = WatermarkTypeEnum.PlainText;

        //Position
        public enum WatermarkTextJustificationHorizontalEnum
        {
            Left,
            Center,
            Right
        }
        public enum WatermarkTextJustificationVerticalEnum
        {
            Top,
            Center,
            Bottom
        }

        private WatermarkTextJustificationHorizontalEnum _horizontalJustification = WatermarkTextJustificationHorizontalEnum.Center;
        private WatermarkTextJustificationVerticalEnum _verticalJustification = WatermarkTextJustificationVerticalEnum.Center;

        //Position type
        public enum PositionTypeEnum
        {
            Absolute,
            Relative
        }

        private PositionTypeEnum _positionType = PositionTypeEnum.Relative;

        //Position Absolute
        public enum AbsolutePositionXEnum
        {
            FromLeft,
            FromRight
        }

        public enum AbsolutePositionYEnum
        {
            FromTop,
            FromBottom
        }

        /// <summary>
        /// The absolute offset is stored next to its two anchors, and nothing here restricts the
        /// point's coordinates.
        /// </summary>
        private System.Drawing.Point _absolutePosition = new System.Drawing.Point(0, 0);
        private AbsolutePositionXEnum _absolutePositionAnchorX = AbsolutePositionXEnum.FromLeft;
        private AbsolutePositionYEnum _absolutePositionAnchorY = AbsolutePositionYEnum.FromTop;

        //Position Relative
        public enum RelativePositionEnum
        {
            TopLeft,
            Top,
            TopRight,
            Left,
            Center,
            Right,
            BottomLeft,
            Bottom,
            BottomRight
        }

        //Default position is dead center
        private RelativePositionEnum _relativePosition = RelativePositionEnum.Center;

        private double _relativePositionMargin = 10;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor, and the field initializers above
        /// supply the values for elements missing from the XML.
        /// </summary>
        public TORDARIX_WatermarkDefinition()
        {

        }
       
        /// <summary>
        /// Sets the colour through ForeColor, so the alpha of foreColor is dropped. Justification,
        /// position and assembly fields keep their defaults.
        /// </summary>
        public TORDARIX_WatermarkDefinition(System.Drawing.Color foreColor, float fontSize, string[] text, bool bold, bool italic, float opacity, float rotation)
        {

            ForeColor = foreColor;
            _fontSize = fontSize;
            _text = text;
            _bold = bold;
            _italic = italic;
            _rotation = rotation;
            _watermarkType = WatermarkTypeEnum.PlainText;
        }

        /// <summary>
        /// XmlSerializer writes enum values by member name, so renaming a member of this or any
        /// other enum here makes existing XML fail to load.
        /// </summary>
        public enum WatermarkTypeEnum
        {
            PlainText,
            BOM_Quantity_Text
        }

        /// <summary>
        /// Excluded from XML because the three byte properties already carry the colour. The getter
        /// uses FromArgb with three components, which gives alpha 255, so assigning a
        /// half-transparent red reads back as opaque 255,0,0.
        /// </summary>
        [XmlIgnore()]
        public System.Drawing.Color ForeColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(_colorRed, _colorGreen, _colorBlue);
            }
            set
            {
                _colorRed = value.R;
                _colorBlue = value.B;
                _colorGreen = value.G;
            }
        }
        /// <summary>
        /// These byte properties are what gets serialized, and setting one changes ForeColor at
        /// once since ForeColor has no field of its own.
        /// </summary>
        public byte ColorRed
        {
            get { return _colorRed; }
            set { this._colorRed = value; }
        }
        public byte ColorBlue
        {
            get { return this._colorBlue; }
            set { this._colorBlue = value; }
        }
        public byte ColorGreen
        {
            get { return this._colorGreen; }
            set { this._colorGreen = value; }
        }
        public float FontSize
        {
            get { return this._fontSize; }
            set { this._fontSize = value; }
        }

        public bool Bold
        {
            get { return this._bold; }
            set { this._bold = value; }
        }

        public bool Italic
        {
            get { return this._italic; }
            set { this._italic = value; }
        }

        public float Rotation
        {
            get { return this._rotation; }
            set { this._rotation = value; }
        }

        public string[] Text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        public WatermarkTextJustificationHorizontalEnum HorizontalJustification
        {
            get { return this._horizontalJustification; }
            set { this._horizontalJustification = value; }
        }

        public WatermarkTextJustificationVerticalEnum VerticalJustification
        {
            get { return this._verticalJustification; }
            set { this._verticalJustification = value; }
        }

        public RelativePositionEnum RelativePosition
        {
            get { return this._relativePosition; }
            set { this._relativePosition = value; }
        }
        public PositionTypeEnum PositionType
        {
            get { return this._positionType; }
            set { this._positionType = value; }
        }

        public System.Drawing.Point AbsolutePosition
        {
            get { return this._absolutePosition; }
            set { this._absolutePosition = value; }
        }

        public AbsolutePositionXEnum AbsolutePositionAnchorX
        {
            get { return this._absolutePositionAnchorX; }
            set { this._absolutePositionAnchorX = value; }
        }

        public AbsolutePositionYEnum AbsolutePositionAnchorY
        {
            get { return this._absolutePositionAnchorY; }
            set { this._absolutePositionAnchorY = value; }
        }

        public double RelativePositionMargin
        {
            get { return this._relativePositionMargin; }
            set { this._relativePositionMargin = value; }
        }

        public string AssemblyDocument
        {
            get { return this._assemblyDocument; }
            set { this._assemblyDocument = value; }
        }

        /// <summary>
        /// Defaults to -1 and changes only through this setter or deserialization.
        /// </summary>
        public long VaultParentAssemblyID
        {
            get { return _vaultParentAssemblyID; }
            set { this._vaultParentAssemblyID = value; }
        }

        public WatermarkTypeEnum WatermarkType
        {
            get { return this._watermarkType; }
            set { this._watermarkType = value; }
        }

        /// <summary>
        /// The default has two elements, but the setter accepts an array of any length, or null.
        /// </summary>
        public string[] PreAndPostText
        {
            get { return this._PreAndPostText; }
            set { this._PreAndPostText = value; }
        }
    }
}
