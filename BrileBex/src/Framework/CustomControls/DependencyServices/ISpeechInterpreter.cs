using System;
using Cylavia.CC.EMF.Framework.Common;

namespace Cylavia.CC.EMF.Framework.CustomControls.DependencyServices
{
    /// <summary>
    /// Speech to text: StartSpeechToText listens, and OnDataReceived fires when ReturnedData holds
    /// the result.
    /// </summary>
    public interface ISpeechInterpreter
    {
        void StartSpeechToText();

        SpeechToTextResponse ReturnedData { get; set; }

        event EventHandler OnDataReceived;
    }
}
