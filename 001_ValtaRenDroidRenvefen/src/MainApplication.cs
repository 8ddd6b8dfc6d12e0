/*
 * Declares the Android application class; the constructor only passes the runtime's handle on to
 * CoreApplication.
 */
using System;
using Android.App;
using Android.Runtime;

namespace ValtaRen.Droid.Renvefen
{
    [Application(Label = "Renvefen")]
    public class MainApplication : CoreApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
