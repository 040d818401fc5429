/*
 * Reads a tab-separated data file of parabolic mirror variants into a list of models and pushes
 * one chosen model into an Inventor part. Setting DataPath does the reading: headers and materials
 * come from the second and third lines, then each angle section yields one model per data row and
 * material. SetParameters converts a model's numeric parameters, passes them to the delegate given
 * at construction, applies a material render style and updates the part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Inventor;
using FX64_Utility;

namespace ralneDex.ParbolicMirrorParameters
{
    class ModelSpecifications
    {
        /// <summary>
        /// Assigning DataPath runs the whole file read, so any open or parse error surfaces from
        /// this constructor.
        /// </summary>
        internal ModelSpecifications(Inventor.PartDocument oPart, string sDataPath, DUpdateParam updateParam)
        {
            this.Part = oPart;
            this.DataPath = sDataPath;
            this.updateParam = updateParam;
        }

        public Inventor.PartDocument Part
        {
            get { return part; }
            set { part = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string DataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = value;

                // The name also marks section lines: any later line containing it starts a new
                // angle section.
                Name = System.IO.Path.GetFileNameWithoutExtension(dataPath);

                System.IO.StreamReader oFileStream = new System.IO.StreamReader(dataPath, System.Text.Encoding.ASCII);

                oFileStream.ReadLine();

                GetHeaders(oFileStream.ReadLine());

                GetMaterials(oFileStream.ReadLine());

                char cTab = Convert.ToChar(9);

                string sLine = "";
                string[] spltLine;

                string sAngle = "";

                sLine = oFileStream.ReadLine();

                while (!oFileStream.EndOfStream)
                {
                    // The angle is the first two characters of the section line's first field, so
                    // a field beginning "45" gives "45".
                    sAngle = sLine.Split(cTab)[0].Substring(0, 2);

                    // Reads data rows until a line containing Name appears; that line stays in
                    // sLine and supplies the next angle.
                    while (!oFileStream.EndOfStream)
                    {
                        sLine = oFileStream.ReadLine();

                        if (sLine.Contains(Name)) break;

                        spltLine = sLine.Split(cTab);

                        // Each row becomes one model per material, so 4 rows and 3 materials add
                        // 12 models sharing the row's geometry.
                        foreach (string sMaterial in Materials)
                        {
                            Model oModel = new Model();
                            oModel.Parameters.Add(new Parameter("Angle", sAngle, ParameterType.ModelParameter));
                            oModel.Parameters.Add(new Parameter("Diameter", spltLine[0], ParameterType.ModelParameter));//is 1/10 in model!
                            oModel.Parameters.Add(new Parameter("PFL", spltLine[1], ParameterType.ModelParameter));//is 1/10 in model!
                            oModel.Parameters.Add(new Parameter("EFL", spltLine[2], ParameterType.ReferenceParameter));
                            oModel.Parameters.Add(new Parameter("Y_Offset", spltLine[3], ParameterType.ModelParameter));//is 1/10 in model!
                            oModel.Parameters.Add(new Parameter("A_", spltLine[4], ParameterType.ModelParameter));
                            oModel.Parameters.Add(new Parameter("B_", spltLine[5], ParameterType.ReferenceParameter));
                            oModel.Parameters.Add(new Parameter("C_", spltLine[6], ParameterType.ReferenceParameter));
                            oModel.Parameters.Add(new Parameter("Material", sMaterial, ParameterType.Material));
                            // Stock numbers follow the seven geometry columns in materials-line
                            // order, so the second material reads column 8. IndexOf returns the
                            // first match, so duplicate material names share one column.
                            oModel.Parameters.Add(new Parameter("Stock Number", spltLine[7 + Materials.IndexOf(sMaterial)], ParameterType.StockNumber));

                            // Models is not cleared, so setting DataPath again appends to earlier
                            // models while Headers and Materials are replaced.
                            Models.Add(oModel);
                        }

                    }
                }

                oFileStream.Close();
            }
        }
        public List<string> Materials
        {
            get { return materials; }
            set { materials = value; }
        }
        public List<string> Headers
        {
            get { return headers; }
            set { headers = value; }
        }
        internal List<Model> Models
        {
            get { return models; }
            set { models = value; }
        }

        /// <summary>
        /// Builds ten titles in the same order as each model's parameters: Angle, the first seven
        /// header fields, Material and Stock Number. The line needs at least seven tab fields.
        /// </summary>
        private void GetHeaders(string sHeaders)
        {

            Headers = new List<string>();

            string[] headers = sHeaders.Split(Convert.ToChar(9));

            Headers.Add("Angle (°)");

            for (int i = 0; i < 7; i++)
            {
                Headers.Add(headers[i]);
            }

            Headers.Add("Material");
            Headers.Add("Stock Number");

        }
        /// <summary>
        /// Every tab field becomes a material, empty ones included; the order fixes each material's
        /// stock number column.
        /// </summary>
        private void GetMaterials(string sMaterials)
        {
            Materials = new List<string>();

            string[] materials = sMaterials.Split(Convert.ToChar(9));

            for (int i = 0; i < materials.Length; i++)
            {
                Materials.Add(materials[i]);
            }
        }

        /// <summary>
        /// Only ModelParameter entries reach the delegate; reference and stock number entries are
        /// skipped, and the material only sets the render style.
        /// </summary>
        public void SetParameters(Model oModel)
        {

            List<string> sParamNames = new List<string>();
            // Kept parallel to sParamNames, so each value sits at its name's index.
            List<double> dParams = new List<double>();

            foreach (Parameter oParam in oModel.Parameters)
            {
                if (oParam.Type == ParameterType.ModelParameter)
                {
                    sParamNames.Add(oParam.Name);
                    // Value hands the number back with commas; it is read with the dot again, whatever
                    // the culture. Angle goes from degrees to radians, so 90 becomes about 1.5708. Other
                    // lengths are divided by 10, so a diameter of 25.4 becomes 2.54.
                    double dValue = double.Parse(oParam.Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                    dParams.Add(oParam.Name == "Angle" ? dValue * Math.PI / 180 : dValue / 10);

                }
                else if (oParam.Type == ParameterType.Material && Part != null)
                {
                    // Any failure while looking up or assigning a style is swallowed so the update
                    // still runs; other material names leave the style unchanged.
                    try
                    {
                        switch (oParam.Value)
                        {
                            case "Protected Aluminum":
                                Part.ActiveRenderStyle = Part.RenderStyles["Aluminum - Polished"];
                                break;
                            case "Protected Gold":
                                Part.ActiveRenderStyle = Part.RenderStyles["Gold - Metal"];
                                break;
                            case "Bare Gold":
                                Part.ActiveRenderStyle = Part.RenderStyles["Gold"];
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception)
                    {}
                }
            }

            // The delegate is skipped when no model parameters exist.
            if (sParamNames.Count > 0) updateParam(sParamNames.ToArray(), dParams.ToArray());

            if (Part != null) Part.Update();
            InvApp.ActiveView.Update();
        }

        /// <summary>
        /// Receives parallel arrays of names and converted values: the angle in radians, other
        /// values divided by ten.
        /// </summary>
        internal delegate void DUpdateParam(string[] sParamNames, double[] oParamValues);
        private DUpdateParam updateParam;
        private Inventor.PartDocument part;
        private string name;
        private string dataPath;
        private List<string> materials = new List<string>();
        private List<string> headers = new List<string>();
        private List<Model> models = new List<Model>();
    }

    /// <summary>
    /// One name and value pair from the data file, with the ParameterType that tells SetParameters
    /// how to use it.
    /// </summary>
    class Parameter
    {
        public Parameter(string sName, string sValue, ParameterType pType)
        {
            Name = sName;
            Value = sValue;
            Type = pType;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Value
        {
            // Returns dots as commas; SetParameters turns them back before parsing. The stored
            // text is unchanged.
            get { return value.Replace('.', ','); }
            set { this.value = value; }
        }
        internal ParameterType Type
        {
            get { return type; }
            set { type = value; }
        }

        private string name;
        private string value;
        private ParameterType type;
    }
}
