using System;

namespace RalmeNo
{
    /// <summary>
    /// A file with its processing state and the messages gathered for it.
    /// </summary>
    [Serializable()]
    public class FileAndStatus
    {
        public FileAndStatus()
        {
        }

        public FileAndStatus(string file, SuccessEnum status, string errorInfo)
        {
            File = file;
            Status = status;
            ErrorInfo = errorInfo;
        }

        public string File { get; set; } = "";
        public SuccessEnum Status { get; set; } = SuccessEnum.NotProcessed;
        public string ErrorInfo { get; set; } = "";

        /// <summary>
        /// Sets the state. With keepFailure a file that has already failed stays failed.
        /// </summary>
        public void UpdateStatus(SuccessEnum status, bool keepFailure)
        {
            if (keepFailure && Status == SuccessEnum.Failed)
                return;
            Status = status;
        }
    }
}
