using System.Collections.Generic;
using System.Threading.Tasks;
using BrileBex.Common.Models;

namespace BrileBex.ViewModels
{
    /// <summary>
    /// What the bed turnover and transport detail pages share: the loaded job, the state changes
    /// sent for it, and which of the job-state buttons show for its state.
    /// </summary>
    public class JobDetailViewModel : ViewModelBase
    {
        public JobDto job { get; set; }

        public bool InProgress { get; private set; }

        public bool Complete { get; private set; }

        public bool Delay { get; private set; }

        public bool Cancel { get; private set; }

        /// <summary>
        /// An assigned or delayed job can be put in progress, a job in progress can be completed,
        /// an assigned job or one in progress can be delayed, and any open job can be cancelled. A
        /// complete or cancelled job, or an unknown state, shows no button.
        /// </summary>
        public void ShowButtonsFor(string wkflowStatCd)
        {
            InProgress = wkflowStatCd == "ASGN" || wkflowStatCd == "DLAY";
            Complete = wkflowStatCd == "IPRG";
            Delay = wkflowStatCd == "ASGN" || wkflowStatCd == "IPRG";
            Cancel = InProgress || Complete;
            // An empty name tells every binding to read its value again.
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Loads the job for the person it is assigned to. False when the server answers with an
        /// error; the job then carries it in job.Error.
        /// </summary>
        protected async Task<bool> LoadJob(long wkflowNbr, string wkflowStatCd, long persNbr)
        {
            job = await DataService.GetJobDetail(wkflowNbr, AccountFor(persNbr), persNbr);
            // The list showed the indicator before opening this page.
            App.ActivityIndicator.Dismiss();
            if (!string.IsNullOrEmpty(job.Error))
            {
                return false;
            }
            job.PersNbr = persNbr;
            job.CreateJobFromMobileJob();
            ShowButtonsFor(job.WkflowStatCd ?? wkflowStatCd);
            return true;
        }

        public async Task<ActionResultDto> UpdateJobStatus(string wkflowStatCd, long persNbr)
        {
            return await DataService.ChangeJobState(AccountFor(persNbr), job.WkflowNbr, wkflowStatCd, new List<KeyValuePair<string, string>>());
        }
    }
}
