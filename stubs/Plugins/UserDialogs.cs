// Stand-in for Acr.UserDialogs: alerts, confirms and action sheets become Stubs.Phone prompts; toasts and
// loading dialogs are shown in the phone's log and state.
using System;
using System.Threading;
using System.Threading.Tasks;
using Stubs;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        IDisposable Toast(string title);
        IDisposable Toast(ToastConfig cfg);
        IProgressDialog Loading(string title = null);
    }

    public interface IProgressDialog : IDisposable
    {
        void Hide();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogsImpl();

        /// <summary>
        /// Does nothing here; in Acr.UserDialogs on Android it keeps the activity that the dialogs
        /// are shown over.
        /// </summary>
        public static void Init(object activity) { }
    }

    public enum ToastPosition { Bottom, Top }

    public class ToastAction
    {
        public string Text { get; private set; }
        public ToastAction SetText(string text) { Text = text; return this; }
        public ToastAction SetTextColor(System.Drawing.Color color) => this;
    }

    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }
        public string Message { get; }
        public ToastAction Action { get; private set; }
        // The phone's log shows no colour, duration or position.
        public ToastConfig SetMessageTextColor(System.Drawing.Color color) => this;
        public ToastConfig SetDuration(TimeSpan? duration = null) => this;
        public ToastConfig SetPosition(ToastPosition position) => this;
        public ToastConfig SetAction(Action<ToastAction> action) { Action = new ToastAction(); action(Action); return this; }
    }

    class UserDialogsImpl : IUserDialogs
    {
        public Task AlertAsync(string message, string title = null, string okText = null) => Phone.Ask(title, message, okText ?? "Ok");

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            okText = okText ?? "Ok";
            return await Phone.Ask(title, message, okText, cancelText ?? "Cancel") == okText;
        }

        /// <summary>
        /// The cancelToken is ignored here, while Acr.UserDialogs closes the sheet when the token
        /// is cancelled.
        /// </summary>
        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var all = new string[buttons.Length + 2];
            buttons.CopyTo(all, 0);
            all[buttons.Length] = destructive;
            all[buttons.Length + 1] = cancel;
            return Phone.Ask(title, null, all);
        }

        public IDisposable Toast(string title) => Toast(new ToastConfig(title));

        public IDisposable Toast(ToastConfig cfg)
        {
            Phone.Tell("toast: " + cfg.Message + (cfg.Action != null ? " [" + cfg.Action.Text + "]" : ""));
            return new Shown(() => Phone.Tell("toast closed: " + cfg.Message));
        }

        public IProgressDialog Loading(string title = null)
        {
            Phone.Loading = title ?? "";
            Phone.Tell("loading: " + title);
            return new Shown(() => { if (Phone.Loading == (title ?? "")) Phone.Loading = null; });
        }

        /// <summary>Something on the screen until it is hidden; hiding again does nothing.</summary>
        class Shown : IProgressDialog
        {
            Action hide;
            public Shown(Action hide) { this.hide = hide; }
            public void Hide() { Interlocked.Exchange(ref hide, null)?.Invoke(); }
            public void Dispose() => Hide();
        }
    }
}
