/*
 * Platform hook returning the settings URL string used for web service calls.
 */
namespace BrileBex.Common.Dependencies
{
    public interface IWebServiceURLManager
    {
        string GetSettingsURL();
    }
}
