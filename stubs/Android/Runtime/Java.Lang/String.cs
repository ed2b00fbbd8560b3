// Stand-in for Xamarin.Android's Java.Lang.ICharSequence and Java.Lang.String: text as Java hands
// it to managed code (menu titles, the fingerprint manager's messages); ToString() is the text.
namespace Java.Lang
{
    public interface ICharSequence : Android.Runtime.IJavaObject
    {
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string text;

        public String(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
