// Stand-in for the hospital's Mobile WebAPI: its state (workers, jobs, messages, beds, sessions) and
// the rules each call applies to it. Seeded from the data file; every answer is computed from the
// request and this state. Output objects carry exactly the app's DTO property names.
using System.Globalization;
using System.Security.Cryptography;

namespace MobileWebApi
{
    #region seed data

    public class HospitalData
    {
        public DateTime SeedTime { get; set; }
        public int AccessTokenLifetimeSeconds { get; set; }
        public string IdentityProviderAccount { get; set; }
        public Dictionary<string, string> SysOptions { get; set; } = new Dictionary<string, string>();
        public List<Person> Persons { get; set; } = new List<Person>();
        public List<CleanPriority> Priorities { get; set; } = new List<CleanPriority>();
        public List<CleanType> CleanTypes { get; set; } = new List<CleanType>();
        public List<Reason> DelayReasons { get; set; } = new List<Reason>();
        public List<Reason> CancelReasons { get; set; } = new List<Reason>();
        public List<Unit> Units { get; set; } = new List<Unit>();
        public List<Job> Jobs { get; set; } = new List<Job>();
        public List<Message> Messages { get; set; } = new List<Message>();
    }

    public class Person
    {
        public long PersNbr { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public long MultiRoleUserPersNbr { get; set; }
        public bool IsTransporter { get; set; }
        public bool IsHouseKeeper { get; set; }
        public bool HasCanCheckInAuthItem { get; set; }
        public bool HasCanCheckOutAuthItem { get; set; }
        public bool HasCanGoOnBreakAuthItem { get; set; }
        public bool HasCanRequestBedClean { get; set; }
        public bool HasCanUpdateCleanPriority { get; set; }
        public bool IsCheckedIn { get; set; }
        public bool IsOnBreak { get; set; }
        public string DeviceId { get; set; }

        /// <summary>Checked in and not on a break: a worker who can take a job, check out or go on a break.</summary>
        public bool Available => IsCheckedIn && !IsOnBreak;
    }

    public class CleanPriority
    {
        public string CleanPriorityCd { get; set; }
        public string Descript { get; set; }
    }

    public class CleanType
    {
        public string CleanTypCd { get; set; }
        public string Descript { get; set; }
        public string Image { get; set; }
    }

    public class Reason
    {
        public string WkflowStatReasCd { get; set; }
        public string Descript { get; set; }
    }

    public class Unit
    {
        public long OrgNbr { get; set; }
        public string UnitName { get; set; }
        public List<Bed> Beds { get; set; } = new List<Bed>();
    }

    public class Bed
    {
        public long LocnNbr { get; set; }
        public string BedDisplayId { get; set; }
    }

    /// <summary>A job with JobDto's server fields; the reasons and Error go out with a job's detail.</summary>
    public class Job
    {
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
        public List<Reason> DelayReasons { get; set; }
        public List<Reason> CancelReasons { get; set; }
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
        public long LocnNbr { get; set; }
        public string BtoLocation { get; set; }
        public string CleanTypeCd { get; set; }
        public string CleanType { get; set; }

        public bool IsOpen => WkflowStatCd != "CMPL" && WkflowStatCd != "CNCL";

        public Job Copy() => (Job)MemberwiseClone();
    }

    public class Message
    {
        public long MsgNbr { get; set; }
        public long PersNbr { get; set; }
        public long SenderPersNbr { get; set; }
        public string SenderName { get; set; }
        public string Subject { get; set; }
        public string MsgText { get; set; }
        public string SentDateTime { get; set; }
        public string ReadDateTime { get; set; }
    }

    public class AuthResult
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string Message { get; set; }
    }

    public class ActionResult
    {
        public bool Succeeded { get; set; }
        public string Error { get; set; }
        public string PrevWkflowStatCd { get; set; }

        public static ActionResult Ok(string prev = null) => new ActionResult { Succeeded = true, PrevWkflowStatCd = prev };

        public static ActionResult Fail(string error, string prev = null) => new ActionResult { Succeeded = false, Error = error, PrevWkflowStatCd = prev };
    }

    #endregion

    /// <summary>One sign-in: its person (and that person's linked account) and whether it has ended.</summary>
    public class Session
    {
        public Person Person { get; set; }
        public bool Ended { get; set; }
    }

    public class Hospital
    {
        private const string AdHocSubject = "Ad Hoc Message";
        private const string Callback = "patientflowapp://";

