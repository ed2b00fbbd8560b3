using System.Xml.Linq;

namespace Cylavia.CC.EMF.Framework.CustomControls.DependencyServices
{
    /// <summary>
    /// Loads the framework's theme and interface texts into ResourceManager.
    /// </summary>
    public interface ISetResourceManager
    {
        void SetResourceManagerTheme(XDocument newTheme);

        void SetResourceManagerConstants(XDocument newConstants);
    }
}
