namespace BrileBex.Common.Helpers
{
    public static class JobStateHelper
    {
        /// <summary>
        /// The text shown for a workflow state code; an unknown code is shown as it is.
        /// </summary>
        public static string GetJobStatusDescription(string wkflowStatCd)
        {
            switch (wkflowStatCd)
            {
                case "ASGN":
                    return "Assigned";
                case "IPRG":
                    return "In Progress";
                case "DLAY":
                    return "Delayed";
                case "CMPL":
                    return "Complete";
                case "CNCL":
                    return "Cancelled";
                default:
                    return wkflowStatCd;
            }
        }
    }
}
