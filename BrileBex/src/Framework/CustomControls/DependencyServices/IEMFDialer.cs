namespace Cylavia.CC.EMF.Framework.CustomControls.DependencyServices
{
    /// <summary>
    /// Calls a phone number; false when the device cannot place the call.
    /// </summary>
    public interface IEMFDialer
    {
        bool DialPhone(string phoneNumber);
    }
}
