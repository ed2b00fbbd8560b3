using System.Threading.Tasks;
using BrileBex.Common.Models;
using Xamarin.Forms;

namespace BrileBex.ViewModels
{
    /// <summary>
    /// A bed clean request: the units, beds, clean types and priorities to choose from, the
    /// request itself, and the outline of each picker (red while it still needs a choice).
    /// </summary>
    public class RequestBedCleanViewModel : ViewModelBase
    {
        private Color unitOutlineColor = Color.Gainsboro;
        private Color roomOutlineColor = Color.Gainsboro;
        private Color cleanTypeOutlineColor = Color.Gainsboro;
        private Color cleanPriorityOutlineColor = Color.Gainsboro;

        public RequestBedCleanViewModel() { DataService = App.DataService; }

        public Color UnitOutlineColor
        {
            get { return unitOutlineColor; }
            set { unitOutlineColor = value; OnPropertyChanged("UnitOutlineColor"); }
        }

        public Color RoomOutlineColor
        {
            get { return roomOutlineColor; }
            set { roomOutlineColor = value; OnPropertyChanged("RoomOutlineColor"); }
        }

        public Color CleanTypeOutlineColor
        {
            get { return cleanTypeOutlineColor; }
            set { cleanTypeOutlineColor = value; OnPropertyChanged("CleanTypeOutlineColor"); }
        }

        public Color CleanPriorityOutlineColor
        {
            get { return cleanPriorityOutlineColor; }
            set { cleanPriorityOutlineColor = value; OnPropertyChanged("CleanPriorityOutlineColor"); }
        }

        /// <summary>
        /// Int64.MinValue asks for the units only; a unit's number adds its beds. The clean types
        /// and priorities come with every answer.
        /// </summary>
        public async Task<BTORequestDto> GetBTOCleanPriorityDetails(long unitNbr)
        {
            return await DataService.GetBtoRequestDetails(App.AccountModel, unitNbr);
        }

        public async Task<ActionResultDto> CreateBtoRequest(long locnNbr, string cleanTypCd, string cleanPriorityCd)
        {
            return await DataService.CreateBtoRequest(App.AccountModel, locnNbr, cleanTypCd, cleanPriorityCd);
        }
    }
}
