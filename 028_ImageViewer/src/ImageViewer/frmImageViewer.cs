/*
 * Shows an animation folder whose subfolders each hold one view's frames, and plays every view in
 * step. LoadImages reads the views into currentImages and builds one thumbnail per view, and the
 * slider value is the shared frame index. Every way of moving, whether the timer, the step buttons
 * or the slider itself, changes sliFrames.Value, and its ValueChanged handler then loads that
 * frame into the main picture and into every thumbnail. Clicking a thumbnail picks which view
 * fills the main picture. Window position, size, splitter position and last folder are kept in the
 * application settings.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing;

namespace ImageViewer
{
    public partial class frmImageViewer : Form, ralneDex.FX64_IPresentationStyle
    {
        public static Color DarkBackground = Color.FromArgb(53, 56, 57);
        public static Color LightBackground = Color.FromArgb(241, 240, 239);

        /// <summary>
        /// Reads one key from an INI file, used by getConfigKey for the codec and frame-rate
        /// settings.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        /// <summary>
        /// Drives playback by stepping the slider once per tick; it is created in the constructor,
        /// so tmr is never null once the form exists.
        /// </summary>
        private Timer tmr = null;
        private string currentFolder = "";
        /// <summary>
        /// Index into currentImages and thumbnails of the view shown in the main picture.
        /// </summary>
        private int selectedThumbnailIndex = 0;
        /// <summary>
        /// Holds one PictureBox per entry of currentImages, at the same index, so thumbnails[i]
        /// shows a frame of view i.
        /// </summary>
        private List<PictureBox> thumbnails = null;
        /// <summary>
        /// Holds one entry per non-empty subfolder, keyed by the folder name, with its file paths
        /// sorted ordinally; list position is the view index.
        /// </summary>
        private List<KeyValuePair<string, List<string>>> currentImages = new List<KeyValuePair<string, List<string>>>();
        /// <summary>
        /// Holds one line per frame index from Subtitles.txt, or null when the folder has no such
        /// file.
        /// </summary>
        private List<string> subtitles = null;

        /// <summary>
        /// Height of the first view's frames, used as the tallest the thumbnail strip may grow when
        /// the splitter moves.
        /// </summary>
        private int imgHeight = 100;
        /// <summary>
        /// Survives a reload, so the same view position is selected again when the new thumbnails
        /// are built.
        /// </summary>
        private int lastSelected = 0;
        private double aspectRatio = 1.0;
        /// <summary>
        /// Margin in pixels around and between thumbnails; three margins are taken off the strip
        /// height to get the thumbnail height.
        /// </summary>
        private int offset = 12;

        public frmImageViewer()
        {
            // SetStyleToControl sets colours on the designer's controls, so it must run after they
            // are created.
            InitializeComponent();

            SetStyleToControl();

            tmr = new Timer();
            // 33 ms gives about 30 frames per second, in line with the default "30" in txtFps.
            tmr.Interval = 33;
            tmr.Tick += tmr_Tick;
        }

        public frmImageViewer(string Folder) : this()
        {
            currentFolder = Folder;

            LoadImages();

            // Playback only starts if the first view has frames; lblPlay_Click also needs more
            // than one frame before it starts the timer.
            if (currentImages.Count > 0 && currentImages[0].Value.Count > 0)
            {
                lblPlay_Click(null, null);
            }
        }

        /// <summary>
        /// Rebuilds everything from currentFolder: the views, subtitles, thumbnails, button states
        /// and slider range.
        /// </summary>
        private void LoadImages()
        {
            currentImages = new List<KeyValuePair<string, List<string>>>();
            this.Text = Path.GetFileName(currentFolder);

            // Only subdirectories count as views; loose files in the animation folder itself are
            // ignored.
            foreach (var folder in Directory.GetDirectories(currentFolder))
            {
                string displayName = Path.GetFileName(folder);
                var kvp = new KeyValuePair<string, List<string>>(displayName, new List<string>());

                // Ordinal sorting makes frame order follow the file names character by character,
                // so zero-padded numbers play in sequence.
                foreach (var imgPath in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (imgPath.ToLower().EndsWith(".avi")) continue;
                    kvp.Value.Add(imgPath);
                }
                // Empty subfolders are dropped, so every kept view has at least one frame.
                if (kvp.Value.Count > 0) currentImages.Add(kvp);
            }

            if (File.Exists(currentFolder + "\\" + "Subtitles.txt"))
            {
                subtitles = File.ReadAllLines(currentFolder + "\\" + "Subtitles.txt").ToList();
            }
            else
            {
                subtitles = null;
            }

            CreateThumbnails(currentImages.Count);

            if (currentImages.Count > 0 && currentImages[0].Value.Count > 0) //check whether any images have been loaded
            {
                // Stepping, playing and AVI export make sense only with two or more frames; one
                // frame is shown but leaves the controls disabled.
                lblPrev.Enabled = lblPlay.Enabled = lblPause.Enabled = lblNext.Enabled = lblCompileAVI.Enabled = currentImages[0].Value.Count > 1;

                sliFrames.Minimum = 0;
                // The slider range comes from the first view alone; views with fewer frames keep
                // their last drawn frame past their end.
                sliFrames.Maximum = currentImages[0].Value.Count - 1;
                sliFrames.Value = 0;
            }
            else
            {
                // Stops any running playback, since no frames remain to step through.
                lblPause_Click(null, null);

                lblPrev.Enabled = lblPlay.Enabled = lblPause.Enabled = lblNext.Enabled = lblCompileAVI.Enabled = false;

                picViewer.BackgroundImage = null;

                if (thumbnails != null)
                {
                    foreach (PictureBox thumb in thumbnails)
                    {
                        thumb.BackgroundImage = null;
                    }
                }

            }

        }

        /// <summary>
        /// Redraws the current frame index for the selected view and for every thumbnail, and
        /// updates the title with that frame's subtitle.
        /// </summary>
        private void fX64_Slider1_ValueChanged(object sender, EventArgs e)
        { 
            if (currentImages.Count > 0 && currentImages[0].Value.Count > 0) //check whether any images have been loaded
            {
                // An index past the selected view's frame count leaves the display unchanged.
                if (sliFrames.Value > currentImages[selectedThumbnailIndex].Value.Count) return;
                if (currentImages[selectedThumbnailIndex].Value.Count > sliFrames.Value)
                {
                    // Image.FromFile keeps the file open while the image lives; the previous
                    // image is disposed here (under Mono its memory does not press the collector).
                    Image previous = picViewer.BackgroundImage;
                    picViewer.BackgroundImage = Image.FromFile(currentImages[selectedThumbnailIndex].Value[sliFrames.Value]);
                    previous?.Dispose();
                }

                if (subtitles != null && subtitles.Count > sliFrames.Value)
                {
                    this.Text = Path.GetFileName(currentFolder) + " - " + subtitles[sliFrames.Value];
                }
                     
                for (int i = 0; i < thumbnails.Count; i++)
                {
                    thumbnails[i].BackgroundImageLayout = ImageLayout.Stretch;

                    // Checks each view's own count, so a shorter view simply stops updating at its
                    // last frame.
                    if (currentImages[i].Value.Count > sliFrames.Value)
                    {
                        Image previous = thumbnails[i].BackgroundImage;
                        thumbnails[i].BackgroundImage = Image.FromFile(currentImages[i].Value[sliFrames.Value]);                      
                        previous?.Dispose();
                    }
                }
            }
        }

        private void lblNext_Click(object sender, EventArgs e)
        {
            // Bounded by Maximum, so Next stops at the last frame and does not wrap as the timer
            // does.
            if (sliFrames.Value < sliFrames.Maximum) sliFrames.Value++;
        }

        private void lblPrev_Click(object sender, EventArgs e)
        {
            if (sliFrames.Value > sliFrames.Minimum) sliFrames.Value--; 
        }

        private void lblPlay_Click(object sender, EventArgs e)
        {
            if (currentImages.Count > 0 && currentImages[0].Value.Count > 1)
            {
                // Play and Pause share a location; the z-order decides which icon is visible and
                // clickable.
                lblPlay.SendToBack();
                lblPause.BringToFront();

                tmr.Start();
            }
        }


        private void tmr_Tick(object sender, EventArgs e)
        {
            if (sliFrames.Value < sliFrames.Maximum)
            {
                // Advances one frame per tick and wraps to frame 0 after the last one, so playback
                // loops until paused.
                sliFrames.Value += 1;
            }
            else
            {
                sliFrames.Value = 0;
            }
        }

        private void lblPause_Click(object sender, EventArgs e)
        {
            tmr.Stop();
            lblPause.SendToBack();
            lblPlay.BringToFront();
        }

        private void txtFps_TextChanged(object sender, EventArgs e)
        {
            // Accepts values from 0 up to but not including 1000; anything else shows a message
            // and restores "30", which raises this handler again with a valid value.
            if (Microsoft.VisualBasic.Information.IsNumeric(txtFps.Text) == true && Convert.ToDouble(txtFps.Text) >= 0 && Convert.ToDouble(txtFps.Text) < 1000)
            {
                if (Convert.ToDouble(txtFps.Text)>0)
                {
                    // Interval is 1000 divided by fps, truncated; for example 25 fps gives 40 ms
                    // and 60 fps gives 16 ms. A value of 0 passes the check but leaves the
                    // interval as it was.
                    tmr.Interval = (int)(1000 / Convert.ToDouble(txtFps.Text));
                }               
            }
            else
            {
                MessageBox.Show("Invalid fps value! reset to default", "FX64 ImageViewer");
                txtFps.Text = "30";
              
            }
        }

        private void lblOpen_Click(object sender, EventArgs e)
        {
            Properties.Settings mySettings = new Properties.Settings();
            // Starts the dialog at the last folder opened, and saves the new choice only when the
            // dialog is confirmed.
            currentFolder = mySettings.lastFileLocation;

            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "Select an animation directory (directory with subfolders containing images)";
            fbd.SelectedPath = currentFolder;

            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                currentFolder = fbd.SelectedPath;
                mySettings.lastFileLocation = currentFolder;
                mySettings.Save();

                LoadImages();
            }
        }

        /// <summary>
        /// Returns the value of argKey in argSection of argFilePath, or an empty string when the
        /// call copies no characters, for example when the key is absent; values longer than the
        /// 256-character buffer are cut short.
        /// </summary>
        public static string getConfigKey(string argSection, string argKey, string argFilePath)
        {
            int length = 256;
            StringBuilder retVal = new StringBuilder(length);
            string filePath = "";

            if (GetPrivateProfileString(argSection, argKey, filePath, retVal, length, argFilePath) != 0)
                return retVal.ToString();
            else
                return "";
        }

        private void lblCompileAVI_Click(object sender, EventArgs e)
        {
            // Playback is stopped and the Play icon restored before exporting, the same steps as
            // lblPause_Click.
            tmr.Stop();
            lblPause.SendToBack();
            lblPlay.BringToFront();

            string result = "";
            if (currentImages.Count == 0) return;

            Properties.Settings mySettings = new Properties.Settings();
            
            // On the first use the codec installer is started instead of compiling, and the flag
            // is cleared, so the AVI is only built on a later click.
            if (mySettings.firstStart)
            {
                string message = "This function will use the free software \"VirtualDub\" and the free \"CamStudio Lossless Codec\" to compile the raw images into an AVI video. " +
                                 "You will now be prompted to install the codec. Please run the function again after installation of the codec is finished. " +
                                 Environment.NewLine + Environment.NewLine +
                                 "If you want to use a different codec, you can specify the FourCC name of your codec in the configuration file \"ImageViewer.ini\" in the \"System\" folder of LambdaSpect.";

                MessageBox.Show(message, "FX64 ImageViewer", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The installer is looked for in a Codec folder beside the executable's folder;
                // GetFullPath resolves the ".." segment.
                string SetupPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\..\Codec\CamStudioCodec_1.5_Setup.exe";

                SetupPath = Path.GetFullPath(SetupPath);

                string message2 = "Failed to install the codec! Please install the codec manually from the \"Codec\" Subfolder in the installation directory of LambdaSpect";

                if (File.Exists(SetupPath))
                {
                    Process.Start(SetupPath);                   
                }
                else
                {
                    MessageBox.Show(message2, "FX64 ImageViewer", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                mySettings.firstStart = false;
                mySettings.Save();
            }
            else
            {
                try
                {
                string conigPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\ImageViewer.ini";
                // These defaults stay in force when ImageViewer.ini is absent beside the
                // executable.
                string FourCC = "CSCD";
                double FPS = 29;

                if (File.Exists(conigPath))
                {

                    try
                    {
                        FourCC = getConfigKey("Settings", "Codec_FourCC", conigPath);
                    }
                    catch
                    {
                        FourCC = "CSCD";
                    }

                    try
                    {
                        FPS = Convert.ToDouble(getConfigKey("Settings", "target_FPS", conigPath));
                    }
                    catch
                    {
                        FPS = 29;
                    }
                }
                // Only the selected view's frames are exported, in their sorted order.
                result = FX64_AVI.CompileAVI(currentImages[selectedThumbnailIndex].Value.ToArray(), FourCC, FPS);
                }
                catch
                {
                    // On any export failure the result becomes the folder of the view's first
                    // frame, so the two Process.Start calls below still get a path.
                    result = Path.GetDirectoryName(currentImages[selectedThumbnailIndex].Value.ToArray()[0]);
                }

                // Opens the folder containing the result, then the result itself, with the shell's
                // default handler.
                Process.Start(Path.GetDirectoryName(result));
                Process.Start(result);
            }           
        }

        /// <summary>
        /// Marks the clicked thumbnail with a 3D border, makes its view the main one, then redraws
        /// the current frame and updates the picture layout for the new image.
        /// </summary>
        private void Thumbnail_Click(object sender, EventArgs e)
        {
            foreach (PictureBox pb in thumbnails)
            {
                pb.BorderStyle = BorderStyle.None;
            }

            lastSelected = thumbnails.IndexOf(sender as PictureBox);
            (sender as PictureBox).BorderStyle = BorderStyle.Fixed3D;
            selectedThumbnailIndex = thumbnails.IndexOf(sender as PictureBox);
            // Null arguments are fine because both handlers ignore sender and e.
            fX64_Slider1_ValueChanged(null, null);
            picViewer_Resize(null, null);
        }

        /// <summary>
        /// Replaces the thumbnails with ThumbnailCount new ones laid out left to right, selects
        /// one, and collapses the strip when there is a single view.
        /// </summary>
        private void CreateThumbnails(int ThumbnailCount)
        {
            try
            {
                // These early returns also skip the Panel2Collapsed line at the end, leaving the
                // strip as it was.
                if (ThumbnailCount == 0) return;
                if (currentImages[0].Value.Count == 0) return;

                // Aspect ratio comes from the first view whose name lacks "Detector", because
                // detector thumbnails are drawn square and would give the wrong ratio. With no
                // such view, every thumbnail is square and the first view's frame stands in.
                Image img = Image.FromFile(currentImages.Where(kvp => kvp.Key.Contains("Detector") == false).Select(kvp => kvp.Value[0]).DefaultIfEmpty(currentImages[0].Value[0]).First());
                // For example a 1920x1080 frame gives a ratio of about 1.78.
                aspectRatio = (double)(img.Width)/(double)(img.Height);
                img.Dispose();

                img = Image.FromFile(currentImages[0].Value[0]);
                
                // Stored for splitContainer_SplitterMoved, which uses it to cap how tall the
                // thumbnail strip may grow.
                imgHeight = img.Height;

                // With a 148-pixel strip and a 12-pixel offset, h is 148 - 36 = 112, and at a
                // ratio of 1.78 w rounds to 199.
                int h = pnlThumbnails.Height - offset * 3;
                int w = Convert.ToInt32(h * aspectRatio);
                int xOffset = offset;

                if (thumbnails!=null && thumbnails.Count > 0)
                {
                    foreach (PictureBox pb in thumbnails)
                    {
                        PictureBox pic = pb;
                        try
                        {
                            pic.Click -= Thumbnail_Click;
                        }
                        catch
                        {
                        }
                        // Old thumbnails are removed from the panel and disposed before new ones
                        // are added, so they do not pile up across reloads.
                        pic.Parent.Controls.Remove(pic);
                        pic.Dispose();
                    }                    
                    thumbnails = null;
                }

                for (int i = 0; i < ThumbnailCount; i++)
                {
                    PictureBox pic = new PictureBox();
                    pnlThumbnails.Controls.Add(pic);
                    if (thumbnails == null) thumbnails = new List<PictureBox>();
                    thumbnails.Add(pic);
                    // Detector views get square thumbnails h by h; other views use the shared
                    // aspect ratio. xOffset moves right by each width plus one margin.
                    if (currentImages[i].Key.Contains("Detector"))
                    {
                        // The name carries the "Detector" mark so ResizeThumbnails can tell square
                        // thumbnails apart later.
                        thumbnails[i].Name = "Detector " + i;
                        thumbnails[i].Height = h;
                        thumbnails[i].Width = h;
                        thumbnails[i].Location = new Point(xOffset, offset);
                        xOffset += h + offset;
                    }
                    else
                    {
                        thumbnails[i].Name = "View " + i;                       
                        thumbnails[i].Height = h;
                        thumbnails[i].Width = w;
                        thumbnails[i].Location = new Point(xOffset, offset);
                        xOffset += w + offset;
                    }
                    pic.Click += Thumbnail_Click;
                }

                // Keeps the previously selected view position when the new folder has enough
                // views, otherwise falls back to the first; this also loads the first frame into
                // every thumbnail.
                if (thumbnails.Count > lastSelected)
                {
                    Thumbnail_Click(thumbnails[lastSelected], null);
                }
                else
                {
                    Thumbnail_Click(thumbnails[0], null);
                }
            }
            catch
            {
            }

            splitContainer.Panel2Collapsed = ThumbnailCount == 1;   //hides the thumbnail panel if there is only one folder with images (per selected animation directory)
        }

        /// <summary>
        /// Repeats the size and position arithmetic of CreateThumbnails for the current strip
        /// height, without rebuilding the controls.
        /// </summary>
        private void ResizeThumbnails()
        {
            int xOffset = offset;
            int h = pnlThumbnails.Height - offset * 3;
            int w = Convert.ToInt32(h * aspectRatio);

            foreach (PictureBox pb in thumbnails)
            {
                if (pb.Name.Contains("Detector"))
                {
                    pb.Height = h;
                    pb.Width = h;
                    pb.Location = new Point(xOffset, offset);
                    xOffset += h + offset;
                }
                else
                {
                    pb.Height = h;
                    pb.Width = w;
                    pb.Location = new Point(xOffset, offset);
                    xOffset += w + offset;
                }
            }
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            try
            {
                // Caps the strip at imgHeight plus three margins; for example with a 956-pixel
                // container and imgHeight 100, the splitter is pushed down to 956 - 136 = 820
                // whenever the strip would be taller.
                if (splitContainer.Height - splitContainer.SplitterDistance > imgHeight + offset * 3)
                {
                    splitContainer.SplitterDistance = splitContainer.Height - (imgHeight + offset * 3);
                }
                ResizeThumbnails();
            }
            catch
            {
            }
        }

        private void picViewer_Resize(object sender, EventArgs e)
        {
            try
            {
                if (picViewer.BackgroundImage != null)
                {
                    // Shows the image at its own size only when it is smaller than the box in both
                    // directions, for example 640x480 in a 1280x720 box; otherwise it is zoomed to
                    // fit with its aspect ratio kept.
                    if (picViewer.BackgroundImage.Height < picViewer.Height && picViewer.BackgroundImage.Width < picViewer.Width)
                    {
                        picViewer.BackgroundImageLayout = ImageLayout.Center;
                    }
                    else
                    {
                        picViewer.BackgroundImageLayout = ImageLayout.Zoom;
                    }
                }
            }
            catch
            {
            }
        }

        private void frmImageViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A minimized window does not report its normal location and size, so nothing is saved
            // then.
            if (this.WindowState == FormWindowState.Minimized) return;
            Properties.Settings mySettings = new Properties.Settings();
            mySettings.formPosition = this.Location;
            mySettings.formSize = this.Size;
            // The splitter position is saved only while the thumbnail strip is visible, so
            // single-view folders do not overwrite it.
            if (!splitContainer.Panel2Collapsed) mySettings.splitterPosition = splitContainer.SplitterDistance;
            mySettings.Save();
        }

        private void frmImageViewer_Load(object sender, EventArgs e)
        {
            try
            {
                Properties.Settings mySettings = new Properties.Settings();
                // GetLocation corrects a saved position that lies off the primary screen; errors
                // from the saved values are ignored and the designer layout stays.
                this.Location = GetLocation(mySettings.formPosition);
                this.Size = mySettings.formSize;
                splitContainer.SplitterDistance = mySettings.splitterPosition;
            }
            catch
            {
            }
        }

        private Point GetLocation(Point point)
        {
            // Negative coordinates or ones past the primary screen's width or height fall back to
            // (100, 100); a window placed on another monitor is therefore moved too.
            if (point.X < 0 || point.Y < 0) return new Point(100, 100);

            if (point.X > Screen.PrimaryScreen.Bounds.Width || point.Y > Screen.PrimaryScreen.Bounds.Height) return new Point(100, 100);
            return point;
        }

        /// <summary>
        /// Loaded once on first access from Settings\GeneralSettings.xml beside the executable,
        /// then shared by every instance of the form.
        /// </summary>
        public static ralneDex.FX64_GeneralSettings GeneralSettings
        {
            get
            {
                if (_generalSettings == null)
                {
                    _generalSettings = new ralneDex.FX64_GeneralSettings();
                    _generalSettings.LoadSettings(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "Settings\\GeneralSettings.xml"));
                }
                return _generalSettings;
            }
        }
        private static ralneDex.FX64_GeneralSettings _generalSettings = null;

        /// <summary>
        /// Applies the dark or light background from the general settings to the form, the slider
        /// bar, both split panels, the picture and the thumbnail strip.
        /// </summary>
        public void SetStyleToControl()
        {
            ralneDex.FX64_LambdaSpectApplication.eBackColorStyle backColorStyle = GeneralSettings.BackColorStyle;

            if (backColorStyle == ralneDex.FX64_LambdaSpectApplication.eBackColorStyle.Dark)
            {
                this.BackColor = DarkBackground;
            }
            else
            {
                this.BackColor = LightBackground;
            }

            sliFrames.ElapsedInnerColor = this.ForeColor;
            sliFrames.ElapsedOuterColor = this.BackColor;
            sliFrames.BarOuterColor = this.BackColor;
            splitContainer.Panel2.BackColor = splitContainer.Panel1.BackColor = picViewer.BackColor = pnlThumbnails.BackColor = BackColor;

            Invalidate();
        }

        /// <summary>
        /// Makes each view play forward and then back by copying its PNG frames in reverse under
        /// higher frame numbers, mirrors the subtitles the same way, and reloads.
        /// </summary>
        private void cmdAppend_Click(object sender, EventArgs e)
        {
            //create reverse Imagelist

            foreach (string folder in Directory.GetDirectories(currentFolder))
            {
                string displayName = Path.GetFileName(folder);
                var kvp = new KeyValuePair<string, List<string>>(displayName, new List<string>());

                foreach (var imgPath in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (Path.GetExtension(imgPath.ToLower()) != ".png") continue;
                    kvp.Value.Add(imgPath);
                }

                for (int i = 0; i < kvp.Value.Count - 1; i++)
                {
                    string newString;
                    newString = kvp.Value[i];

                    // Removes the last 10 characters, a six-digit number and ".png", and adds a
                    // new six-digit number with the same extension.
                    newString = newString.Substring(0, newString.Length - 10);
                    // With 5 frames numbered 0 to 4, i = 0 gives 8 and i = 3 gives 5, so frames 0
                    // to 3 become 8 down to 5; the last frame is not copied, so the turn shows it
                    // only once.
                    string s = string.Format("{0:000000}", (kvp.Value.Count * 2 - (2 + i)));
                    newString += s + ".png";

                    // File.Copy without overwrite throws if the target name already exists.
                    File.Copy(kvp.Value[i],newString);
                }
            }
            //create reverse subtitle
            if (File.Exists(currentFolder + "\\" + "Subtitles.txt"))
            {
                subtitles = File.ReadAllLines(currentFolder + "\\" + "Subtitles.txt").ToList();
                string[] subIN;
                subIN = new string[subtitles.Count];
                subtitles.CopyTo(subIN);
                subIN = Enumerable.Reverse(subIN).ToArray();
                // Skipping the first reversed line avoids repeating the last subtitle; lines A, B,
                // C become A, B, C, B, A, which matches the frame numbering above.
                subtitles.AddRange(subIN.Skip(1));
                File.Delete(currentFolder + "\\" + "Subtitles.txt");
                File.WriteAllLines(currentFolder + "\\" + "Subtitles.txt", subtitles.ToArray());
            }


            // Reloading picks up the copied frames and the rewritten subtitles and resets the
            // slider range.
            LoadImages();
        }
    }
}
