using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrileBex.Common.Helpers;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrileBex.Common.Models
{
    /// <summary>
    /// A transport or bed turnover (BTO) job as the Mobile WebAPI sends it, plus the display
    /// fields the job list rows bind.
    /// </summary>
    public class JobDto : INotifyPropertyChanged
    {
        private string batchArrow = "ChevronDown4.png";

        public event PropertyChangedEventHandler PropertyChanged;

        #region server fields

        public long WkflowNbr { get; set; }
        public string JobId { get; set; }
        public long JobIdNbr { get; set; }
        public long PersNbr { get; set; }
        public long? BatchIdNbr { get; set; }
        public bool IsTransport { get; set; }
        public string WkflowStatCd { get; set; }
        public string PriorityCd { get; set; }
        public string PriorityDescription { get; set; }
        public bool HasIsolation { get; set; }
        public DateTime? JobAssignedDateTime { get; set; }
        public string Error { get; set; }
        public List<ReasonDto> DelayReasons { get; set; }
        public List<ReasonDto> CancelReasons { get; set; }

        // Transport jobs
        public string FromLocn { get; set; }
        public string ToLocn { get; set; }
        public string TransportTypDesc { get; set; }
        public string TransportRequestTypDescript { get; set; }
        public string ModeOfTransportDescript { get; set; }
        public string PatientName { get; set; }
        public string MRN { get; set; }
        public string AccountNbr { get; set; }
        public string DateBirth { get; set; }
        public string JobPropertiesForDisplay { get; set; }
        public string PersonnelListForDisplay { get; set; }

        // Bed turnover jobs
        public long LocnNbr { get; set; }
        public string BtoLocation { get; set; }
        public string CleanTypeCd { get; set; }
        public string CleanType { get; set; }

        #endregion server fields

        #region display fields

        public string WkflowStatDescript { get; set; }
        public bool IsJobForPatient { get; set; }
        public bool MOTVisibility { get; set; }
        public bool BatchIcon { get; set; }
        public Thickness Margin { get; set; } = new Thickness(4);
        public Color RowColour { get; set; } = Color.White;
        public string BedInfoCleanTimer { get; set; }
        public Color BedTileColor { get; set; } = Color.White;
        public Color BedTileTextColor { get; set; } = Color.Black;

        [JsonIgnore]
        public ImageSource TheCleanTypeImage { get; set; }

        /// <summary>A batch header shows a down arrow while closed and an up arrow while open.</summary>
        [JsonIgnore]
        public string BatchArrow
        {
            get { return batchArrow; }
            set
            {
                batchArrow = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(BatchArrow)));
            }
        }

        [JsonIgnore]
        public bool IsHighOrStatPriority => PriorityCd == "STAT" || PriorityCd == "HIGH";

        #endregion display fields

        /// <summary>
        /// Fills the row's display fields from the job the server sent: the status text, whether
        /// the patient and mode-of-transport lines show, and how long a bed has waited.
        /// </summary>
        public void CreateJobFromMobileJob()
        {
            WkflowStatDescript = JobStateHelper.GetJobStatusDescription(WkflowStatCd);
            IsJobForPatient = !string.IsNullOrEmpty(PatientName);
            MOTVisibility = !string.IsNullOrEmpty(ModeOfTransportDescript);
            BedInfoCleanTimer = JobAssignedDateTime.HasValue
                ? string.Format("{0} min", (int)Math.Max(0, (DateTime.Now - JobAssignedDateTime.Value).TotalMinutes))
                : string.Empty;
        }

        /// <summary>
        /// Colours a bed tile by the job's state: red while waiting, amber while being cleaned,
        /// grey while delayed, green once complete.
        /// </summary>
        public void SetBedTileColor()
        {
            switch (WkflowStatCd)
            {
                case "IPRG":
                    BedTileColor = Color.Gold;
                    BedTileTextColor = Color.Black;
                    break;
                case "DLAY":
                    BedTileColor = Color.Gray;
                    BedTileTextColor = Color.White;
                    break;
                case "CMPL":
                    BedTileColor = Color.Green;
                    BedTileTextColor = Color.White;
                    break;
                default:
                    BedTileColor = Color.Red;
                    BedTileTextColor = Color.White;
                    break;
            }
        }
    }
}
