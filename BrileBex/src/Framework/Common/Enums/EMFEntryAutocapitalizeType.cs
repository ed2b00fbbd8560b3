/*
 * Auto-capitalization choices for text entry: none, words, sentences, all characters.
 */
namespace Cylavia.CC.EMF.Framework.Common.Enums
{
    public enum EMFEntryAutocapitalizeType
    {
        None,
        Words,
        Sentences,
        AllCharacters,
    }
}