        private readonly object gate = new object();
        private readonly HospitalData data;
        private readonly TimeProvider clock;
        private readonly Dictionary<string, (Session Session, DateTimeOffset Expires)> accessTokens = new Dictionary<string, (Session, DateTimeOffset)>();
        private readonly Dictionary<string, Session> refreshTokens = new Dictionary<string, Session>();
        private readonly HashSet<string> authRequests = new HashSet<string>();

        public Hospital(HospitalData data, TimeProvider clock)
        {
            this.data = data;
            this.clock = clock;

            // The seed's times are as of SeedTime; they are moved so that SeedTime is now.
            var shift = Now - data.SeedTime;
            foreach (var job in data.Jobs)
            {
                job.JobAssignedDateTime += shift;
                Describe(job);
            }
            foreach (var message in data.Messages)
            {
                message.SentDateTime = Shift(message.SentDateTime, shift);
                message.ReadDateTime = Shift(message.ReadDateTime, shift);
            }
        }

        private DateTime Now
        {
            get
            {
                var now = clock.GetLocalNow().DateTime;
                return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            }
        }

        private string Stamp => Now.ToString("s", CultureInfo.InvariantCulture);

        #region sign-in and tokens

        public AuthResult SignIn(string credentials)
        {
            lock (gate)
            {
                var colon = credentials.IndexOf(':');
                var userName = colon < 0 ? credentials : credentials.Substring(0, colon);
                var password = colon < 0 ? null : credentials.Substring(colon + 1);
                var person = data.Persons.FirstOrDefault(p => p.UserName != null && string.Equals(p.UserName, userName, StringComparison.OrdinalIgnoreCase));
                if (person == null || person.Password != password)
                {
                    return new AuthResult { Message = "The user name or password is incorrect." };
                }
                return Issue(new Session { Person = person });
            }
        }

        /// <summary>
        /// New access and refresh tokens for a live session. Earlier refresh tokens of the session
        /// stay good, since the linked account's model holds the same tokens as the signed-in one.
        /// </summary>
        public AuthResult Refresh(long persNbr, string refreshToken)
        {
            lock (gate)
            {
                if (refreshToken == null || !refreshTokens.TryGetValue(refreshToken, out var session) || session.Ended || !Acts(session, persNbr))
                {
                    return null;
                }
                return Issue(session);
            }
        }

        public Session Authorize(string header)
        {
            lock (gate)
            {
                if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                    || !accessTokens.TryGetValue(header.Substring(7).Trim(), out var entry)
                    || entry.Expires <= clock.GetUtcNow() || entry.Session.Ended)
                {
                    return null;
                }
                return entry.Session;
            }
        }

        public string NewAuthRequest()
        {
            lock (gate)
            {
                var id = NewToken();
                authRequests.Add(id);
                return id;
            }
        }

        /// <summary>The provider's answer: the app's callback with the tokens, or with a message.</summary>
        public string IdentityProviderSignIn(string request)
        {
            lock (gate)
            {
                var person = data.Persons.FirstOrDefault(p => p.UserName != null && string.Equals(p.UserName, data.IdentityProviderAccount, StringComparison.OrdinalIgnoreCase));
                if (request == null || !authRequests.Remove(request))
                {
                    return Callback + "?message=" + Uri.EscapeDataString("The sign-in request is unknown or was already used.");
                }
                if (person == null)
                {
                    return Callback + "?message=" + Uri.EscapeDataString("The identity provider has no account for this application.");
                }
                var auth = Issue(new Session { Person = person });
                return Callback + "?access_token=" + Uri.EscapeDataString(auth.AccessToken) + "&refresh_token=" + Uri.EscapeDataString(auth.RefreshToken);
            }
        }

        private AuthResult Issue(Session session)
        {
            var auth = new AuthResult { AccessToken = NewToken(), RefreshToken = NewToken() };
            accessTokens[auth.AccessToken] = (session, clock.GetUtcNow().AddSeconds(data.AccessTokenLifetimeSeconds));
            refreshTokens[auth.RefreshToken] = session;
            return auth;
        }

        private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

        #endregion

        public string GetSysOption(string code)
        {
            return code != null && data.SysOptions.TryGetValue(code, out var value) ? value : null;
        }

