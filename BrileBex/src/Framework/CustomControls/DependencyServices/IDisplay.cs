namespace Cylavia.CC.EMF.Framework.CustomControls.DependencyServices
{
    /// <summary>
    /// The device's display; Width is in pixels.
    /// </summary>
    public interface IDisplay
    {
        int Width { get; }
    }
}
