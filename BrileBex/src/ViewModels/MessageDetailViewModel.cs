using System.Threading.Tasks;
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;
using Xamarin.Forms;

namespace BrileBex.ViewModels
{
    /// <summary>
    /// One inbox message, loaded under the account it belongs to.
    /// </summary>
    public class MessageDetailViewModel : ViewModelBase
    {
        public MessageDto message { get; set; }

        public MessageDetailViewModel(IDataService dataService) { DataService = dataService; }

        public string SenderName => message?.SenderName;

        public string Subject => message?.Subject;

        public string DelvStatDescript => message?.DelvStatDescript;

        public string ReadDateTime => message?.ReadDateTime;

        public string SentDateTime => message?.SentDateTime;

        public string MsgText => message?.MsgText;

        /// <summary>
        /// The height of the Reply row: as in the inbox, only an ad hoc message can be answered,
        /// so any other message gets no Reply row.
        /// </summary>
        public GridLength ReplyButton => new GridLength(message != null && message.Subject == "Ad Hoc Message" ? 75 : 0);

        public async Task SetMessageDetails(long msgNbr, long persNbr)
        {
            message = await DataService.GetMessageDetail(msgNbr, AccountFor(persNbr));
            // A reply goes out under the account the message belongs to.
            message.PersNbr = persNbr;
            OnPropertyChanged(string.Empty);
        }

        public async Task<ActionResultDto> DeleteMessage()
        {
            return await DataService.DeleteMessage(message.MsgNbr, AccountFor(message.PersNbr));
        }
    }
}