        /// <summary>
        /// Runs one authenticated call. persNbr must be the signed-in person or their linked
        /// account (403 otherwise); a message or job is found among both accounts' own.
        /// </summary>
        public object Call(string method, Session session, RequestData request)
        {
            lock (gate)
            {
                switch (method)
                {
                    case "GetPerson":
                        return PersonView(session.Person);
                    case "GetPersonMultiUser":
                        var linked = Linked(session.Person);
                        return linked == null ? new { Succeeded = (bool?)false } : PersonView(linked);
                    case "GetPersonStatus":
                        return StatusView(Actor(session, request.persNbr));
                    case "CheckIn":
                        return CheckIn(session, Actor(session, request.persNbr), request.deviceId);
                    case "CheckOut":
                        return CheckOut(Actor(session, request.persNbr));
                    case "PutOnBreak":
                        return PutOnBreak(Actor(session, request.persNbr));
                    case "EndBreak":
                        return EndBreak(Actor(session, request.persNbr));
                    case "LogOut":
                        Actor(session, request.persNbr);
                        session.Ended = true;
                        return ActionResult.Ok();
                    case "UpdatePushTokenForSamlLogin":
                        Actor(session, request.persNbr);
                        return ActionResult.Ok();
                    case "GetJobs":
                        var worker = Actor(session, request.persNbr);
                        return data.Jobs.Where(j => j.PersNbr == worker.PersNbr && j.IsOpen).ToList();
                    case "GetJobDetail":
                        return JobDetail(session, request.wkflowNbr);
                    case "ChangeJobState":
                        Actor(session, request.persNbr);
                        return ChangeJobState(session, request.wkflowNbr, request.newState, request.options);
                    case "GetMessages":
                        var reader = Actor(session, request.persNbr);
                        return data.Messages.Where(m => m.PersNbr == reader.PersNbr).OrderByDescending(m => m.SentDateTime).Select(MessageView).ToList();
                    case "GetMsgCount":
                        var counted = Actor(session, request.persNbr);
                        return data.Messages.Count(m => m.PersNbr == counted.PersNbr && m.ReadDateTime == null);
                    case "GetMessageDetail":
                        return MessageDetail(session, request.msgNbr);
                    case "DeleteMessage":
                        return DeleteMessage(session, Actor(session, request.persNbr), request.msgNbr);
                    case "SendAdHocMessage":
                        return SendAdHocMessage(Actor(session, request.persNbr), request.msgNbr, request.msgText);
                    case "GetDetailsForBtoRequest":
                        Actor(session, request.persNbr);
                        return BtoRequestDetails(request.locnnbr);
                    case "BTOGetCleanTypeCleanPriority":
                        Actor(session, request.persNbr);
                        return CleanTypeCleanPriority(request.locnnbr);
                    case "CreateBtoRequest":
                        return CreateBtoRequest(Actor(session, request.persNbr), request.locnnbr, request.requestType, request.requestPriority);
                    case "UpdateBTO":
                        return UpdateBto(Actor(session, request.persNbr), request.locnnbr, request.requestType, request.requestPriority);
                    case "GetCleanTypeImage":
                        Actor(session, request.persNbr);
                        return data.CleanTypes.FirstOrDefault(c => c.CleanTypCd == request.requestType)?.Image;
                    default:
                        throw new KeyNotFoundException(method);
                }
            }
        }

        #region persons, check-in and break

        private Person Linked(Person person)
        {
            return person.MultiRoleUserPersNbr > 0 ? data.Persons.FirstOrDefault(p => p.PersNbr == person.MultiRoleUserPersNbr) : null;
        }

        private bool Acts(Session session, long persNbr)
        {
            return persNbr == session.Person.PersNbr || (persNbr > 0 && persNbr == session.Person.MultiRoleUserPersNbr);
        }

        private Person Actor(Session session, long persNbr)
        {
            if (!Acts(session, persNbr))
            {
                throw new UnauthorizedAccessException();
            }
            return data.Persons.First(p => p.PersNbr == persNbr);
        }

        private static object PersonView(Person p)
        {
            return new
            {
                Succeeded = (bool?)true,
                p.PersNbr,
                p.MultiRoleUserPersNbr,
                p.IsTransporter,
                p.IsHouseKeeper,
                p.HasCanCheckInAuthItem,
                p.HasCanCheckOutAuthItem,
                p.HasCanGoOnBreakAuthItem,
                p.HasCanRequestBedClean,
                p.HasCanUpdateCleanPriority,
                p.IsCheckedIn,
                p.IsOnBreak,
                CanCheckOut = p.Available,
                CanGoOnBreak = p.Available
            };
        }

