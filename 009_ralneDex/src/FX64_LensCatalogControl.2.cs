/*
 * Shows a manufacturer drop-down and a list of that manufacturer's catalog lenses, and on "Insert
 * new" builds an Inventor part for each element of the chosen lens and chains the parts with
 * insert constraints. Loading fills the drop-down from the shared catalog, and selecting index 0
 * then fills the list; selecting a row stores its Lens, which InsertStandardLensGroup reads. Each
 * element becomes a parameter set passed to CreateNewOccurrence with a template part chosen by
 * lens type, and each element after the first is constrained to the one before it. Style and
 * language are applied once in the constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using OpticData;
using ralneDex.FX64_Controls;

namespace ralneDex
{
	/// <summary>
	/// Lists the catalog lenses of a manufacturer and inserts the selected lens group.
	/// </summary>
	[Serializable()]
	public class FX64_LensCatalogControl: System.Windows.Forms.UserControl, FX64_IPresentationStyle, FX64_ILocalizable
    {
	




		private System.Windows.Forms.Panel panel1;

		private FX64_ButtonMiddle cmdInsertNew;
		private System.Windows.Forms.ListView lvwLenses;
		private System.Windows.Forms.ColumnHeader clmName;
		private System.Windows.Forms.ColumnHeader clmEFL;
		private System.Windows.Forms.ColumnHeader clmEPD;

		private System.Windows.Forms.ComboBox cmbManufacturers;
		private System.Windows.Forms.Label lblEPD;

		private System.Windows.Forms.Label lblEFL;

		private System.Windows.Forms.Label labName;

		/// <summary>
		/// Set on load from FX64_Utility.LensCatalog and used only to fill the manufacturer
		/// drop-down.
		/// </summary>
		private OpticData.LensCatalog _lensCatalog = null;
		/// <summary>
		/// The lens of the selected list row, or null when no row is selected or the manufacturer
		/// changes; insertion does nothing while it is null.
		/// </summary>
		private OpticData.Lens _selectedLens = null;
		private FX64_ButtonMiddle fX64_ButtonMiddle1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FX64_LensCatalogControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// These run after InitializeComponent because they set text and colors on the controls
			// it creates.
			InitializeLanguage();
            SetStyleToControl();
        }

		private void FX64_LensCatalogControl_Load(object sender, System.EventArgs e)
		{
			try
			{
				_lensCatalog = FX64_Utility.LensCatalog;
				cmbManufacturers.Items.Clear();
				foreach(LensManufacturer man in _lensCatalog.Manufacturers)
				{
					cmbManufacturers.Items.Add(man);
				}

				// Setting the index raises SelectedIndexChanged, which fills the lens list; with
				// no manufacturers this throws, and the catch only logs it, leaving the list
				// empty.
				cmbManufacturers.SelectedIndex = 0;
            }
			catch
			{
				FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load");
            }
		}

		internal void InsertStandardLensGroup()
		{
			if (_selectedLens != null)
			{
				// Occurrences placed so far in this call, in element order; the last entry is the
				// neighbour the next element is constrained to.
				List<Inventor.ComponentOccurrence> addedOccurrences = new List<Inventor.ComponentOccurrence>();
				foreach(LensData ld in _selectedLens.Lenses)
				{
					FX64_IControlParameters ctlParmas = new FX64_ControlParameterClass();
					ctlParmas.ControlParameters = new List<FX64_Parameter>();
					// Catalog values are divided by ten before they become template parameters,
					// e.g. a Radius1 of 25 becomes 2.5; the thickness is passed under the name
					// "distance".
					ctlParmas.ControlParameters.Add(new FX64_Parameter("radius1", ld.Radius1 / 10.0));
					ctlParmas.ControlParameters.Add(new FX64_Parameter("radius2", ld.Radius2 / 10.0));
					ctlParmas.ControlParameters.Add(new FX64_Parameter("distance", ld.Thickness / 10.0));
					ctlParmas.ControlParameters.Add(new FX64_Parameter("diameter", ld.Diameter / 10.0));
					string strFilePath = "";
					Inventor.ComponentOccurrence curOccurrence = null;
					Inventor.Matrix mat = FX64_Utility.InvApp.TransientGeometry.CreateMatrix();
					// The template folder suffix is the Inventor major version plus 1996, e.g.
					// major 25 gives "2021", so the folder read is Optik_Vorlagen_2021.
					string strInvVersionTimeStamp = (FX64_Utility.InvApp.SoftwareVersion.Major + 1996).ToString();
					switch (ld.LensType)
					{
						case Lens.LensType.Concave:
							{
								strFilePath = System.IO.Path.Combine(FX64_Utility.SystemFolder, @"Optik_Vorlagen_" + strInvVersionTimeStamp + @"\bikonkav.ipt");
								curOccurrence = FX64_Utility.CreateNewOccurrence(ctlParmas, ld.GlassType, strFilePath, "Biconcave", "Biconcave", mat, null);
								break;
							}
						case Lens.LensType.Convex:
							{
								strFilePath = System.IO.Path.Combine(FX64_Utility.SystemFolder, @"Optik_Vorlagen_" + strInvVersionTimeStamp + @"\bikonvex.ipt");
								curOccurrence = FX64_Utility.CreateNewOccurrence(ctlParmas, ld.GlassType, strFilePath, "Biconvex", "Biconvex", mat, null);
								break;
							}
						case Lens.LensType.Meniscus:
							{
								strFilePath = System.IO.Path.Combine(FX64_Utility.SystemFolder, @"Optik_Vorlagen_" + strInvVersionTimeStamp + @"\meniskus.ipt");
								curOccurrence = FX64_Utility.CreateNewOccurrence(ctlParmas, ld.GlassType, strFilePath, "Meniscus", "Meniscus", mat, null);
								break;
							}
					}
					// The new part is left ungrounded so the insert constraint below can position
					// it, and its glass type is also stored as an FX64_Material attribute.
					curOccurrence.Grounded = false;
					curOccurrence.SetAttribute("FX64_Material", ld.GlassType, Inventor.ValueTypeEnum.kStringType);
					Inventor.ComponentOccurrence prevOccurrence = null;
					if (addedOccurrences.Count > 0)
						prevOccurrence = addedOccurrences[addedOccurrences.Count - 1];

					addedOccurrences.Add(curOccurrence);
					if (prevOccurrence != null)
					{
						// The offset is the previous element's thickness minus this element's
						// XPosition, divided by ten, e.g. thickness 50 and XPosition 20 give 3.0.
						double dOffset = ((double)_selectedLens.Lenses[_selectedLens.Lenses.IndexOf(ld) - 1].Thickness - (double)ld.XPosition) / 10.0;
						constrainOccurrences(prevOccurrence, curOccurrence, dOffset);
					}

				}
				// Runs once per insertion, after every element has been placed and constrained.
				if (FX64_Utility.LambdaSpectApplication.BrowserDialog != null)
				{
					FX64_Utility.LambdaSpectApplication.BrowserDialog.SaveDocumentData();
					FX64_Utility.LambdaSpectApplication.BrowserDialog.LoadDocumentData();
				}
			}
		}
		/// <summary>
		/// Joins the first edge of the previous part's face tagged Front to the first edge of the
		/// current part's face tagged Back with an insert constraint at argDistance. When the
		/// active document is not an assembly nothing happens; a failing constraint call is logged
		/// and the part stays unconstrained.
		/// </summary>
		private void constrainOccurrences(Inventor.ComponentOccurrence previousOccurrence, Inventor.ComponentOccurrence curOccurrence, double argDistance)
		{
			Inventor.AssemblyDocument assemblyDoc = FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument;
			if (assemblyDoc != null)
			{
				// Edges is indexed from 1, as Inventor collections are.
				object object1 = FX64_Utility.GetFaceByAttribute(previousOccurrence, "FX64_FaceName", "Front", true).Edges[1];
				object object2 = FX64_Utility.GetFaceByAttribute(curOccurrence, "FX64_FaceName", "Back", true).Edges[1];
				try
				{
					assemblyDoc.ComponentDefinition.Constraints.AddInsertConstraint(object1, object2, false, argDistance, null, null);
				}
				catch
				{
					FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load > constrainOccurrences");
				}
			}
		}
		private void cmbManufacturers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The old selection is cleared because the rows it came from are removed; the list
				// is rebuilt between BeginUpdate and the EndUpdate in the finally block.
				lvwLenses.Items.Clear();
				_selectedLens = null;
				lvwLenses.BeginUpdate();
				// Each row holds name, focal length and pupil diameter as text, and its Tag keeps
				// the Lens for the selection handler; a null SelectedItem fails here and is
				// logged.
				foreach(Lens l in (cmbManufacturers.SelectedItem as LensManufacturer).Lenses)
				{
					ListViewItem curItem = new ListViewItem(new string[]{ l.LensModelName, l.EffectiveFocusLength.ToString(), l.EffectivePupilDiameter.ToString() } );
					curItem.Tag = l;
					lvwLenses.Items.Add(curItem);
				}

			}
			catch
			{
				FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load > cmbManufacturers_SelectedIndexChanged");
            }
			finally
			{
				lvwLenses.EndUpdate();
			}
		}

		private void lvwLenses_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// This handler is wired to SelectedIndexChanged. When no row is selected the
				// stored lens is cleared.
				_selectedLens = lvwLenses.SelectedItems.Count > 0 ? lvwLenses.SelectedItems[0].Tag as OpticData.Lens : null;
			}
			catch
			{
				FX64_Utility.Log("Exception in FX64_LensCatalogControl_Load > lvwLenses_SelectedIndexChanged");
            }
		}

		private void cmdInsertNew_Click(object sender, System.EventArgs e)
		{
			InsertStandardLensGroup();
		}
        

        #region Presentation style
		/// <summary>
		/// Sets this control's fore color and a dark or light background from the shared style,
		/// then gives every nested control the same colors and repaints.
		/// </summary>
		public void SetStyleToControl()
		{
			System.Drawing.Color curForeColor = FX64_Utility.ForeColor;
			FX64_LambdaSpectApplication.eBackColorStyle curBackStyle = FX64_Utility.BackColorStyle;
			this.ForeColor = curForeColor;
			if (curBackStyle == ralneDex.FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
			{
				BackColor = FX64_Utility.DarkBackground;
			}
			else
			{
				BackColor = FX64_Utility.LightBackground;
			}
			recursecontrols(this, curForeColor, curBackStyle);
            Invalidate();
		}

		/// <summary>
		/// Depth-first: each child gets the colors before its own children are visited, so the
		/// whole tree, including the list and drop-down, replaces its designer colors with one
		/// style.
		/// </summary>
		private void recursecontrols(System.Windows.Forms.Control parentControl, System.Drawing.Color foreColor, FX64_LambdaSpectApplication.eBackColorStyle backStyle)
		{
			foreach(System.Windows.Forms.Control childControl in parentControl.Controls)
			{
				childControl.ForeColor = foreColor;
				if (backStyle == ralneDex.FX64_LambdaSpectApplication.eBackColorStyle.DarkBackColor)
				{
					childControl.BackColor = FX64_Utility.DarkBackground;
				}
				else
				{
					childControl.BackColor = FX64_Utility.LightBackground;
				}
				if (childControl.Controls != null)
				{
					recursecontrols(childControl, foreColor, backStyle);
				}
			}
		}
        #endregion

        #region Localization	
		public void InitializeLanguage()
		{
			// Only "Deutsch" changes the button text; any other language keeps the designer text
			// "Insert new".
			if(FX64_Utility.Language=="Deutsch")
			{
            cmdInsertNew.Text = "Einfügen";
			}
		}
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// The designer component container is released only on an explicit Dispose, not from
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FX64_LensCatalogControl));
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblEPD = new System.Windows.Forms.Label();
			this.lblEFL = new System.Windows.Forms.Label();
			this.labName = new System.Windows.Forms.Label();
			this.cmdInsertNew = new FX64_Controls.FX64_ButtonMiddle();
			this.lvwLenses = new System.Windows.Forms.ListView();
			this.clmName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.clmEFL = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.clmEPD = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.cmbManufacturers = new System.Windows.Forms.ComboBox();
			this.fX64_ButtonMiddle1 = new FX64_Controls.FX64_ButtonMiddle();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.fX64_ButtonMiddle1);
			this.panel1.Controls.Add(this.lblEPD);
			this.panel1.Controls.Add(this.lblEFL);
			this.panel1.Controls.Add(this.labName);
			this.panel1.Controls.Add(this.cmdInsertNew);
			this.panel1.Controls.Add(this.lvwLenses);
			this.panel1.Controls.Add(this.cmbManufacturers);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.ForeColor = System.Drawing.SystemColors.Control;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(334, 309);
			this.panel1.TabIndex = 110;
			// 
			// lblEPD
			// 
			this.lblEPD.AutoSize = true;
			this.lblEPD.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEPD.Location = new System.Drawing.Point(249, 42);
			this.lblEPD.Name = "lblEPD";
			this.lblEPD.Size = new System.Drawing.Size(25, 13);
			this.lblEPD.TabIndex = 116;
			this.lblEPD.Text = "EPD";
			// 
			// lblEFL
			// 
			this.lblEFL.AutoSize = true;
			this.lblEFL.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblEFL.Location = new System.Drawing.Point(165, 42);
			this.lblEFL.Name = "lblEFL";
			this.lblEFL.Size = new System.Drawing.Size(22, 13);
			this.lblEFL.TabIndex = 115;
			this.lblEFL.Text = "EFL";
			// 
			// labName
			// 
			this.labName.AutoSize = true;
			this.labName.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labName.Location = new System.Drawing.Point(13, 42);
			this.labName.Name = "labName";
			this.labName.Size = new System.Drawing.Size(35, 13);
			this.labName.TabIndex = 114;
			this.labName.Text = "Name";
			// 
			// cmdInsertNew
			// 
			this.cmdInsertNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdInsertNew.AutoSize = true;
			this.cmdInsertNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdInsertNew.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.cmdInsertNew.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdInsertNew.Image = ((System.Drawing.Image)(resources.GetObject("cmdInsertNew.Image")));
			this.cmdInsertNew.Location = new System.Drawing.Point(152, 276);
			this.cmdInsertNew.MaximumSize = new System.Drawing.Size(80, 24);
			this.cmdInsertNew.MinimumSize = new System.Drawing.Size(80, 24);
			this.cmdInsertNew.Name = "cmdInsertNew";
			this.cmdInsertNew.Selected = false;
			this.cmdInsertNew.Size = new System.Drawing.Size(80, 24);
			this.cmdInsertNew.SuppressInventorSelectSetChanges = true;
			this.cmdInsertNew.TabIndex = 113;
			this.cmdInsertNew.Text = "Insert new";
			this.cmdInsertNew.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cmdInsertNew.Click += new System.EventHandler(this.cmdInsertNew_Click);
			// 
			// lvwLenses
			// 
			this.lvwLenses.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lvwLenses.AutoArrange = false;
			this.lvwLenses.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(53)), ((System.Byte)(56)), ((System.Byte)(57)));
			this.lvwLenses.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lvwLenses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmName,
            this.clmEFL,
            this.clmEPD});
			this.lvwLenses.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lvwLenses.FullRowSelect = true;
			this.lvwLenses.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lvwLenses.Location = new System.Drawing.Point(16, 63);
			this.lvwLenses.MultiSelect = false;
			this.lvwLenses.Name = "lvwLenses";
			this.lvwLenses.Size = new System.Drawing.Size(302, 210);
			this.lvwLenses.TabIndex = 112;
			this.lvwLenses.UseCompatibleStateImageBehavior = false;
			this.lvwLenses.View = System.Windows.Forms.View.Details;
			this.lvwLenses.SelectedIndexChanged += new System.EventHandler(this.lvwLenses_SelectedIndexChanged);
			// 
			// clmName
			// 
			this.clmName.Text = "Name";
			this.clmName.Width = 134;
			// 
			// clmEFL
			// 
			this.clmEFL.Text = "EFL";
			this.clmEFL.Width = 84;
			// 
			// clmEPD
			// 
			this.clmEPD.Text = "EPD";
			this.clmEPD.Width = 70;
			// 
			// cmbManufacturers
			// 
			this.cmbManufacturers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbManufacturers.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(53)), ((System.Byte)(56)), ((System.Byte)(57)));
			this.cmbManufacturers.DropDownHeight = 200;
			this.cmbManufacturers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbManufacturers.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmbManufacturers.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmbManufacturers.ForeColor = System.Drawing.SystemColors.Control;
			this.cmbManufacturers.FormattingEnabled = true;
			this.cmbManufacturers.IntegralHeight = false;
			this.cmbManufacturers.Location = new System.Drawing.Point(14, 17);
			this.cmbManufacturers.MaxDropDownItems = 30;
			this.cmbManufacturers.Name = "cmbManufacturers";
			this.cmbManufacturers.Size = new System.Drawing.Size(304, 21);
			this.cmbManufacturers.TabIndex = 111;
			this.cmbManufacturers.SelectedIndexChanged += new System.EventHandler(this.cmbManufacturers_SelectedIndexChanged);
			// 
			// fX64_ButtonMiddle1
			// 
			this.fX64_ButtonMiddle1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.fX64_ButtonMiddle1.AutoSize = true;
			this.fX64_ButtonMiddle1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.fX64_ButtonMiddle1.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.fX64_ButtonMiddle1.ForeColor = System.Drawing.SystemColors.Control;
			this.fX64_ButtonMiddle1.Image = ((System.Drawing.Image)(resources.GetObject("fX64_ButtonMiddle1.Image")));
			this.fX64_ButtonMiddle1.Location = new System.Drawing.Point(238, 276);
			this.fX64_ButtonMiddle1.MaximumSize = new System.Drawing.Size(80, 24);
			this.fX64_ButtonMiddle1.MinimumSize = new System.Drawing.Size(80, 24);
			this.fX64_ButtonMiddle1.Name = "fX64_ButtonMiddle1";
			this.fX64_ButtonMiddle1.Selected = false;
			this.fX64_ButtonMiddle1.Size = new System.Drawing.Size(80, 24);
			this.fX64_ButtonMiddle1.SuppressInventorSelectSetChanges = true;
			this.fX64_ButtonMiddle1.TabIndex = 117;
			this.fX64_ButtonMiddle1.Text = "Close";
			this.fX64_ButtonMiddle1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.fX64_ButtonMiddle1.Visible = false;
			// 
			// FX64_LensCatalogControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(53)), ((System.Byte)(56)), ((System.Byte)(57)));
			this.Controls.Add(this.panel1);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 8.25F);
			this.Name = "FX64_LensCatalogControl";
			this.Size = new System.Drawing.Size(334, 309);
			this.Load += new System.EventHandler(this.FX64_LensCatalogControl_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
        #endregion

	}
}
