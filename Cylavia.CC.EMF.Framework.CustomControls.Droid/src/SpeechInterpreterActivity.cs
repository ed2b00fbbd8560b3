using Cylavia.CC.EMF.Framework.CustomControls.Droid.Activties;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Speech;
using Java.Util;
using Android.Content.PM;
using Cylavia.CC.EMF.Framework.Common;
using Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency;

namespace Cylavia.CC.EMF.Framework.CustomControls.Droid
{
	[Activity(Label = "SpeechInterpreterActivity")]
	public class SpeechInterpreterActivity : BaseActivity
	{
		SpeechToTextResponse _returnedData;
		/// <summary>
		/// This request code is matched in OnActivityResult to recognise the speech result.
		/// </summary>
		readonly int VOICE = 10;
		readonly string REC = PackageManager.FeatureMicrophone;

		protected override void OnCreate(Bundle bundle)
		{
			//Always run first:
			base.OnCreate(bundle);

			//Only start the speech process if the Microphone is available
			if (MicAvailable())
			{
				//Set up voice recording.
				var intent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
				intent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);

				//Show this to the user while voice is happening.
				intent.PutExtra(RecognizerIntent.ExtraPrompt, "Listening...");

				//Limit how long dictation waits on silence.
				intent.PutExtra(RecognizerIntent.ExtraSpeechInputCompleteSilenceLengthMillis, 3000);
				// Input ends after 3000 ms of silence, and the recogniser listens for at least
				// 2000 ms.
				intent.PutExtra(RecognizerIntent.ExtraSpeechInputPossiblyCompleteSilenceLengthMillis, 3000);
				intent.PutExtra(RecognizerIntent.ExtraSpeechInputMinimumLengthMillis, 2000);

				//Voice listen for only 1 result.
				intent.PutExtra(RecognizerIntent.ExtraMaxResults, 1);

				//Use the system's default language.
				intent.PutExtra(RecognizerIntent.ExtraLanguage, Locale.Default);
				//Fire up the voice dictation activity!
				StartActivityForResult(intent, VOICE);
			}
			else
			{
				// Finishing here skips OnActivityResult, so no response is sent and OnDataReceived
				// does not fire.
				Finish();
			}
		}
		/// <summary>
		/// The result is passed to the running service even when requestCode is not VOICE, carrying
		/// whatever _returnedData already holds.
		/// </summary>
		protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultVal, Intent data)
		{
			//Listen for the right voice request code.
			if (requestCode == VOICE)
			{
				//Only the first result is returned as a block of text.
				if (resultVal == Result.Ok)
				{
					IList<string> matches = data.GetStringArrayListExtra(RecognizerIntent.ExtraResults);
					// An empty result list is reported as not understood rather than as a cancel.
					if (matches.Count != 0)
					{
						string textInput = matches[0];

						// limit the output to 500 characters
						if (textInput.Length > 500)
						{
							// A 620-character result keeps only its first 500 characters.
							textInput = textInput.Substring(0, 500);
						}

						_returnedData.DidInterpret = true;
						_returnedData.Text = textInput;
					}
					else
					{
						_returnedData.DidInterpret = false;
						_returnedData.ErrorInfo = "Speech Not Understood";
					}
				}
				else
				{
					_returnedData.DidInterpret = false;
					_returnedData.ErrorInfo = "Speech Interpreter Cancelled or No Voice Detected";
				}
			}
			base.OnActivityResult(requestCode, resultVal, data);

			if (SpeechInterpreterStaticData.RunningService != null)
			{
				SpeechInterpreterStaticData.RunningService.ReturnedData = _returnedData;
			}

			// Finishing the activity returns the user to the screen that started recognition.
			Finish();
		}

		private bool MicAvailable()
		{
			if (REC == "android.hardware.microphone")
			{
				return true;
			}
			return false;

		}
	}
}
