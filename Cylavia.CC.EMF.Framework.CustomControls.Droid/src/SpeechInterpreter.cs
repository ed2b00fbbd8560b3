/*
 * Android speech-to-text service: construction registers the instance in
 * SpeechInterpreterStaticData.RunningService, and StartSpeechToText opens
 * SpeechInterpreterActivity. Results come back when ReturnedData is assigned, and its setter
 * raises OnDataReceived. A failure to launch is reported the same way, with DidInterpret false and
 * the exception message.
 */
using System;
using Cylavia.CC.EMF.Framework.CustomControls.DependencyServices;
using Android.Content;
using Android.App;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency;

[assembly: Xamarin.Forms.Dependency(typeof(Cylavia.CC.EMF.Framework.CustomControls.Droid.SpeechInterpreter))]
namespace Cylavia.CC.EMF.Framework.CustomControls.Droid
{
	public class SpeechInterpreter : ISpeechInterpreter
	{
		public SpeechInterpreter()
		{
			// The activity reports back only through this static reference, so each new instance
			// replaces the previous one as the receiver of results.
			SpeechInterpreterStaticData.RunningService = this;
		}
		private SpeechToTextResponse _returnedData;

		void ISpeechInterpreter.StartSpeechToText()
		{
			var activity = (Activity)global::Xamarin.Forms.Forms.Context;
			try
			{
				activity.StartActivity(typeof(SpeechInterpreterActivity));
			}
			catch (Exception ex)
			{
				_returnedData.DidInterpret = false;
				_returnedData.ErrorInfo = ex.Message;
				ReturnedData = _returnedData;
			}
		}

		public SpeechToTextResponse ReturnedData
		{
			get
			{
				return _returnedData;
			}
			set
			{
				_returnedData = value;
				if (OnDataReceived != null)
				{
					// The sender is null, so handlers read the result from ReturnedData on the
					// instance they subscribed to.
					OnDataReceived(null, new System.EventArgs());
				}
			}
		}

		/// <summary>
		/// This event will fire when data is received from the Interpreter
		/// </summary>
		public event EventHandler OnDataReceived;
	}
}
