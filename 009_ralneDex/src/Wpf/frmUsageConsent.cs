/*
 * Asks whether usage data may be sent and stores the answer. Needed tells callers whether to show
 * the window. The constructor builds the WPF content in code, with text lines in a scroll viewer
 * above a right-aligned button row, and hands it to WpfDialog.SetView for theming and keyboard
 * forwarding. Each button writes its choice to FX64Telemetry.Consent and closes the window, and
 * the german flag picks every visible string.
 */
namespace ralneDex.Wpf
{
    internal sealed class frmUsageConsent : WpfDialog
    {
        /// <summary>
        /// Set at construction; T uses it to pick the German or the English text for every label.
        /// </summary>
        private readonly bool german;

        /// <summary>
        /// True only while consent has not been asked and the LAMBDASPECT_API variable is not "1".
        /// Any exception is logged and gives false, so a failure never asks for the prompt.
        /// </summary>
        internal static bool Needed
        {
            get
            {
                try
                {
                    return !ElnoNo.Lic.FX64Telemetry.ConsentAsked
                        && System.Environment.GetEnvironmentVariable("LAMBDASPECT_API") != "1";
                }
                catch (System.Exception e) { TORDARIX_Utility.LogException(e); return false; }
            }
        }

    internal frmUsageConsent(bool german)
        {
            this.german = german;
            Name = "frmUsageConsent";
            Text = T("Nutzungsdaten", Lang.Tr("Usage data"));
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(560, 350);

            // The note local function adds to this panel, so text must be assigned before the
            // first note call.
            var text = new System.Windows.Controls.StackPanel();
            note(T("Darf TORDARIX LambdaSpect Nutzungsdaten senden?", Lang.Tr("May TORDARIX LambdaSpect send usage data?")), true, 0);
            note(T("Damit sehen wir, wo es beim Einstieg hakt, zum Beispiel wenn keine Simulation zustande kommt.", Lang.Tr("This shows us where getting started fails, for example when no simulation can be run.")), false, 10);
            note(T("Gesendet werden:", Lang.Tr("What is sent:")), true, 10);
            note(T("• erste Simulation gestartet und beendet, fehlgeschlagene Simulationen (Art des Fehlers)\n• Rechnung mit Grafikkarte oder Prozessor, Hersteller der Grafikkarte\n• geöffnete Beispiele, Klicks auf Kaufen und Lizenz\n• Programmversion, Zeitpunkt und eine zufällige Installationsnummer", Lang.Tr("• first simulation started and finished, failed simulations (kind of error)\n• calculation on graphics card or processor, maker of the graphics card\n• samples opened, clicks on Purchase and License\n• program version, time and a random installation number")), false, 4);
            note(T("Nicht gesendet werden Dateinamen, Pfade, Konstruktionsdaten oder Ergebnisse.", Lang.Tr("File names, paths, design data and results are not sent.")), false, 10);
            note(T("Die Installationsnummer wird Ihrer Testphase zugeordnet, und damit auch Ihrer E-Mail-Adresse, falls Sie eine angegeben haben.", Lang.Tr("The installation number is assigned to your trial, and so also to your email address if you have entered one.")), false, 10);
            note(T("Ihre Wahl können Sie jederzeit in den Einstellungen ändern. Das Programm funktioniert in beiden Fällen gleich.", Lang.Tr("You can change your choice at any time in the settings. The program works the same either way.")), false, 10);

            var buttons = new System.Windows.Controls.StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right
            };
            // In the horizontal row the first button added sits on the left, so "Do not send"
            // comes before "Allow sending".
            buttons.Children.Add(choice(T("Nicht senden", Lang.Tr("Do not send")), false));
            buttons.Children.Add(choice(T("Senden erlauben", Lang.Tr("Allow sending")), true));
            var panel = new System.Windows.Controls.DockPanel { Margin = new System.Windows.Thickness(16) };
            System.Windows.Controls.DockPanel.SetDock(buttons, System.Windows.Controls.Dock.Bottom);
            // The buttons are added before the scroll viewer because a DockPanel lets its last
            // child fill the remaining space. In the reverse order, the buttons would fill the
            // panel and the text would be docked to the left.
            panel.Children.Add(buttons);
            panel.Children.Add(new System.Windows.Controls.ScrollViewer
            {
                VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto,
                Content = text
            });
            SetView(new System.Windows.Controls.UserControl { Content = panel });

            // Each note is a wrapping text block; bold gives a semi-bold heading, and top sets the
            // gap above it in device-independent pixels.
            void note(string content, bool bold = false, double top = 10) => text.Children.Add(
                new System.Windows.Controls.TextBlock
                {
                    Text = content,
                    TextWrapping = System.Windows.TextWrapping.Wrap,
                    FontWeight = bold ? System.Windows.FontWeights.SemiBold : System.Windows.FontWeights.Normal,
                    Margin = new System.Windows.Thickness(0, top, 0, 0)
                });
        }

        private string T(string de, string en) => german ? de : en;

        /// <summary>
        /// Each button writes its own consent value and then closes the window. If storing the
        /// choice throws, the error is logged and the window still closes.
        /// </summary>
        private System.Windows.Controls.Button choice(string content, bool consent)
        {
            var b = new System.Windows.Controls.Button
            {
                Content = content,
                MinWidth = 150,
                Margin = new System.Windows.Thickness(8, 0, 0, 0),
                Padding = new System.Windows.Thickness(12, 3, 12, 3)
            };
            b.Click += (s, e) =>
            {
                try { ElnoNo.Lic.FX64Telemetry.Consent = consent; }
                catch (System.Exception e2) { TORDARIX_Utility.LogException(e2); }
                Close();
            };
            return b;
        }
    }
}
