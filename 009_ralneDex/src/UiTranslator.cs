using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ralneDex
{
	// Wendet Lang.Tr auf alle Texte eines WinForms-Controls-Baums an (Labels, Buttons,
	// Tabs, Checkboxen, Menues, ToolTips, Spaltenkoepfe), damit die
	// Beschriftungen zur Laufzeit in die gewaehlte Sprache uebersetzt werden.
	public static class UiTranslator
	{
		/// <summary>
		/// Weak keys let controls be collected normally. The table only ensures each control gets
		/// one ControlAdded handler.
		/// </summary>
		static readonly ConditionalWeakTable<Control, object> Watched = new ConditionalWeakTable<Control, object>();

		// true, wenn eine Uebersetzung zur Laufzeit noetig ist (nicht Deutsch/Englisch).
		public static bool Needed => Lang.Code != "de" && Lang.Code != "en";

		// Registriert ein Formular, damit es nach dem Aufbau uebersetzt wird.
		public static void Attach(Form form)
		{
			if (form == null || !Needed)
			{
				return;
			}
			// Translation waits until Shown, which follows Load, so controls created during Load
			// are included.
			form.Shown += (s, e) => Apply(form);
		}

		// Uebersetzt alle Texte unterhalb von root in die aktuell gewaehlte Sprache.
		public static void Apply(Control root)
		{
			if (root == null || !Needed)
			{
				return;
			}
			// Errors are only logged, so a failed translation never prevents the form from
			// showing.
			try
			{
				Walk(root);
				TranslateToolTips(root);
			}
			catch (Exception ex)
			{
				FX64_Utility.LogException(ex);
			}
		}

		static void Walk(Control control)
		{
			// Only these control types get their Text translated, so text boxes and similar
			// controls keep user content.
			if (control is Form || control is Label || control is ButtonBase || control is GroupBox || control is TabPage)
			{
				control.Text = Translate(control.Text);
			}
			TranslateCaption(control);

			if (control is DataGridView dataGridView)
			{
				foreach (DataGridViewColumn column in dataGridView.Columns)
				{
					column.HeaderText = Translate(column.HeaderText);
				}
			}
			if (control is ListView listView)
			{
				foreach (ColumnHeader header in listView.Columns)
				{
					header.Text = Translate(header.Text);
				}
			}
			if (control is ToolStrip toolStrip)
			{
				TranslateItems(toolStrip.Items);
			}
			if (control.ContextMenuStrip != null)
			{
				TranslateItems(control.ContextMenuStrip.Items);
			}

			foreach (Control child in control.Controls)
			{
				Walk(child);
			}

			// Spaeter dynamisch hinzugefuegte Unter-Controls ebenfalls uebersetzen.
			if (Watched.TryGetValue(control, out _) == false)
			{
				Watched.Add(control, null);
				control.ControlAdded += (s, e) => Apply(e.Control);
			}
		}

		// Uebersetzt die Eigenschaft CaptionText, falls das Control sie hat.
		static void TranslateCaption(Control control)
		{
			// Reflection covers any control with a readable and writable string CaptionText
			// without naming its type.
			var property = control.GetType().GetProperty("CaptionText", typeof(string));
			if (property != null && property.CanRead && property.CanWrite)
			{
				property.SetValue(control, Translate((string)property.GetValue(control)));
			}
		}

		// Uebersetzt Texte (und ToolTips) der Eintraege eines MenuStrip/ToolStrip,
		// inkl. verschachtelter Untermenues.
		static void TranslateItems(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				// Eingabefelder des Menues nicht anfassen.
				if (!(item is ToolStripTextBox) && !(item is ToolStripComboBox))
				{
					item.Text = Translate(item.Text);
				}
				// Input items still get their ToolTipText translated; only their Text is skipped.
				item.ToolTipText = Translate(item.ToolTipText);
				if (item is ToolStripDropDownItem dropDownItem)
				{
					TranslateItems(dropDownItem.DropDownItems);
				}
			}
		}

		// ToolTip-Komponenten liegen oft im Designer-Feld (nicht in Controls.OfType);
		// per Reflection sammeln und deren Eintraege uebersetzen.
		static void TranslateToolTips(Control root)
		{
			var tips = new System.Collections.Generic.List<ToolTip>();
			// Private fields of base classes are not returned for the derived type. Walking each
			// level with DeclaredOnly finds them, and the walk stops at Control.
			for (var type = root.GetType(); type != null && type != typeof(Control); type = type.BaseType)
			{
				foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance
					| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if (typeof(ToolTip).IsAssignableFrom(field.FieldType))
					{
						if (field.GetValue(root) is ToolTip tip)
						{
							tips.Add(tip);
						}
					}
				}
			}
			foreach (var tip in tips)
			{
				TranslateToolTips(root, tip);
			}
		}

		/// <summary>
		/// Every control in the subtree is checked against this tooltip, and only non-empty tips
		/// are replaced.
		/// </summary>
		static void TranslateToolTips(Control control, ToolTip tip)
		{
			var current = tip.GetToolTip(control);
			if (!string.IsNullOrEmpty(current))
			{
				tip.SetToolTip(control, Translate(current));
			}
			foreach (Control child in control.Controls)
			{
				TranslateToolTips(child, tip);
			}
		}

		static string Translate(string text)
		{
			// Null and empty text is returned unchanged, so Lang.Tr is never called with it.
			return string.IsNullOrEmpty(text) ? text : Lang.Tr(text);
		}
	}
}
