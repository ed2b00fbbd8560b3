namespace BrileBex.Common.Models
{
    /// <summary>
    /// Tokens returned by sign-in and token refresh; a failed sign-in carries Message or
    /// ExceptionMessage instead.
    /// </summary>
    public class AuthModel
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string Message { get; set; }
        public string ExceptionMessage { get; set; }
    }
}
