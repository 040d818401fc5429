/*
 * Lists the faces in the active assembly that match a reference face, and lets the user pick some
 * of them. A face matches if it is the same face in another occurrence of the reference face's
 * component, or if its rounded area equals the reference area and its normal lies within a maximum
 * angle. The search runs when the form is shown and again on Search. Matches are gathered in a
 * dictionary keyed by face proxy and then loaded into the list view, where each item's Tag holds
 * its proxy. While the select-in-Inventor box is checked, the list selection is mirrored into the
 * document's select set, and OK exposes the chosen proxies through SelectedFaces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ralneDex.FX64_Controls;
using Inventor;

namespace ralneDex.Dialogs;

public class frmSearchResults : FX64_WindowsForm, FX64_IFormWithSettings, FX64_ILocalizable
{
	/// <summary>
	/// Cached reference normal; a zero-length vector means it has not been computed yet.
	/// </summary>
	private double[] _compareFaceNormal = new double[3];

	private FaceProxy _compareFace;

	private IContainer components;

	private ListView lvwResults;

	private FX64_CheckBox chkReferences;

	private FX64_CheckBox chkGeometry;

	private ColumnHeader clmArea;

	private ColumnHeader clmAngle;

	private ColumnHeader clmNormal;

	private FX64_ButtonMiddle cmdOK;

	private FX64_ButtonMiddle cmdCancel;

	private FX64_ButtonMiddle cmdRepeatSearch;

	private Label lblDigits;

	public FX64_TextBox txtDigits;

	public FX64_TextBox txtAngle;

	private Label lblDeg;

	private List<FaceProxy> selectedFaces;

	private double[] parameters = new double[2];

	private double[] point = new double[3];

	private double[] MaxDeviation = new double[0];

	private SolutionNatureEnum[] sn = new SolutionNatureEnum[0];

	private double[] normal = new double[3];

	private Label lblAngle;

	private Label lblArea;

	private FX64_CheckBox chkSelectinInventor;

	private FX64_ButtonMiddle cmdSelectAll;

	public List<FaceProxy> SelectedFaces => selectedFaces;

	public double[] CompareFaceNormal
	{
		get
		{
			// Computed on first read only. After that the stored vector has non-zero length and is
			// returned without evaluating the face again.
			if (FX64_Math.GetVectorLength(_compareFaceNormal) == 0.0)
			{
				_compareFaceNormal = GetNormal(_compareFace);
			}
			return _compareFaceNormal;
		}
	}

	public FaceProxy CompareFace
	{
		get
		{
			return _compareFace;
		}
		set
		{
			_compareFace = value;
		}
	}

	public frmSearchResults(FaceProxy compareFace)
	{
		CompareFace = compareFace;
		InitializeComponent();
		// Runs after InitializeComponent, so it overrides the designer's opacity and the form
		// starts fully transparent.
		base.Opacity = 0.0;
	}

	/// <summary>
	/// The first search runs here, using the designer defaults of 3 digits and 45 degrees.
	/// </summary>
	private void frmSearchResults_Shown(object sender, EventArgs e)
	{
		FindFaces();
	}

	private void FindFaces()
	{
		Dictionary<FaceProxy, SearchFace> dictionary = new Dictionary<FaceProxy, SearchFace>();
		// Expects the active document to be an assembly; otherwise the cast yields null.
		AssemblyComponentDefinition componentDefinition = (FX64_Utility.InvApp.ActiveDocument as AssemblyDocument).ComponentDefinition;
		// Reference pass: for each unsuppressed occurrence with the same definition, a proxy of
		// the reference face's native face is created in that occurrence's context.
		if (chkReferences.Checked)
		{
			try
			{
				Face face = CompareFace.NativeObject;
				ComponentDefinition definition = CompareFace.ContainingOccurrence.Definition;
				foreach (ComponentOccurrence item in from occ in componentDefinition.Occurrences.OfType<ComponentOccurrence>()
					where !occ.Suppressed
					select occ)
				{
					if (item.Definition == definition)
					{
						item.CreateGeometryProxy(face, out var EntityOut);
						FaceProxy faceProxy = EntityOut as FaceProxy;
						// The dictionary key prevents duplicates, and it also makes the geometry
						// pass skip faces already found here.
						if (!dictionary.ContainsKey(faceProxy))
						{
							dictionary.Add(faceProxy, new SearchFace(faceProxy.Evaluator.Area, GetNormal(faceProxy), faceProxy, faceProxy.NativeObject));
						}
					}
				}
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex, "FindFaces", "C:\\Users\\devuser\\source\\repos\\FenvoZa\\FenvoZa_2026\\LS\\Dialogs\\frmSearchResults.cs", 90);
				MessageBox.Show(ex.ToString());
			}
		}
		if (chkGeometry.Checked)
		{
			// The digits must be an integer from 0 to 15 and the angle a number; other input
			// is reported and the search stops.
			if (!int.TryParse(((Control)txtDigits).Text, out var num) || num < 0 || num > 15 || !double.TryParse(((Control)txtAngle).Text, out var num2))
			{
				MessageBox.Show("Invalid input: digits must be a whole number from 0 to 15 and the angle must be a number.");
				return;
			}
			double[] normal = new double[3];
			foreach (object occurrence in componentDefinition.Occurrences)
			{
				foreach (object surfaceBody in ((ComponentOccurrence)occurrence).SurfaceBodies)
				{
					foreach (FaceProxy face2 in ((SurfaceBody)surfaceBody).Faces)
					{
						if (!(Math.Round(face2.Evaluator.Area, num) != Math.Round(CompareFace.Evaluator.Area, num)) && !dictionary.ContainsKey(face2))
						{
							normal = GetNormal(face2);
							// The angle is converted from radians to degrees before comparison.
							// With the default 45, any face whose normal is within 45 degrees of
							// the reference normal is kept.
							if (FX64_Math.AngleTo(normal, CompareFaceNormal) * 180.0 / Math.PI <= num2)
							{
								dictionary.Add(face2, new SearchFace(face2.Evaluator.Area, normal, face2, face2.NativeObject));
							}
						}
					}
				}
			}
		}
		// Suspends repainting while the list is cleared and refilled.
		lvwResults.BeginUpdate();
		lvwResults.Items.Clear();
		ListViewItem listViewItem = null;
		foreach (SearchFace value in dictionary.Values)
		{
			listViewItem = new ListViewItem(value.Area.ToString());
			listViewItem.SubItems.Add(value.AngleTo(CompareFaceNormal).ToString());
			listViewItem.SubItems.Add(value.Normal[0].ToString() + " " + value.Normal[1].ToString() + " " + value.Normal[2].ToString());
			// The Tag carries the proxy itself; OK, show-in-model and the selection sync read it
			// back from here.
			listViewItem.Tag = value.Item;
			lvwResults.Items.Add(listViewItem);
		}
		lvwResults.EndUpdate();
	}

	/// <summary>
	/// Evaluates the surface normal at the face's PointOnFace. The point is mapped to surface
	/// parameters, and the normal is taken at those parameters.
	/// </summary>
	private double[] GetNormal(FaceProxy FaceProxy)
	{
		FaceProxy.PointOnFace.GetPointData(ref point);
		FaceProxy.Evaluator.GetParamAtPoint(ref point, ref parameters, ref MaxDeviation, ref parameters, ref sn);
		FaceProxy.Evaluator.GetNormal(ref parameters, ref normal);
		// The normal field is reused by every call, so a copy is returned to keep earlier results
		// from being overwritten.
		return (double[])normal.Clone();
	}

	private void cmdOK_Click(object sender, EventArgs e)
	{
		// Collects the proxies of the selected rows. The Inventor selection is cleared before the
		// dialog closes.
		selectedFaces = lvwResults.SelectedItems.OfType<ListViewItem>().Select((ListViewItem item) => item.Tag as FaceProxy).ToList();
		((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Clear();
		base.DialogResult = DialogResult.OK;
		Close();
	}

	private void cmdCancel_Click(object sender, EventArgs e)
	{
		((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Clear();
		base.DialogResult = DialogResult.Cancel;
		Close();
	}

	private void cmdRepeatSearch_Click(object sender, EventArgs e)
	{
		((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Clear();
		FindFaces();
	}

	private void cmdShowInModel_Click(object sender, EventArgs e)
	{
		((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Clear();
		ObjectCollection objectCollection = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(null);
		foreach (object item in lvwResults.SelectedItems.OfType<ListViewItem>().Select((ListViewItem lvi) => lvi.Tag))
		{
			objectCollection.Add(item);
		}
		((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.SelectMultiple(objectCollection);
	}

	public void SaveSettings()
	{
		AppSettings appSettings = new AppSettings();
		// Only the window location is persisted.
		appSettings.Settings.frmSearchResults = base.Location;
		appSettings.Save();
	}

	public void LoadSettings()
	{
		AppSettings appSettings = new AppSettings();
		// The stored location is validated before it is applied.
		base.Location = AppSettings.ValidateLocation(appSettings.Settings.frmSearchResults);
	}

	public void InitializeLanguage()
	{
		// Only German is translated; any other language keeps the English designer text.
		if (FX64_Utility.Language == "Deutsch")
		{
			((Control)chkReferences).Text = "Dateireferenzen vergleichen";
			((Control)chkGeometry).Text = "Geometrie vergleichen";
			((Control)lblAngle).Text = "max. Winkel:";
			((Control)lblArea).Text = "Flächentoleranz:";
			((Control)lblDeg).Text = "Grad";
			((Control)lblDigits).Text = "Dezimalstellen";
			((Control)cmdRepeatSearch).Text = "erneut suchen";
			((Control)cmdCancel).Text = "Abbruch";
			clmAngle.Text = "Winkel";
			clmArea.Text = "Fläche";
			clmNormal.Text = "Normalvektor";
		}
	}

	private void lvwResults_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
	{
		if (chkSelectinInventor.Checked)
		{
			if (e.IsSelected)
			{
				((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(e.Item.Tag);
			}
			else
			{
				// The select set is indexed from 1, so the zero-based list position is shifted by
				// one before removal.
				int num = ((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.OfType<object>().ToList().IndexOf(e.Item.Tag);
				((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Remove(num + 1);
			}
			((Control)lvwResults).Focus();
		}
	}

	private void chkSelectinInventor_CheckedChanged(object sender, EventArgs e)
	{
		((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Clear();
		if (chkSelectinInventor.Checked)
		{
			ObjectCollection objectCollection = FX64_Utility.InvApp.TransientObjects.CreateObjectCollection(null);
			foreach (object item in lvwResults.SelectedItems.OfType<ListViewItem>().Select((ListViewItem lvi) => lvi.Tag))
			{
				objectCollection.Add(item);
			}
			((Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.SelectMultiple(objectCollection);
		}
	}

	private void lvwResults_KeyDown(object sender, KeyEventArgs e)
	{
		// Ctrl+A selects every row. Here the selection-changed handler still fires for each item.
		if (e.Control && e.KeyCode == Keys.A)
		{
			lvwResults.BeginUpdate();
			foreach (ListViewItem item in lvwResults.Items)
			{
				item.Selected = true;
			}
			lvwResults.EndUpdate();
		}
	}

	private void cmdSelectAll_Click(object sender, EventArgs e)
	{
		if (lvwResults.Items != null && lvwResults.Items.Count > 0)
		{
			lvwResults.ItemSelectionChanged -= lvwResults_ItemSelectionChanged;
			lvwResults.BeginUpdate();
			foreach (ListViewItem item in lvwResults.Items)
			{
				item.Selected = true;
			}
			lvwResults.EndUpdate();
			lvwResults.ItemSelectionChanged += lvwResults_ItemSelectionChanged;
			if (chkSelectinInventor.Checked)
			{
				chkSelectinInventor_CheckedChanged(null, null);
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer setup: all three checkboxes start checked, digits defaults to 3 and the angle to
	/// 45.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ralneDex.Dialogs.frmSearchResults));
		lvwResults = new System.Windows.Forms.ListView();
		clmArea = new System.Windows.Forms.ColumnHeader();
		clmAngle = new System.Windows.Forms.ColumnHeader();
		clmNormal = new System.Windows.Forms.ColumnHeader();
		chkReferences = new ralneDex.FX64_Controls.FX64_CheckBox();
		chkGeometry = new ralneDex.FX64_Controls.FX64_CheckBox();
		cmdRepeatSearch = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
		cmdCancel = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
		cmdOK = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
		lblDigits = new System.Windows.Forms.Label();
		txtDigits = new ralneDex.FX64_Controls.FX64_TextBox();
		txtAngle = new ralneDex.FX64_Controls.FX64_TextBox();
		lblDeg = new System.Windows.Forms.Label();
		lblAngle = new System.Windows.Forms.Label();
		lblArea = new System.Windows.Forms.Label();
		chkSelectinInventor = new ralneDex.FX64_Controls.FX64_CheckBox();
		cmdSelectAll = new ralneDex.FX64_Controls.FX64_ButtonMiddle();
		base.SuspendLayout();
		lvwResults.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		lvwResults.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
		lvwResults.Columns.AddRange(new System.Windows.Forms.ColumnHeader[3] { clmArea, clmAngle, clmNormal });
		lvwResults.FullRowSelect = true;
		lvwResults.GridLines = true;
		lvwResults.HideSelection = false;
		lvwResults.Location = new System.Drawing.Point(12, 11);
		lvwResults.Name = "lvwResults";
		lvwResults.Size = new System.Drawing.Size(409, 384);
		lvwResults.TabIndex = 0;
		lvwResults.UseCompatibleStateImageBehavior = false;
		lvwResults.View = System.Windows.Forms.View.Details;
		lvwResults.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(lvwResults_ItemSelectionChanged);
		lvwResults.KeyDown += new System.Windows.Forms.KeyEventHandler(lvwResults_KeyDown);
		clmArea.Text = "Area";
		clmArea.Width = 80;
		clmAngle.Text = "Angle";
		clmAngle.Width = 80;
		clmNormal.Text = "Normal";
		clmNormal.Width = 240;
		chkReferences.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		chkReferences.AutoSize = true;
		chkReferences.Checked = true;
		chkReferences.CheckState = System.Windows.Forms.CheckState.Checked;
		chkReferences.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		chkReferences.ForeColor = System.Drawing.SystemColors.Control;
		chkReferences.Location = new System.Drawing.Point(12, 400);
		chkReferences.Name = "chkReferences";
		chkReferences.Size = new System.Drawing.Size(143, 17);
		chkReferences.TabIndex = 1;
		chkReferences.Text = "Compare File References";
		chkReferences.UseVisualStyleBackColor = true;
		chkGeometry.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		chkGeometry.AutoSize = true;
		chkGeometry.Checked = true;
		chkGeometry.CheckState = System.Windows.Forms.CheckState.Checked;
		chkGeometry.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		chkGeometry.ForeColor = System.Drawing.SystemColors.Control;
		chkGeometry.Location = new System.Drawing.Point(12, 423);
		chkGeometry.Name = "chkGeometry";
		chkGeometry.Size = new System.Drawing.Size(118, 17);
		chkGeometry.TabIndex = 2;
		chkGeometry.Text = "Compare Geometry";
		chkGeometry.UseVisualStyleBackColor = true;
		cmdRepeatSearch.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		cmdRepeatSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		cmdRepeatSearch.Font = new System.Drawing.Font("Calibri", 8.25f);
		cmdRepeatSearch.ForeColor = System.Drawing.SystemColors.Control;
		cmdRepeatSearch.Image = (System.Drawing.Image)resources.GetObject("cmdRepeatSearch.Image");
		cmdRepeatSearch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		cmdRepeatSearch.Location = new System.Drawing.Point(9, 447);
		cmdRepeatSearch.MaximumSize = new System.Drawing.Size(53, 15);
		cmdRepeatSearch.MinimumSize = new System.Drawing.Size(53, 15);
		cmdRepeatSearch.Name = "cmdRepeatSearch";
		cmdRepeatSearch.Selected = false;
		cmdRepeatSearch.Size = new System.Drawing.Size(53, 15);
		cmdRepeatSearch.SuppressInventorSelectSetChanges = true;
		cmdRepeatSearch.TabIndex = 142;
		cmdRepeatSearch.Text = "Search";
		cmdRepeatSearch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		cmdRepeatSearch.Click += new System.EventHandler(cmdRepeatSearch_Click);
		cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		cmdCancel.Font = new System.Drawing.Font("Calibri", 8.25f);
		cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
		cmdCancel.Image = (System.Drawing.Image)resources.GetObject("cmdCancel.Image");
		cmdCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		cmdCancel.Location = new System.Drawing.Point(355, 447);
		cmdCancel.MaximumSize = new System.Drawing.Size(69, 18);
		cmdCancel.MinimumSize = new System.Drawing.Size(69, 18);
		cmdCancel.Name = "cmdCancel";
		cmdCancel.Selected = false;
		cmdCancel.Size = new System.Drawing.Size(69, 18);
		cmdCancel.SuppressInventorSelectSetChanges = true;
		cmdCancel.TabIndex = 141;
		cmdCancel.Text = "Cancel";
		cmdCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		cmdCancel.Click += new System.EventHandler(cmdCancel_Click);
		cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		cmdOK.Font = new System.Drawing.Font("Calibri", 8.25f);
		cmdOK.ForeColor = System.Drawing.SystemColors.Control;
		cmdOK.Image = (System.Drawing.Image)resources.GetObject("cmdOK.Image");
		cmdOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		cmdOK.Location = new System.Drawing.Point(281, 447);
		cmdOK.MaximumSize = new System.Drawing.Size(69, 18);
		cmdOK.MinimumSize = new System.Drawing.Size(69, 18);
		cmdOK.Name = "cmdOK";
		cmdOK.Selected = false;
		cmdOK.Size = new System.Drawing.Size(69, 18);
		cmdOK.SuppressInventorSelectSetChanges = true;
		cmdOK.TabIndex = 140;
		cmdOK.Text = "OK";
		cmdOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		cmdOK.Click += new System.EventHandler(cmdOK_Click);
		lblDigits.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		lblDigits.AutoSize = true;
		lblDigits.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		lblDigits.ForeColor = System.Drawing.SystemColors.Control;
		lblDigits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		lblDigits.Location = new System.Drawing.Point(382, 423);
		lblDigits.Name = "lblDigits";
		lblDigits.Size = new System.Drawing.Size(29, 18);
		lblDigits.TabIndex = 197;
		lblDigits.Text = "digits";
		lblDigits.UseCompatibleTextRendering = true;
		txtDigits.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		txtDigits.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
		txtDigits.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		txtDigits.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		txtDigits.ForeColor = System.Drawing.SystemColors.Control;
		txtDigits.Location = new System.Drawing.Point(321, 423);
		txtDigits.Name = "txtDigits";
		txtDigits.Size = new System.Drawing.Size(56, 21);
		txtDigits.TabIndex = 196;
		txtDigits.Text = "3";
		txtDigits.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		txtAngle.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		txtAngle.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
		txtAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		txtAngle.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		txtAngle.ForeColor = System.Drawing.SystemColors.Control;
		txtAngle.Location = new System.Drawing.Point(321, 401);
		txtAngle.Name = "txtAngle";
		txtAngle.Size = new System.Drawing.Size(56, 21);
		txtAngle.TabIndex = 194;
		txtAngle.Text = "45";
		txtAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		lblDeg.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		lblDeg.AutoSize = true;
		lblDeg.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		lblDeg.ForeColor = System.Drawing.SystemColors.Control;
		lblDeg.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		lblDeg.Location = new System.Drawing.Point(382, 402);
		lblDeg.Name = "lblDeg";
		lblDeg.Size = new System.Drawing.Size(36, 18);
		lblDeg.TabIndex = 195;
		lblDeg.Text = "degree";
		lblDeg.UseCompatibleTextRendering = true;
		lblAngle.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		lblAngle.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		lblAngle.ForeColor = System.Drawing.SystemColors.Control;
		lblAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		lblAngle.Location = new System.Drawing.Point(226, 402);
		lblAngle.Name = "lblAngle";
		lblAngle.Size = new System.Drawing.Size(89, 18);
		lblAngle.TabIndex = 198;
		lblAngle.Text = "max Angle:";
		lblAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
		lblAngle.UseCompatibleTextRendering = true;
		lblArea.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		lblArea.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		lblArea.ForeColor = System.Drawing.SystemColors.Control;
		lblArea.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		lblArea.Location = new System.Drawing.Point(226, 424);
		lblArea.Name = "lblArea";
		lblArea.Size = new System.Drawing.Size(89, 18);
		lblArea.TabIndex = 199;
		lblArea.Text = "Area Tolerance:";
		lblArea.TextAlign = System.Drawing.ContentAlignment.TopRight;
		lblArea.UseCompatibleTextRendering = true;
		chkSelectinInventor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		chkSelectinInventor.AutoSize = true;
		chkSelectinInventor.Checked = true;
		chkSelectinInventor.CheckState = System.Windows.Forms.CheckState.Checked;
		chkSelectinInventor.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		chkSelectinInventor.ForeColor = System.Drawing.SystemColors.Control;
		chkSelectinInventor.Location = new System.Drawing.Point(127, 448);
		chkSelectinInventor.Name = "chkSelectinInventor";
		chkSelectinInventor.Size = new System.Drawing.Size(108, 17);
		chkSelectinInventor.TabIndex = 200;
		chkSelectinInventor.Text = "Select in Inventor";
		chkSelectinInventor.UseVisualStyleBackColor = true;
		chkSelectinInventor.CheckedChanged += new System.EventHandler(chkSelectinInventor_CheckedChanged);
		cmdSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		cmdSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		cmdSelectAll.Font = new System.Drawing.Font("Calibri", 8.25f);
		cmdSelectAll.ForeColor = System.Drawing.SystemColors.Control;
		cmdSelectAll.Image = (System.Drawing.Image)resources.GetObject("cmdSelectAll.Image");
		cmdSelectAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		cmdSelectAll.Location = new System.Drawing.Point(68, 447);
		cmdSelectAll.MaximumSize = new System.Drawing.Size(53, 15);
		cmdSelectAll.MinimumSize = new System.Drawing.Size(53, 15);
		cmdSelectAll.Name = "cmdSelectAll";
		cmdSelectAll.Selected = false;
		cmdSelectAll.Size = new System.Drawing.Size(53, 15);
		cmdSelectAll.SuppressInventorSelectSetChanges = true;
		cmdSelectAll.TabIndex = 201;
		cmdSelectAll.Text = "Select All";
		cmdSelectAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		cmdSelectAll.Click += new System.EventHandler(cmdSelectAll_Click);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		this.BackColor = System.Drawing.Color.FromArgb(53, 56, 57);
		base.ClientSize = new System.Drawing.Size(434, 470);
		base.Controls.Add(cmdSelectAll);
		base.Controls.Add(chkSelectinInventor);
		base.Controls.Add(lblArea);
		base.Controls.Add(lblAngle);
		base.Controls.Add(lblDigits);
		base.Controls.Add(txtDigits);
		base.Controls.Add(txtAngle);
		base.Controls.Add(lblDeg);
		base.Controls.Add(cmdRepeatSearch);
		base.Controls.Add(cmdCancel);
		base.Controls.Add(cmdOK);
		base.Controls.Add(chkGeometry);
		base.Controls.Add(chkReferences);
		base.Controls.Add(lvwResults);
		this.ForeColor = System.Drawing.SystemColors.Control;
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
		this.MinimumSize = new System.Drawing.Size(447, 457);
		base.Name = "frmSearchResults";
		base.Opacity = 0.9999999999999999;
		base.ShowIcon = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "FX64 Search Results";
		base.Shown += new System.EventHandler(frmSearchResults_Shown);
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
