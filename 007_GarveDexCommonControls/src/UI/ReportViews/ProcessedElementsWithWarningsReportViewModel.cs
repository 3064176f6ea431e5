using System.Collections.Generic;

namespace GarveDex.CommonControls.UI.ReportViews
{
    /// <summary>
    /// The report of a run over groups of elements: how many groups there were, were processed and failed, with the
    /// captions of those counts (none where null), a comment and the warnings.
    /// </summary>
    public class ProcessedElementsWithWarningsReportViewModel
    {
        public ProcessedElementsWithWarningsReportViewModel(string header, string totalCaption, string processedCaption, string failedCaption,
            int total, int processed, int failed, string comment, List<SimpleReportItemViewModel> items)
        {
            Header = header;
            TotalCaption = totalCaption;
            ProcessedCaption = processedCaption;
            FailedCaption = failedCaption;
            Total = total;
            Processed = processed;
            Failed = failed;
            Comment = comment;
            Items = items;
        }

        public string Header { get; }

        public string TotalCaption { get; }

        public string ProcessedCaption { get; }

        public string FailedCaption { get; }

        public int Total { get; }

        public int Processed { get; }

        public int Failed { get; }

        public string Comment { get; }

        public List<SimpleReportItemViewModel> Items { get; }
    }
}
