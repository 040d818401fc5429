namespace ralneDex.Wpf
{
    /// <summary>
    /// A small window for source-built dialogs, colored by the shared desktop dictionaries.
    /// Keyboard input from Inventor is forwarded to the hosted view while the window is active.
    /// </summary>
    internal class WpfDialog : FX64_Controls.FX64_WindowsForm
    {
        private readonly System.Windows.Forms.Integration.ElementHost _host =
            new System.Windows.Forms.Integration.ElementHost { Dock = System.Windows.Forms.DockStyle.Fill };

        protected WpfDialog()
        {
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ShowIcon = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            Controls.Add(_host);
            // Forwarding starts on activation and stops when the window loses focus or closes.
            // Inventor input reaches the view only while this window is active.
            Activated += (s, e) => BeginKeyboard();
            Deactivate += (s, e) => Browser.Hosting.InventorInput.End();
            FormClosed += (s, e) => Browser.Hosting.InventorInput.End();
        }

        /// <summary>hosts a WPF view, tinted by the desktop dictionaries</summary>
        protected void SetView(System.Windows.Controls.UserControl view)
        {
            // The theme is merged into the view's own resources. Background and Foreground are
            // resource references, so they resolve against that theme.
            view.Resources.MergedDictionaries.Add(new LsTheme(FX64_Controls.FX64_DarkTheme.IsDark));
            view.SetResourceReference(System.Windows.Controls.Control.BackgroundProperty, "Ls.Window");
            view.SetResourceReference(System.Windows.Controls.Control.ForegroundProperty, "Ls.Text");
            view.FontFamily = new System.Windows.Media.FontFamily("Segoe UI");
            view.FontSize = 12;
            view.UseLayoutRounding = true;
            view.SnapsToDevicePixels = true;
            view.Language = System.Windows.Markup.XmlLanguage.GetLanguage(
                System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
            // Keystrokes go to whatever element of the view has WPF focus. Begin listening
            // whenever keyboard focus or a click lands inside it, not only when the window
            // itself is activated (which already happened when it was opened).
            view.AddHandler(System.Windows.Input.Keyboard.GotKeyboardFocusEvent,
                new System.Windows.Input.KeyboardFocusChangedEventHandler((s, e) => BeginKeyboard()), true);
            // Both handlers are registered with handledEventsToo set. A click or focus change that
            // a control such as a button already handled still begins forwarding.
            view.AddHandler(System.Windows.UIElement.PreviewMouseDownEvent,
                new System.Windows.Input.MouseButtonEventHandler((s, e) => BeginKeyboard()), true);
            _host.Child = view;
        }

        private void BeginKeyboard()
        {
            // Activated can fire before SetView has assigned a child, and nothing is forwarded
            // then.
            if (_host.Child != null)
                Browser.Hosting.InventorInput.Begin(_host.Child);
        }
    }
}
