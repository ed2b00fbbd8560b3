using System.Collections.Generic;
using Cylavia.CC.EMF.Framework.CustomControls.Interfaces;
using Xamarin.Forms;

namespace Cylavia.CC.EMF.Framework.CustomControls
{
    /// <summary>
    /// The multi-select drop-down: an image that opens a menu of MenuItems; each pick lands in
    /// SelectedMenu and leaves the menu, and Renderer.Send puts an item back.
    /// </summary>
    public class EMFDropDownControlExtended : Image
    {
        public static readonly BindableProperty MenuItemsProperty =
            BindableProperty.Create(nameof(MenuItems), typeof(IEnumerable<string>), typeof(EMFDropDownControlExtended), null);

        public static readonly BindableProperty SelectedMenuProperty =
            BindableProperty.Create(nameof(SelectedMenu), typeof(string), typeof(EMFDropDownControlExtended), null, BindingMode.TwoWay);

        public IEnumerable<string> MenuItems
        {
            get { return (IEnumerable<string>)GetValue(MenuItemsProperty); }
            set { SetValue(MenuItemsProperty, value); }
        }

        public string SelectedMenu
        {
            get { return (string)GetValue(SelectedMenuProperty); }
            set { SetValue(SelectedMenuProperty, value); }
        }

        public IRenderer Renderer { get; set; }
    }
}
