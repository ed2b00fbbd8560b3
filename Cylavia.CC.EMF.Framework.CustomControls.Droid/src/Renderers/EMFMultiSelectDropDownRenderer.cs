/*
 * Shows the control's menu items in an Android popup menu that opens when its image is tapped.
 * Picking an item writes its title to SelectedMenu and hides it, so each title can be picked once
 * until Send makes it visible again. itemCount holds how many items are still visible. When it
 * reaches zero, the control takes focus and the menu closes. OnElementChanged must have run before
 * a click, because the click handler reads innerControl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cylavia.CC.EMF.Framework.CustomControls;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Cylavia.CC.EMF.Framework.CustomControls.Interfaces;

[assembly: ExportRenderer(typeof(EMFDropDownControlExtended), typeof(EMFMultiSelectDropDownRenderer))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Renderers
{
    public class EMFMultiSelectDropDownRenderer : EMFDropDownControlRenderer, IRenderer
    {
        /// <summary>
        /// Built once in the constructor and refilled by FillMenu for each new element.
        /// </summary>
        private PopupMenu menu;
        private EMFDropDownControlExtended innerControl;
        private List<string> menuItems;
        /// <summary>
        /// Count of visible items: set to the full count per element, lowered on each pick and
        /// raised by Send.
        /// </summary>
        private int itemCount;
        private ImageView innerImage;

        public EMFMultiSelectDropDownRenderer()
        {
            // Anchored to this renderer's own view, with bottom gravity.
            menu = new PopupMenu(Context, this, GravityFlags.Bottom);
            menu.MenuItemClick += _menu_MenuItemClick;
            menuItems = new List<string>();
        }

        private void _menu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            try
            {
                // Example: with items A, B and C, picking B sets SelectedMenu to "B", hides B and
                // lowers itemCount from 3 to 2.
                innerControl.SelectedMenu = e.Item.TitleFormatted.ToString();
                e.Item.SetVisible(false);
                itemCount -= 1;
                // At zero every item is hidden, so the menu is closed rather than left open and
                // empty.
                if (itemCount == 0)
                {
                    innerControl.Focus();
                    menu.Menu.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("EMFMultiSelectDropDownRenderer_menu_MenuItemClick: " + ex.Message);
                throw ex;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            try
            {
                base.OnElementChanged(e);
                innerControl = e.NewElement as EMFDropDownControlExtended;
                // Without items nothing is wired, so tapping the image does not open the menu.
                if (innerControl == null || innerControl.MenuItems == null)
                {
                    return;
                }
                // Gives the control a reference to this renderer.
                innerControl.Renderer = this;
                innerImage = this.Control;
                // Removing the handler before adding it keeps a repeated element change from
                // attaching it twice.
                innerImage.Click -= _innerImage_Click;
                innerImage.Click += _innerImage_Click;
                // The copy's count bounds the search loop in Send.
                menuItems = innerControl.MenuItems.ToList();
                itemCount = menuItems.Count;
                FillMenu(innerControl.MenuItems.ToList());
            }
            catch (Exception ex)
            {
                Console.WriteLine("EMFMultiSelectDropDownRenderer - OnElementChanged " + ex.Message);
                throw ex;
            }
        }

        private void _innerImage_Click(object sender, EventArgs e)
        {
            menu.Show();
        }

        private void FillMenu(List<string> items)
        {
            // Clearing first keeps items from an earlier element from staying in the menu.
            menu.Menu.Clear();
            foreach (var item in items)
            {
                menu.Menu.Add(item);
            }
        }

        /// <summary>
        /// Makes the first hidden item with that title visible again and counts it back in.
        /// The count rises even when no hidden item matches.
        /// </summary>
        public void Send(string title)
        {
            try
            {
                itemCount += 1;
                // Menu positions follow menuItems because FillMenu adds the items in list order.
                for (int i = 0; i < menuItems.Count; i++)
                {
                    IMenuItem menuItem = menu.Menu.GetItem(i);
                    if (!menuItem.IsVisible && menuItem.TitleFormatted.ToString() == title)
                    {
                        menuItem.SetVisible(true);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("EMFMultiSelectDropDownRenderer - Send: " + ex.Message);
                throw ex;
            }
        }
    }
}
