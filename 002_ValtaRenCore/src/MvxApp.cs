/*
 * Sets the resource culture and registers the app's shared services in the MvvmCross IoC container
 * at startup. Most services are registered lazily, so each is built on first resolution and its
 * dependencies are looked up only then.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Acr.UserDialogs;

using ValtaRen.Core.Services;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Resources;

namespace ValtaRen.Core
{
    public class MvxApp : MvxApplication
    {
        public override void Initialize()
        {
            // Retrieve the current culture
            AppResources.Culture = Mvx.Resolve<ILocalizeService>().GetCurrentCultureInfo();

            Mvx.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);

            // Built immediately, unlike the lazy registrations below.
            Mvx.RegisterSingleton<INavigationService>(new NavigationService());
            // ISQLiteConnectionSecureConfiguration must be registered before anything first
            // resolves ISQLiteService.
            Mvx.LazyConstructAndRegisterSingleton<ISQLiteService>(() => new SQLiteService(Mvx.Resolve<Security.Interfaces.ISQLiteConnectionSecureConfiguration>()));
            Mvx.LazyConstructAndRegisterSingleton<IWebService>(() => new WebService());
            Mvx.LazyConstructAndRegisterSingleton<ILoginService>(() => new LoginService(Mvx.GetSingleton<IWebService>(), Mvx.GetSingleton<ISQLiteService>()));
            Mvx.LazyConstructAndRegisterSingleton<IApiGeoService>(() => new ApiGeoService());
            Mvx.LazyConstructAndRegisterSingleton<ITokenService>(() => new TokenService());
        }
    }
}
