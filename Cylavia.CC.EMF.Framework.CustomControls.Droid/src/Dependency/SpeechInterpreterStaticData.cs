namespace Cylavia.CC.EMF.Framework.CustomControls.Droid.Dependency
{
    /// <summary>
    /// Links the speech activity to the interpreter that started it: the activity hands its result
    /// to RunningService.
    /// </summary>
    public static class SpeechInterpreterStaticData
    {
        public static SpeechInterpreter RunningService { get; set; }
    }
}
