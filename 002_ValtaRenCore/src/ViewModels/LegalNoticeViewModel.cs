/*
 * Declares an empty view model with no state and no behaviour beyond construction.
 */
namespace ValtaRen.Core.ViewModels
{
    public class LegalNoticeViewModel
    {
        public LegalNoticeViewModel()
        {
        }
    }
}
