namespace Cylavia.CC.EMF.Framework.Common
{
    /// <summary>
    /// The outcome of one speech to text request: the text heard, or why there is none. A value
    /// type, so the interpreter fills its fields without creating one first.
    /// </summary>
    public struct SpeechToTextResponse
    {
        public bool DidInterpret { get; set; }

        public string Text { get; set; }

        public string ErrorInfo { get; set; }
    }
}
