/*
 * Lists the samples of a SampleCatalog grouped by category and shows the chosen sample's title,
 * text, picture, file choice and install state. Selecting a row runs ShowSample, which refills the
 * file combo box and then calls ShowState. Changing the file calls ShowState alone. The control
 * does no file work itself: opening, copying, showing a folder and closing reach the host only
 * through the three events. The button states set in ShowState also gate Open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ralneDex.Classes;

namespace ralneDex.Samples {
  /// <summary>
  ///   Auswahl der Beispiele, die der Anwender als Arbeitskopie in Inventor
  ///   öffnen oder in einen Ordner kopieren will.
  /// </summary>
  internal sealed partial class SampleView : UserControl {
    /// <summary>
    /// Chooses, in every T call, between the German literal and the English text from Lang.Tr.
    /// </summary>
    private readonly bool _german;
    private readonly SampleCatalog _catalog;

    internal SampleView(SampleCatalog catalog, bool german) {
      _german = german;
      _catalog = catalog;
      InitializeComponent();
      cmdOpen.Content = T("In Inventor öffnen", Lang.Tr("Open in Inventor"));
      cmdNew.Content = T("Neue Kopie", Lang.Tr("New copy"));
      cmdNew.ToolTip = T("Das Beispiel im Ausgangszustand in einen weiteren Ordner kopieren und öffnen",
                         Lang.Tr("Copy the sample in its original state to another folder and open it"));
      cmdFolder.Content = T("Ordner zeigen", Lang.Tr("Show folder"));
      cmdClose.Content = T("Schließen", Lang.Tr("Close"));

      // Gliederung nach Sparten
      var rows = catalog.Samples.Select(s => new Row { Sample = s, Title = s.Title, Category = s.Category }).ToList();
      // Grouping goes by the property name "Category", so Row.Category must stay a public property
      // with that name.
      var view = new ListCollectionView(rows);
      view.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
      list.ItemsSource = view;
      list.SelectionChanged += (s, e) => ShowSample();
      list.MouseDoubleClick += (s, e) => {
                                 // Opens only when the double-click lands inside a ListBoxItem, so
                                 // double-clicks on other parts of the list do nothing.
                                 if (ItemsControl.ContainerFromElement(list, e.OriginalSource as DependencyObject)
                                   is ListBoxItem)
                                   Open(false);
                               };
      cmbFile.SelectionChanged += (s, e) => ShowState();
      cmdOpen.Click += (s, e) => Open(false);
      cmdNew.Click += (s, e) => Open(true);
      cmdFolder.Click += (s, e) => {
                           if (Current != null) FolderRequested?.Invoke(Current);
                         };
      cmdClose.Click += (s, e) => CloseRequested?.Invoke();
      PreviewKeyDown += (s, e) => {
                          if (e.Key == Key.Escape) {
                            CloseRequested?.Invoke();
                            e.Handled = true;
                          }
                        };
      Loaded += (s, e) => {
                  // Focus is deferred until the dispatcher reaches Input priority. If no container
                  // exists for the selected item yet, ContainerFromItem yields null and the ?.
                  // skips the focus.
                  Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => {
                    (list.ItemContainerGenerator.ContainerFromItem(list.SelectedItem) as ListBoxItem)?.Focus();
                  }));
                };
      // ShowSample returns early if no row ends up selected.
      list.SelectedIndex = 0;
      ShowSample();
    }

    /// <summary>
    /// Title and Category are public properties so that WPF can show and group them. Sample is a
    /// plain field and is not meant for binding.
    /// </summary>
    public sealed class Row {
      public string Title { get; set; }

      public string Category { get; set; }
      internal Sample Sample;

      public override string ToString() => Title;
    }

    /// <summary>Ein Beispiel soll aus dem Arbeitsordner geöffnet oder neu dorthin kopiert werden.</summary>
    internal event Action<Sample, SampleFile, bool> OpenRequested;

    /// <summary>Der Ordner des gewählten Beispiels soll gezeigt werden.</summary>
    internal event Action<Sample> FolderRequested;

    /// <summary>Die Auswahl ist beendet.</summary>
    internal event Action CloseRequested;

    private string T(string german, string english) => _german ? german : english;

    /// <summary>
    /// Null when nothing is selected or the selected item is not a Row.
    /// </summary>
    private Sample Current => (list.SelectedItem as Row)?.Sample;

    /// <summary>Wählt das Beispiel mit der angegebenen Kennung aus.</summary>
    internal void Select(string id) {
      // An unknown id finds no row, so the ?? keeps the current selection.
      list.SelectedItem = list.Items.Cast<Row>().FirstOrDefault(r => r.Sample.Id == id) ?? list.SelectedItem;
      list.ScrollIntoView(list.SelectedItem);
    }

    private void ShowSample() {
      var s = Current;
      if (s == null) return;
      lblTitle.Text = s.Title;
      lblText.Text = s.Text;
      scroll.ScrollToTop();
      picture.Source = Picture(_catalog.PicturePath(s));
      cmbFile.ItemsSource = s.Files;
      cmbFile.SelectedIndex = 0;
      // With a single file the combo box is hidden, but that file stays selected at index 0 so
      // ShowState and Open still get it.
      cmbFile.Visibility = s.Files.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
      ShowState();
    }

    /// <summary>Zeigt, ob das Beispiel installiert ist und wo die Arbeitskopie liegt.</summary>
    internal void ShowState() {
      var s = Current;
      var f = cmbFile.SelectedItem as SampleFile;
      if (s == null || f == null) return;
      var installed = _catalog.IsInstalled(s, f);
      var working = _catalog.ExistingCopy(s);
      var lines = new List<string>();
      // The second line, about no graphics card being found, is added only when the sample is
      // marked Gpu and the engine reports that it does not use one.
      if (s.Gpu) {
        lines.Add(T("Eingerichtet für die Rechnung auf der Grafikkarte (GPU). Ohne geeignete Grafikkarte rechnet LambdaSpect auf dem Prozessor: Das dauert deutlich länger, Bild-Lichtquellen, Polarisation und der Mantel von Lichtleitern sind nur mit Grafikkarte möglich.",
                    Lang.Tr("Set up for calculation on the graphics card (GPU). Without a suitable graphics card LambdaSpect calculates on the processor: this takes much longer, and image light sources, polarisation and the cladding of light guides work only with a graphics card.")));
        if (!TORDARIX_SimulationEngine.UsesGpu)
          lines.Add(T("Auf diesem Rechner wurde keine geeignete Grafikkarte gefunden.",
                      Lang.Tr("No suitable graphics card was found on this computer.")));
      }
      // An existing working copy takes precedence over the install state. For example, installed
      // false with a working copy present enables Open and Folder but not New copy.
      if (working != null)
        lines.Add(T("Arbeitskopie: ", Lang.Tr("Working copy: ")) + working);
      else if (installed)
        lines.Add(T("Beim Öffnen entsteht eine Arbeitskopie unter ", Lang.Tr("Opening creates a working copy in ")) + _catalog.Work);
      else
        lines.Add(T("Die Dateien dieses Beispiels sind nicht installiert: ",
                    Lang.Tr("The files of this sample are not installed: ")) + Path.Combine(_catalog.Master, s.Folder));
      lblState.Text = string.Join(Environment.NewLine, lines);
      cmdOpen.IsEnabled = installed || working != null;
      cmdNew.IsEnabled = installed;
      cmdFolder.IsEnabled = working != null;
    }

    /// <summary>
    /// The text stays until the next ShowState overwrites lblState.
    /// </summary>
    internal void Message(string text) => lblState.Text = text;

    private void Open(bool fresh) {
      // Checking cmdOpen.IsEnabled keeps a double-click from opening what the disabled button
      // would refuse. New copy needs installed, which also enables Open.
      if (Current != null && cmbFile.SelectedItem is SampleFile f && cmdOpen.IsEnabled)
        OpenRequested?.Invoke(Current, f, fresh);
    }

    /// <summary>
    /// Returns null for a missing file, which clears the picture. OnLoad reads the whole file
    /// during EndInit, so the file is not held open afterwards. Freeze makes the image unchangeable
    /// and usable from other threads.
    /// </summary>
    private static BitmapImage Picture(string path) {
      if (!File.Exists(path)) return null;
      var img = new BitmapImage();
      img.BeginInit();
      img.CacheOption = BitmapCacheOption.OnLoad;
      img.UriSource = new Uri(path);
      img.EndInit();
      img.Freeze();
      return img;
    }
  }
}
