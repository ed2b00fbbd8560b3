/*
 * Carries a workflow status reason code with its description.
 */
namespace BrileBex.Common.Models
{
    public class ReasonDto
    {
        public string WkflowStatReasCd { get; set; }
        public string Descript { get; set; }
    }
}
