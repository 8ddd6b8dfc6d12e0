using Android.Content;
using MvvmCross.Platform;
using ValtaRen.Core;

namespace ValtaRen.Droid.Renvefen
{
    /// <summary>
    /// Found by name by MvvmCross when the activity starts.
    /// </summary>
    public class Setup : CoreSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override void InitializeFirstChance()
        {
            // CoreSetup reads the settings in its first chance, so they are registered before it runs.
            Mvx.RegisterSingleton<IConfigurationSettings>(new ConfigurationSettings());

            base.InitializeFirstChance();
        }
    }
}
