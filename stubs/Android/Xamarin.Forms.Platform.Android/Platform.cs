// Stand-in for Xamarin.Forms.Platform.Android's AppCompat platform: it holds the main page and the
// modal pages, raises the pages' Appearing and Disappearing as their views come and go from the
// window, and marks the elements on screen as platform-enabled (as renderers would). The device
// reads the screen from it; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    internal sealed class Platform : INavigation, IDisposable
    {
        private readonly List<Page> modals = new List<Page>();
        private readonly PopupManager popups = new PopupManager();
        private List<Page> shown = new List<Page>();
        private HashSet<Page> attached = new HashSet<Page>();
        private bool syncing;
        private bool again;

        internal Platform()
        {
            Looper.MainLooper.Idle += Sync;
        }

        internal Page Page { get; private set; }

        /// <summary>The page on top: the last modal page, or the main page.</summary>
        internal Page TopPage => modals.Count > 0 ? modals[modals.Count - 1] : Page;

        IReadOnlyList<Page> INavigation.ModalStack => modals.ToList();

        IReadOnlyList<Page> INavigation.NavigationStack => new List<Page>();

        public void Dispose()
        {
            Looper.MainLooper.Idle -= Sync;
            popups.Dispose();
        }

        /// <summary>A new main page replaces the old one and every modal page.</summary>
        internal void SetPage(Page newRoot)
        {
            if (Page == newRoot)
                return;
            modals.Clear();
            Page = newRoot;
            if (newRoot != null)
                Application.Current.NavigationProxy.Inner = this;
        }

        internal bool SendBackButtonPressed()
        {
            return TopPage?.SendBackButtonPressed() ?? false;
        }

        /// <summary>
        /// The layout pass: pages that left the screen disappear, pages that came on it appear, and
        /// every element of the main and modal pages is platform-enabled. Pages that left them are not.
        /// </summary>
        internal void Sync()
        {
            // An Appearing handler may change the pages; the pass then runs again.
            if (syncing)
            {
                again = true;
                return;
            }
            syncing = true;
            try
            {
                do
                {
                    again = false;
                    SyncOnce();
                }
                while (again);
            }
            finally
            {
                syncing = false;
            }
        }

        private void SyncOnce()
        {
            var now = new HashSet<Page>();
            foreach (var root in new[] { Page }.Concat(modals).Where(p => p != null))
                Enable(root, now);

            var visible = new List<Page>();
            AddShown(TopPage, visible);
            foreach (var page in shown.Where(p => !visible.Contains(p)).ToList())
                page.SendDisappearing();
            var before = shown;
            shown = visible;
            foreach (var page in visible.Where(p => !before.Contains(p)))
                page.SendAppearing();

            foreach (var page in attached.Where(p => !now.Contains(p)))
                page.IsPlatformEnabled = false;
            attached = now;
        }

        private static void AddShown(Page page, List<Page> visible)
        {
            if (page == null)
                return;
            visible.Add(page);
            if (page is FlyoutPage flyout)
            {
                AddShown(flyout.Flyout, visible);
                AddShown(flyout.Detail, visible);
            }
            else if (page is IPageContainer<Page> container)
            {
                AddShown(container.CurrentPage, visible);
            }
        }

        private static void Enable(Element element, HashSet<Page> pages)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
                visual.IsPlatformEnabled = true;
            if (element is Page page)
                pages.Add(page);
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Enable(child, pages);
        }

        Task INavigation.PushModalAsync(Page modal) => PushModal(modal);

        Task INavigation.PushModalAsync(Page modal, bool animated) => PushModal(modal);

        Task<Page> INavigation.PopModalAsync() => PopModal();

        Task<Page> INavigation.PopModalAsync(bool animated) => PopModal();

        private Task PushModal(Page modal)
        {
            modals.Add(modal);
            Sync();
            return Task.CompletedTask;
        }

        private Task<Page> PopModal()
        {
            if (modals.Count == 0)
                return Task.FromResult<Page>(null);
            var modal = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            Sync();
            return Task.FromResult(modal);
        }

        void INavigation.InsertPageBefore(Page page, Page before) => throw NotGlobal();

        Task<Page> INavigation.PopAsync() => throw NotGlobal();

        Task<Page> INavigation.PopAsync(bool animated) => throw NotGlobal();

        Task INavigation.PopToRootAsync() => throw NotGlobal();

        Task INavigation.PopToRootAsync(bool animated) => throw NotGlobal();

        Task INavigation.PushAsync(Page root) => throw NotGlobal();

        Task INavigation.PushAsync(Page root, bool animated) => throw NotGlobal();

        void INavigation.RemovePage(Page page) => throw NotGlobal();

        private static Exception NotGlobal()
        {
            return new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        }
    }
}
