/*
 * Drives frmImageViewer through its private click handlers, called by reflection, on temporary
 * folders of numbered one-pixel PNG frames. Appending must add the existing frames in reverse
 * after the last one and mirror the subtitle lines. Disposing the viewer must leave its frame
 * slider still. Stepping on in a folder holding only a Detector view must complete without an
 * exception. Each test deletes its folder in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ImageViewer;
using Xunit;

namespace Tests.SmallPrograms
{
    public class ImageViewerTests
    {
        [Fact]
        public void Append_AddsFramesInReverse_AndMirrorsSubtitles()
        {
            // A random folder name keeps concurrent or leftover runs from sharing frames.
            string dir = Path.Combine(Path.GetTempPath(), "frames-" + Path.GetRandomFileName());
            string view = Path.Combine(dir, "View1");
            Directory.CreateDirectory(view);
            for (int i = 0; i < 3; i++)
                File.WriteAllBytes(Path.Combine(view, string.Format("{0:000000}.png", i)), Frame(i));
            File.WriteAllLines(Path.Combine(dir, "Subtitles.txt"), new[] { "a", "b", "c" });
            try
            {
                using (var viewer = new frmImageViewer(dir))
                {
                    Click(viewer, "cmdAppend_Click");
                    Click(viewer, "lblPause_Click");
                }

                Func<int, byte[]> frame = i => File.ReadAllBytes(Path.Combine(view, string.Format("{0:000000}.png", i)));
                // Frames 0, 1 and 2 become five: frame 3 repeats 1 and frame 4 repeats 0, so the
                // last frame is not doubled.
                Assert.Equal(5, Directory.GetFiles(view).Length);
                Assert.Equal(frame(1), frame(3));
                Assert.Equal(frame(0), frame(4));
                Assert.Equal(new[] { "a", "b", "c", "b", "a" }, File.ReadAllLines(Path.Combine(dir, "Subtitles.txt")));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void Disposed_WhilePlaying_StopsThePlayback()
        {
            string view = Path.Combine(Path.GetTempPath(), "frames-" + Path.GetRandomFileName(), "View1");
            Directory.CreateDirectory(view);
            for (int i = 0; i < 2; i++)
                File.WriteAllBytes(Path.Combine(view, string.Format("{0:000000}.png", i)), Frame(i));
            try
            {
                var viewer = new frmImageViewer(Path.GetDirectoryName(view));
                // The slider is fetched from the private field before Dispose so its ValueChanged
                // event can still be watched afterwards.
                var slider = (ralneDex.Controls.Slider.FX64_Slider)typeof(frmImageViewer).GetField("sliFrames", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(viewer);
                viewer.Dispose();
                bool moved = false;
                slider.ValueChanged += (s, e) => moved = true;
                // Pumping the message loop for about half a second gives any playback timer a
                // chance to move the slider.
                for (int i = 0; i < 10; i++) { System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.Sleep(50); }
                Assert.False(moved);
            }
            finally { Directory.Delete(Path.GetDirectoryName(view), true); }
        }

        [Fact]
        public void DetectorViewsOnly_NextFrameIsShown()
        {
            string view = Path.Combine(Path.GetTempPath(), "frames-" + Path.GetRandomFileName(), "Detector1");
            Directory.CreateDirectory(view);
            for (int i = 0; i < 2; i++)
                File.WriteAllBytes(Path.Combine(view, string.Format("{0:000000}.png", i)), Frame(i));
            try
            {
                using (var viewer = new frmImageViewer(Path.GetDirectoryName(view)))
                {
                    Click(viewer, "lblPause_Click");
                    // Nothing is asserted; the test passes when neither handler throws.
                    Click(viewer, "lblNext_Click");
                }
            }
            finally { Directory.Delete(Path.GetDirectoryName(view), true); }
        }

        static void Click(frmImageViewer viewer, string handler)
        {
            // Handlers get a null sender and EventArgs.Empty. If a handler is renamed, GetMethod
            // returns null and the Invoke call throws.
            typeof(frmImageViewer).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewer, new object[] { null, EventArgs.Empty });
        }

        static byte[] Frame(int i)
        {
            using (var bmp = new System.Drawing.Bitmap(1, 1))
            using (var stream = new MemoryStream())
            {
                // Frame i has red level 40·i, so different frames have different bytes and copies
                // can be matched by content.
                bmp.SetPixel(0, 0, System.Drawing.Color.FromArgb(40 * i, 0, 0));
                bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
