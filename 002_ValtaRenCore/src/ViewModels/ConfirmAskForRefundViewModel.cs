/*
 * Backs a refund-request form in which the user attaches a photo of a bill and can optionally give
 * a copy-to mail address and a description, then sends the request to the web service.
 * AddImageClicked sets ImageSource and RefundFilename. The property setters raise change
 * notifications for PartnerMainColor, and reading PartnerMainColor re-raises FormulaireComplet, so
 * the send button's color and enabled state follow the form's completeness. ValidFormCommand runs
 * only when FormulaireComplet is true. It copies the image bytes and the optional mail fields into
 * AskForRefund and calls SendAskForRefund. SendAskForRefund turns the HTTP status, or a thrown
 * exception, into dialogs, navigation or an app update.
 */
using Acr.UserDialogs;
using ValtaRen.Core.Analytics;
using ValtaRen.Core.Controls;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using ValtaRen.Core.Services;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Plugin.Media;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ValtaRen.Core.ViewModels
{
    public class ConfirmAskForRefundViewModel : BaseViewModel
    {
        public MainViewModel MainViewModel { get; set; }
        public INavigation Navigation { get; set; }
        /// <summary>
        /// Logged through LogTrace by HandleWSFailedAsync when the request fails without a network
        /// connection.
        /// </summary>
        public const string MessageSendError = "SEND_ASK_FOR_REFUND_ERROR";

        private AskForRefund _askForRefund;

        const string mailPattern = @"^[A-Z0-9a-z._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,64}$";
        private bool _isMailChecked;
        private string _mailBody;
        private string _mailAddress;
        private bool _showAlertMailAdress;
        private ImageSource _imageSource;
        private bool _showFilename;
        private string _refundFilename;

        /// <summary>
        /// Both alert flags start false. ImageSource and RefundFilename stay null until
        /// AddImageClicked fills them, so the form starts incomplete.
        /// </summary>
        public ConfirmAskForRefundViewModel(MainViewModel mainViewModel, INavigation navigation, AskForRefund askForRefund)
        {
            MainViewModel = mainViewModel;
            Navigation = navigation;
            AskForRefund = askForRefund;
            ShowAlertMailAdress = false;
            ShowFilename = false;
        }

        public AskForRefund AskForRefund
        {
            get { return _askForRefund; }
            set
            {
                _askForRefund = value;
                RaisePropertyChanged("AskForRefund");
            }
        }

        public string MailBody
        {
            get { return _mailBody; }
            set
            {
                _mailBody = value;
                RaisePropertyChanged("MailBody");
            }
        }

        /// <summary>
        /// Raises ShowAlertMailAdress and PartnerMainColor as well, because both are computed from
        /// the address.
        /// </summary>
        public string MailAddress
        {
            get { return _mailAddress; }
            set
            {
                _mailAddress = value;
                RaisePropertyChanged("MailAddress");
                RaisePropertyChanged(() => ShowAlertMailAdress);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }

        public bool IsMailChecked
        {
            get { return _isMailChecked; }
            set
            {
                _isMailChecked = value;
                RaisePropertyChanged("IsMailChecked");
                RaisePropertyChanged(() => ShowAlertMailAdress);
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }

        /// <summary>
        /// Computed on each read. It is true only when mail copy is checked and a non-empty address
        /// fails mailPattern. An empty address shows no alert but still leaves the form incomplete.
        /// </summary>
        public bool ShowAlertMailAdress
        {
            get { return IsMailChecked && !string.IsNullOrEmpty(MailAddress) && (!Regex.IsMatch(MailAddress, mailPattern)); }
            set
            {
                _showAlertMailAdress = value;
                RaisePropertyChanged("ShowAlertMailAdress");
            }
        }

        /// <summary>
        /// The mail part passes when the box is unchecked, or when it is checked with a valid
        /// non-empty address. An image and a filename are also required. For example, unchecked
        /// with an image and "bill.jpg" gives true. Checked with "a@b" gives false, because
        /// ShowAlertMailAdress is true.
        /// </summary>
        public bool FormulaireComplet
        {
            get
            {
                return ((IsMailChecked && !string.IsNullOrEmpty(MailAddress) && !ShowAlertMailAdress)
                       || (!IsMailChecked)) && (ImageSource != null) && (!string.IsNullOrEmpty(RefundFilename));
            }
        }

        public Color PartnerMainColor
        {
            get
            {
                // Reading the color raises FormulaireComplet, so every setter that raises
                // PartnerMainColor also refreshes bindings on FormulaireComplet.
                RaisePropertyChanged(() => FormulaireComplet);
                return !FormulaireComplet ? (Color)Application.Current.Resources["renvefenLightGreyTextColor"] : (Color)Application.Current.Resources["renvefenMainColor"];
            }
        }

        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                RaisePropertyChanged("ImageSource");
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }

        public bool ShowFilename
        {
            get { return _showFilename; }
            set
            {
                _showFilename = value;
                RaisePropertyChanged("ShowFilename");
                RaisePropertyChanged(() => PartnerMainColor);
            }
        }

        public string RefundFilename
        {
            get { return _refundFilename; }
            set
            {
                _refundFilename = value;
                RaisePropertyChanged("RefundFilename");
            }
        }

        /// <summary>
        /// A new Command is built on each read of the property.
        /// </summary>
        public ICommand ValidFormCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Guards against execution while the form is incomplete, since the command
                    // itself has no CanExecute.
                    if (!FormulaireComplet) return;

                    DependencyService.Get<IGAService>()
                        .Track_App_Event(GAConstantes.EVENT_TYPE_BUTTON,
                            GAConstantes.EVENT_ACTION_SENDASKFORREFUND);

                    // Nothing is copied or sent unless the user accepts the confirmation. Cancel
                    // leaves the form as it is.
                    if (await App.Current.MainPage.DisplayAlert(AppResources.AskForRefund_ConfirmSendAskForRefund, AppResources.AskForRefund_SendAskForRefund,
                        AppResources.Yes, AppResources.Cancel))
                    {
                        var bill = new MemoryStream();
                        // The cast holds because AddImageClicked sets ImageSource only through
                        // ImageSource.FromStream. Calling Stream runs that factory again, so the
                        // picked file is read anew from its start.
                        using (var stream = await ((StreamImageSource)ImageSource).Stream(System.Threading.CancellationToken.None))
                            stream.CopyTo(bill);
                        AskForRefund.ImageFile = bill.ToArray();

                        // Mail and Description are overwritten only when non-empty, so any values
                        // AskForRefund already carries are kept otherwise.
                        if (!string.IsNullOrEmpty(MailAddress))
                            AskForRefund.Mail = MailAddress;
                        if (!string.IsNullOrEmpty(MailBody))
                            AskForRefund.Description = MailBody;

                        await SendAskForRefund();
                    }
                });
            }
        }

        public ICommand RemoveImageClicked
        {
            get
            {
                return new Command(() =>
                {
                    ImageSource = null;
                    RefundFilename = null;
                    ShowFilename = false;
                });
            }
        }

        /// <summary>
        /// IsBusy covers the whole call and is cleared in finally on success and on failure. Any
        /// exception from the request or from the status handling is logged and passed to
        /// HandleWSFailedAsync, not rethrown.
        /// </summary>
        public async Task SendAskForRefund()
        {
            IsBusy = true;

            try
            {
                var response = await Mvx.Resolve<IWebService>().SendAskForRefund(AskForRefund);
                await HandleWSSendAskForRefundAsync(response);
            }
            catch (Exception ex)
            {
                LogTrace("Handled exception : " + ex.ToString());
                await HandleWSFailedAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only OK shows a confirmation and returns to the home page. The listed error codes show
        /// an alert and leave the user on the form so they can retry. Moved starts the app update
        /// path. Any other status code produces no dialog.
        /// </summary>
        private async Task HandleWSSendAskForRefundAsync(WebServiceResponse<string> response)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:
                    await Dialogs.AlertAsync(AppResources.AskForRefund_ConfirmationSuccess, AppResources.Confirmation,
                        AppResources.OK);
                    MainViewModel.GoToHomePage(Navigation);
                    break;
                case HttpStatusCode.BadRequest:
                    await Dialogs.AlertAsync(AppResources.ShareRights_SendCardTP_BadRequest, AppResources.ErreurServeur,
                        AppResources.OK);
                    break;
                case HttpStatusCode.Unauthorized:
                    await Dialogs.AlertAsync(AppResources.ApiKey, AppResources.ErreurServeur,
                        AppResources.OK);
                    break;
                case HttpStatusCode.NotFound:
                    await Dialogs.AlertAsync(AppResources.ShareRights_SendCardTP_NotFound, AppResources.ErreurServeur,
                        AppResources.OK);
                    break;
                case HttpStatusCode.InternalServerError:
                    await Dialogs.AlertAsync(AppResources.TryAgainLater, AppResources.ErreurServeur,
                        AppResources.OK);
                    break;
                case HttpStatusCode.Moved:
                    Mvx.Trace(MvxTraceLevel.Warning, AppResources.Versioning_NewVersionAvailable + AppResources.AskForRefund_EndOfUpdateError);
                    await UpdateAndReinitializeApp(false);
                    break;
            }
        }

        /// <summary>
        /// Acts only when HasBeenConnected reports no connection; with a connection the failure is
        /// only logged by the caller. Choosing OK in the dialog closes the navigation page, and
        /// Cancel keeps the form open.
        /// </summary>
        private async Task HandleWSFailedAsync()
        {
            if (!HasBeenConnected())
            {
                bool result = await App.Current.MainPage.DisplayAlert(AppResources.ErreurServeur,
                    AppResources.ConnectionErrorWS, AppResources.OK, AppResources.Cancel);
                if (result)
                    Mvx.Resolve<INavigationService>().CloseNavigationPage(Navigation);

                System.Console.WriteLine(AppResources.ConnectionErrorWS);
                LogTrace(MessageSendError);
            }
        }

        /// <summary>
        /// Flow: initialize the media plugin, offer the choices the device supports, get a file and
        /// a display name, then wrap the file in a size-checked stream source. RefundFilename is
        /// set only after every check passes.
        /// </summary>
        public ICommand AddImageClicked
        {
            get
            {
                return new Command(async () =>
                {
                    await CrossMedia.Current.Initialize();

                    // With no photo picking the command ends here, even if the camera could take a
                    // photo.
                    if (!CrossMedia.Current.IsPickPhotoSupported)
                    {
                        await Dialogs.AlertAsync(AppResources.Unsupported, AppResources.DeviceNotSupporting, AppResources.OK);
                        return;
                    }

                    string action = "";
                    string filename = "";

                    // The take-photo choice is offered only when a camera exists and capture is
                    // supported; otherwise picking is the only option.
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        action = await Dialogs.ActionSheetAsync(AppResources.AskForRefund_BillSelection, AppResources.Cancel, null, null, AppResources.AskForRefund_PickPicture);
                    }
                    else
                    {
                        action = await Dialogs.ActionSheetAsync(AppResources.AskForRefund_BillSelection, AppResources.Cancel, null, null, AppResources.AskForRefund_PickPicture, AppResources.AskForRefund_TakePhoto);
                    }

                    Plugin.Media.Abstractions.MediaFile file = null;
                    if (action == AppResources.AskForRefund_PickPicture)
                    {
                        try
                        {
                            file = await CrossMedia.Current.PickPhotoAsync();
                            if (file == null)
                            {
                                ShowAlertError();
                                return;
                            }
                            // The display name is the last '/'-separated segment of the file path,
                            // so a path ending in '/' gives an empty name and reaches the error
                            // alert at the end.
                            filename = file.Path.Split('/').Last();
                        }
                        catch (Exception e)
                        {
                            // Only a permission error gets its own alert. Any other exception from
                            // picking ends the command silently.
                            if (e is Plugin.Media.Abstractions.MediaPermissionException)
                            {
                                await Dialogs.AlertAsync(AppResources.AskForRefund_FoldersAccessAuthorizationRequired, AppResources.AskForRefund_AuthorizationRequired_title, AppResources.OK);
                            }
                            return;
                        }
                    }
                    else if (action == AppResources.AskForRefund_TakePhoto)
                    {
                        try
                        {
                            // The name is built from CareDate in day_month_year order and is
                            // passed to the camera as the file name.
                            filename = "facture_" + AskForRefund.CareDate.ToString("dd_MM_yyyy") + ".jpg";
                            var storeCameraMediaOptions = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {
                                Directory = "Sample",
                                Name = filename
                            };
                            file = await CrossMedia.Current.TakePhotoAsync(storeCameraMediaOptions);
                            if (file == null)
                            {
                                ShowAlertError();
                                return;
                            }
                        }
                        catch (Exception e)
                        {
                            if (e is Plugin.Media.Abstractions.MediaPermissionException)
                            {
                                await Dialogs.AlertAsync(AppResources.AskForRefund_TakePhotosAuthorizationRequired, AppResources.AskForRefund_AuthorizationRequired_title, AppResources.OK);
                            }
                            return;
                        }
                    }
                    else
                    {
                        // Covers Cancel and a dismissed sheet: nothing changes on the form.
                        return;
                    }


                    // The factory runs each time the image is loaded, so it is run once here to
                    // apply its size check.
                    ImageSource = ImageSource.FromStream(() =>
                    {
                        // The factory captures file and calls GetStream on each load, so file
                        // stays open on the success path for the later read in ValidFormCommand.
                        var stream = file.GetStream();

                        // The limit is 20 × 1024 × 1024 = 20,971,520 bytes. A stream one byte
                        // longer is disposed, and null is returned.
                        const int MAX_FILE_SIZE = 1024 * 1024 * 20; // 20 mb
                        if (stream.Length > MAX_FILE_SIZE)
                        {
                            stream.Dispose();
                            return null;
                        }

                        return stream;
                    });
                    using (var stream = await ((StreamImageSource)ImageSource).Stream(System.Threading.CancellationToken.None))
                    {
                        // A null stream means the size check failed, so the source is dropped and
                        // the check below reports it.
                        if (stream == null)
                            ImageSource = null;
                    }

                    if (ImageSource == null)
                    {
                        // The file is released only on this rejection path, and a max-size alert
                        // is shown.
                        file.Dispose();
                        await Dialogs.AlertAsync(AppResources.Error, AppResources.AskForRefund_MaxSize, AppResources.OK);
                        return;
                    }

                    if (filename.Length > 0)
                    {
                        RefundFilename = filename;
                        // Setting ShowFilename after RefundFilename raises PartnerMainColor, which
                        // refreshes FormulaireComplet now that both the image and the name are
                        // set.
                        ShowFilename = true;
                    }
                    else
                    {
                        ShowAlertError();
                    }
                });
            }
        }

        /// <summary>
        /// async void, so callers return at once without waiting for the alert to be dismissed.
        /// </summary>
        private async void ShowAlertError()
        {
            await Dialogs.AlertAsync(AppResources.Error, AppResources.AskForRefund_ImageError, AppResources.OK);
        }
    }
}
