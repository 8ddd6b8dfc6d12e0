// Stand-in for Plugin.Fingerprint (2.x): availability is Stubs.Phone.FingerprintAvailable; the sensor is a
// prompt the user answers with Phone.EnrolledFinger, Phone.OtherFinger or the cancel button.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;
using Stubs;

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus { Succeeded, Failed, Canceled, NotAvailable }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
        public bool AllowAlternativeAuthentication { get; set; }
        public string FallbackTitle { get; set; }
        public string CancelTitle { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancelToken = default);
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new FingerprintImplementation();

        /// <summary>
        /// Ignores the resolver, unlike Plugin.Fingerprint, which uses it to find the activity that
        /// shows the prompt.
        /// </summary>
        public static void SetCurrentActivityResolver(Func<object> resolver) { }
    }

    class FingerprintImplementation : IFingerprint
    {
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(Phone.FingerprintAvailable);

        /// <summary>
        /// The cancellation token is ignored, unlike Plugin.Fingerprint, where cancelling it closes
        /// the prompt with the Canceled status.
        /// </summary>
        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancelToken = default)
        {
            if (!Phone.FingerprintAvailable)
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable };
            var answer = await Phone.Ask(authRequestConfig.Title, authRequestConfig.Reason, Phone.EnrolledFinger, Phone.OtherFinger, authRequestConfig.CancelTitle ?? "Cancel");
            return new FingerprintAuthenticationResult
            {
                Status = answer == Phone.EnrolledFinger ? FingerprintAuthenticationResultStatus.Succeeded
                    : answer == Phone.OtherFinger ? FingerprintAuthenticationResultStatus.Failed : FingerprintAuthenticationResultStatus.Canceled
            };
        }
    }
}
