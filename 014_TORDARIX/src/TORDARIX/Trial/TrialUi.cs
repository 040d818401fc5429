/*
 * Picks which trial notice to show at startup and shows each notice window on its own background
 * STA thread with its own message loop. Run reads the TrialInfo and a 20-hour prompt throttle kept
 * through the manager, then either shows a toast card or opens the dialog. Toasts stack upward
 * from the bottom-right corner through a static slot counter that every instance shares. An
 * instance flag lets only one dialog be pending or open at a time. BuildDialog lays out controls
 * from top to bottom with a running y offset. It sends extension requests and messages to the
 * manager on thread-pool threads and posts the results back with BeginInvoke.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GalraNo;

namespace TORDARIX.Trial
{
	// Hinweise zur Testphase: kleine Karte in der rechten unteren Bildschirmecke und ein
	// Dialog zum Verlängern der Testphase bzw. für Rückfragen.
	// Eigener STA-Thread pro Fenster.
	internal sealed class TrialUi
	{
		/// <summary>
		/// True only when the manager's Language is exactly "Deutsch". German texts are then inline
		/// literals; every other language goes through Lang.Tr with UiLanguage.
		/// </summary>
		private bool De { get { return tm.Language == "Deutsch"; } }

		// Nummerierung der Karten, die gerade im rechten unteren Eck liegen, damit sie nicht
		// alle an derselben Stelle stehen, wenn mehrere zugleich erscheinen.
		private static readonly object toastLock = new object();
		/// <summary>
		/// Number of toasts that hold a corner slot right now. It is shared by all instances and
		/// changed only under toastLock: a toast increments it when placed and decrements it when
		/// closed.
		/// </summary>
		private static int toastSlots = 0;
		private readonly TrialManager tm;
		/// <summary>
		/// Set under dialogGate before the dialog thread starts and cleared in that thread's
		/// finally block. A second ShowDialog call returns at once while a dialog is pending or
		/// visible.
		/// </summary>
		private bool dialogOpen = false;
		private readonly object dialogGate = new object();

		public TrialUi(TrialManager manager)
		{
			this.tm = manager;
		}

		// Scrollleisten (und andere Standardsteuerelemente) im Dark Mode als solche
		// einfärben lassen, Explorer-Stil.
		[DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme", CharSet = CharSet.Unicode)]
		private static extern int SetWindowTheme(IntPtr hwnd, string subAppName, string subIdList);

		/// <summary>
		/// Nothing happens for licensed installs. Otherwise only the first matching branch runs:
		/// first run, grace, expired, then the short-time reminder. Grace opens the dialog on every
		/// call and ignores the throttle.
		/// </summary>
		public void Run(TrialInfo info)
		{
			if (info.Licensed) return;

			long now = TrialProtocol.ToUnix(DateTime.UtcNow);

			// Tagessperre: höchstens ein Hinweis innerhalb von 20 Stunden.
			TrialState st = tm.Current();
			// Throttle window of 72000 seconds. Example: a last prompt 10 hours ago gives 36000 <
			// 72000, so prompted is true. If there is no state, prompted is false.
			bool prompted = st != null && now - st.LastPrompt < 20L * 3600L;

			if (info.FirstRun)
			{
				Toast(
					De ? tm.ProductName + ": Die 14-tägige Testphase hat begonnen. Voller Funktionsumfang, ohne Anmeldung."
					   : tm.ProductName + Lang.Tr(tm.UiLanguage, ": your 14-day trial has started. Full functionality, no registration needed."),
					false);
				// Recording the prompt here keeps the low-days reminder from following within 20
				// hours.
				tm.MarkPrompted();
			}
			else if (info.Phase == TrialPhase.Grace)
			{
				ShowDialog();
			}
			else if (info.Phase == TrialPhase.Expired)
			{
				if (!prompted)
				{
					ShowDialog();
					tm.MarkPrompted();
				}
			}
			else if (info.DaysLeft <= 3 && !prompted)
			{
				// This branch covers the remaining phase when at most 3 days are left. Example: 2
				// days left and a last prompt 30 hours ago shows a toast that opens the dialog
				// when clicked.
				string text;
				// The click-to-extend sentence is added only when an extension is still available.
				if (info.ExtensionAvailable)
					text = De
						? tm.ProductName + ": Die Testphase endet in " + info.DaysLeft + " Tag(en). " +
						  "Klicken Sie hier, um sie mit Ihrer E-Mail-Adresse um 14 Tage zu verlängern."
						: tm.ProductName + Lang.Tr(tm.UiLanguage, ": your trial ends in ") + info.DaysLeft +
						  Lang.Tr(tm.UiLanguage, " day(s). Click here to continue for 14 more days with your email address.");
				else
					text = De
						? tm.ProductName + ": Die Testphase endet in " + info.DaysLeft + " Tag(en)."
						: tm.ProductName + Lang.Tr(tm.UiLanguage, ": your trial ends in ") + info.DaysLeft +
						  Lang.Tr(tm.UiLanguage, " day(s).");
				Toast(text, true);
				tm.MarkPrompted();
			}
		}

		// Ein Fenster auf einem eigenen STA-Thread, mit den üblichen Absicherungen.
		private void RunOnUiThread(string name, Action body)
		{
			// Any exception from the window code is logged under the thread's name, so a failed
			// notice does not take down the process.
			var t = new Thread(() =>
			{
				try { body(); }
				catch (Exception ex) { tm.Log(name + " failed: " + ex.Message); }
			});
			t.Name = "TORDARIX trial " + name;
			// Windows Forms windows need an STA thread. The thread is set as background so an open
			// notice does not keep the process alive on exit.
			t.SetApartmentState(ApartmentState.STA);
			t.IsBackground = true;
			t.Start();
		}

		/// <summary>
		/// Shows a borderless, topmost 380x84 card. It closes after 15 seconds or on click, and
		/// opens the dialog on click only when opensDialog is true.
		/// </summary>
		public void Toast(string text, bool opensDialog)
		{
			RunOnUiThread("toast", () =>
			{
				var f = new Form();
				f.FormBorderStyle = FormBorderStyle.None;
				f.ShowInTaskbar = false;
				f.TopMost = true;
				f.StartPosition = FormStartPosition.Manual;
				f.BackColor = Color.FromArgb(40, 44, 52);
				f.Size = new Size(380, 84);
				var wa = Screen.PrimaryScreen.WorkingArea;
				int slot;
				// The slot is taken under the lock so that cards shown at the same moment get
				// different slots. Each slot moves the card up by height + 8 = 92 px from a 16 px
				// margin. Example: slot 1 puts the bottom edge at wa.Bottom - 108.
				lock (toastLock) { slot = toastSlots++; }
				f.Location = new Point(wa.Right - f.Width - 16,
					wa.Bottom - f.Height - 16 - slot * (f.Height + 8));

				var label = new Label();
				label.Text = text;
				label.ForeColor = Color.White;
				label.Font = new Font("Segoe UI", 9);
				label.Dock = DockStyle.Fill;
				label.Padding = new Padding(12, 10, 12, 10);
				label.Cursor = opensDialog ? Cursors.Hand : Cursors.Default;
				f.Controls.Add(label);

				var timer = new System.Windows.Forms.Timer();
				timer.Interval = 15000;
				// A Forms timer ticks on this thread's message loop. It starts in Shown, so the 15
				// seconds count from when the card appears.
				timer.Tick += (s, ev) => { timer.Stop(); f.Close(); };

				// The same handler is attached to both the label and the form, because the docked
				// label covers the whole card. ShowDialog starts its own thread, so the dialog
				// does not depend on this toast's loop ending.
				EventHandler click = (s, ev) =>
				{
					timer.Stop();
					f.Close();
					if (opensDialog) ShowDialog();
				};

				label.Click += click;
				f.Click += click;
				// Closing frees the timer and gives the slot back. The guard keeps the counter
				// from dropping below zero.
				f.FormClosed += (s, ev) =>
				{
					timer.Dispose();
					lock (toastLock)
					{
						if (toastSlots > 0) toastSlots--;
					}
				};
				f.Shown += (s, ev) => timer.Start();

				tm.Log("toast shown");
				// Blocks this thread until the card closes, which gives it a message loop of its
				// own.
				Application.Run(f);
			});
		}

		public void ShowDialog()
		{
			// The test and the set happen under one lock, so two calls made at the same time
			// cannot both open a dialog.
			lock (dialogGate)
			{
				if (dialogOpen) return;
				dialogOpen = true;
			}

			RunOnUiThread("dialog", () =>
			{
				try
				{
					var f = BuildDialog();

					// Zunächst im Vordergrund halten, nach vier Sekunden wieder freigeben.
					f.TopMost = true;
					// After 4 seconds the dialog stops being topmost, unless it was already
					// disposed.
					var raise = new System.Windows.Forms.Timer();
					raise.Interval = 4000;
					raise.Tick += (s, ev) => { raise.Stop(); raise.Dispose(); if (!f.IsDisposed) f.TopMost = false; };
					f.Shown += (s, ev) => { f.Activate(); f.BringToFront(); raise.Start(); };

					// shownAt is reset on Shown, so the 10-second window counts from display and
					// not from construction.
					DateTime shownAt = DateTime.UtcNow;
					f.Shown += (s, ev) => { shownAt = DateTime.UtcNow; };

					// Only the Close button sets Tag to "explicit". Any other user close within 10
					// seconds is cancelled. Example: closing from the title bar at 3 s is ignored,
					// at 12 s it closes. Close reasons other than UserClosing always pass.
					f.FormClosing += (s, ev) =>
					{
						tm.Log("dialog closing: " + ev.CloseReason);
						// Schließ-Wünsche in den ersten 10 Sekunden nach dem Anzeigen werden
						// ignoriert, außer sie kommen vom Schließen-Knopf.
						if (ev.CloseReason == CloseReason.UserClosing &&
							!"explicit".Equals(f.Tag))
						{
							if ((DateTime.UtcNow - shownAt).TotalSeconds < 10)
							{
								ev.Cancel = true;
								tm.Log("early close request ignored");
							}
						}
					};
					f.HandleDestroyed += (s, ev) => tm.Log("dialog handle destroyed");
					tm.Log("dialog shown");
					Application.Run(f);
				}
				finally
				{
					// The flag is cleared even when building or running the dialog throws, so a
					// later call can open it again.
					lock (dialogGate) { dialogOpen = false; }
				}
			});
		}

		/// <summary>
		/// Reads fresh state each time. When there is no state, the dialog uses the Expired phase.
		/// </summary>
		private Form BuildDialog()
		{
			long now = TrialProtocol.ToUnix(DateTime.UtcNow);
			TrialState st = tm.Current();
			TrialPhase phase = st == null ? TrialPhase.Expired : st.Phase(now);
			// Extension is offered only when it is available, no extension has been granted yet
			// (Ext is zero) and it was not denied. This decides whether the extension block is
			// built.
			bool canExtend = st != null && st.ExtensionAvailable && st.Ext == 0L && !st.Denied;

			// The dark palette is used only when HostDark is true. good, bad and muted color the
			// result messages.
			bool dark = DialogTheme.HostDark == true;
			Color good = dark ? ColorTranslator.FromHtml("#7FD48A") : Color.DarkGreen;
			Color bad = dark ? ColorTranslator.FromHtml("#FF9A9A") : Color.Firebrick;
			Color muted = dark ? ColorTranslator.FromHtml("#B8C0CD") : Color.DimGray;

			var f = new Form();
			f.Text = tm.ProductName + " - " + (De ? "Testphase" : Lang.Tr(tm.UiLanguage, "Trial"));
			f.FormBorderStyle = FormBorderStyle.FixedDialog;
			f.MaximizeBox = false;
			f.MinimizeBox = false;
			f.StartPosition = FormStartPosition.CenterScreen;
			f.Font = new Font("Segoe UI", 9);
			f.AutoScaleMode = AutoScaleMode.Dpi;
			// This is only a provisional size; the height is replaced after layout at the end.
			f.ClientSize = new Size(520, canExtend ? 500 : 340);

			// Running top offset. Each block adds its own height plus a gap.
			int y = 14;
			var status = new Label();
			status.AutoSize = false;
			status.SetBounds(16, y, 488, 56);
			status.Font = new Font("Segoe UI", 10, FontStyle.Bold);
			status.Text = StatusText(st, phase, now);
			f.Controls.Add(status);
			y += 62;

			TextBox email = null, company = null;
			CheckBox news = null;
			Button go = null;
			Label emailMsg = null;
			// The extension block adds 38 + 30 + 30 + 26 + 32 + 40 = 196 px to y.
			if (canExtend)
			{
				var intro = new Label();
				intro.AutoSize = false;
				intro.SetBounds(16, y, 488, 36);
				intro.Text = De
					? "Um den Test um weitere " + 14 + " Tage fortzusetzen, geben Sie bitte Ihre E-Mail-Adresse ein."
					: Lang.Tr(tm.UiLanguage, "To continue testing for ") + 14 +
					  Lang.Tr(tm.UiLanguage, " more days, please enter your email address.");
				f.Controls.Add(intro);
				y += 38;

				var emailLabel = new Label();
				emailLabel.AutoSize = false;
				emailLabel.SetBounds(16, y + 3, 132, 22);
				emailLabel.Text = De ? "E-Mail-Adresse" : Lang.Tr(tm.UiLanguage, "Email address");
				f.Controls.Add(emailLabel);
				email = new TextBox();
				email.SetBounds(150, y, 354, 24);
				f.Controls.Add(email);
				y += 30;

				var companyLabel = new Label();
				companyLabel.AutoSize = false;
				companyLabel.SetBounds(16, y + 3, 132, 22);
				companyLabel.Text = De ? "Firma (optional)" : Lang.Tr(tm.UiLanguage, "Company (optional)");
				f.Controls.Add(companyLabel);
				company = new TextBox();
				company.SetBounds(150, y, 354, 24);
				company.MaxLength = 100;
				f.Controls.Add(company);
				y += 30;

				news = new CheckBox();
				news.SetBounds(16, y, 488, 22);
				news.Text = De
					? "Ich möchte Neuigkeiten und Angebote zu TORDARIX-Produkten erhalten (optional)"
					: Lang.Tr(tm.UiLanguage, "I would like to receive news and offers about TORDARIX products (optional)");
				f.Controls.Add(news);
				y += 26;

				var hint = new Label();
				hint.AutoSize = false;
				hint.SetBounds(16, y, 488, 30);
				hint.ForeColor = Color.DimGray;
				hint.Font = new Font("Segoe UI", 8);
				hint.Text = De
					? "Wir verwenden Ihre Adresse für Rückfragen zum Test. Werbung nur mit Ihrer Einwilligung " +
					  "(Häkchen oben); jederzeit widerrufbar."
					: Lang.Tr(tm.UiLanguage, "We use your address for questions about the trial. Marketing only " +
					  "with your consent (box above); revocable at any time.");
				f.Controls.Add(hint);
				y += 32;

				go = new Button();
				go.SetBounds(16, y, 260, 28);
				go.Text = De ? "Testphase um 14 Tage verlängern"
							 : Lang.Tr(tm.UiLanguage, "Continue trial for 14 days");
				f.Controls.Add(go);
				emailMsg = new Label();
				emailMsg.AutoSize = false;
				emailMsg.SetBounds(284, y, 220, 28);
				emailMsg.TextAlign = ContentAlignment.MiddleLeft;
				f.Controls.Add(emailMsg);
				y += 40;
			}

			// The contact box is always shown and adds 170 px.
			var contact = new GroupBox();
			contact.Text = De ? "Fragen oder Anmerkungen?" : Lang.Tr(tm.UiLanguage, "Questions or comments?");
			contact.SetBounds(16, y, 488, 160);
			var msg = new TextBox();
			msg.Multiline = true;
			msg.MaxLength = 1000;
			msg.ScrollBars = ScrollBars.Vertical;
			msg.SetBounds(10, 22, 468, 90);
			var counter = new Label();
			counter.AutoSize = false;
			counter.SetBounds(10, 120, 120, 22);
			counter.ForeColor = Color.DimGray;
			counter.Text = "0 / 1000";
			var send = new Button();
			send.SetBounds(398, 116, 80, 28);
			send.Text = De ? "Senden" : Lang.Tr(tm.UiLanguage, "Send");
			var sendMsg = new Label();
			sendMsg.AutoSize = false;
			sendMsg.SetBounds(135, 118, 255, 24);
			sendMsg.TextAlign = ContentAlignment.MiddleLeft;
			// The counter follows the text length. MaxLength keeps typed input at 1000 or less.
			msg.TextChanged += (s, ev) => counter.Text = msg.TextLength + " / 1000";
			contact.Controls.Add(msg);
			contact.Controls.Add(counter);
			contact.Controls.Add(send);
			contact.Controls.Add(sendMsg);
			f.Controls.Add(contact);
			y += 170;

			var close = new Button();
			close.SetBounds(404, y, 100, 28);
			close.Text = De ? "Schließen" : Lang.Tr(tm.UiLanguage, "Close");
			// The tag lets this close pass the 10-second guard in FormClosing.
			close.Click += (s, ev) => { f.Tag = "explicit"; f.Close(); };
			f.Controls.Add(close);
			// The final height is y + 42. Example: without extension y = 14 + 62 + 170 = 246,
			// which gives 288. With extension y = 442, which gives 484.
			f.ClientSize = new Size(520, y + 42);

			// go exists only when the extension block was built.
			if (go != null)
			{
				// Anfrage im Hintergrund, Ergebnis per BeginInvoke zurück auf den UI-Thread.
				go.Click += (s, ev) =>
				{
					// Control values are read on the UI thread before queuing the work. Disabling
					// go blocks a repeat request while one is running.
					string addr = email.Text.Trim();
					go.Enabled = false;
					emailMsg.ForeColor = muted; emailMsg.Text = De ? "Bitte warten ..." : Lang.Tr(tm.UiLanguage, "Please wait ...");
					bool newsFlag = news.Checked;
					string comp = company.Text.Trim();
					// BeginInvoke throws if the form's handle is gone. The catch drops the result
					// when the dialog has already closed.
					ThreadPool.QueueUserWorkItem(_ =>
					{
						TrialExtensionResult r = tm.RequestExtension(addr, newsFlag, comp);
						try
						{
							f.BeginInvoke((MethodInvoker)(() =>
							{
								// On success the status is recomputed from fresh state. A message
								// from the manager is preferred to the default text. go stays
								// disabled.
								if (r.Ok)
								{
									TrialState cur = tm.Current();
									status.Text = StatusText(cur, cur.Phase(TrialProtocol.ToUnix(DateTime.UtcNow)),
										TrialProtocol.ToUnix(DateTime.UtcNow));
									emailMsg.ForeColor = good;
									emailMsg.Text = r.Message.Length > 0 ? r.Message
										: (De ? "Verlängert. Vielen Dank!" : Lang.Tr(tm.UiLanguage, "Extended. Thank you!"));
									email.Enabled = false;
									news.Enabled = false;
								}
								else
								{
									// On failure the returned message is shown and go is enabled
									// again so the request can be retried.
									emailMsg.ForeColor = bad;
									emailMsg.Text = r.Message;
									go.Enabled = true;
								}
							}));
						}
						catch { }
					});
				};
			}

			// Blank messages are ignored. The email field is used as the sender address if it
			// exists, otherwise an empty string.
			send.Click += (s, ev) =>
			{
				string text = msg.Text.Trim();
				if (text.Length == 0) return;
				string addr = email != null ? email.Text.Trim() : "";
				send.Enabled = false;
				sendMsg.ForeColor = muted; sendMsg.Text = De ? "Wird gesendet ..." : Lang.Tr(tm.UiLanguage, "Sending ...");
				ThreadPool.QueueUserWorkItem(_ =>
				{
					string mailError;
					// On failure the error text from the out parameter is shown. The Send button
					// is enabled again on both paths, and the message is cleared only on success.
					bool ok = tm.SendMessage(addr, text, out mailError);
					try
					{
						f.BeginInvoke((MethodInvoker)(() =>
						{
							if (ok)
							{
								sendMsg.ForeColor = good;
								sendMsg.Text = De ? "Gesendet. Danke!" : Lang.Tr(tm.UiLanguage, "Sent. Thank you!");
								msg.Clear();
							}
							else
							{
								sendMsg.ForeColor = bad;
								sendMsg.Text = mailError;
							}
							send.Enabled = true;
						}));
					}
					catch { }
				});
			};

			// Dunkle Darstellung: Knöpfe mit Standardhintergrund, Textboxen mit einfachem
			// Rahmen, Scrollleisten der mehrzeiligen Textbox im Dark-Mode-Stil.
			if (dark)
			{
				// go is null when there is no extension block, so null entries are skipped.
				foreach (var b in new[] { go, send, close })
					if (b != null) { b.BackColor = SystemColors.Control; }
				foreach (var t in new[] { email, company, msg })
					if (t != null) t.BorderStyle = BorderStyle.FixedSingle;
				DialogTheme.Apply(f, true);
				contact.ForeColor = Color.White;
				contact.ForeColor = ColorTranslator.FromHtml("#F2F4F7");
				// The handle does not exist yet while the dialog is being built, so the scrollbar
				// theme is applied once it is created.
				msg.HandleCreated += (s, ev) => SetWindowTheme(msg.Handle, "DarkMode_Explorer", null);
			}

			return f;
		}

		/// <summary>
		/// Returns an empty string for missing state. Running shows the days left and the end date,
		/// Grace shows the HardEnd date, and any other phase shows the restricted-mode text.
		/// </summary>
		private string StatusText(TrialState s, TrialPhase phase, long now)
		{
			if (s == null) return "";
			// The extended end is used when Ext is set. Example: Ext = 0 falls back to Exp.
			DateTime end = TrialProtocol.FromUnix(s.Ext > 0L ? s.Ext : s.Exp).ToLocalTime();
			if (phase == TrialPhase.Running)
			{
				return De
					? "Ihre Testphase läuft noch " + s.DaysLeft(now) + " Tag(e) (bis " + end.ToShortDateString() + ")."
					: Lang.Tr(tm.UiLanguage, "Your trial runs for ") + s.DaysLeft(now) +
					  Lang.Tr(tm.UiLanguage, " more day(s) (until ") + end.ToShortDateString() + ").";
			}
			if (phase == TrialPhase.Grace)
			{
				DateTime hard = TrialProtocol.FromUnix(s.HardEnd).ToLocalTime();
				return De
					? "Die Testphase ist abgelaufen. Das Programm läuft noch bis " + hard.ToShortDateString() +
					  " weiter - mit Ihrer E-Mail-Adresse verlängern Sie um 14 Tage."
					: Lang.Tr(tm.UiLanguage, "The trial period has ended. The program keeps working until ") +
					  hard.ToShortDateString() + Lang.Tr(tm.UiLanguage, " - enter your email address to continue for 14 more days.");
			}
			return De
				? "Die Testphase ist beendet. Das Programm läuft nur noch eingeschränkt. " +
				  "Fragen oder Kaufinteresse? Schreiben Sie uns unten."
				: Lang.Tr(tm.UiLanguage, "The trial has ended. The program now runs in restricted mode. " +
				  "Questions or interested in buying? Write to us below.");
		}
	}
}
