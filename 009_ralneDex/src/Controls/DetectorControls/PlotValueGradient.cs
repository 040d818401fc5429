/*
 * Holds one set of plot gradient settings: a gradient image, four colors, on/off flags and percent
 * values for colors 3 and 4, and a selected checkbox index. The image and colors are kept only as
 * the byte arrays that FX64_Serialization.writeByteArray returns, in both the field defaults and
 * the full constructor. Flags, percents and the index are kept as plain values, and every property
 * is a plain get and set with no checks.
 */
using System.Drawing;

namespace ralneDex.Controls.DetectorControls
{
    public class PlotValueGradient
    {
        /// <summary>
        /// The default image is the HeatSpectrum resource bitmap. As a field initializer it runs
        /// before either constructor body, so the full constructor overwrites it afterwards.
        /// </summary>
        private byte[] selectedImage = FX64_Serialization.writeByteArray<Bitmap>(Properties.Resources.HeatSpectrum);

        /// <summary>
        /// The setter stores the given array reference as it is, with no copy, null check or size
        /// check. The four color arrays behave the same way.
        /// </summary>
        public byte[] SelectedImage
        {
            get
            {
                return selectedImage;
            }
            set
            {
                selectedImage = value;
            }
        }

        private bool color3Checked = false;

        public bool Color3Checked
        {
            get
            {
                return color3Checked;
            }
            set
            {
                color3Checked = value;
            }
        }

        private bool color4Checked = false;

        public bool Color4Checked
        {
            get
            {
                return color4Checked;
            }
            set
            {
                color4Checked = value;
            }
        }

        /// <summary>
        /// No range or order is enforced between Color3Percent and Color4Percent. By default color
        /// 3 has 30 and color 4 has 70, and both colors start unchecked.
        /// </summary>
        private double color3Percent = 30.0;

        public double Color3Percent
        {
            get
            {
                return color3Percent;
            }
            set
            {
                color3Percent = value;
            }
        }

        private double color4Percent = 70.0;

        public double Color4Percent
        {
            get
            {
                return color4Percent;
            }
            set
            {
                color4Percent = value;
            }
        }

        /// <summary>
        /// The default colors are black, white, green and red for colors 1 to 4, each converted to
        /// bytes the same way as the image.
        /// </summary>
        private byte[] lastColor1 = FX64_Serialization.writeByteArray<Color>(Color.Black);

        public byte[] LastColor1
        {
            get
            {
                return lastColor1;
            }
            set
            {
                lastColor1 = value;
            }
        }

        private byte[] lastColor2 = FX64_Serialization.writeByteArray<Color>(Color.White);

        public byte[] LastColor2
        {
            get
            {
                return lastColor2;
            }
            set
            {
                lastColor2 = value;
            }
        }

        private byte[] lastColor3 = FX64_Serialization.writeByteArray<Color>(Color.Green);

        public byte[] LastColor3
        {
            get
            {
                return lastColor3;
            }
            set
            {
                lastColor3 = value;
            }
        }

        private byte[] lastColor4 = FX64_Serialization.writeByteArray<Color>(Color.Red);
        public byte[] LastColor4
        {
            get
            {
                return lastColor4;
            }
            set
            {
                lastColor4 = value;
            }
        }

        private int selectedCheckboxIndex = 1;

        public int SelectedCheckboxIndex
        {
            get
            {
                return selectedCheckboxIndex;
            }
            set
            {
                selectedCheckboxIndex = value;
            }
        }

        /// <summary>
        /// Converts the bitmap and the four colors to byte arrays through the property setters and
        /// copies the other arguments unchanged, replacing every field default.
        /// </summary>
        public PlotValueGradient(Bitmap selectedImage, 
                                 Color lastColor1,
                                 Color lastColor2,
                                 Color lastColor3,
                                 Color lastColor4,
                                 int selectedCheckboxIndex,
                                 bool color3Checked,
                                 bool color4Checked,
                                 double color3Percent,
                                 double color4Percent)
        {
            this.SelectedImage = FX64_Serialization.writeByteArray<Bitmap>(selectedImage);
            this.LastColor1 = FX64_Serialization.writeByteArray<Color>(lastColor1);
            this.LastColor2 = FX64_Serialization.writeByteArray<Color>(lastColor2);
            this.LastColor3 = FX64_Serialization.writeByteArray<Color>(lastColor3);
            this.LastColor4 = FX64_Serialization.writeByteArray<Color>(lastColor4);
            this.SelectedCheckboxIndex = selectedCheckboxIndex;
            this.Color3Checked = color3Checked;
            this.Color4Checked = color4Checked;
            this.Color3Percent = color3Percent;
            this.Color4Percent = color4Percent;
        }
        /// <summary>
        /// Leaves every field at its initializer default, so a plain instance has the HeatSpectrum
        /// image, 30 and 70 percent, and index 1.
        /// </summary>
        public PlotValueGradient() { }
    }
}
