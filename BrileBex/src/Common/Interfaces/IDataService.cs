/*
 * Declares the asynchronous server calls the app relies on: sign-in and token renewal, job lists,
 * details and state changes, check-in, check-out and breaks, messages, clean priorities, bed
 * turnover requests and push token updates. Every member returns a Task, so callers await a result
 * such as an ActionResultDto, a DTO, a list, a count or raw image bytes. Authenticate,
 * GetSysOption and the GetPerson pair are the only members without an AccountModel parameter.
 */
using BrileBex.Common.Models;
using BrileBex.Common.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrileBex.Common.Interfaces
{
    public interface IDataService
    {
        Task<AuthModel> Authenticate(string userId, string password, string pushNotificationToken);
        Task<string> GetNewToken(string method, RequestData data, AccountModel model);
        Task<List<JobDto>> GetJobs(AccountModel model);
        Task<string> GetSysOption(string optionCode, bool isValidCredential);
        Task<ActionResultDto> CheckIn(AccountModel model, string deviceId, string pushNotificationToken);
        Task<ActionResultDto> Logout(AccountModel model);
        Task<List<MessageDto>> GetMessages(AccountModel model);
        Task<int> GetMessageCount(AccountModel model);
        Task<AccountModel> GetPersStatus(AccountModel userInfo);
        Task<JobDto> GetJobDetail(long wkflowNbr, AccountModel model, long persNbr);
        Task<ActionResultDto> CheckOut(AccountModel model);
        /// <summary>
        /// Extra options arrive as a list of string pairs rather than a dictionary, so the same key
        /// may appear more than once.
        /// </summary>
        Task<ActionResultDto> ChangeJobState(AccountModel model, long wkflowNbr, string newState, List<KeyValuePair<string, string>> options);
        Task<ActionResultDto> PutOnBreak(AccountModel model);
        Task<ActionResultDto> EndBreak(AccountModel model);
        Task<ActionResultDto> DeleteMessage(long msgNbr, AccountModel model);
        Task<ActionResultDto> SendAdHocMessage(long senderPersNbr, long msgNbr, string msgText, AccountModel model);
        Task<MessageDto> GetMessageDetail(long msgNbr, AccountModel model);
        Task<byte[]> GetCleanTypeImage(AccountModel model, string cleanType);
        Task<bool> UpdateCleanPriority(AccountModel model, long locNumber, string cleanTypeCd, string cleanPriorityCd);
        Task<ActionResultDto> CreateBtoRequest(AccountModel model, long locnnbr, string requestType, string requestPriority);

        Task<BTORequestDto> BTOGetCleanTypeCleanPriority(AccountModel model, long locNbr);
        Task<BTORequestDto> GetBtoRequestDetails(AccountModel model, long unitNbr);

        /// <summary>
        /// Both accept the AuthModel type that Authenticate returns and yield an AccountModel, the
        /// parameter type most other members take.
        /// </summary>
        Task<AccountModel> GetPerson(AuthModel model);
        Task<AccountModel> GetPersonMultiUser(AuthModel model);

        Task<ActionResultDto> UpdatePushTokenForSamlLogin(AccountModel model, string pushNotificationToken);
    }
}
