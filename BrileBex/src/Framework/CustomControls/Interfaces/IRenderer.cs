namespace Cylavia.CC.EMF.Framework.CustomControls.Interfaces
{
    /// <summary>
    /// The native side of a drop-down: Send hands an item back to its menu.
    /// </summary>
    public interface IRenderer
    {
        void Send(string title);
    }
}
