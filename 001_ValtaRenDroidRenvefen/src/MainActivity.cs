using Android.App;
using Android.OS;

namespace ValtaRen.Droid.Renvefen
{
    [Activity(Label = "Renvefen", MainLauncher = true)]
    public class MainActivity : CoreFormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Forms must be ready before the base class builds the App and loads it.
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            base.OnCreate(savedInstanceState);
        }
    }
}
