// Stand-in for MvvmCross.Core.ViewModels and MvvmCross.Core.Views (MvvmCross 5): view model and application bases.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModel : INotifyPropertyChanged
    {
    }

    public class MvxViewModel : IMvxViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // Raised synchronously on the calling thread (no main-thread dispatcher here).
        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(this.GetPropertyNameFromExpression(property)));
        }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }
    }
}

namespace MvvmCross.Core.Views
{
    public interface IMvxViewPresenter
    {
    }
}
