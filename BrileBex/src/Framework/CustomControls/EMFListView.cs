using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// The framework's list view; EMFPopoverListViewControl shows its popover when an item of it
    /// is selected.
    /// </summary>
    public class EMFListView : ListView
    {
    }
}
