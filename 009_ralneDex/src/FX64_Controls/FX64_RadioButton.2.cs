/*
 * Radio button that, while raising CheckedChanged, sets the shared IgnoreSelectSetEvents flag and
 * keeps the Inventor active document's selection: it captures the first selected item beforehand
 * and re-selects it if the handlers emptied the set. The flag's previous value is restored in
 * finally, even when a handler throws.
 */
using System;
using System.Windows.Forms;

namespace ralneDex.FX64_Controls
{
	public  class FX64_RadioButton : RadioButton
	{

		private object selectedComponent = null;

		private System.ComponentModel.IContainer components = null;

		public FX64_RadioButton()
		{
			InitializeComponent();
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			// for Inventor API
			bool bIgnoreSelectSetEventsOrig  = FX64_Utility.IgnoreSelectSetEvents;
			FX64_Utility.IgnoreSelectSetEvents = true;
			try
			{
			this.selectedComponent = null;
			if(FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count > 0)
			{
				// Index 1 is the first item in the one-based Inventor collection.
				selectedComponent = ((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet[1];
			}

			// CheckedChanged handlers run here while the flag is set and the selection is held.
			base.OnCheckedChanged (e);

			// for Inventor API
			if(FX64_Utility.InvApp != null && FX64_Utility.InvApp.ActiveDocument != null && FX64_Utility.InvApp.ActiveDocument.SelectSet.Count == 0 && this.selectedComponent != null)
			{
				try
				{
					((Inventor.Document)FX64_Utility.InvApp.ActiveDocument).SelectSet.Select(this.selectedComponent);
				}
				catch{}
			}

			}
			finally
			{
				// for Inventor API
				FX64_Utility.IgnoreSelectSetEvents = bIgnoreSelectSetEventsOrig;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
