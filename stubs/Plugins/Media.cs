// Stand-in for Plugin.Media (4.x): the gallery and the camera give the picture Stubs.Phone.ImageFile
// (or a small generated PNG), after asking for the storage / camera permissions.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Stubs;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }

    public class MediaPermissionException : Exception
    {
        public MediaPermissionException(params Permission[] permissions) : base(string.Join(", ", permissions) + " permission(s) are required.") { }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    class MediaImplementation : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// Never gives null, unlike Plugin.Media, which returns null when the user leaves the
        /// gallery without choosing.
        /// </summary>
        public async Task<MediaFile> PickPhotoAsync()
        {
            await Require(Permission.Storage);
            var path = Picture();
            Phone.Tell("gallery: picked " + path);
            return new MediaFile(path);
        }

        /// <summary>
        /// Never gives null, unlike Plugin.Media, which returns null when the user closes the
        /// camera without taking a photo.
        /// </summary>
        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            await Require(Permission.Camera, Permission.Storage);
            var directory = Path.Combine(Path.GetTempPath(), "Pictures", options.Directory ?? "");
            Directory.CreateDirectory(directory);
            var path = Path.Combine(directory, options.Name ?? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg");
            File.Copy(Picture(), path, true);
            Phone.Tell("camera: photo " + path);
            return new MediaFile(path);
        }

        static async Task Require(params Permission[] permissions)
        {
            var results = await CrossPermissions.Current.RequestPermissionsAsync(permissions);
            foreach (var permission in permissions)
                if (results[permission] != PermissionStatus.Granted)
                    throw new MediaPermissionException(permissions);
        }

        static string Picture()
        {
            if (Phone.ImageFile != null)
                return Phone.ImageFile;
            var path = Path.Combine(Path.GetTempPath(), "gallery-picture.png");
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            return path;
        }
    }
}
