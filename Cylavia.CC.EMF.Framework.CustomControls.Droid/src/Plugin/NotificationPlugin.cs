/*
 * Posts an Android notification with a title, text and optional large-icon image, built on
 * Forms.Context with the app icon as the small icon; Push decodes the image on the calling thread
 * while PushAsync awaits the asynchronous decode, and otherwise the two build the same
 * notification.
 */
using System;
using Xamarin.Forms;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Plugin;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using System.Threading.Tasks;
using System.IO;
using Android.Graphics;
using Android.App;

[assembly: Dependency(typeof(NotificationPlugin))]

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Plugin
{
	public class NotificationPlugin : INotify
	{
		public void Push(string title, string text, Stream image = null)
		{
			var builder = new Notification.Builder(Forms.Context);
			builder.SetSmallIcon(Resource.Drawable.icon);
			builder.SetContentTitle(title);
			builder.SetContentText(text);

			if (image != null)
			{
                // The stream is read to decode the bitmap but is not closed here, so the caller
                // keeps ownership of it.
                builder.SetLargeIcon(BitmapFactory.DecodeStream(image));
			}

			var notification = builder.Build();

			var notificationManager = NotificationManager.FromContext(Forms.Context);
			// Every notification uses id 0, so each push replaces the one this plugin posted
			// before instead of adding another.
			notificationManager.Notify(0, notification);
		}

        public async Task PushAsync(string title, string text, Stream image = null)
        {
            var builder = new Notification.Builder(Forms.Context);
            builder.SetSmallIcon(Resource.Drawable.icon);
            builder.SetContentTitle(title);
            builder.SetContentText(text);

            if (image != null)
            {
                builder.SetLargeIcon(await BitmapFactory.DecodeStreamAsync(image));
            }

            var notification = builder.Build();

            var notificationManager = NotificationManager.FromContext(Forms.Context);
            notificationManager.Notify(0, notification);
        }
	}
}
