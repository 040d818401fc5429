namespace LorleZa
{
    /// <summary>Raised by a JobThread when it has stopped.</summary>
    delegate void JobThreadStoppedEventHandler(object sender, JobThreadStoppedEventArgs e);
}
