using System.Threading.Tasks;
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;
using Xamarin.Forms;

namespace BrileBex.ViewModels
{
    /// <summary>
    /// The bed turnover job detail, as text (BedTurnoverJobDetail) or as a bed tile with the
    /// clean-type icon (BedTurnoverIconJobDetail).
    /// </summary>
    public class BedTurnoverJobDetailViewModel : JobDetailViewModel
    {
        private long persNbr;

        public BedTurnoverJobDetailViewModel(IDataService dataService) { DataService = dataService; }

        public bool IsUseIconEnabled { get; set; }

        public string BedId => job?.BtoLocation;

        public string Status => job?.WkflowStatDescript;

        public string StatusCd => job?.WkflowStatCd;

        public string Type => job?.CleanType;

        public string Priority => job?.PriorityDescription;

        public bool HasIsolation => job != null && job.HasIsolation;

        public bool IsHighOrStatPriority => job != null && job.IsHighOrStatPriority;

        public string BedInfoCleanTimer => job?.BedInfoCleanTimer;

        public Color BedTileColor => job != null ? job.BedTileColor : Color.White;

        public Color BedTileTextColor => job != null ? job.BedTileTextColor : Color.Black;

        public ImageSource TheCleanTypeImage => job?.TheCleanTypeImage;

        /// <summary>
        /// In icon mode the bed tile is coloured by the job's state and the clean type's image is
        /// fetched, as the icon job list does.
        /// </summary>
        public async Task<bool> SetJobDetails(long wkflowNbr, string wkflowStatCd, long persNbr)
        {
            this.persNbr = persNbr;
            if (!await LoadJob(wkflowNbr, wkflowStatCd, persNbr))
            {
                return false;
            }
            if (IsUseIconEnabled)
            {
                await ShowAsBedTile(job);
                OnPropertyChanged(string.Empty);
            }
            return true;
        }

        public async Task<ActionResultDto> UpdateJobStatus(string wkflowStatCd)
        {
            return await UpdateJobStatus(wkflowStatCd, persNbr);
        }
    }
}
