// Stand-in for the Acr.UserDialogs package (not served here): only the members the app calls.
// The alert is shown as the Forms page alert of the current main page.
using System;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";

        public AlertConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public AlertConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public AlertConfig SetOkText(string okText)
        {
            OkText = okText;
            return this;
        }
    }

    public interface IUserDialogs
    {
        IDisposable Alert(AlertConfig config);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new FormsUserDialogs();
    }

    internal class FormsUserDialogs : IUserDialogs
    {
        public IDisposable Alert(AlertConfig config)
        {
            var page = Application.Current?.MainPage;
            if (page != null)
            {
                Device.BeginInvokeOnMainThread(async () => await page.DisplayAlert(config.Title, config.Message, config.OkText));
            }
            return new Closer();
        }

        // A Forms page alert closes when it is answered, so disposing it has nothing left to do.
        private class Closer : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
