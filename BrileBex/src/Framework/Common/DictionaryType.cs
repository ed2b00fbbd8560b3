/*
 * Three named entries, URI, KeepMeLoggedIn and DefaultService, valued 0 to 2.
 */
namespace Cylavia.CC.EMF.Framework.Common
{
    public enum DictionaryType
    {
        URI,
        KeepMeLoggedIn,
        DefaultService, 
    }
}
