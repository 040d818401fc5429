/*
 * Reads a tab-separated mirror catalogue, turns each data row into one Model per listed material,
 * then pushes a chosen model's numbers into an Inventor part. The DataPath setter does all the
 * parsing, and the constructor assigns it, so building the object reads the file. Each Model holds
 * ten Parameters in a fixed order (Angle, Diameter, PFL, EFL, Y_Offset, A_, B_, C_, Material,
 * Stock Number) that matches the ten Headers, and ToString and the list view rely on those
 * positions. SetParameters converts the ModelParameter entries and hands them to the delegate
 * given at construction, applies a render style for the material, and refreshes the part and the
 * view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ralneDex.ParbolicMirrorParameters
{
    internal class ModelSpecifications
    {
        /// <summary>
        /// Receives parameter names and their converted values as parallel arrays of equal length;
        /// SetParameters is its only caller here.
        /// </summary>
        internal delegate void DUpdateParam(string[] sParamNames, double[] oParamValues);

        private ModelSpecifications.DUpdateParam updateParam;

        /// <summary>
        /// Part is set first, and assigning DataPath then reads and parses the whole file, so
        /// Headers, Materials and Models are filled before the constructor returns.
        /// </summary>
        internal ModelSpecifications(Inventor.PartDocument oPart, string sDataPath, ModelSpecifications.DUpdateParam updateParam)
        {
            Part = oPart;
            DataPath = sDataPath;
            this.updateParam = updateParam;
        }

        internal List<Model> Models
        {
            get { return models; }
            set { models = value; }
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
                // Name becomes the file name without extension, and the parser below uses it to
                // recognise the line that starts each new angle block.
                Name = Path.GetFileNameWithoutExtension(dataPath);

                // The file is read as follows: the first line is skipped, the second holds column
                // headers, the third holds tab-separated material names, and the rest are blocks
                // that each start with a line containing Name, followed by data rows.
                StreamReader sr = new StreamReader(dataPath, Encoding.ASCII);
                sr.ReadLine();
                this.GetHeaders(sr.ReadLine());
                this.GetMaterials(sr.ReadLine());

                char cTab = Convert.ToChar(9);
                string sLine = sr.ReadLine();
                while (!sr.EndOfStream)
                {
                    // The angle is the first two characters of the block line's first field, so a
                    // line beginning "30" gives "30"; it stays a string.
                    string sAngle = sLine.Split(cTab)[0].Substring(0, 2);

                    // Data rows are read until one contains Name; that line ends the inner loop
                    // and stays in sLine, so the outer loop takes the next block's angle from it.
                    while (!sr.EndOfStream)
                    {
                        sLine = sr.ReadLine();
                        if (sLine.Contains(this.Name))
                            break;

                        // Each row needs at least 7 plus the material count fields: seven
                        // geometric values followed by one stock number per material column.
                        string[] sValues = sLine.Split(cTab);

                        // One model is made per material per row, so 4 rows with 3 materials give
                        // 12 models that share geometry but differ in Material and Stock Number.
                        foreach (string sMaterial in this.Materials)
                        {
                            Model oModel = new Model();
                            oModel.Parameters.Add(new Parameter("Angle", sAngle, ParameterType.ModelParameter));
                            oModel.Parameters.Add(new Parameter("Diameter", sValues[0], ParameterType.ModelParameter));
                            oModel.Parameters.Add(new Parameter("PFL", sValues[1], ParameterType.ModelParameter));
                            oModel.Parameters.Add(new Parameter("EFL", sValues[2], ParameterType.ReferenceParameter));
                            oModel.Parameters.Add(new Parameter("Y_Offset", sValues[3], ParameterType.ModelParameter));
                            oModel.Parameters.Add(new Parameter("A_", sValues[4], ParameterType.ModelParameter));
                            oModel.Parameters.Add(new Parameter("B_", sValues[5], ParameterType.ReferenceParameter));
                            oModel.Parameters.Add(new Parameter("C_", sValues[6], ParameterType.ReferenceParameter));
                            oModel.Parameters.Add(new Parameter("Material", sMaterial, ParameterType.Material));
                            // Stock numbers follow the seven geometric columns in material order;
                            // with materials A, B and C, material B reads sValues[8]. A material
                            // name listed twice finds its first position through IndexOf, so both
                            // copies read the same column.
                            oModel.Parameters.Add(new Parameter("Stock Number", sValues[7 + this.Materials.IndexOf(sMaterial)], ParameterType.StockNumber));
                            Models.Add(oModel);
                        }
                    }
                }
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

        /// <summary>
        /// Builds the ten column titles: a fixed angle title, the first seven fields of the header
        /// line, then Material and Stock Number, in the same order as each model's parameters. The
        /// header line must have at least seven fields.
        /// </summary>
        private void GetHeaders(string sHeaders)
        {
            this.Headers = new List<string>();
            string[] sValues = sHeaders.Split(Convert.ToChar(9));
            this.Headers.Add("Angle (°)");
            for (int i = 0; i < 7; i++)
            {
                this.Headers.Add(sValues[i]);
            }
            this.Headers.Add("Material");
            this.Headers.Add("Stock Number");
        }

        /// <summary>
        /// Every tab-separated field of the material line becomes a material, including empty
        /// fields between doubled tabs, and the count decides how many models each row yields.
        /// </summary>
        private void GetMaterials(string sMaterials)
        {
            this.Materials = new List<string>();
            string[] sValues = sMaterials.Split(Convert.ToChar(9));
            for (int i = 0; i < sValues.Length; i++)
            {
                this.Materials.Add(sValues[i]);
            }
        }

        /// <summary>
        /// Only ModelParameter entries reach the delegate; the ReferenceParameter values (EFL, B_,
        /// C_) and the stock number are listed but never sent.
        /// </summary>
        public void SetParameters(Model oModel)
        {
            List<string> parameterNames = new List<string>();
            List<double> parameterValues = new List<double>();

            foreach (Parameter item in oModel.Parameters)
            {
                if (item.Type == ParameterType.ModelParameter)
                {
                    parameterNames.Add(item.Name);
                    // Value hands the number back with dots turned into commas; it is read with the
                    // dot again, whatever the culture. Angle goes from degrees to radians (30 →
                    // 0.5236), and every other value is divided by 10 (50.8 → 5.08).
                    double number = Double.Parse(item.Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                    parameterValues.Add(item.Name == "Angle" ? number * Math.PI / 180 : number / 10);
                }
                else if (item.Type == ParameterType.Material && this.Part != null)
                {
                    try
                    {
                        switch (item.Value)
                        {
                            case "Protected Aluminum":
                                Part.ActiveRenderStyle = Part.RenderStyles[("Aluminum - Polished")];
                                break;
                            case "Protected Gold":
                                Part.ActiveRenderStyle = Part.RenderStyles[("Gold - Metal")];
                                break;
                            case "Bare Gold":
                                Part.ActiveRenderStyle = Part.RenderStyles[("Gold")];
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        TORDARIX_Utility.LogException(ex);
                        continue;
                    }
                }
            }

            // The delegate is skipped when no model parameter was collected.
            if (parameterNames.Count > 0)
                this.updateParam(parameterNames.ToArray(), parameterValues.ToArray());

            if (this.Part != null)
                this.Part.Update();

            // The active view is refreshed even when there is no part.
            TORDARIX_Utility.InvApp.ActiveView.Update();
        }

        private Inventor.PartDocument part;
        private string name;
        private string dataPath;
        private List<string> materials = new List<string>();
        private List<string> headers = new List<string>();
        private List<Model> models = new List<Model>();
    }

    internal class Parameter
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

    internal class Model
    {
        internal List<Parameter> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public override string ToString()
        {
            // Builds the window title from the positions Diameter, PFL, Angle and Material, with
            // dots shown as commas, for example "50,8 x 25,4 30° ..." followed by the mirror text
            // and the material.
            return Parameters[1].Value + " x " + Parameters[2].Value + " " + Parameters[0].Value + "° " + TORDARIX_Utility.T("off-axis parabolischer Metallspiegel, ", Lang.Tr("off-axis parabolic metal mirror, ")) + Parameters[8].Value;
        }

        private List<Parameter> parameters = new List<Parameter>();
    }
}
