/*
 * Holds the app's text as string constants: alert titles and messages, list headings, prompts,
 * button labels, progress captions, and scan, login and URL errors, plus short processing tags and
 * two need categories. The class has only const fields, so each value is fixed at compile time and
 * copied into every assembly that reads it; an edited value shows up elsewhere only after those
 * assemblies are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cylavia.CC.EMF.Framework.Common
{
    public class Constants
    {
        /// <summary>
        /// Titles and their bodies pair up by name, for example TIMEOUT_ERROR with
        /// TIMEOUT_ERROR_MESSAGE and SESSION_ENDED with SESSION_ENDED_MESSAGE.
        /// </summary>
        public const string TIMEOUT_ERROR = "Timeout Error";
        public const string TIMEOUT_ERROR_MESSAGE = "Wi-Fi connection interrupted, please try again.";
        public const string NO_WIFI = "No Wi-Fi connection. Please ensure connected to Wi-Fi and try again";
        public const string CONNECTION_ERROR = "Connection Error";
        public const string ERROR = "Error";
        public const string ERROR_MESSAGE = "An error occured during processing, please refresh and try again.";
        public const string ERROR_DETAILS = "Error Details";
        public const string OK = "OK";
        public const string DETAILS = "Details";
        public const string BACK = "Back";
        public const string SESSION_ENDED = "Session Ended";
        /// <summary>
        /// This wording matches UnauthorizedException.message but is a separate literal, so
        /// changing one leaves the other as it was.
        /// </summary>
        public const string SESSION_ENDED_MESSAGE = "Your session has timed out. Please log back in.";
        public const string JOB_DETAIL_ERROR = "Job Detail Alert";
        public const string RETRIEVING_JOBS = "Retrieving Jobs";
        public const string TRANSPORT_JOBS = "Transport Jobs";
        public const string WORKLIST_JOBS = "Worklist";
        /// <summary>
        /// Joined with TRANSPORT_JOBS at compile time, giving Transport Jobs, a space, then the
        /// mark; BED_TURNOVER_JOBS_CHECKED_IN below is built the same way, so renaming a base
        /// heading changes its checked-in form too.
        /// </summary>
        public const string TRANSPORT_JOBS_CHECKED_IN = TRANSPORT_JOBS + " ✔"; // U+2714 is a check mark symbol
        public const string BED_TURNOVER_JOBS = "Bed Turnover Jobs";
        public const string BED_TURNOVER_JOBS_CHECKED_IN = BED_TURNOVER_JOBS + " ✔"; // U+2714 is a check mark symbol
        public const string RETRIEVING_MESSAGES = "Retrieving Messages";
        public const string DELETING_MESSAGE = "Deleting Message";
        public const string DELETE_QUESTION = "Delete?";
        public const string YES = "Yes";
        public const string NO = "No";
        public const string PLEASE_CHOOSE_MESSAGE = "Please choose from the highlighted dropdown list(s).";
        public const string SUCCESS = "Success";
        public const string BTO_JOB_UPDATED = "BTO Job Successfully Updated";
        public const string BTO_JOB_CREATED = "BTO Job Successfully Created";
        public const string NO_QUALIFYING_BEDS = "No Qualifying Beds";
        public const string SELECT_ROOM_BED = "Select Room/Bed";
        public const string PROCESSING = "Processing";
        public const string WARNING = "Warning";
        /// <summary>
        /// Both texts tell the user to press OK, matching the OK label above, and announce a
        /// refresh of the job list.
        /// </summary>
        public const string JOB_COMPLETED_ELSEWHERE = "Job has been completed elsewhere, press OK to refresh job list";
        public const string JOB_UPDATED_ELSEWHERE = "Job has been updated elsewhere, press OK to refresh job list";
        public const string INBOX = "Inbox";
        public const string DELETING = "Deleting";
        public const string SENDING_MESSAGE = "Sending Message";
        public const string MESSAGE_SENT = "Message Sent";
        public const string ENTER_A_MESSAGE = "Please enter a message";
        public const string JOB_LIST = "Job List";
        public const string LOGOFF = "Logoff";
        public const string SCAN = "Scan";
        public const string SUBMIT = "Submit";
        public const string EXCEPTION = "Exception";
        public const string MISSING_CONFIGURATION = "Missing Configuration";
        public const string CANCEL_SCAN = "Cancel Scan";
        public const string SCANBARCODE = "ScanBarcode";
        /// <summary>
        /// The extra spaces here only align the code and are not part of the values. Each ERROR_MSG
        /// text ends with a question about putting the job in progress, pairing with a title:
        /// INVALID_SCAN with INVALID_SCAN_ERROR_MSG, CANNOT_MATCH_PATIENT with
        /// CANNOT_MATCH_PATIENT_ERROR_MSG.
        /// </summary>
        public const string INVALID_SCAN =          "Invalid Scan";
        public const string CANNOT_MATCH_PATIENT =  "Cannot Match Patient";
        public const string INVALID_SCAN_ERROR_MSG = "Please contact your system administrator. Continue to put the Job in Progress?";
        public const string CANNOT_MATCH_PATIENT_ERROR_MSG = "Continue to put the Job in Progress?";
        public const string VIS_NUMBER_NOT_SUPPORTED = "Visit Number not supported";
        public const string USE_MRN = "Please use MRN";
        public const string ENABLE_MATCHING = "Please Enable System Option Matching";
        /// <summary>
        /// WEBSERVICE_EMPTY and WEBSERVICE_INVALID separate a blank web service URL from a
        /// malformed one, as NO_URL and URL_INVALID do.
        /// </summary>
        public const string AUTHENTICATION_ERROR = "Authentication Error";
        public const string AUTHENTICATING_USER = "Authenticating User";
        public const string WEBSERVICE_INVALID = "WebService URL is invalid, check Settings";
        public const string WEBSERVICE_EMPTY = "WebService URL is empty, check Settings";
        public const string COULD_NOT_CONNECT = "Could not connect to internet";
        public const string CONNECTING = "Connecting to WebService";
        public const string LOGOUT_QUESTION = "Log Out?";
        public const string LOGGINGOUT = "Logging Out";
        public const string NO_URL = "No URL entered";
        public const string URL_INVALID = "URL is not Valid";
        public const string VALIDATING_URL = "Validating URL";
        /// <summary>
        /// Check-in, check-out and break texts each come as a question, an error title and, for all
        /// but check-out, a success message.
        /// </summary>
        public const string CHECKIN_QUESTION = "Check In?";
        public const string CHECKOUT_QUESTION = "Check Out?";
        public const string END_BREAK_QUESTION = "End Break?";
        public const string START_BREAK_QUESTION = "Start Break?";
        public const string CANCEL = "Cancel";
        public const string CHECKING_IN = "Checking In";
        public const string TRY_AGAIN = "Try Again";
        public const string CHECK_IN_ERROR = "Check In Error";
        public const string CHECK_OUT_ERROR = "Check Out Error";
        public const string ON_BREAK_ERROR = "Go On Break Error";
        public const string OFF_BREAK_ERROR = "Go Off Break Error";
        public const string CHECKIN_SUCCESS = "Successfully Checked In";
        public const string ON_BREAK_SUCCESS = "Successfully Put On Break";
        public const string OFF_BREAK_SUCCESS = "Successfully Taken Off Break";
        public const string DEVICE_ID = "Device ID";
        public const string ENTER_DEVICE_ID = "Enter your Device ID";
        public const string ACTION_FAILED = "Action Failed";
        /// <summary>
        /// Unlike the texts above, the PROCESSING_ values are short tags rather than sentences.
        /// PROCESSING_CANCEL holds the same value as CANCEL, so comparing by value cannot tell
        /// those two apart.
        /// </summary>
        public const string PROCESSING_ONAPPEARING = "OnAppearing";
        public const string PROCESSING_REFRESH = "Refresh";
        public const string PROCESSING_ONREPLY = "OnReply";
        public const string PROCESSING_ONDELETE = "OnDelete";
        public const string PROCESSING_DELETEALL = "DeleteAllItem";
        public const string PROCESSING_UPDATE = "Update";
        public const string PROCESSING_SELECT = "Select";
        public const string PROCESSING_CANCEL = "Cancel";
        public const string PROCESSING_INPROGRESS = "InProgress";
        public const string PROCESSING_COMPLETE = "Complete";
        public const string PROCESSING_DELAY = "Delay";
        public const string PROCESSING_SAVE = "Save";
        public const string PROCESSING_POPULATE = "Populate";
        public const string PROCESSING_BUTTON_CLICK = "ButtonClicked";
        public const string PROCESSING_DEVICE_ID = "DeviceID";
        public const string PROCESSING_CHECK_OUT = "CheckOut";
        public const string PROCESSING_ON_BREAK = "OnBreak";
        public const string PROCESSING_OFF_BREAK = "OffBreak";
        /// <summary>
        /// Two category names whose values are single words, unlike the message texts above.
        /// </summary>
        public const string EQUIPMENT_NEED = "Equipment";
        public const string MATERIALS_NEED = "Materials";
    }
}
