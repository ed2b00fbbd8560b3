using System;
using AndroidDevice;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BrileBex.Tests.Framework
{
    /// <summary>
    /// The framework's jobs on the phone as the program runs them, in a Session: the head starts
    /// (Forms.Init, EMFControls.Init), and the framework's renderers, effects and plugins are found
    /// through the Registrar and DependencyService.
    /// </summary>
    internal static class FrameworkPhone
    {
        public static T OnMain<T>(Func<T> read)
        {
            T result = default(T);
            Phone.Current.RunOnMain(() => result = read());
            return result;
        }

        public static void OnMain(Action action)
        {
            Phone.Current.RunOnMain(action);
        }

        /// <summary>The element's renderer, laid out at the given size in units (three pixels a unit).</summary>
        public static IVisualElementRenderer Render(VisualElement element, double width, double height)
        {
            return OnMain(() =>
            {
                var renderer = Platform.CreateRenderer(element);
                Platform.SetRenderer(element, renderer);
                element.Layout(new Rectangle(0, 0, width, height));
                renderer.UpdateLayout();
                return renderer;
            });
        }
    }
}
