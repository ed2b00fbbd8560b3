/*
 * Wraps a mobile web API behind one service. It signs in with HTTP Basic credentials, loads the
 * signed-in person and then calls named endpoints for jobs, messages, check-in and check-out,
 * breaks and BTO requests by posting JSON. Apart from the sign-in, refresh and sys-option
 * requests, every call goes through PostRequestData. PostRequestData appends the method name to
 * Settings.MobileWebApiUrl, sends a RequestData body with a Bearer token and returns the raw
 * response text, which the caller deserializes into its own type. The AccountModel overload shares
 * state with its callers: on a 401 it runs the refresh flow, writes the new tokens back into that
 * same AccountModel and replays the request once. The expected order is Authenticate, then
 * GetPerson or GetPersonMultiUser to get an AccountModel that holds the tokens, and only then the
 * other calls.
 */
namespace BrileBex.Common.Services
{
    #region using

    using System;
	using BrileBex.Common.Exceptions;
	using BrileBex.Common.Helpers;
	using BrileBex.Common.Interfaces;
	using BrileBex.Common.Models;
    using Newtonsoft.Json;
    using System.Collections.Generic;
	using System.Net;
	using System.Net.Http;
	using System.Net.Http.Headers;
	using System.Text;
    using System.Threading.Tasks;

    #endregion using

    /// <summary>
    /// JSON body of the sign-in request. Newtonsoft writes the property name as declared, so the
    /// server receives the key pushNotificationToken in exactly that casing.
    /// </summary>
    public class UserInfo
    {
        public string pushNotificationToken { get; set; }
    }

    /// <summary>
    /// One request shape is sent to every Mobile WebAPI method, and each caller fills only the
    /// fields its endpoint reads. Unset long fields serialize as 0 and unset strings and options as
    /// null, so a GetJobs body also carries msgNbr 0, wkflowNbr 0, deviceId null and so on. Some
    /// callers give fields another meaning: UpdateCleanPriority puts clean type and priority codes
    /// into requestType and requestPriority.
    /// </summary>
    public class RequestData
    {
        public long persNbr { get; set; }
        public long msgNbr { get; set; }
        public long wkflowNbr { get; set; }
        public long locnnbr { get; set; }
        public string deviceId { get; set; }
        public string pushNotificationToken { get; set; }
        public string requestType { get; set; }
        public string newState { get; set; }
        public string requestPriority { get; set; }
        public string msgText { get; set; }
        /// <summary>
        /// Newtonsoft serializes each pair as an object with Key and Value properties, for example
        /// [{"Key":"a","Value":"b"}].
        /// </summary>
        public List<KeyValuePair<string, string>> options { get; set; }
    }

    /// <summary>
    /// Body of the token refresh request. GetNewToken builds it from the PersNbr and
    /// DORVITORefreshToken of the current AccountModel.
    /// </summary>
    public class RefreshData
    {
        public long persNbr { get; set; }
        public string refreshToken { get; set; }
    }

    /// <summary>
    /// Holds no per-instance state. Each request builds and disposes its own HttpClient, so nothing
    /// carries over between calls except the tokens written into the AccountModel passed in.
    /// </summary>
    public class DataService : IDataService
    {
        #region fields

        private const string user = "None";
        private const string pass = "None";

        #endregion fields

        #region constructor

        /// <summary>
        /// Nothing to initialise; every endpoint address is read from Settings at the moment of the
        /// call.
        /// </summary>
        public DataService()
        {
        }

        #endregion constructor

        #region methods

        //This method will return access token for mobile APIs			
        public async Task<AuthModel> Authenticate(string userId, string password, string pushNotificationToken)
        {
            // Builds the Basic header from "userId:password", encoded as UTF-8 and then Base64.
            // For example, userId "a" and password "b" give "a:b" and the header "Basic YTpi". The
            // body is deserialized whatever the status code, so a rejected sign-in still returns
            // an AuthModel; GetPerson then treats a non-null Message on it as a failure.
            try
            {
                using (var httpClient = new HttpClient(new HttpClientHandler()))
                {
                    // The URL serves as the base address and is then passed to PostAsync as the
                    // full request URI.
                    httpClient.BaseAddress = new Uri(Settings.AuthenticateUrl);
                    var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", userId, password)));
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", base64);
                    var userInfo = new UserInfo() { pushNotificationToken = pushNotificationToken };
                    var postData = JsonConvert.SerializeObject(userInfo);
                    var content = new StringContent(postData);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                    var jsonString = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<AuthModel>(jsonString);
                }
            }
            catch (HttpRequestException)
            {
                // Only HttpRequestException is replaced, with a fixed message that drops the
                // original detail. JSON or Uri errors propagate unchanged.
                throw new HttpRequestException("Could not complete the Http Request.");
            }
		}

