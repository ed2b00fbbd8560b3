/*
 * Renders entries that have the framework's autocapitalize and autocorrect effects attached and
 * reads the InputType flags of the native EditText. A last test checks that a label's StyleId
 * comes out as the native view's ContentDescription. Each view is rendered through
 * FrameworkPhone.Render at a given size, and the renderer is cast to reach its Control.
 */
using Android.Text;
using Android.Widget;
using BrileBex.Tests.OnDevice;
using Cylavia.CC.EMF.Framework.Common.Enums;
using Cylavia.CC.EMF.Framework.CustomControls.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BrileBex.Tests.Framework
{
    /// <summary>The shared effects on an entry, attached by their Android effects.</summary>
    [Collection("Settings")]
    public class EffectTests
    {
        [Fact]
        public void AutocapitalizeEffectSetsTheEntrysCapitalization()
        {
            using var session = new Session();
            // No AutocapitalizeType is set on this effect, and by default it is expected to
            // capitalize words.
            var words = new Entry();
            words.Effects.Add(new EMFEntryAutocapitalizeEffect());
            var characters = new Entry();
            characters.Effects.Add(new EMFEntryAutocapitalizeEffect { AutocapitalizeType = EMFEntryAutocapitalizeType.AllCharacters });

            var wordsText = ((ViewRenderer<Entry, EditText>)FrameworkPhone.Render(words, 200, 40)).Control;
            var charactersText = ((ViewRenderer<Entry, EditText>)FrameworkPhone.Render(characters, 200, 40)).Control;

            Assert.Equal(InputTypes.ClassText | InputTypes.TextFlagCapWords, wordsText.InputType);
            Assert.Equal(InputTypes.ClassText | InputTypes.TextFlagCapCharacters, charactersText.InputType);
            // AllCharacters also turns on IsAllCaps, beside the input flag.
            Assert.True(charactersText.IsAllCaps);
        }

        [Fact]
        public void AutocorrectEffectTurnsSuggestionsOffWhenAutocorrectIsOff()
        {
            using var session = new Session();
            var entry = new Entry();
            entry.Effects.Add(new EMFEntryAutocorrectEffect { IsAutocorrect = false });
            var password = new Entry { IsPassword = true };
            password.Effects.Add(new EMFEntryAutocorrectEffect { IsAutocorrect = false });

            var text = ((ViewRenderer<Entry, EditText>)FrameworkPhone.Render(entry, 200, 40)).Control;
            var passwordText = ((ViewRenderer<Entry, EditText>)FrameworkPhone.Render(password, 200, 40)).Control;

            // With autocorrect off, a plain entry gets both the no-suggestions flag and the
            // visible-password variation.
            Assert.Equal(InputTypes.ClassText | InputTypes.TextFlagNoSuggestions | InputTypes.TextVariationVisiblePassword, text.InputType);
            // A password stays hidden.
            Assert.Equal(InputTypes.ClassText | InputTypes.TextFlagNoSuggestions | InputTypes.TextVariationPassword, passwordText.InputType);
        }

        [Fact]
        public void InitMakesEachViewsStyleIdItsContentDescription()
        {
            using var session = new Session();
            var renderer = (LabelRenderer)FrameworkPhone.Render(new Label { Text = "Bed 4", StyleId = "BedLabel" }, 100, 20);

            // The StyleId is copied unchanged to ContentDescription.
            Assert.Equal("BedLabel", renderer.Control.ContentDescription);
        }
    }
}
