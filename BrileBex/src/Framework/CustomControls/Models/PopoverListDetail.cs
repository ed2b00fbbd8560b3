namespace Cylavia.CC.EMF.Framework.CustomControls.Models
{
    /// <summary>
    /// One row of a popover list: a key and its value.
    /// </summary>
    public class PopoverListDetail
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
