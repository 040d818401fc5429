/*
 * Merges the job's earlier result with each drawing's and each exported file's state into one
 * outcome. Failure outranks warning.
 */
using System;

namespace RalmeNo
{
    /// <summary>
    /// Sums up a processed job for the add-in's popup: succeeded, finished with warnings, or
    /// finished with errors (a drawing or an exported file failed).
    /// </summary>
    public static class FX64_JobAnalysis
    {
        public static void AnalyzeJob(ref Job job)
        {
            // Seeding from the incoming JobSuccess keeps an earlier ERROR or PartiallySuccessful
            // even when every file succeeded. An earlier ERROR ends as
            // PlotJobFinishedWithMessages.
            bool failed = job.JobSuccess == AnalysisResultEnum.ERROR;
            bool warning = job.JobSuccess == AnalysisResultEnum.PartiallySuccessful;

            foreach (InventorFile file in job.DrawingFiles)
            {
                // A drawing with any error text but no Failed status still counts as a warning.
                if (file.FileState.Status == SuccessEnum.Failed)
                    failed = true;
                else if (file.FileState.Status == SuccessEnum.Warning || file.FileState.ErrorInfo != "")
                    warning = true;

                foreach (FileAndStatus exported in file.ExportedFiles)
                {
                    if (exported.Status == SuccessEnum.Failed)
                        failed = true;
                    else if (exported.Status == SuccessEnum.Warning)
                        warning = true;
                }
            }

            // For example, one drawing with a Warning and one export that Failed gives
            // PlotJobFinishedWithMessages.
            if (failed)
                job.JobSuccess = AnalysisResultEnum.PlotJobFinishedWithMessages;
            else if (warning)
                job.JobSuccess = AnalysisResultEnum.Warning;
            else
                job.JobSuccess = AnalysisResultEnum.PlotJobSucceeded;
        }
    }
}
