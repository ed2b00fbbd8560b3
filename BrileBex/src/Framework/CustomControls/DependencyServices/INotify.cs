using System.IO;
using System.Threading.Tasks;

namespace Cylavia.CC.EMF.Framework.CustomControls.DependencyServices
{
    /// <summary>
    /// Posts a local notification with a title, a text and an optional image.
    /// </summary>
    public interface INotify
    {
        void Push(string title, string text, Stream image = null);

        Task PushAsync(string title, string text, Stream image = null);
    }
}
