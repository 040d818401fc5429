/*
 * Shows the active assembly's optical objects as a categorised tree and lets the user start or
 * clear light simulations. Each read of CurrentOpticalAssemblyData builds a new
 * OpticalAssemblyAttributes by querying the assembly's attribute manager once per category, and
 * FillTreeView passes that result to the tree control. The tree's expand and check state is
 * serialized into a byte-array attribute on the assembly before the active document changes and
 * when the form closes, then read back right after the tree is refilled in LoadDocumentData.
 * OnShown subscribes to change events, restores the stored settings and loads the document, and
 * OnClosing unsubscribes again. StartSimulation is static, so it can run without an instance of
 * this form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using InventorGeometry;

namespace ralneDex.Dialogs
{
	using static ralneDex.FX64_Utility;
	using TORDARIX_Controls;
	using System.Runtime.InteropServices;
	using ralneDex.Classes;
	using System.Text;
	using System.Drawing;
	using SysaTra;
	using System.Xml.Linq;
	using RayStorage;
	using System.ComponentModel;
	using System.Reflection;
	using System.Data;
	using ElnoNo;
	using static InventorGeometry.InventorInterface;
	using ralneDex.Dialogs.Browser;

	/// <summary>
	/// Representation of the main dialog where all the available Actions are listed and organised
	/// </summary>
	public partial class frmBrowserDialog : TORDARIX_WindowsForm, TORDARIX_ILocalizable
	{
		#region external functions				//externe Funktionen

		/// <summary>
		/// Win32 window functions imported from user32.dll through P/Invoke; each call forwards its
		/// arguments to the native API unchanged.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		static extern IntPtr WindowFromPoint(System.Drawing.Point Point);

		[DllImport("user32.dll")]
		private static extern bool GetCursorPos(out System.Drawing.Point lpPoint);

		[DllImport("user32.dll")]
		private static extern bool SetWindowText(IntPtr hWnd, string lpString);

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report why a call returned 0, and
		/// CharSet.Auto selects the Unicode entry point on current Windows.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		#endregion

		#region Member variables				//Instanzvariablen

		/// <summary>
		/// Individual application settings are stored and managed in this struct
		/// </summary>
		AppSettings mySettings = new AppSettings();

		/// <summary>
		/// Replaced with a new instance on every read of CurrentOpticalAssemblyData, so it only
		/// holds the most recent query result.
		/// </summary>
		ralneDex.Classes.OpticalAssemblyAttributes _currentOpticalAssemblyData = null;

		/// <summary>
		/// Set at the start of each ReadDataFromCurrentDocument; null when the active document is
		/// not an assembly, and every category query is skipped in that case.
		/// </summary>
		Inventor.AssemblyDocument oAsm = null;

		/// <summary>
		/// Holds only the latest FindObjects result. Each category section in
		/// ReadDataFromCurrentDocument reassigns it, so its content is valid only inside the
		/// section that filled it.
		/// </summary>
		IEnumerable foundObjects = null;

		#endregion								//ENDE Instanzvariablen

		#region Class members					//klassenbasierende Variablen

		/// <summary>
		/// Taken from the active view when the form is constructed. cmdShowHide_Click switches it
		/// between 100 and the current view height, and timer1_Tick applies it while the background
		/// is transparent.
		/// </summary>
		private int iCurrentHeight = InvApp.ActiveView.Height;																		// used to synchronize with Inventors main view on 1:1 ratio on running in the background
		/// <summary>
		/// Reused by tordaRix_ButtonMiddle1_Click and recreated only when it is null or already
		/// disposed.
		/// </summary>
		private frmSaveRaysAsPart save = null;
		#endregion								//ENDE klassenbasierende Variablen

		public frmBrowserDialog()
		{
			InitializeComponent();

			// Runs after InitializeComponent, so it replaces the opacity set in the designer;
			// location and size then come from the stored settings, with the location passed
			// through AppSettings.ValidateLocation.
			this.Opacity = 0;
			this.Location = AppSettings.ValidateLocation(mySettings.Settings.frmMainLocation);
			this.Size = mySettings.Settings.frmMainSize;
			// The changing event saves the tree state into the document being left, and the
			// changed event rebuilds the tree for the new document.
			LambdaSpectApplication.InventorActiveDocumentChangingEvent += new TORDARIX_LambdaSpectApplication.InventorActiveDocumentChangingEventHandler(LambdaSpectApplication_InventorActiveDocumentChangingEvent);
			LambdaSpectApplication.InventorActiveDocumentChangedEvent += new TORDARIX_LambdaSpectApplication.InventorActiveDocumentChangedEventHandler(LambdaSpectApplication_InventorActiveDocumentChangedEvent);
		}
		private void LambdaSpectApplication_InventorActiveDocumentChangedEvent(Inventor.Document ActiveDocument)
		{

			// A null document ends the handler at once. The reload also needs
			// LambdaSpectApplication.BrowserDialog to be set, and that reference is cleared in
			// frmMainDialog_FormClosed.
			if (ActiveDocument == null) return;
			if (ActiveDocument != null)
			{
				if (LambdaSpectApplication.BrowserDialog != null)
				{
					this.LoadDocumentData();
					if (LambdaSpectApplication.SerialSimDlg != null)
					{
						// Also refreshes the step list of the serial simulation dialog when it is
						// open, because the step data is kept per document.
						LambdaSpectApplication.SerialSimDlg.FillStepCombobox();
					}
				}
			}
		}                      //switch to a new newly opend Inventor-Document
		private void LambdaSpectApplication_InventorActiveDocumentChangingEvent(Inventor.Document ActiveDocument)
		{
			if ((ActiveDocument != null) && (LambdaSpectApplication.BrowserDialog != null))
			{
				// SaveDocumentData writes into whatever InvApp.ActiveDocument returns at the time
				// of the call, so the state is stored in the document that is active when this
				// handler runs.
				this.SaveDocumentData();
			}
		}                      //before switching to a different Inventor-Document currently opened

		/// <summary>
		/// Becomes true at the end of OnShown, even if LoadDocumentData threw and the exception was
		/// logged.
		/// </summary>
		internal bool IsLoaded { get { return _bLoaded; } }

		public void RefreshBrowser()
		{
			// The state is captured before the refill because FillTreeView rebuilds the nodes.
			// Restoring it afterwards keeps the user's expanded folders and selection across the
			// rebuild.
			BrowserState myState = null;
			BrowserState.GetCurrentBrowserState(this.trvContentList, out myState);
			this.FillTreeView(CurrentOpticalAssemblyData, this.trvContentList, bShowAll);
			BrowserState.RestoreBrowser(ref this.trvContentList, myState);

			this.trvContentList.RefreshTreeView();
		}
		public void SetBrowserContentcenterItemCheckstate()
		{
			// Copies each ContentCenter occurrence's Visible flag into its checkbox. Tag must hold
			// a TORDARIX_OpticalBrowserItem whose InventorObject is a ComponentOccurrence;
			// otherwise the `as` casts yield null and the property access throws
			// NullReferenceException.
			foreach (var item in this.trvContentList.Folders[TORDARIX_TreeViewFolder.OpticDataTypesEnum.ContentCenter].Items)
			{
				foreach (var SubItem in item.SubItems)
				{
					// The callback is off only while Checked is assigned, so setting the box from
					// the model is not handled like a user click on it.
					SubItem.EnableVisibilityCallback = false;
					SubItem.Checked = ((SubItem.Tag as TORDARIX_OpticalBrowserItem).InventorObject as ComponentOccurrence).Visible;
					SubItem.EnableVisibilityCallback = true;
				}
			}
		}
		/// <summary>
		/// Starts true and is only set false at the end of OnShown or of the bShowAll setter. While
		/// it is true, cmdToggleBrowser_Click ignores clicks.
		/// </summary>
		bool _bSettingValues = true;
		bool _bShowAll = true;
		/// <summary>
		/// Every assignment refills the whole tree, even when the value does not change. OnShown
		/// writes the backing field directly to skip that refill.
		/// </summary>
		internal bool bShowAll
		{
			set
			{
				_bSettingValues = true;
				_bShowAll = value;

				FillTreeView(CurrentOpticalAssemblyData, this.trvContentList, _bShowAll);
				_bSettingValues = false;
			}
			get
			{
				return _bShowAll;
			}
		}
		public void LoadDocumentData()
		{
			try
			{
				// Order matters: the tree is filled first, and the stored state is applied to the
				// new nodes afterwards.
				this.Cursor = Cursors.WaitCursor;

				FillTreeView(CurrentOpticalAssemblyData, this.trvContentList, bShowAll);
				Inventor.AssemblyDocument AssemblyDoc = InvApp.ActiveDocument as Inventor.AssemblyDocument;
				byte[] StoredState = null;
				try
				{
					// If the attribute set or the value is missing, or the active document is not
					// an assembly (AssemblyDoc is null), the exception is logged here, StoredState
					// stays null and no restore is attempted.
					StoredState = AssemblyDoc.ComponentDefinition.AttributeSets["FX64_Optic_Attributes"]["FX64_BrowserState"].Value as byte[];
				}
				catch
				{
					Log("Exception in frmMainDialog > LoadDocumentData > StoredState");
				}
				if (StoredState != null)
				{
					// The bytes are the ones written by SaveDocumentData through
					// TORDARIX_Serialization.writeByteArray, so both sides must use the same
					// TORDARIX_TreeViewBrowserState layout.
					TORDARIX_TreeViewBrowserState myNewState = TORDARIX_Serialization.readByteArray<TORDARIX_TreeViewBrowserState>(StoredState);
					TORDARIX_TreeViewBrowserState.restoreStateToTreeView(this.trvContentList, myNewState);

				}
			}
			catch
			{
				Log("Exception in frmMainDialog > LoadDocumentData [Browser State]");
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			// These steps run outside the try, after the cursor has been reset. A failure while
			// loading the simulation settings is only logged, and the ray count display is updated
			// in either case.
			TORDARIX_Utility.FindDetectorsInAssembly();
			try
			{
				LambdaSpectApplication.SimulationSettings = LambdaSpectApplication.LoadSimulationSettingsFromFile(InvApp.ActiveDocument);
			}
			catch
			{
				Log("Exception in frmMainDialog > LoadDocumentData [SimulationSettings]");
			}
			ctlSimulationSettings.UpdateNumberOfRays();
		}

		protected override void OnResize(EventArgs e)
		{
			// AutoScroll is off while the base class resizes and on again afterwards. The null
			// checks guard against a resize before InitializeComponent has created the tree.
			if (trvContentList != null)
			{
				trvContentList.AutoScroll = false;
			}
			base.OnResize(e);
			if (trvContentList != null)
			{
				trvContentList.AutoScroll = true;
			}
		}

		public void SaveDocumentData()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;

				Inventor.AssemblyDocument AssemblyDoc = InvApp.ActiveDocument as Inventor.AssemblyDocument;
				// The state is serialized before the document is checked. A null AssemblyDoc is
				// only detected inside the following try, where the exception leaves
				// myAttributeSet null and nothing is saved.
				TORDARIX_TreeViewBrowserState MyState = new TORDARIX_TreeViewBrowserState(this.trvContentList);
				byte[] bb = TORDARIX_Serialization.writeByteArray<TORDARIX_TreeViewBrowserState>(MyState);

				Inventor.AttributeSet myAttributeSet = null;
				try
				{
					// Looks up the attribute set and creates it when absent, so the save never
					// targets a set that does not exist.
					if (AssemblyDoc.ComponentDefinition.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
					{
						myAttributeSet = AssemblyDoc.ComponentDefinition.AttributeSets.get_Item("FX64_Optic_Attributes");
					}
					else
					{
						myAttributeSet = AssemblyDoc.ComponentDefinition.AttributeSets.Add("FX64_Optic_Attributes");
					}
				}
				catch
				{
					myAttributeSet = null;
				}
				if (myAttributeSet != null)
				{
					TORDARIX_Utility.SaveAttribute(AssemblyDoc.ComponentDefinition, "FX64_BrowserState", ValueTypeEnum.kByteArrayType, bb);
				}
			}
			catch
			{
				Log("Exception in frmMainDialog > SaveDocumentData");
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void FillTreeView(ralneDex.Classes.OpticalAssemblyAttributes currentOpticalAssemblyData, TORDARIX_TreeView targetControl, bool bShowAllFolders)
		{
			// Thin wrapper; all grouping and folder visibility rules are in
			// TORDARIX_TreeView.FillTreeView.
			targetControl.FillTreeView(currentOpticalAssemblyData, bShowAllFolders);
		}

		public TORDARIX_TreeView TreeViewBrowser
		{
			get
			{
				return this.trvContentList;
			}
		}
		public ralneDex.Classes.OpticalAssemblyAttributes CurrentOpticalAssemblyData
		{
			get
			{
				// No caching: every read re-runs all category queries on the active document, so
				// each access costs a full scan of the assembly's attributes.
				_currentOpticalAssemblyData = new ralneDex.Classes.OpticalAssemblyAttributes();
				this.ReadDataFromCurrentDocument(ref this._currentOpticalAssemblyData);

				return _currentOpticalAssemblyData;
			}
		}

		private void ReadDataFromCurrentDocument(ref ralneDex.Classes.OpticalAssemblyAttributes resultSetOpticalAssemblyData)
		{
			// When the active document is not an assembly, nothing is queried and the result keeps
			// whatever the new OpticalAssemblyAttributes instance starts with. Each category has
			// its own try, so a failure empties only that category's list.
			this.oAsm = InvApp.ActiveDocument as Inventor.AssemblyDocument;
			this.ctlSimulationSettings.ShowCurrentSettings();
			if (this.oAsm != null)
			{
				#region LightSourceIES

				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					// Matches only objects whose light source type value is exactly "IES"; OfType
					// keeps the component occurrences and drops any other kind of object.
					this.foundObjects = this.oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_Type", "IES");
					IEnumerable<ComponentOccurrence> AllOccs = foundObjects.OfType<ComponentOccurrence>();
					foreach (ComponentOccurrence occ in AllOccs)
					{
						try
						{
							// A suppressed occurrence is skipped, and so is one whose Suppressed
							// property throws when read.
							if (occ.Suppressed) continue;
						}
						catch { continue; }
						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myList.Add(myItem);
					}
					resultSetOpticalAssemblyData.LightSourceIES = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.LightSourceIES = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region LightSourcePoint

				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					this.foundObjects = this.oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_Type", "Point");
					IEnumerable<ComponentOccurrence> AllOccs = foundObjects.OfType<ComponentOccurrence>();
					foreach (ComponentOccurrence occ in AllOccs)
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }
						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myList.Add(myItem);
					}
					resultSetOpticalAssemblyData.LightSourcePoint = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.LightSourcePoint = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region LightSourceSun

				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					this.foundObjects = this.oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_Type", "Sun");
					IEnumerable<Inventor.ComponentOccurrence> AllOccs = foundObjects.OfType<Inventor.ComponentOccurrence>();
					foreach (Inventor.ComponentOccurrence occ in AllOccs)
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }
						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myList.Add(myItem);
					}
					resultSetOpticalAssemblyData.LightSourceSun = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.LightSourceSun = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region LightSources

				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					// Finds faces carrying the light face attribute with any value and groups them
					// by their occurrence. Example: faces A and B on occ1 and face C on occ2 give
					// two items, with two and one sub-items.
					this.foundObjects = this.oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_LightFace", "*");
					foreach (ComponentOccurrence occ in foundObjects.OfType<FaceProxy>().Select(face => face.ContainingOccurrence).Distinct())
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }
						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();

						foreach (FaceProxy face in foundObjects.OfType<FaceProxy>().Where(face => face.ContainingOccurrence == occ))
						{
							// A face without a stored TORDARIX_LightSource_Checked value counts as
							// checked.
							bool bChecked = (face.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"]) ? Convert.ToBoolean(face.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Checked"].Value) : true;
							myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(face, null, bChecked));
						}
						myList.Add(myItem);
					}
					resultSetOpticalAssemblyData.LightSources = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.LightSources = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region LightSourceImage

				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					foundObjects = oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightSource_ImageFace", "*");
					foreach (ComponentOccurrence occ in foundObjects.OfType<FaceProxy>().Select(face => face.ContainingOccurrence).Distinct())
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }
						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();

						foreach (FaceProxy face in foundObjects.OfType<FaceProxy>().Where(face => face.ContainingOccurrence == occ))
						{
							// Image faces follow the same rule as light faces: a face without a
							// stored checked value starts checked.
							bool bChecked = (face.AttributeSets["FX64_Optic_Attributes"].NameIsUsed["FX64_LightSource_Checked"]) ? Convert.ToBoolean(face.AttributeSets["FX64_Optic_Attributes"]["FX64_LightSource_Checked"].Value) : true;
							myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(face, null, bChecked));
						}
						myList.Add(myItem);
					}
					resultSetOpticalAssemblyData.LightSourceImage = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.LightSourceImage = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region Detectors and Detector_OCL

				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					List<TORDARIX_OpticalBrowserItem> myList2 = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					// One query feeds two lists: faces go to Detectors grouped by occurrence, and
					// occurrences carrying the attribute directly go to Detector_OCL.
					foundObjects = oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_LightDetector_Name", "*");

					try
					{
						foreach (ComponentOccurrence occ in foundObjects.OfType<FaceProxy>().Select(face => face.ContainingOccurrence).Distinct())
						{
							try
							{
								if (occ.Suppressed) continue;
							}
							catch { continue; }
							myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
							myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();

							foreach (FaceProxy face in foundObjects.OfType<FaceProxy>().Where(face => face.ContainingOccurrence == occ))
							{
								myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(face, null, true));
							}
							myList.Add(myItem);
						}
						resultSetOpticalAssemblyData.Detectors = myList;
					}
					catch
					{
						// The inner catches keep a failure in one list from clearing the other.
						// The outer catch empties both only when the query itself fails.
						resultSetOpticalAssemblyData.Detectors = new List<TORDARIX_OpticalBrowserItem>();
					}
					try
					{
						foreach (ComponentOccurrence occ in foundObjects.OfType<ComponentOccurrence>().Distinct())
						{
							try
							{
								if (occ.Suppressed) continue;
							}
							catch { continue; }
							// Occurrence-level detectors start checked only when the occurrence is
							// visible, unlike the face-level items, which always start checked.
							myItem = new TORDARIX_OpticalBrowserItem(occ, null, occ.Visible);
							myList2.Add(myItem);
						}
						resultSetOpticalAssemblyData.Detector_OCL = myList2;
					}

					catch
					{
						resultSetOpticalAssemblyData.Detector_OCL = new List<TORDARIX_OpticalBrowserItem>();
					}
				}
				catch
				{
					resultSetOpticalAssemblyData.Detectors = new List<TORDARIX_OpticalBrowserItem>();
					resultSetOpticalAssemblyData.Detector_OCL = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region Material

				try
				{
					// Keeps occurrences whose material value is neither "-" nor empty. Where is
					// lazy, so a failing attribute read surfaces inside the conversion call and
					// empties the whole category.
					resultSetOpticalAssemblyData.Material = OpticalAssemblyAttributes.InventorObjectList_To_OpticalBrowserItemList(oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_Material", "*").OfType<ComponentOccurrence>().Where(item => item.AttributeSets["FX64_Optic_Attributes"]["FX64_Material"].Value.ToString() != "-" && item.AttributeSets["FX64_Optic_Attributes"]["FX64_Material"].Value.ToString() != ""));
				}
				catch
				{
					resultSetOpticalAssemblyData.Material = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region Coating
				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					// Coating can sit on faces or on whole occurrences. Faces are grouped under
					// their occurrence as above.
					foundObjects = oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "Coating", "*");
					foreach (ComponentOccurrence occ in foundObjects.OfType<FaceProxy>().Select(face => face.ContainingOccurrence).Distinct())
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }

						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();

						foreach (FaceProxy face in foundObjects.OfType<FaceProxy>().Where(face => face.ContainingOccurrence == occ))
						{
							myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(face, null, true));
						}
						myList.Add(myItem);
					}

					// Occurrences that carry the coating directly become top-level items without
					// sub-items, and they are added without the Suppressed check.
					foreach (ComponentOccurrence occ in foundObjects.OfType<ComponentOccurrence>())
					{
						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myList.Add(myItem);
					}

					resultSetOpticalAssemblyData.Coating = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.Coating = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region Grating
				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					// Same grouping as for coatings, but only face-level grating attributes are
					// listed.
					foundObjects = oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "GratingType", "*");
					foreach (ComponentOccurrence occ in foundObjects.OfType<FaceProxy>().Select(face => face.ContainingOccurrence).Distinct())
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }

						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();

						foreach (FaceProxy face in foundObjects.OfType<FaceProxy>().Where(face => face.ContainingOccurrence == occ))
						{
							myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(face, null, true));
						}
						myList.Add(myItem);
					}

					resultSetOpticalAssemblyData.Grating = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.Grating = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region Scattering
				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					// Missing.Value leaves the optional value argument unspecified in the COM
					// call, so the query does not filter on the attribute's value.
					foundObjects = oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "ScatteringWeight", Missing.Value);
					foreach (ComponentOccurrence occ in foundObjects.OfType<FaceProxy>().Select(face => face.ContainingOccurrence).Distinct())
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }

						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();

						foreach (FaceProxy face in foundObjects.OfType<FaceProxy>().Where(face => face.ContainingOccurrence == occ))
						{
							myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(face, null, true));
						}
						myList.Add(myItem);
					}

					resultSetOpticalAssemblyData.Scattering = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.Scattering = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region ContentCenter
				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					foundObjects = oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_Type", "*");
					// Groups occurrences by the string value of their type attribute. Example:
					// values "A", "A", "B" give folder "A" with two sub-items and folder "B" with
					// one.
					foreach (string occurrenceType in foundObjects.OfType<ComponentOccurrence>().Select(occ => occ.AttributeSets["FX64_Optic_Attributes"]["FX64_Type"].Value.ToString()).Distinct())
					{
						// Light source types are skipped here because they are listed in their own
						// categories above. Each remaining distinct TORDARIX_Type value becomes a
						// folder item named by that string.
						if (occurrenceType == "SunLightSource" || occurrenceType == "RayLightSource" || occurrenceType == "IESLightSource") continue;     // no content center stuff in here
						myItem = new TORDARIX_OpticalBrowserItem(occurrenceType, null, true);
						myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();
						foreach (ComponentOccurrence occ in foundObjects.OfType<ComponentOccurrence>().Where(occ => occ.AttributeSets["FX64_Optic_Attributes"]["FX64_Type"].Value.ToString() == occurrenceType))
						{
							// The Suppressed check applies per sub-item, so a type whose
							// occurrences are all suppressed still appears as an empty folder.
							try
							{
								if (occ.Suppressed) continue;
							}
							catch { continue; }
							myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(occ, null, occ.Visible));
						}
						myList.Add(myItem);
					}
					resultSetOpticalAssemblyData.ContentCenter = myList;
				}
				catch (Exception)
				{
					resultSetOpticalAssemblyData.ContentCenter = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion

				#region TargetGeometry
				try
				{
					List<TORDARIX_OpticalBrowserItem> myList = new List<TORDARIX_OpticalBrowserItem>();
					TORDARIX_OpticalBrowserItem myItem = null;
					foundObjects = oAsm.AttributeManager.FindObjects("FX64_Optic_Attributes", "FX64_TargetGeometry", "*");
					// Target geometry is stored on edges, so edge proxies, not faces, are grouped
					// by their containing occurrence.
					foreach (ComponentOccurrence occ in foundObjects.OfType<EdgeProxy>().Select(edge => edge.ContainingOccurrence).Distinct())
					{
						try
						{
							if (occ.Suppressed) continue;
						}
						catch { continue; }

						myItem = new TORDARIX_OpticalBrowserItem(occ, null, true);
						myItem.SubItems = new List<TORDARIX_OpticalBrowserItem>();

						foreach (EdgeProxy edge in foundObjects.OfType<EdgeProxy>().Where(edge => edge.ContainingOccurrence == occ))
						{
							myItem.SubItems.Add(new TORDARIX_OpticalBrowserItem(edge, null, true));
						}
						myList.Add(myItem);
					}

					resultSetOpticalAssemblyData.TargetGeometry = myList;
				}
				catch
				{
					resultSetOpticalAssemblyData.TargetGeometry = new List<TORDARIX_OpticalBrowserItem>();
				}

				#endregion
			}
		}

		internal void DisplayControl(TORDARIX_TreeViewFolder.OpticDataTypesEnum ContentType, TORDARIX_OpticalBrowserItem Data)
		{
			// A form is created only once per item, except for detectors, which get a new form on
			// every call.
			if (Data.AssociatedForm == null || ContentType == TORDARIX_TreeViewFolder.OpticDataTypesEnum.Detector)
			{
				Data.AssociatedForm = TORDARIX_OpticalBrowserItem.CreateForm(ContentType, Data);
			}
		}

		private void frmMainDialog_DoubleClick(object sender, EventArgs e)
		{
			this.Close();
		}

		private void frmMainDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Window placement and the show-all choice are saved first, so they are persisted even
			// if saving the tree state fails afterwards.
			mySettings.Settings.frmMainLocation = this.Location;
			mySettings.Settings.frmMainSize = this.Size;
			mySettings.Settings.frmMain_ShowAllCategories = bShowAll;
			mySettings.Save();
			try
			{
				this.SaveDocumentData();
			}
			catch
			{
				Log("Exception in frmMainDialog > frmMainDialog_FormClosing");
			}

			// close all dependent forms
			for (int i = LambdaSpectApplication.OpenForms.Count - 1; i > -1; i--)
			{
				LambdaSpectApplication.OpenForms[i].Close();
			}
			// Second pass drops null or disposed entries, again backwards so Remove does not skip
			// neighbouring items.
			for (int i = LambdaSpectApplication.OpenForms.Count - 1; i > -1; i--)
			{
				if (LambdaSpectApplication.OpenForms[i] == null || LambdaSpectApplication.OpenForms[i].IsDisposed)
				{
					LambdaSpectApplication.OpenForms.Remove(LambdaSpectApplication.OpenForms[i]);
				}
			}
		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			// Pairs with the subscription in OnShown, so change events are only received while the
			// form is open.
			AddInServer.OnChangeEventSubscription(false);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			AddInServer.OnChangeEventSubscription(true);
			// Settings are read again here, and the size is only applied when the background is
			// not transparent. In transparent mode OnLoad and timer1 control the geometry.
			mySettings = new AppSettings();
			this.Location = AppSettings.ValidateLocation(mySettings.Settings.frmMainLocation);
			if (!LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
			{
				this.Size = mySettings.Settings.frmMainSize;
			}
			_bSettingValues = true;
			// Writes the field directly instead of bShowAll, so the tree is filled once by
			// LoadDocumentData instead of twice. Clearing _bSettingValues afterwards enables the
			// toggle button.
			_bShowAll = mySettings.Settings.frmMain_ShowAllCategories;
			_bSettingValues = false;
			try
			{
				this.LoadDocumentData();
			}
			catch
			{
				Log("Exception in frmMainDialog > frmMainDialog_Shown");
			}
			_bLoaded = true;
		}

		private void cmdStart_Click(object sender, EventArgs e)
		{
			StartSimulation();
		}

		internal static string sDemoOccCount
		{
			get
			{
				// Localized trial message; German is chosen only when TORDARIX_Utility.Language
				// equals "Deutsch" exactly.
				if (TORDARIX_Utility.Language == "Deutsch") return "Für die Demoversion von LambdaSpect dürfen nur maximal 5 Komponenten (Bauteile) in der Baugruppe sein!" +
						"Sie können bei TORDARIX Software Solutions eine kostenlose Test Lizenz anfordern die diese Beschränkungen aufhebt.";
				else return "The trial version of LambdaSpect is limited to 5 components (occurrences) in the Inventor assembly!" +
						"You can request a free test license from TORDARIX Software Solutions to remove that limitation.";
			}
		}
		internal static string sDemoRaycount
		{
			get
			{
				if (TORDARIX_Utility.Language == "Deutsch") return "Die Demoversion von LambdaSpect ist auf maximal 1.000 CPU bzw. 100.000 GPU Strahlen beschränkt!" + Environment.NewLine +
						"Sie können bei TORDARIX Software Solutions eine kostenlose Test Lizenz anfordern die diese Beschränkungen aufhebt.";
				else return "The trial version of LambdaSpect is limited to 1000 CPU rays and 100.000 GPU rays!" + Environment.NewLine +
						"You can request a free test license from TORDARIX Software Solutions to remove that limitation.";
			}
		}

		/// <summary>
		/// starts the light simulation
		/// </summary>
		internal static System.Threading.Tasks.Task StartSimulation(bool background = false)
		{
			// When CheckInventorDriveCommand returns true, the method stops here and returns an
			// already completed task.
			if (TORDARIX_Utility.CheckInventorDriveCommand()) return System.Threading.Tasks.Task.CompletedTask;
			if (TORDARIX_Utility.bTrialLicence)
			{
				long TotalRays = FX64_SimulationSettings.GetTotalSceneRays();
				// Debug rays are a percentage of all scene rays. Example: 10 % of 50,000 rays
				// gives 5,000, which exceeds 1,000 and blocks a LambdaSpectSim run on a trial
				// licence.
				long TotalDebugRays = Convert.ToInt64(LambdaSpectApplication.GeneralSettings.DebugRaysPercentage * 0.01 * TotalRays);
				int sceneOccs = GetOccCount();
				// && binds tighter than ||, so the 1,000,000 limit applies only when a GPU mode is
				// on, and the 1,000 limit only when LambdaSpectSim is on.
				if ((LambdaSpectApplication.SimulationSettings.OclDebug || LambdaSpectApplication.SimulationSettings.OclSim) && TotalRays > 1000000 ||
					(LambdaSpectApplication.SimulationSettings.LambdaSpectSim && TotalDebugRays > 1000))
				{
					MessageBox.Show(InvMainFrame, sDemoRaycount, "TORDARIX LambdaSpect TRIAL", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return System.Threading.Tasks.Task.CompletedTask;
				}
				// GetOccCount returns -1 for a non-assembly document, so this occurrence check
				// never blocks in that case.
				if (sceneOccs > 5)
				{
					MessageBox.Show(InvMainFrame, sDemoOccCount, "TORDARIX LambdaSpect TRIAL", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return System.Threading.Tasks.Task.CompletedTask;
				}
			}

			// start a new simulation
			if (LambdaSpectApplication.SimulationSettings.LambdaSpectSim)
			{
				if (InvApp.ActiveDocument is AssemblyDocument)
				{
                    if (LambdaSpectApplication.AnimationDlg != null && !LambdaSpectApplication.AnimationDlg.IsDisposed)
					{
                        // Marks the animation as invalidated before the new run, because the run
                        // replaces the stored simulation results.
                        LambdaSpectApplication.AnimationDlg.bAnimationInvalidated = true;
                    }

					// start the simulation and store its result
					TORDARIX_SimulationResultData resultData = LambdaSpectApplication.StartSimulation(null, true, -1d, "", true);
					if (resultData != null)
					{
                        // The new result becomes the only stored step for this document, replacing
                        // any earlier steps.
                        if (LambdaSpectApplication.SimulationStepData.ContainsKey(InvApp.ActiveDocument as AssemblyDocument))
                        {
                            LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument].Clear();
                            LambdaSpectApplication.SimulationStepData[InvApp.ActiveDocument as AssemblyDocument].Add(resultData);
                        }
                        else
                        {
                            LambdaSpectApplication.SimulationStepData.Add(
                                InvApp.ActiveDocument as AssemblyDocument,
                                new List<TORDARIX_SimulationResultData>() { resultData });
                        }
                    }

					if (LambdaSpectApplication.SerialSimDlg != null)
					{
						// The flag suppresses the step-changed handling while the combobox is
						// reset to the single step "0" and that step is selected.
						LambdaSpectApplication.bIgnoreStepIndexChangedEvent = true;
						LambdaSpectApplication.SerialSimDlg.cmbStepSelection.Items.Clear();
						LambdaSpectApplication.SerialSimDlg.cmbStepSelection.Items.Add("0");
						LambdaSpectApplication.SerialSimDlg.cmbStepSelection.SelectedIndex = 0;
						LambdaSpectApplication.bIgnoreStepIndexChangedEvent = false;
					}
				}
			}
			// Checked independently of the branch above, so the CPU run and the GPU run both
			// happen when both modes are enabled.
			if (LambdaSpectApplication.SimulationSettings.OclSim || LambdaSpectApplication.SimulationSettings.OclDebug)
			{
				AssemblyDocument asmDoc = InvApp.ActiveDocument as AssemblyDocument;
				if (asmDoc == null)
				{
					MessageBox.Show("Active document must be Inventor Assembly!");
				}
				else
				{
					// The browser panel's Start awaits the GPU run instead of blocking Inventor.
					if (background) return AddInServer.OclInterface.RunCalculationInBackground(asmDoc);
					List<InventorGeometry.InventorInterface.BitmapAndId> deliveredImageObjectList;
					AddInServer.OclInterface.RunCalculation(asmDoc, out deliveredImageObjectList, null, false, false);
				}
			}
			return System.Threading.Tasks.Task.CompletedTask;
		}
		private static int GetOccCount()
		{
			AssemblyDocument asmDoc = InvApp.ActiveDocument as AssemblyDocument;
			if (asmDoc == null) return -1;
			// Counts only the top-level occurrences of the assembly; -1 means the active document
			// is not an assembly.
			return asmDoc.ComponentDefinition.Occurrences.Count;
		}


		/// <summary>
		/// displays the simulation step defined in the serial simulation dialog
		/// </summary>
		public void ShowSimulationStep()
		{
			// The preparation and drawing share one transaction, which is ended on success and
			// aborted when any step throws.
			Inventor.Transaction t = InvApp.TransactionManager.StartTransaction(InvApp.ActiveDocument, "LS LightSimulation");
			try
			{
				LambdaSpectApplication.PrepareSimulation();
				if (LambdaSpectApplication.GeneralSettings.LightOn)
				{
					// Drawing happens only when LightOn is set; the preparation runs in every
					// case.
					LambdaSpectApplication.Simulation.DrawClientGraphics(LambdaSpectApplication.GetSelectedSimulationStepIndex(InvApp.ActiveDocument as AssemblyDocument));
				}
				t.End();
			}
			catch
			{
				t.Abort();
			}
		}
		public void cmdClean_Click(object sender, EventArgs e)
		{
			// Uses the simulation object's own cleanup when one exists, otherwise the static
			// graphics removal. GPU debug graphics are cleared in both cases.
			if (LambdaSpectApplication.Simulation != null)
			{
				LambdaSpectApplication.Simulation.Clean();
			}
			else
			{
				TORDARIX_LightSimClass.DeleteClientGraphics();
			}
			TORDARIX_Utility.ClearGpuDebugGraphics();
		}
		private void frmMainDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Clearing the global reference stops the document change handlers from reloading
				// or saving through this closed form.
				LambdaSpectApplication.BrowserDialog = null;
			}
			catch
			{
				Log("Exception in frmBrowserDialog > frmMainDialog_FormClosed");
			}
		}
		private void button1_Click(object sender, EventArgs e)
		{
			TORDARIX_AttributeTransfer.ImportAttributesFromPartDocuments(InvApp.ActiveDocument as AssemblyDocument);
		}

		private void button2_Click(object sender, EventArgs e)
		{
			TORDARIX_AttributeTransfer.SaveAttributesInPartDocuments(InvApp.ActiveDocument as AssemblyDocument);
		}

		/// <summary>
		/// set once the document data has been loaded after the dialog was shown
		/// </summary>
		bool _bLoaded = false;


		private void cmdIES_Click(object sender, EventArgs e)
		{
			IES.frmIES ff = new IES.frmIES();
			ff.Show(InvMainFrame);
		}

		private void cmdAnimate_Click(object sender, EventArgs e)
		{
			// The dialog is created only once; later calls just make it visible again when it is
			// hidden.
			if (LambdaSpectApplication.AnimationDlg == null)
			{
				LambdaSpectApplication.AnimationDlg = new ralneDex.Controls.frmAnimation();

				LambdaSpectApplication.AnimationDlg.Show(InvMainFrame);
			}
			else
			{
				if (!LambdaSpectApplication.AnimationDlg.Visible)
				{
					LambdaSpectApplication.AnimationDlg.Visible = true;
				}
			}
		}

		private void cmdAnimateParameter_Click(object sender, EventArgs e)
		{
			frmSerialSimulation ff = new frmSerialSimulation();
			ff.Show(InvMainFrame);
		}


		private void tspRayToPart_Click(object sender, EventArgs e)
		{
			// Opens a new instance on every click, unlike tordaRix_ButtonMiddle1_Click, which
			// reuses the `save` field.
			frmSaveRaysAsPart save = new frmSaveRaysAsPart();
			save.Show(InvMainFrame);
		}

		public void InitializeLanguage()
		{
			// Only the German case changes any texts; for every other language the English texts
			// from the designer remain.
			if (TORDARIX_Utility.Language == "Deutsch")
			{
				cmdClean.Text = "Löschen";
				cmdToggleBrowser.Text = "Kompakt";
				tspRayToPart.Text = "Strahlen in Bauteil umwandeln";
				tspImportAttributes.Text = "Eigenschaften importieren";
			}
		}

		/// <summary>
		/// Synchronizes the Form with Inventors main view on 1:1 ratio on running in the background
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Keeps the form pinned to the view's top-left corner at the stored height. The
			// designer sets no Interval, so the Windows Forms default of 100 ms applies.
			if (LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
			{
				this.Top = InvApp.ActiveView.Top;
				this.Left = InvApp.ActiveView.Left;
				this.Height = iCurrentHeight;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (LambdaSpectApplication.GeneralSettings.BackgroundTransparent)
			{
				// The width ends at MinimumSize.Width, which the designer sets to 452. The timer
				// runs only in transparent mode and is stopped otherwise.
				this.Width = 350;
				this.Width = this.MinimumSize.Width;
				this.Invalidate();
				if (!timer1.Enabled)
					timer1.Start();
			}
			else
			{
				if (timer1.Enabled)
					timer1.Stop();
			}
			this.Invalidate();
		}

		private void cmdShowHide_Click(object sender, EventArgs e)
		{
			// Toggles between a 100-pixel strip and full view height. Example with an 800-pixel
			// view: 800 gives 100, and 100 gives 800 again.
			iCurrentHeight = (iCurrentHeight == InvApp.ActiveView.Height ? 100 : InvApp.ActiveView.Height);
			this.Height = iCurrentHeight;
		}
		private void tordaRix_ButtonMiddle1_Click(object sender, EventArgs e)
		{
			if (save == null || save.IsDisposed)
			{
				save = new frmSaveRaysAsPart();
			}
			save.Show(InvMainFrame);
		}
		private void tspImportAttributes_Click(object sender, EventArgs e)
		{
			var frm = new ralneDex.Dialogs.Browser.frmImportSubAsmAttributes();
			// The tree is refreshed only when the import dialog returns OK, so a cancelled import
			// leaves the browser as it was.
			if (frm.ShowDialog(InvMainFrame) == DialogResult.OK)
			{
				RefreshBrowser();
			}
		}
		private void cmdToggleBrowser_Click(object sender, EventArgs e)
		{
			// Clicks are ignored while _bSettingValues is true. Otherwise flipping bShowAll runs
			// its setter, which refills the tree with all folders or only some.
			if (!_bSettingValues)
			{
				bShowAll = !bShowAll;
			}
		}
	}
}
