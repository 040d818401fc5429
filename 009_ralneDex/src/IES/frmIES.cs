/*
 * Loads a photometric IES file and turns it into an Inventor part occurrence that carries its
 * data. The browse button fills the path box, and the read button parses that file into the shared
 * _data field and remembers its path. CreateLightSource depends on that loaded data. It copies a
 * template part, inserts it into the assembly, draws intensity axes from _data through
 * UpdateWorkAxes, and stores _data, the path and the caller's settings as attributes on the new
 * occurrence. The static helpers UpdateWorkAxes, GetScaleFactor and the private
 * CalculateTargetVectors work only on their arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ralneDex.TORDARIX_Controls;
using Inventor;
using OpticData;
using System.IO;

namespace ralneDex.IES
{
    public class frmIES : Form
    {
        #region Fields
        OpenFileDialog ofdIES;

        Button cmdFileLocation;

        TORDARIX_TextBox txtPath;

        Button cmdRead;

        /// <summary>
        /// Parsed table from the last ReadIES_File call; it stays null until a file is read and
        /// must be set before CreateLightSource runs, because the axes and the stored attribute are
        /// both built from it.
        /// </summary>
        internal TORDARIX_IES Data
        {
            get { return _data; }
            set { _data = value; }
        }
        TORDARIX_IES _data = null;
        /// <summary>
        /// Path given to the last ReadIES_File call, kept beside _data so the occurrence records
        /// which file its data came from.
        /// </summary>
        string filePath = "";

        Button cmdCreateLightSource;

        TORDARIX_TextBox txtLightSourceName;
        private Label label2;
        private Label label1;

        #endregion
        #region .NET Things
        private System.ComponentModel.IContainer components = null;

        public frmIES()
        {
            InitializeComponent();
        }
        #endregion
        private void cmdFileLocation_Click(object sender, EventArgs e)
        {
            // The dialog is parented to the Inventor main window so it opens modal over it;
            // cancelling leaves the path box unchanged.
            if (ofdIES.ShowDialog(TORDARIX_Utility.InvMainFrame) == DialogResult.OK)
            {
                txtPath.Text = ofdIES.FileName;
            }
        }

        private void cmdRead_Click(object sender, EventArgs e)
        {
            // Reads whatever is in the box, whether typed or filled in by the browse button.
            ReadIES_File(txtPath.Text);
        }

        /// <summary>
        /// Replaces both _data and filePath; if the TORDARIX_IES constructor throws, neither field
        /// changes because the assignments are never reached.
        /// </summary>
        public void ReadIES_File(string Path)
        {
            _data = new TORDARIX_IES(Path);
            filePath = Path;
        }

        /// <summary>
        /// Builds a light-source occurrence in three stages: make a part file for it, place and
        /// draw it, then tag it with attributes. The template is opened hidden, and
        /// createCurrentOccurrenceName derives the target path from the template and argName. The
        /// method returns null if that derivation fails or the copy can't be saved, and a file
        /// already present at that path is used as it is rather than overwritten. Example: with
        /// SelectedPlanes {0, 2} and bPartialDistribution false, the occurrence gets those indices
        /// as a serialized byte array and the string "False".
        /// </summary>
        public ComponentOccurrence CreateLightSource(string argName, TORDARIX_Spectrum spectrum, AssemblyComponentDefinition AssemblyDefinition, Matrix insertionPoint, int[] SelectedPlanes, bool bPartialDistribution, string TemplateFileName)
        {
            Document document = TORDARIX_Utility.InvApp.Documents.Open(TemplateFileName, false);
            string path = "";
            if (!TORDARIX_Utility.createCurrentOccurrenceName(TemplateFileName, argName, ref path))
            {
                return null;
            }
            if (!System.IO.File.Exists(path))
            {
                try
                {
                    // Silent mode suppresses Inventor's dialogs during the save; the finally block
                    // switches it off whether the save succeeded or threw.
                    TORDARIX_Utility.InvApp.SilentOperation = true;
                    document.SaveAs(path, false);
                }
                catch
                {
                    MessageBox.Show(string.Format("Error creating File {0}", path), "TORDARIX LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                }
                finally
                {
                    TORDARIX_Utility.InvApp.SilentOperation = false;
                }

            }
            // Closes the template with skip-save set, so the template file itself is left as it
            // was; the occurrence is then added from the copy at path.
            document.Close(true);
            ComponentOccurrence newOccurrence = AssemblyDefinition.Occurrences.Add(path, insertionPoint);
            // Deferred update is switched on while the axes are rebuilt, and the user's previous
            // setting is put back afterwards.
            bool deferOccurrences = TORDARIX_Utility.InvApp.AssemblyOptions.DeferUpdate;
            TORDARIX_Utility.InvApp.AssemblyOptions.DeferUpdate = true;
            UpdateWorkAxes(_data, newOccurrence);

            TORDARIX_Utility.InvApp.AssemblyOptions.DeferUpdate = deferOccurrences;

            this.Cursor = Cursors.WaitCursor;
            // The whole IES object is serialized into one byte-array attribute; the wait cursor
            // covers the time this takes.
            TORDARIX_LightSourceIES.SaveDataToOccurrence<TORDARIX_IES>(_data, newOccurrence, "FX64_IES_Data");
            this.Cursor = Cursors.Default;

            (newOccurrence.Definition.Document as PartDocument).Save();
            // Reuses the attribute set when its name is already taken and creates it otherwise, so
            // the attributes below have a set to go into.
            AttributeSet Barr = null;

            if (newOccurrence.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                Barr = newOccurrence.AttributeSets.get_Item("FX64_Optic_Attributes");
            }
            else
            {
                Barr = newOccurrence.AttributeSets.Add("FX64_Optic_Attributes", false);
            }


            if (Barr != null)
            {
                // A fresh GUID is made on every call, so two light sources made from the same file
                // still get different identifiers; the intensity comes from
                // spectrum.RelativePower.
                newOccurrence.SetAttribute("FX64_LightSource_GUID", System.Guid.NewGuid().ToString(), ValueTypeEnum.kStringType);
                newOccurrence.SetAttribute("FX64_LightSource_SpectrumName", spectrum.Name, ValueTypeEnum.kStringType);
                newOccurrence.SetAttribute("FX64_LightSource_Intensity", spectrum.RelativePower, ValueTypeEnum.kStringType);
                newOccurrence.SetAttribute("IES_FileName", this.filePath, ValueTypeEnum.kStringType);

                newOccurrence.SetAttribute("FX64_LightSource_Type", "IES", ValueTypeEnum.kStringType);
                newOccurrence.SetAttribute("FX64_Type", "IESLightSource", ValueTypeEnum.kStringType);
                newOccurrence.SetAttribute("FX64_IESLightSource_SelectedPlanes", TORDARIX_Serialization.writeByteArray<int[]>(SelectedPlanes), ValueTypeEnum.kByteArrayType);
                newOccurrence.SetAttribute("FX64_IESLightSource_PartialDistribution", bPartialDistribution.ToString(), ValueTypeEnum.kStringType);

            }

            return newOccurrence;
        }

        /// <summary>
        /// Redraws the light distribution as work axes in the occurrence's part. Every axis that is
        /// not a coordinate-system element is deleted first. Then one axis is drawn from the part's
        /// first work point for each nonzero candela value, pointing along its emission direction
        /// and sized in proportion to its intensity. Only the 0 plane and, when the file has it,
        /// the 180 plane are drawn.
        /// </summary>
        internal static void UpdateWorkAxes(TORDARIX_IES data, ComponentOccurrence partOcc)
        {
         
            WorkAxis NewAxis = null;
            PartComponentDefinition partDef = partOcc.Definition as PartComponentDefinition;
            foreach (WorkAxis item in partDef.WorkAxes)
            {
                if (item.IsCoordinateSystemElement) continue;
                item.Delete(false);
            }

            // The reference length is the diagonal of the parent's range box divided by 15, so the
            // strongest direction is drawn at one fifteenth of the assembly's size; a diagonal of
            // 30 gives 2.
            double maximumLength = TORDARIX_Math.GetVectorLength(TORDARIX_Math.VectorTo(new double[] { partOcc.Parent.RangeBox.MaxPoint.X, partOcc.Parent.RangeBox.MaxPoint.Y, partOcc.Parent.RangeBox.MaxPoint.Z }, new double[] { partOcc.Parent.RangeBox.MinPoint.X, partOcc.Parent.RangeBox.MinPoint.Y, partOcc.Parent.RangeBox.MinPoint.Z }));
            maximumLength /= 15;

            // With that length of 2 and a peak of 500 candela the factor is 0.004, so a 250
            // candela value gives an axis 1 long.
            double directionIntensity = GetScaleFactor(data.CandelaValues, maximumLength);

            List<string> usedNames = new List<string>();
            string vName = "";
            string name = "";
            double[] SortedSections = null;

            // The 180 plane is drawn only when the file contains it. Its candela values are taken
            // from the data row found for 180.
            if (data.HorizontalAngles.Contains(180))
            {
                SortedSections = new double[] { 0, 180 };
            }
            else
            {
                SortedSections = new double[] { 0 };
            }
            double[] newDirection = null;
            for (int sectionNumber = 0; sectionNumber < SortedSections.Length; sectionNumber++)
            {
                // Section 0 reads candela row 0, the first horizontal plane in the file, while
                // section 180 finds its row by looking up the angle's value.
                int dataRow = sectionNumber == 0 ? 0 : data.HorizontalAngles.ToList().IndexOf(180);
                for (int count = 0; count < data.VerticalAngles.Count; count++)
                {
                    // Vertical angle as the first spherical angle, plane angle as the second, and
                    // candela times the scale factor as the radius, with degrees converted to
                    // radians.
                    newDirection = TORDARIX_Math.SphericalToCartesian(data.VerticalAngles[count] / 180 * Math.PI, SortedSections[sectionNumber] / 180 * Math.PI, directionIntensity * data.CandelaValues[dataRow][count]);
                    // A zero candela value gives a zero vector, which has no direction to build a
                    // unit vector from, so no axis is drawn for it.
                    if (TORDARIX_Math.GetVectorLength(newDirection) == 0)
                        continue;
                    // The axis passes through the first work point along the unit direction;
                    // SetSize then bounds it from that point to the scaled tip, so its visible
                    // length shows the intensity.
                    NewAxis = partDef.WorkAxes.AddFixed(partDef.WorkPoints[1].Point, TORDARIX_Utility.InvApp.TransientGeometry.CreateUnitVector(newDirection[0], newDirection[1], newDirection[2]),false); 
                    NewAxis.SetSize(partDef.WorkPoints[1].Point, TORDARIX_Utility.InvApp.TransientGeometry.CreatePoint(newDirection[0], newDirection[1], newDirection[2]));
                    // Names are the vertical angle plus a counter, so the 45 degree axis of plane
                    // 0 becomes 45°:1 and that of plane 180 becomes 45°:2, keeping every name
                    // unique within one rebuild.
                    vName = data.VerticalAngles[count].ToString() + "°";
                    name = vName + ":1";
                    int number = 1;
                    while (usedNames.Contains(name))
                    {
                        number++;
                        name = vName + ":" + number;
                    }
                    vName = name;
                    usedNames.Add(vName);
                    NewAxis.Name = vName;
                }
            }
        }

        /// <summary>
        /// Divides the target length by the largest candela value in the whole table, so that value
        /// maps to exactly MaximumValue. An empty table makes Max throw; a largest value of 0
        /// divides by zero and yields infinity or NaN, as double division does.
        /// </summary>
        public static double GetScaleFactor(List<List<double>> AllValues, double MaximumValue)
        {
            return MaximumValue / AllValues.Select(values => values.Max()).Max();
        }

        /// <summary>
        /// Maps each horizontal angle in degrees to a point on the square whose sides lie at x = ±1
        /// and y = ±1. Angles 0, 90, 180 and 270 go to the side midpoints listed below. Angles in
        /// between start at the previous midpoint and move along that side by the tangent of the
        /// remaining angle. Example: 45 starts at (0,-1,0) and moves tan 45 = 1 along +x, giving
        /// (1,-1,0). Angles below 0, and those from 360 up, add no entry.
        /// </summary>
        private List<double[]> CalculateTargetVectors(double[] sections)
        {
            //value 1,0,0 -> pos x-axis
            //-1,0,0 -> neg x-axis
            //0,1,0 -> neg y-axis
            //0,-1,0 -> pos y-axis

            List<double[]> targets = new List<double[]>();
            double[] rootPoint = new double[3];

            double Angle = 0;

            for (int k = 0; k < sections.Length; k++)
            {
                if (sections[k] == 0)
                {
                    targets.Add(new double[] { 0, -1, 0 });
                    continue;
                }
                if (sections[k] == 90)
                {
                    targets.Add(new double[] { 1, 0, 0 });
                    continue;
                }
                if (sections[k] == 180)
                {
                    targets.Add(new double[] { 0, 1, 0 });
                    continue;
                }
                if (sections[k] == (180 + 90))
                {
                    targets.Add(new double[] { -1, 0, 0 });
                    continue;
                }

                if (sections[k] > 0 && sections[k] < 90)
                {
                    rootPoint = new double[3] { 0, -1, 0 };
                    Angle = sections[k];
                    targets.Add(TORDARIX_Math.TranslatePoint(rootPoint, TORDARIX_Math.SetVectorLength(new double[] { 1, 0, 0 }, (Math.Tan((Angle) / 180d * Math.PI)))));
                }
                if (sections[k] > 90 && sections[k] < (180))
                {
                    rootPoint = new double[3] { 1, 0, 0 };
                    Angle = sections[k] - 90;
                    targets.Add(TORDARIX_Math.TranslatePoint(rootPoint, TORDARIX_Math.SetVectorLength(new double[] { 0, 1, 0 }, (Math.Tan((Angle) / 180d * Math.PI)))));
                }
                if (sections[k] > 180 && sections[k] < 270)
                {
                    rootPoint = new double[3] { 0, 1, 0 };
                    Angle = sections[k] - 180;
                    targets.Add(TORDARIX_Math.TranslatePoint(rootPoint, TORDARIX_Math.SetVectorLength(new double[] { -1, 0, 0 }, (Math.Tan((Angle) / 180d * Math.PI)))));
                }
                if (sections[k] > (180 + 90) && sections[k] < (180 + 180))
                {
                    rootPoint = new double[3] { -1, 0, 0 };
                    Angle = sections[k] - (180 + 90);
                    targets.Add(TORDARIX_Math.TranslatePoint(rootPoint, TORDARIX_Math.SetVectorLength(new double[] { 0, -1, 0 }, (Math.Tan((Angle) / 180d * Math.PI)))));
                }

            }
            return targets;
        }

        #region .NET Things
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the file dialog is filtered to .ies files, and the path and name boxes
        /// start with preset text.
        /// </summary>
        private void InitializeComponent()
        {
            this.ofdIES = new System.Windows.Forms.OpenFileDialog();
            this.cmdFileLocation = new System.Windows.Forms.Button();
            this.txtPath = new ralneDex.TORDARIX_Controls.TORDARIX_TextBox();
            this.cmdRead = new System.Windows.Forms.Button();
            this.cmdCreateLightSource = new System.Windows.Forms.Button();
            this.txtLightSourceName = new ralneDex.TORDARIX_Controls.TORDARIX_TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ofdIES
            // 
            this.ofdIES.FileName = "openFileDialog1";
            this.ofdIES.Filter = "IES|*.ies";
            this.ofdIES.InitialDirectory = "\"C:\\Users\\jdoe\\Desktop\"";
            // 
            // cmdFileLocation
            // 
            this.cmdFileLocation.Location = new System.Drawing.Point(430, 9);
            this.cmdFileLocation.Name = "cmdFileLocation";
            this.cmdFileLocation.Size = new System.Drawing.Size(30, 23);
            this.cmdFileLocation.TabIndex = 0;
            this.cmdFileLocation.Text = "...";
            this.cmdFileLocation.UseVisualStyleBackColor = true;
            this.cmdFileLocation.Click += new System.EventHandler(this.cmdFileLocation_Click);
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(12, 12);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(412, 20);
            this.txtPath.TabIndex = 1;
            this.txtPath.Text = "C:\\Users\\jdoe\\Desktop\\ERCO_33497000_1xHIT-DE-CE_70W_shield-open.IES";
            // 
            // cmdRead
            // 
            this.cmdRead.Location = new System.Drawing.Point(346, 38);
            this.cmdRead.Name = "cmdRead";
            this.cmdRead.Size = new System.Drawing.Size(114, 23);
            this.cmdRead.TabIndex = 2;
            this.cmdRead.Text = "Read IES Data";
            this.cmdRead.UseVisualStyleBackColor = true;
            this.cmdRead.Click += new System.EventHandler(this.cmdRead_Click);
            // 
            // cmdCreateLightSource
            // 
            this.cmdCreateLightSource.Location = new System.Drawing.Point(0, 0);
            this.cmdCreateLightSource.Name = "cmdCreateLightSource";
            this.cmdCreateLightSource.Size = new System.Drawing.Size(75, 23);
            this.cmdCreateLightSource.TabIndex = 7;
            // 
            // txtLightSourceName
            // 
            this.txtLightSourceName.Location = new System.Drawing.Point(15, 77);
            this.txtLightSourceName.Name = "txtLightSourceName";
            this.txtLightSourceName.Size = new System.Drawing.Size(448, 20);
            this.txtLightSourceName.TabIndex = 4;
            this.txtLightSourceName.Text = "Test.ipt";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(164, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Filename for Light Source Object:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(76, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(348, 25);
            this.label1.TabIndex = 8;
            this.label1.Text = "DIALOG WIRD NICHT BENUTZT";
            // 
            // frmIES
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 141);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtLightSourceName);
            this.Controls.Add(this.cmdCreateLightSource);
            this.Controls.Add(this.cmdRead);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.cmdFileLocation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmIES";
            this.Text = "frmIES";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

}
