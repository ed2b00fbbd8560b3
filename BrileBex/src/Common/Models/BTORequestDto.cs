using System.Collections.Generic;

namespace BrileBex.Common.Models
{
    /// <summary>
    /// Choices for a bed clean request: the units, the beds of the chosen unit, and the clean
    /// types and priorities.
    /// </summary>
    public class BTORequestDto
    {
        public List<UnitDto> UnitList { get; set; }
        public List<BedDto> BedList { get; set; }
        public List<CleanTypeDto> CleanTypeList { get; set; }
        public List<CleanPriorityDto> CleanPriorityList { get; set; }
        public string CurrentCleanTypeCd { get; set; }
        public string CurrentCleanPriorityCd { get; set; }
    }
}
