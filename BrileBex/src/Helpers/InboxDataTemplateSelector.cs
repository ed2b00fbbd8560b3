/*
 * Chooses between two inbox row templates for each bound message.
 */
using Xamarin.Forms;
using BrileBex.Common.Models;

namespace BrileBex.Helpers
{
    public class InboxDataTemplateSelector: DataTemplateSelector
    {
        public DataTemplate AdHocMessageTemplate { get; set; }

        public DataTemplate GeneratedMessageTemplate { get; set; }

        public InboxDataTemplateSelector()
        {

        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var messageItem = item as MessageDto;
            // Only an exact, case-sensitive match on this subject picks the ad hoc template. Every
            // other subject, including null, gets the generated one.
            if (messageItem.Subject == "Ad Hoc Message")
                return AdHocMessageTemplate;
            else

                return GeneratedMessageTemplate;
        }
    }
}
