namespace BrileBex.Common.Interfaces
{
    /*
     * These objects hold user credentials used to authenticate use in applications that use an application-specific authentication method.
     */
    public interface ICredentials
    {
        /// <summary>
        /// Both are settable, so implementations may be filled in after construction.
        /// </summary>
        string UserName { get; set; }
        string Password { get; set; }
    }
}
