using MvvmCross.Core.ViewModels;

namespace ValtaRen.Core.ViewModels
{
    /// <summary>
    /// Backs the start page; the page creates it itself and binds it as BindingContext.
    /// </summary>
    public class InsuranceStartViewModel : MvxViewModel
    {
        bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                RaisePropertyChanged(() => IsChecked);

            }
        }

        /// <summary>
        /// Starts at 0 so the continue label is invisible until the terms switch is turned on.
        /// </summary>
        int buttonOpacity = 0;
        public int ButtonOpacity
        {
            get { return buttonOpacity; }
            set
            {
                buttonOpacity = value;
                RaisePropertyChanged(() => ButtonOpacity);
            }
        }
    }   
}