        private static object StatusView(Person p)
        {
            return new { p.IsCheckedIn, p.IsOnBreak, CanCheckOut = p.Available, CanGoOnBreak = p.Available };
        }

        private ActionResult CheckIn(Session session, Person person, string deviceId)
        {
            if (!person.HasCanCheckInAuthItem)
            {
                return ActionResult.Fail("You are not authorized to check in.");
            }
            if (person.IsCheckedIn)
            {
                return ActionResult.Fail("You are already checked in on device " + person.DeviceId + ".");
            }
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                return ActionResult.Fail("Please enter a Device ID.");
            }
            var holder = data.Persons.FirstOrDefault(p => p.IsCheckedIn && p.DeviceId == deviceId.Trim() && !Acts(session, p.PersNbr));
            if (holder != null)
            {
                return ActionResult.Fail("Device " + deviceId.Trim() + " is in use by " + holder.Name + ".");
            }
            person.IsCheckedIn = true;
            person.IsOnBreak = false;
            person.DeviceId = deviceId.Trim();
            return ActionResult.Ok();
        }

        private ActionResult CheckOut(Person person)
        {
            if (!person.IsCheckedIn)
            {
                return ActionResult.Fail("You are not checked in.");
            }
            var inProgress = data.Jobs.FirstOrDefault(j => j.PersNbr == person.PersNbr && j.WkflowStatCd == "IPRG");
            if (inProgress != null)
            {
                return ActionResult.Fail("Job " + inProgress.JobId + " is in progress. Complete or delay it before checking out.");
            }
            person.IsCheckedIn = false;
            person.IsOnBreak = false;
            person.DeviceId = null;
            return ActionResult.Ok();
        }

        private static ActionResult PutOnBreak(Person person)
        {
            if (!person.IsCheckedIn)
            {
                return ActionResult.Fail("You must be checked in to go on break.");
            }
            if (person.IsOnBreak)
            {
                return ActionResult.Fail("You are already on break.");
            }
            person.IsOnBreak = true;
            return ActionResult.Ok();
        }

        private static ActionResult EndBreak(Person person)
        {
            if (!person.IsOnBreak)
            {
                return ActionResult.Fail("You are not on break.");
            }
            person.IsOnBreak = false;
            return ActionResult.Ok();
        }

        #endregion

        #region jobs

        private Job JobDetail(Session session, long wkflowNbr)
        {
            var job = data.Jobs.FirstOrDefault(j => j.WkflowNbr == wkflowNbr && Acts(session, j.PersNbr));
            if (job == null)
            {
                return new Job { WkflowNbr = wkflowNbr, Error = "This job is no longer assigned to you." };
            }
            var detail = job.Copy();
            detail.DelayReasons = data.DelayReasons;
            detail.CancelReasons = data.CancelReasons;
            return detail;
        }

        /// <summary>
        /// IPRG, DLAY (options delayReason, delayStayWithPatientYN, delayMinutes), CNCL (option
        /// cancelReason) or CMPL. A completed or cancelled job takes no change, and says so in
        /// PrevWkflowStatCd; it has left the worker's list.
        /// </summary>
        private ActionResult ChangeJobState(Session session, long wkflowNbr, string newState, List<KeyValuePair<string, string>> options)
        {
            var job = data.Jobs.FirstOrDefault(j => j.WkflowNbr == wkflowNbr && Acts(session, j.PersNbr));
            if (job == null)
            {
                return ActionResult.Fail("This job is no longer assigned to you.");
            }
            var prev = job.WkflowStatCd;
            if (prev == "CMPL")
            {
                return ActionResult.Fail("Job " + job.JobId + " has already been completed.", prev);
            }
            if (prev == "CNCL")
            {
                return ActionResult.Fail("Job " + job.JobId + " has been cancelled.", prev);
            }
            string Option(string key) => options?.FirstOrDefault(o => o.Key == key).Value;
            switch (newState)
            {
                case "IPRG":
                case "CMPL":
                    break;
                case "DLAY":
                    if (!data.DelayReasons.Any(r => r.WkflowStatReasCd == Option("delayReason")))
                    {
                        return ActionResult.Fail("Please choose a delay reason.", prev);
                    }
                    if (!int.TryParse(Option("delayMinutes"), out var minutes) || minutes < 0)
                    {
                        return ActionResult.Fail("The delay minutes are not a number.", prev);
                    }
                    break;
                case "CNCL":
                    if (!data.CancelReasons.Any(r => r.WkflowStatReasCd == Option("cancelReason")))
                    {
                        return ActionResult.Fail("Please choose a cancel reason.", prev);
                    }
                    break;
                default:
                    return ActionResult.Fail("Unknown job state " + newState + ".", prev);
            }
            job.WkflowStatCd = newState;
            return ActionResult.Ok(prev);
        }

        #endregion

        #region messages

        private static object MessageView(Message m)
        {
            return new
            {
                m.MsgNbr,
                m.PersNbr,
                m.SenderName,
                m.Subject,
                m.MsgText,
                m.SentDateTime,
                m.ReadDateTime,
                DelvStatDescript = m.ReadDateTime == null ? "Delivered" : "Read"
            };
        }

        private object MessageDetail(Session session, long msgNbr)
        {
            var message = data.Messages.FirstOrDefault(m => m.MsgNbr == msgNbr && Acts(session, m.PersNbr)) ?? throw new KeyNotFoundException();
            message.ReadDateTime ??= Stamp;
            return MessageView(message);
        }

        /// <summary>msgNbr -1 deletes all of the person's messages.</summary>
        private ActionResult DeleteMessage(Session session, Person person, long msgNbr)
        {
            if (msgNbr == -1)
            {
                data.Messages.RemoveAll(m => m.PersNbr == person.PersNbr);
                return ActionResult.Ok();
            }
            return data.Messages.RemoveAll(m => m.MsgNbr == msgNbr && Acts(session, m.PersNbr)) > 0
                ? ActionResult.Ok()
                : ActionResult.Fail("The message was not found.");
        }

        /// <summary>Answers an ad hoc message: a new ad hoc message from the sender to its original sender.</summary>
        private ActionResult SendAdHocMessage(Person sender, long msgNbr, string msgText)
        {
            var original = data.Messages.FirstOrDefault(m => m.MsgNbr == msgNbr && m.PersNbr == sender.PersNbr);
            if (original == null)
            {
                return ActionResult.Fail("The message was not found.");
            }
            if (original.Subject != AdHocSubject || original.SenderPersNbr == 0)
            {
                return ActionResult.Fail("Only an ad hoc message can be answered.");
            }
            if (string.IsNullOrWhiteSpace(msgText))
            {
                return ActionResult.Fail("Please enter a message.");
            }
            AddMessage(original.SenderPersNbr, sender.PersNbr, sender.Name, AdHocSubject, msgText);
            return ActionResult.Ok();
        }

        private void AddMessage(long persNbr, long senderPersNbr, string senderName, string subject, string text)
        {
            data.Messages.Add(new Message
            {
                MsgNbr = data.Messages.Select(m => m.MsgNbr).DefaultIfEmpty(8000).Max() + 1,
                PersNbr = persNbr,
                SenderPersNbr = senderPersNbr,
                SenderName = senderName,
                Subject = subject,
                MsgText = text,
                SentDateTime = Stamp
            });
        }

        #endregion

        #region bed turnover

        /// <summary>
        /// The units, clean types and priorities, and the beds of the unit whose OrgNbr is locnnbr
        /// (no beds when locnnbr names no unit, as on the page's first load).
        /// </summary>
        private object BtoRequestDetails(long locnnbr)
        {
            var unit = data.Units.FirstOrDefault(u => u.OrgNbr == locnnbr);
            return new
            {
                UnitList = data.Units.Select(u => new { u.OrgNbr, u.UnitName }).ToList(),
                BedList = unit?.Beds ?? new List<Bed>(),
                CleanTypeList = CleanTypeList(),
                CleanPriorityList = data.Priorities
            };
        }

        /// <summary>The clean types and priorities, and those of the open clean job on bed locnnbr.</summary>
        private object CleanTypeCleanPriority(long locnnbr)
        {
            var job = OpenBtoJob(locnnbr);
            return new
            {
                CleanTypeList = CleanTypeList(),
                CleanPriorityList = data.Priorities,
                CurrentCleanTypeCd = job?.CleanTypeCd,
                CurrentCleanPriorityCd = job?.PriorityCd
            };
        }

        /// <summary>
        /// A new clean job (ASGN) on the bed, for the available housekeeper with the fewest open
        /// jobs (checked in and not on break first), who also gets a message about it.
        /// </summary>
        private ActionResult CreateBtoRequest(Person requester, long locnnbr, string cleanTypeCd, string priorityCd)
        {
            if (!requester.HasCanRequestBedClean)
            {
                return ActionResult.Fail("You are not authorized to request bed cleans.");
            }
            var location = BedLocation(locnnbr);
            if (location == null || CleanTypeText(cleanTypeCd) == null || PriorityText(priorityCd) == null)
            {
                return ActionResult.Fail("Please choose a bed, a clean type and a priority.");
            }
            if (OpenBtoJob(locnnbr) != null)
            {
                return ActionResult.Fail(location + " already has an open clean request.");
            }
            var housekeeper = data.Persons.Where(p => p.IsHouseKeeper)
                .OrderByDescending(p => p.Available)
                .ThenBy(p => data.Jobs.Count(j => j.PersNbr == p.PersNbr && j.IsOpen))
                .ThenBy(p => p.PersNbr)
                .FirstOrDefault();
            if (housekeeper == null)
            {
                return ActionResult.Fail("No housekeeper is available.");
            }
            var jobIdNbr = data.Jobs.Where(j => !j.IsTransport).Select(j => j.JobIdNbr).DefaultIfEmpty(31000).Max() + 1;
            var job = new Job
            {
                WkflowNbr = data.Jobs.Select(j => j.WkflowNbr).DefaultIfEmpty(6000).Max() + 1,
                JobId = "B-" + jobIdNbr,
                JobIdNbr = jobIdNbr,
                PersNbr = housekeeper.PersNbr,
                WkflowStatCd = "ASGN",
                PriorityCd = priorityCd,
                JobAssignedDateTime = Now,
                LocnNbr = locnnbr,
                CleanTypeCd = cleanTypeCd
            };
            Describe(job);
            data.Jobs.Add(job);
            AddMessage(housekeeper.PersNbr, 0, "Patient Flow", "Bed Clean Requested", location + ": " + job.CleanType + ", " + job.PriorityDescription + ".");
            return ActionResult.Ok();
        }

        /// <summary>Changes the clean type and priority of the open clean job on the bed.</summary>
        private bool UpdateBto(Person person, long locnnbr, string cleanTypeCd, string priorityCd)
        {
            var job = OpenBtoJob(locnnbr);
            if (!person.HasCanUpdateCleanPriority || job == null || CleanTypeText(cleanTypeCd) == null || PriorityText(priorityCd) == null)
            {
                return false;
            }
            job.CleanTypeCd = cleanTypeCd;
            job.PriorityCd = priorityCd;
            Describe(job);
            return true;
        }

        /// <summary>The job's texts from its codes: the priority, and a clean job's bed and clean type.</summary>
        private void Describe(Job job)
        {
            job.PriorityDescription = PriorityText(job.PriorityCd);
            if (!job.IsTransport)
            {
                job.BtoLocation = BedLocation(job.LocnNbr);
                job.CleanType = CleanTypeText(job.CleanTypeCd);
            }
        }

        private Job OpenBtoJob(long locnnbr) => data.Jobs.FirstOrDefault(j => !j.IsTransport && j.IsOpen && j.LocnNbr == locnnbr);

        private List<CleanTypeView> CleanTypeList() => data.CleanTypes.Select(c => new CleanTypeView { CleanTypCd = c.CleanTypCd, Descript = c.Descript }).ToList();

        private string BedLocation(long locnNbr)
        {
            var unit = data.Units.FirstOrDefault(u => u.Beds.Any(b => b.LocnNbr == locnNbr));
            return unit == null ? null : unit.UnitName + " " + unit.Beds.First(b => b.LocnNbr == locnNbr).BedDisplayId;
        }

        private string CleanTypeText(string code) => data.CleanTypes.FirstOrDefault(c => c.CleanTypCd == code)?.Descript;

        private string PriorityText(string code) => data.Priorities.FirstOrDefault(p => p.CleanPriorityCd == code)?.Descript;

        public class CleanTypeView
        {
            public string CleanTypCd { get; set; }
            public string Descript { get; set; }
        }

        #endregion

        private static string Shift(string time, TimeSpan shift)
        {
            return time == null ? null : (DateTime.Parse(time, CultureInfo.InvariantCulture) + shift).ToString("s", CultureInfo.InvariantCulture);
        }
    }
}
