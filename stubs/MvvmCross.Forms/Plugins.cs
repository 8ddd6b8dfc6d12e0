// Stand-in for the MvvmCross File plugin (MvvmCross.Plugins.File) and the Localization plugin namespace.
namespace MvvmCross.Plugins.File
{
    public interface IMvxFileStore
    {
        bool TryCopy(string from, string to, bool overwrite);
    }
}

namespace MvvmCross.Localization
{
    // The app imports this namespace but uses nothing from it; a type is needed for the namespace to exist.
    internal static class LocalizationNamespace
    {
    }
}
