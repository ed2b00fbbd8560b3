// Stand-in for the hospital's Mobile WebAPI (the server the app's DataService calls, not available
// here). An ASP.NET Core minimal API bound by --urls (e.g. http://127.0.0.1:5080), its state kept in
// memory and seeded at start from MobileWebApiData.json beside it (or the file named by --data).
// Sign-in and token refresh are POSTs to the base URL, told apart by the Authorization scheme (Basic
// or Bearer); GetSysOption and GenerateAuthRequest need no token; every other call needs a valid,
// unexpired Bearer access token and is answered 401 otherwise. JSON names are the app's DTO names.
using System.Net;
using System.Text;
using System.Text.Json;

namespace MobileWebApi
{
    public static class Server
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the server from command-line arguments: --urls http://127.0.0.1:PORT and, if the
        /// seed is not the file beside the program, --data FILE. The clock decides token expiry and
        /// the times the server stamps; it is the system clock unless the caller passes another.
        /// </summary>
        public static WebApplication Build(string[] args, TimeProvider clock = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            // Only the start-up lines ("Now listening on ...") and problems are logged, not every request.
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var dataFile = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "MobileWebApiData.json");
            var hospital = new Hospital(JsonSerializer.Deserialize<HospitalData>(File.ReadAllText(dataFile), Json), clock ?? TimeProvider.System);
            var app = builder.Build();

            // Sign-in (Basic user:password; the body's push token is not kept, as nothing here pushes)
            // or token refresh (Bearer, body {persNbr, refreshToken}). A refused sign-in still answers an AuthModel, with Message.
            app.MapPost("/", async (HttpRequest request) =>
            {
                var header = request.Headers.Authorization.ToString();
                if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                {
                    var auth = hospital.SignIn(DecodeBasic(header.Substring(6)));
                    return Results.Json(auth, Json, statusCode: auth.Message == null ? 200 : 400);
                }
                if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                {
                    var body = await Read<RefreshData>(request);
                    var auth = hospital.Refresh(body?.persNbr ?? 0, body?.refreshToken);
                    return auth == null ? Results.Unauthorized() : Results.Json(auth, Json);
                }
                return Results.Unauthorized();
            });

            // The code comes form-encoded with an empty key ("=MSTO"); the answer is a JSON string.
            app.MapPost("/GetSysOption", async (HttpRequest request) =>
            {
                using var reader = new StreamReader(request.Body);
                var body = await reader.ReadToEndAsync();
                var code = WebUtility.UrlDecode(body.Substring(body.IndexOf('=') + 1));
                return Answer(hospital.GetSysOption(code));
            });

            // The identity provider's sign-in, as the phone's browser sees it: the request goes to
            // the provider, which signs in the data file's account and sends the browser back to the
            // app's callback with the tokens (or a message).
            app.MapGet("/GenerateAuthRequest", () => Results.Redirect("IdentityProvider/SignIn?request=" + hospital.NewAuthRequest()));
            app.MapGet("/IdentityProvider/SignIn", (string request) => Results.Redirect(hospital.IdentityProviderSignIn(request)));

            app.MapPost("/{method}", async (string method, HttpRequest request) =>
            {
                var session = hospital.Authorize(request.Headers.Authorization.ToString());
                if (session == null)
                {
                    return Results.Unauthorized();
                }
                var data = await Read<RequestData>(request) ?? new RequestData();
                try
                {
                    return Answer(hospital.Call(method, session, data));
                }
                catch (KeyNotFoundException)
                {
                    return Results.NotFound();
                }
                catch (UnauthorizedAccessException)
                {
                    return Results.StatusCode(403);
                }
            });

            return app;
        }

        /// <summary>The value as JSON; a missing value is the JSON null, not an empty body.</summary>
        private static IResult Answer(object value)
        {
            return value == null ? Results.Content("null", "application/json") : Results.Json(value, Json);
        }

        private static async Task<T> Read<T>(HttpRequest request) where T : class
        {
            try
            {
                return await JsonSerializer.DeserializeAsync<T>(request.Body, Json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static string DecodeBasic(string value)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(value.Trim()));
            }
            catch (FormatException)
            {
                return string.Empty;
            }
        }
    }

    #region request bodies (the names DataService sends)

    public class RefreshData
    {
        public long persNbr { get; set; }
        public string refreshToken { get; set; }
    }

    public class RequestData
    {
        public long persNbr { get; set; }
        public long msgNbr { get; set; }
        public long wkflowNbr { get; set; }
        public long locnnbr { get; set; }
        public string deviceId { get; set; }
        public string requestType { get; set; }
        public string newState { get; set; }
        public string requestPriority { get; set; }
        public string msgText { get; set; }
        public List<KeyValuePair<string, string>> options { get; set; }
    }

    #endregion
}
