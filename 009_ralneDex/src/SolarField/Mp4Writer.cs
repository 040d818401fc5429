using System;
using System.Drawing;

namespace ralneDex.SolarField;

/// <summary>
/// The MP4 file of a solar video, written frame by frame. No H.264 encoder is served to this
/// build (none runs under Mono here), so opening a writer stops the video job with this message,
/// which the video window shows in its status line; the frames kept with "Keep single frames"
/// are not reached either, and no file is left behind.
/// </summary>
internal sealed class Mp4Writer : IDisposable
{
    internal Mp4Writer(string path, int width, int height, int fps)
    {
        throw new NotSupportedException(SolarText.T(
            "Kein MP4-Encoder verfügbar: Das Video kann auf diesem System nicht geschrieben werden.",
            Lang.Tr("No MP4 encoder is available: the video cannot be written on this system.")));
    }

    internal void Add(Bitmap frame) { }

    internal void Complete() { }

    public void Dispose() { }
}
