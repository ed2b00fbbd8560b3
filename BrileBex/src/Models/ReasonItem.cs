/*
 * Pairs a display text with a value, both plain settable strings.
 */
namespace BrileBex.Models
{
    public class ReasonItem
    {
        public ReasonItem()
        {

        }
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
