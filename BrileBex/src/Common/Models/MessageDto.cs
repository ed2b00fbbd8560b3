/*
 * Carries one message as received, with its send and read times kept as unparsed strings. IsBold
 * only checks whether ReadDateTime is empty, and it is left out of JSON.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrileBex.Common.Models
{
    public class MessageDto
    {
        public long MsgNbr { get; set; }
        public long PersNbr { get; set; }
        public string SenderName { get; set; }
        public string Subject { get; set; }
        public string MsgText { get; set; }
        public string SentDateTime { get; set; }
        public string ReadDateTime { get; set; }
        public string DelvStatDescript { get; set; }

        /// <summary>An unread message (no read time yet) shows in bold.</summary>
        [JsonIgnore]
        public FontAttributes IsBold => string.IsNullOrEmpty(ReadDateTime) ? FontAttributes.Bold : FontAttributes.None;
    }
}
