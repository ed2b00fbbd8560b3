/*
 * Moves a job to the delayed state through the shared data service, sending the reason, a
 * stay-with-job flag and the delay minutes, all as string parameters.
 */
using BrileBex.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrileBex.ViewModels
{
	class JobDelayViewModel : ViewModelBase
	{
		public JobDelayViewModel()
		{

		}

		public async Task<ActionResultDto> UpdateJobStatusWithDelay(long wkFlowNbr, string delayReasons, string delayMinutes, bool stayWithJob)
		{
			int delayHowMany;

			// The TryParse result is ignored, so text that is not a whole number, such as "15m" or
			// null, is sent as "0" minutes.
			int.TryParse(delayMinutes, out delayHowMany);

			var parameters = new List<KeyValuePair<string, string>>();

			parameters.Add(new KeyValuePair<string, string>("delayReason", delayReasons));
			// The flag goes out as "Y" or "N", not as true or false.
			parameters.Add(new KeyValuePair<string, string>("delayStayWithPatientYN", stayWithJob ? "Y" : "N"));
			parameters.Add(new KeyValuePair<string, string>("delayMinutes", delayHowMany.ToString()));

			return await App.DataService.ChangeJobState(App.AccountModel, wkFlowNbr, "DLAY", parameters);
		}
	}
}
