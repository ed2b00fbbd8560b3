/*
 * Keeps the message being answered and sends a free-text reply to it. SetMessageReplies must run
 * first, because SendAdHocMessage reads the message number and the message that it stores.
 */
using BrileBex.Common.Interfaces;
using BrileBex.Common.Models;
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrileBex.ViewModels
{
	class MessageReplyViewModel : ViewModelBase
	{
		private string senderName;
		/// <summary>
		/// Raising the change notification lets a bound view show the sender.
		/// </summary>
		public string SenderName { get { return senderName; } set { senderName = value; OnPropertyChanged("SenderName"); } }

		private long msgNbr;

		private MessageDto theMessageDTO;

		public MessageReplyViewModel(IDataService dataService)
		{
			this.DataService = dataService;	
		}

		public void SetMessageReplies(MessageDto message)
		{
			SenderName = message.SenderName;
			msgNbr = message.MsgNbr;
			theMessageDTO = message;
		}

		public async Task<ActionResultDto> SendAdHocMessage(string messageText)
		{
			// Replies go out under the signed-in user's person number unless a multi-user account
			// is set and the message's PersNbr matches that account, e.g. both 42, which sends as
			// 42.
			long persNbrToUse = App.AccountModel.PersNbr;

			//if multiusermaster, set the persNbr
			if (App.AccountModelMultiUser != null && theMessageDTO.PersNbr == App.AccountModelMultiUser.PersNbr)
			{
				persNbrToUse = App.AccountModelMultiUser.PersNbr;
			}

			return await App.DataService.SendAdHocMessage(persNbrToUse, msgNbr, messageText, App.AccountModel);
		}
	}
}
