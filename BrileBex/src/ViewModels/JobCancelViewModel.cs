/*
 * Moves a job to the cancelled state through the shared data service, sending the cancel reasons
 * as the only extra parameter.
 */
using BrileBex.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrileBex.ViewModels
{
	class JobCancelViewModel : ViewModelBase
	{
		public JobCancelViewModel()
		{

		}

		public async Task<ActionResultDto> UpdateJobStatusWithCancel(long wkFlowNbr, string cancelReasons) 
		{
			var parameters = new List<KeyValuePair<string, string>>();

			parameters.Add(new KeyValuePair<string, string>("cancelReason", cancelReasons));

			// Whatever ChangeJobState returns, success or failure result, goes back to the caller
			// unchanged.
			return await App.DataService.ChangeJobState(App.AccountModel, wkFlowNbr, "CNCL", parameters);
		}
	}
}
