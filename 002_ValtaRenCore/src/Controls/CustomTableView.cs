using Xamarin.Forms;

namespace ValtaRen.Core.Controls
{
    /// <summary>
    /// A TableView whose platform renderer draws it transparent, without separators.
    /// </summary>
    public class CustomTableView : TableView
    {
    }
}
