namespace BrileBex.Common.Models
{
    /// <summary>
    /// Outcome of a server action. A refused job change names the job's state before it in
    /// PrevWkflowStatCd.
    /// </summary>
    public class ActionResultDto
    {
        public bool Succeeded { get; set; }
        public string Error { get; set; }
        public string PrevWkflowStatCd { get; set; }

        /// <summary>True when the action failed; RequestBedClean reads the outcome this way.</summary>
        public bool HasError => !Succeeded;
    }
}
