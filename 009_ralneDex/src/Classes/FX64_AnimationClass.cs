using System;
using System.IO;
using Inventor;
using Path = System.IO.Path;

namespace ralneDex.Classes
{
    /// <summary>
    /// The frames of one recorded animation (also named TORDARIX_AnimationClass): a new folder
    /// under Animation\ beside the add-in, each frame the active view saved as
    /// View0\000000.png, 000001.png, ... which the image viewer plays.
    /// </summary>
    public class FX64_AnimationClass
    {
        public string sAnimationFolder = "";
        private int frameIndex = 0;

        public FX64_AnimationClass()
        {
            sAnimationFolder = InitAnimationFolder();
        }

        /// <summary>
        /// Creates an empty folder named after the current time and returns its path.
        /// </summary>
        public static string InitAnimationFolder()
        {
            string folder = Path.Combine(FX64_Utility.SystemFolder, "Animation", DateTime.Now.ToString("yyyyMMdd_HHmmss_fff"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Saves the active view of the assembly as the next frame.
        /// </summary>
        public void CreateAnimationFrames(AssemblyDocument oAsm)
        {
            try
            {
                string viewFolder = Path.Combine(sAnimationFolder, "View0");
                Directory.CreateDirectory(viewFolder);
                View view = FX64_Utility.InvApp.ActiveView;
                view.SaveAsBitmap(Path.Combine(viewFolder, string.Format("{0:000000}.png", frameIndex)), view.Width, view.Height);
                frameIndex++;
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }
    }
}
