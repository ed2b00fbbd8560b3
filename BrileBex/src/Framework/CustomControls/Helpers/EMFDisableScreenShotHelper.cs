namespace Cylavia.CC.EMF.Framework.CustomControls.Helpers
{
    /// <summary>
    /// When IsEnable is set, screens opened afterwards keep their content out of screenshots.
    /// </summary>
    public static class EMFDisableScreenShotHelper
    {
        public static bool IsEnable { get; set; }
    }
}
