using System.Threading.Tasks;
using BrileBex.Common.Interfaces;
using Xamarin.Forms;

namespace BrileBex.ViewModels
{
    /// <summary>
    /// The transport job detail: the patient and trip fields the page shows, which lines show,
    /// the job-state buttons plus Scan, and the barcode options used to match the patient.
    /// </summary>
    public class TransportJobDetailViewModel : JobDetailViewModel
    {
        private bool buttonEnabled;

        public TransportJobDetailViewModel(IDataService dataService) { DataService = dataService; }

        /// <summary>Off while a hardware scan is pending, so the job cannot change under it.</summary>
        public bool ButtonEnabled
        {
            get { return buttonEnabled; }
            set
            {
                buttonEnabled = value;
                OnPropertyChanged("ButtonEnabled");
            }
        }

        /// <summary>
        /// A scan of the patient's barcode puts the job in progress, so Scan shows with In Progress
        /// on a job for a patient.
        /// </summary>
        public bool Scan => InProgress && PatientVisibilty;

        public string PatientName => job?.PatientName;

        public bool PatientVisibilty => !string.IsNullOrEmpty(PatientName);

        public string MRN => job?.MRN;

        public bool MRNVisibility => !string.IsNullOrEmpty(MRN);

        public string AccountNbr => job?.AccountNbr;

        public string DateBirth => job?.DateBirth;

        public bool DOBVisibility => !string.IsNullOrEmpty(DateBirth);

        public string TransportTypDesc => job?.TransportTypDesc;

        public string StatusDescription => job?.WkflowStatDescript;

        public string TransportRequestTypDescript => job?.TransportRequestTypDescript;

        public string FromLocn => job?.FromLocn;

        public string ToLocn => job?.ToLocn;

        public string ModeOfTransportDescript => job?.ModeOfTransportDescript;

        public bool MOTVisibility => job != null && job.MOTVisibility;

        public bool IsHighOrStatPriority => job != null && job.IsHighOrStatPriority;

        public string PriorityDescription => job?.PriorityDescription;

        public string JobPropertiesForDisplay => job?.JobPropertiesForDisplay;

        public bool ProperitiesVisibility => !string.IsNullOrEmpty(JobPropertiesForDisplay);

        public string PersonnelListForDisplay => job?.PersonnelListForDisplay;

        public bool PersonnelVisibility => !string.IsNullOrEmpty(PersonnelListForDisplay);

        /// <summary>
        /// detailGrid is the page's field grid; its lines follow the visibility flags above, so
        /// nothing more is done to it here.
        /// </summary>
        public async Task<bool> SetJobDetails(long wkflowNbr, string wkflowStatCd, long persNbr, Grid detailGrid)
        {
            return await LoadJob(wkflowNbr, wkflowStatCd, persNbr);
        }

        /// <summary>System option BCMF: "MRN", "Account Number" or "Visit Number".</summary>
        public async Task<string> MatchBarcodeValue()
        {
            return await DataService.GetSysOption("BCMF", true);
        }

        /// <summary>System option BCRX: the part of a scanned barcode compared with the patient's number.</summary>
        public async Task<string> BarcodeRegularExpression()
        {
            return await DataService.GetSysOption("BCRX", true);
        }
    }
}