        /// <summary>
        /// Called by the AccountModel overload of PostRequestData after a 401. It sends the expired
        /// access token as Bearer, together with persNbr and the refresh token, in a RefreshData
        /// body. On success it overwrites both tokens on the caller's AccountModel and then replays
        /// the original method and data.
        /// </summary>
        public async Task<string> GetNewToken(string method, RequestData data, AccountModel model)
        {
            try
            {
                using (var httpClient = new HttpClient(new HttpClientHandler()))
                {
                    httpClient.BaseAddress = new Uri(Settings.RefreshTokenUrl);
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.DORVITOToken);
                    var refreshData = new RefreshData() { persNbr = model.PersNbr, refreshToken = model.DORVITORefreshToken };
                    var postData = JsonConvert.SerializeObject(refreshData);
                    var content = new StringContent(postData);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                    if (response.IsSuccessStatusCode)
                    {
                        var jsonString = await response.Content.ReadAsStringAsync();
                        var authModel = JsonConvert.DeserializeObject<AuthModel>(jsonString);
                        // Writing the tokens back into model means every later call that uses this
                        // AccountModel gets the new tokens without any action by its caller.
                        model.DORVITOToken = authModel.AccessToken;
                        model.DORVITORefreshToken = authModel.RefreshToken;
                        // The replay uses the string-token overload, which has no refresh branch.
                        // A second 401 therefore ends in UnauthorizedException and does not start
                        // another refresh round.
                        return await PostRequestData(method, data, model.DORVITOToken);
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // A 401 from the refresh endpoint itself has no further fallback.
                        throw new UnauthorizedException();
                    }
                    else
                    {
                        // This exception is caught by the handler below and replaced with the
                        // generic message. Any HttpRequestException raised during the replay is
                        // replaced the same way.
                        throw new HttpRequestException("Http Request Not Completed");
                    }
                }
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        /* this method will call GetPerson in Mobile WebAPI
           and return PersonDto which is info for the logged in person*/
        public async Task<AccountModel> GetPerson(AuthModel token)
        {
            try
            {
                var aUser = new PersonDto();
                // A non-null Message on the AuthModel marks a failed sign-in. The server is then
                // not called and Succeeded stays false.
                if (token.Message != null)
                {
                    aUser.Succeeded = false;
                }
                else
                {
                    // Uses the raw access-token overload, because no AccountModel exists yet. A
                    // 401 here therefore throws and does not try the refresh token.
                    var result = await PostRequestData("GetPerson", new RequestData(), token.AccessToken);
                    aUser = JsonConvert.DeserializeObject<PersonDto>(result);
                }

                // On success both tokens are copied into the new AccountModel. From then on it is
                // the source of the Bearer and refresh tokens for every call that takes an
                // AccountModel.
                if (aUser.Succeeded == true)
                {
                    return new AccountModel(aUser)
                    {
                        IsAuthenticated = true,
                        DORVITOToken = token.AccessToken,
                        DORVITORefreshToken = token.RefreshToken
                    };
                }

                // On failure the error text prefers ExceptionMessage and falls back to Message.
                // For example, Message "x" with ExceptionMessage null gives Error "x". When the
                // server call ran and reported Succeeded false, both may be null, and so may
                // Error.
                return new AccountModel(aUser)
                {
                    IsAuthenticated = false,
                    Error = token.ExceptionMessage != null ? token.ExceptionMessage : token.Message
                };
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        /* this method will call GetPersonMultiUser in Mobile WebAPI
           and return PersonDto which is info for the logged in person*/
        public async Task<AccountModel> GetPersonMultiUser(AuthModel token)
        {
            try
            {
                var aUser = new PersonDto();
                if (token.Message != null)
                {
                    aUser.Succeeded = false;
                }
                else
                {
                    // Same flow as GetPerson; only the endpoint name GetPersonMultiUser differs.
                    var result = await PostRequestData("GetPersonMultiUser", new RequestData(), token.AccessToken);
                    aUser = JsonConvert.DeserializeObject<PersonDto>(result);
                }

                if (aUser.Succeeded == true)
                {
                    return new AccountModel(aUser)
                    {
                        IsAuthenticated = true,
                        DORVITOToken = token.AccessToken,
                        DORVITORefreshToken = token.RefreshToken
                    };
                }

                return new AccountModel(aUser)
                {
                    IsAuthenticated = false,
                    Error = token.ExceptionMessage != null ? token.ExceptionMessage : token.Message
                };
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        //call Mobile WebApi Get Jobs
        public async Task<List<JobDto>> GetJobs(AccountModel model)
        {
            try
            {
                // Goes through the AccountModel overload, so on a 401 with a refresh token present
                // the tokens are refreshed and the request is replayed before the result reaches
                // this line.
                var data = new RequestData() { persNbr = model.PersNbr };
                var result = await PostRequestData("GetJobs", data, model);
                return JsonConvert.DeserializeObject<List<JobDto>>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<string> GetSysOption(string optionCode, bool isValidCredential)
        {
            try
            {
                // Sends no Authorization header. The status code is not checked, and whatever body
                // comes back is parsed.
                using (var httpClient = new HttpClient(new HttpClientHandler()))
                {
                    httpClient.BaseAddress = new Uri(Settings.MobileWebApiUrl + "GetSysOption");
                    httpClient.DefaultRequestHeaders.Add("DataType", "json");
                    // The form body has an empty key, so optionCode "ABC" is sent as "=ABC".
                    // optionCode is written as-is, with no URL encoding.
                    HttpContent content = new StringContent("=" + optionCode);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    var response = await httpClient.PostAsync(httpClient.BaseAddress, content);
                    var jsonString = await response.Content.ReadAsStringAsync();
                    // Deserializing as string requires the body to be a JSON string literal; for
                    // example, "\"Y\"" yields Y.
                    return JsonConvert.DeserializeObject<string>(jsonString);
                }
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<ActionResultDto> CheckIn(AccountModel model, string deviceId, string pushNotificationToken)
        {
            try
            {
                // Device id and push token travel in the same RequestData as persNbr; all other
                // fields stay at 0 or null.
                var data = new RequestData() { persNbr = model.PersNbr, deviceId = deviceId, pushNotificationToken = pushNotificationToken };
                var result = await PostRequestData("CheckIn", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<ActionResultDto> Logout(AccountModel model)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr };
                // The endpoint is named "LogOut" with a capital O, which differs from this
                // method's name.
                var result = await PostRequestData("LogOut", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<List<MessageDto>> GetMessages(AccountModel model)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr };
                var jsonString = await PostRequestData("GetMessages", data, model);
                // A JSON array gives the list; a body of "null" yields a null list, not an empty
                // one.
                return JsonConvert.DeserializeObject<List<MessageDto>>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request");
            }
        }

        public async Task<int> GetMessageCount(AccountModel model)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr };
                var result = await PostRequestData("GetMsgCount", data, model);
                // The body must be a bare JSON number; for example, "3" yields 3.
                return JsonConvert.DeserializeObject<int>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        /* This method will call GetPersonStatus in Mobile WebAPI for Status Info for logged in person */
        public async Task<AccountModel> GetPersStatus(AccountModel userInfo)
        {
            try
            {
                // Updates the four status flags on the passed AccountModel in place and returns
                // that same instance, so the caller's object already reflects the new status.
                var data = new RequestData() { persNbr = userInfo.PersNbr };
                var result = await PostRequestData("GetPersonStatus", data, userInfo);
                var personStatus = JsonConvert.DeserializeObject<PersonStatusDto>(result);
                userInfo.CanCheckOut = personStatus.CanCheckOut;
                userInfo.CanGoOnBreak = personStatus.CanGoOnBreak;
                userInfo.IsCheckedIn = personStatus.IsCheckedIn;
                userInfo.IsOnBreak = personStatus.IsOnBreak;
                return userInfo;
            }
            catch (UnauthorizedException ex)
            {
                // UnauthorizedException is caught first, so it is rethrown as itself and is not
                // turned into the generic HttpRequestException below.
                throw ex;
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete Http Request.");
            }
        }

        public async Task<JobDto> GetJobDetail(long wkFlowNbr, AccountModel model, long persNbr)
        {
            try
            {
                // persNbr comes from the parameter, not from model.PersNbr; model supplies only
                // the tokens.
                var data = new RequestData() { persNbr = persNbr, wkflowNbr = wkFlowNbr };
                var jsonString = await PostRequestData("GetJobDetail", data, model);
                return JsonConvert.DeserializeObject<JobDto>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        // this method will call CheckOut in Mobile WebAPI
        public async Task<ActionResultDto> CheckOut(AccountModel model)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr };
                var result = await PostRequestData("CheckOut", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        // this method will call ChangeJobState in Mobile WebAPI
        public async Task<ActionResultDto> ChangeJobState(AccountModel model, Int64 wkflowNbr, string newState, List<KeyValuePair<string, string>> options)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr, wkflowNbr = wkflowNbr, newState = newState, options = options };
                var result = await PostRequestData("ChangeJobState", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<ActionResultDto> PutOnBreak(AccountModel model)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr };
                var result = await PostRequestData("PutOnBreak", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<ActionResultDto> EndBreak(AccountModel model)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr };
                var result = await PostRequestData("EndBreak", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        /* This method will call DeleteMessage in Mobile WebAPI for 
         * deleting message for logged in person */
        public async Task<ActionResultDto> DeleteMessage(long msgNbr, AccountModel model)
        {
            try
            {
                // The message number and persNbr together make up the body; the result reports the
                // outcome as ActionResultDto.
                var data = new RequestData() { persNbr = model.PersNbr, msgNbr = msgNbr };
                var result = await PostRequestData("DeleteMessage", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<ActionResultDto> SendAdHocMessage(long senderPersNbr, long msgNbr, string msgText, AccountModel model)
        {
            try
            {
                // The sender number fills persNbr, so model supplies only the tokens. msgNbr and
                // msgText are passed through unchanged.
                var data = new RequestData() { persNbr = senderPersNbr, msgNbr = msgNbr, msgText = msgText };
                var result = await PostRequestData("SendAdHocMessage", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<MessageDto> GetMessageDetail(long msgNbr, AccountModel model)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr, msgNbr = msgNbr };
                var jsonString = await PostRequestData("GetMessageDetail", data, model);
                return JsonConvert.DeserializeObject<MessageDto>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<BTORequestDto> GetBtoRequestDetails(AccountModel model, long unitNbr)
        {
            try
            {
                // The unit number travels in the locnnbr field.
                var data = new RequestData() { persNbr = model.PersNbr, locnnbr = unitNbr };
                var jsonString = await PostRequestData("GetDetailsForBtoRequest", data, model);
                return JsonConvert.DeserializeObject<BTORequestDto>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<BTORequestDto> BTOGetCleanTypeCleanPriority(AccountModel model, long locNbr)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr, locnnbr = locNbr };
                // Same request shape as GetBtoRequestDetails but sent to another endpoint; its
                // result also deserializes into BTORequestDto.
                var jsonString = await PostRequestData("BTOGetCleanTypeCleanPriority", data, model);
                return JsonConvert.DeserializeObject<BTORequestDto>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<ActionResultDto> CreateBtoRequest(AccountModel model, long locnnbr, string requestType, string requestPriority)
        {
            try
            {
                // Request type and priority codes are sent as given, with the location in locnnbr.
                var data = new RequestData() { persNbr = model.PersNbr, locnnbr = locnnbr, requestType = requestType, requestPriority = requestPriority };
                var jsonString = await PostRequestData("CreateBtoRequest", data, model);
				return JsonConvert.DeserializeObject<ActionResultDto>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<bool> UpdateCleanPriority(AccountModel model, long locNumber, string cleanTypeCd, string cleanPriorityCd)
        {
            try
            {
                // Clean type and priority codes reuse the requestType and requestPriority fields.
                // The endpoint is UpdateBTO, and its body must be a JSON true or false.
                var data = new RequestData() { persNbr = model.PersNbr, locnnbr = locNumber, requestType = cleanTypeCd, requestPriority = cleanPriorityCd };
                var jsonString = await PostRequestData("UpdateBTO", data, model);
                return JsonConvert.DeserializeObject<bool>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<byte[]> GetCleanTypeImage(AccountModel model, string cleanType)
        {
            try
            {
                var data = new RequestData() { persNbr = model.PersNbr, requestType = cleanType };
                var jsonString = await PostRequestData("GetCleanTypeImage", data, model);
                // Newtonsoft reads a JSON Base64 string into byte[], so the endpoint's string body
                // is decoded into raw image bytes here.
                return JsonConvert.DeserializeObject<byte[]>(jsonString);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        public async Task<ActionResultDto> UpdatePushTokenForSamlLogin(AccountModel model, string pushNotificationToken)
        {
            try
            {
                // Sends only persNbr and the push token; the refresh-on-401 path of the
                // AccountModel overload applies.
                var data = new RequestData() { persNbr = model.PersNbr, pushNotificationToken = pushNotificationToken };
                var result = await PostRequestData("UpdatePushTokenForSamlLogin", data, model);
                return JsonConvert.DeserializeObject<ActionResultDto>(result);
            }
            catch (HttpRequestException)
            {
                throw new HttpRequestException("Could not complete the Http Request.");
            }
        }

        /// <summary>
        /// Core request used where only a raw access token is available: while loading the person
        /// and when replaying after a refresh. It has no refresh step. Success returns the body
        /// text unparsed, a 401 becomes UnauthorizedException, and any other status becomes an
        /// HttpRequestException.
        /// </summary>
        public async Task<string> PostRequestData(string method, RequestData data, string token)
        {
            try
            {
                using (var client = new HttpClient(new HttpClientHandler()))
                {
                    // The method name is appended to Settings.MobileWebApiUrl with no separator
                    // added. For example, a base ending in a slash plus "GetJobs" gives a path
                    // ending in "/GetJobs".
                    client.BaseAddress = new Uri(Settings.MobileWebApiUrl + method);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                    // The whole RequestData is serialized, including the fields the endpoint
                    // ignores.
                    var content = new StringContent(JsonConvert.SerializeObject(data));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var response = await client.PostAsync(client.BaseAddress, content);
                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedException();
                    }
                    // This exception is itself caught by the HttpRequestException handler below
                    // and rewrapped. Callers therefore see "Http Request Not Completed : "
                    // followed by the inner exception's ToString text.
                    throw new HttpRequestException("Http Request Not Completed");
                }
            }
            catch (UnauthorizedException ex)
            {
                // Rethrown as the same object so callers can tell a rejected token apart from
                // other failures.
                throw ex;
            }
            catch (HttpRequestException hre)
            {
                // Concatenating hre embeds its ToString, including its type name and stack trace,
                // in the new message.
                throw new HttpRequestException("Http Request Not Completed : " + hre);
            }
            catch (Exception ex)
            {
                // Any other failure, such as a malformed Uri or a timed-out request, becomes a
                // plain Exception, which the public methods' HttpRequestException handlers do not
                // catch.
                throw new Exception("Error: " + ex);
            }
        }

        /// <summary>
        /// Same request as the string overload, but it takes the Bearer token from
        /// model.DORVITOToken and adds a single refresh attempt on 401.
        /// </summary>
        public async Task<string> PostRequestData(string method, RequestData data, AccountModel model)
        {
            try
            {
                using (var client = new HttpClient(new HttpClientHandler()))
                {
                    client.BaseAddress = new Uri(Settings.MobileWebApiUrl + method);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", model.DORVITOToken);
                    var content = new StringContent(JsonConvert.SerializeObject(data));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    var response = await client.PostAsync(client.BaseAddress, content);
                    if (response.IsSuccessStatusCode)
                    {
                        return await response.Content.ReadAsStringAsync();
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // A refresh is tried only when a refresh token is present. GetNewToken
                        // returns the body of the replayed request, so the caller receives the
                        // same kind of string as on a first-time success.
                        if (model.DORVITORefreshToken != null)
                        {
                            return await GetNewToken(method, data, model);
                        }

                        // Without a refresh token there is nothing left to try, and the 401
                        // surfaces directly.
                        throw new UnauthorizedException();
                    }
                    throw new HttpRequestException("Http Request Not Completed");
                }
            }
            catch (UnauthorizedException ex)
            {
                // UnauthorizedException from GetNewToken also passes through here unchanged.
                throw ex;
            }
            catch (HttpRequestException hre)
            {
                // An HttpRequestException coming out of GetNewToken is wrapped again here, so its
                // message gains another "Http Request Not Completed : " prefix.
                throw new HttpRequestException("Http Request Not Completed : " + hre);
            }
            catch (Exception ex)
            {
                throw new Exception("Error: " + ex);
            }
        }

        #endregion methods
    }
}
