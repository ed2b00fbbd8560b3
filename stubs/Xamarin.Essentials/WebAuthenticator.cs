// Stand-in for Xamarin.Essentials' WebAuthenticator (the served package throws for it outside a
// phone). It does what the phone's browser does: it opens Url, follows the sign-in service's
// redirects until one reaches CallbackUrl, and reads the values the callback carries.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorOptions
    {
        public Uri Url { get; set; }
        public Uri CallbackUrl { get; set; }
        public bool PrefersEphemeralWebBrowserSession { get; set; }
    }

    public class WebAuthenticatorResult
    {
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public string AccessToken => Get("access_token");

        public string RefreshToken => Get("refresh_token");

        private string Get(string key) => Properties.TryGetValue(key, out var value) ? value : null;
    }

    public static class WebAuthenticator
    {
        public static async Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions options)
        {
            // An ephemeral session is the only kind here: no cookies are kept between sign-ins.
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = true, CookieContainer = new CookieContainer() }))
            {
                var url = options.Url;
                for (var hops = 0; hops < 10; hops++)
                {
                    // Each page is fetched with a plain GET and never shown, so a sign-in page
                    // that waits for the user's input returns no Location and ends in
                    // TaskCanceledException, unlike Xamarin.Essentials, which opens a browser for
                    // the user to sign in.
                    var response = await client.GetAsync(url);
                    var location = response.Headers.Location;
                    if (location == null)
                        throw new TaskCanceledException("The sign-in page did not return to the app.");
                    if (!location.IsAbsoluteUri)
                        location = new Uri(url, location);
                    if (location.ToString().StartsWith(options.CallbackUrl.ToString(), StringComparison.OrdinalIgnoreCase))
                        return Read(location);
                    url = location;
                }
                throw new TaskCanceledException("Too many redirects during sign-in.");
            }
        }

        private static WebAuthenticatorResult Read(Uri callback)
        {
            var result = new WebAuthenticatorResult();
            var text = callback.OriginalString;
            var start = text.IndexOfAny(new[] { '?', '#' });
            if (start < 0)
                return result;
            foreach (var pair in text.Substring(start + 1).Split('&', '#', '?'))
            {
                var eq = pair.IndexOf('=');
                if (eq > 0)
                    result.Properties[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return result;
        }
    }
}
