using Xamarin.Forms;

namespace ValtaRen.Core.Controls
{
    /// <summary>
    /// An Entry whose platform renderer turns off suggestions, autocorrect and autofill.
    /// </summary>
    public class NoHelperEntry : Entry
    {
    }
}
