namespace ralneDex.SolarField
{
    /// <summary>Horizontal alignment of a text line at its x position (PdfWriter.Text).</summary>
    public enum PdfAlign
    {
        Left,
        Center,
        Right
    }
}
