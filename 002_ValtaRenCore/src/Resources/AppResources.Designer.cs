namespace ValtaRen.Core.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValtaRen.Core.Resources.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

		public static string AskForRefund_ActNature {
            get {
                return ResourceManager.GetString("AskForRefund_ActNature", resourceCulture);
            }
        }
        
        public static string AskForRefundPage_AddBill {
            get {
                return ResourceManager.GetString("AskForRefundPage_AddBill", resourceCulture);
            }
        }

		public static string AskForRefund_AddMail {
            get {
                return ResourceManager.GetString("AskForRefund_AddMail", resourceCulture);
            }
        }
        
        public static string AskForRefund_AdelieNumber {
            get {
                return ResourceManager.GetString("AskForRefund_AdelieNumber", resourceCulture);
            }
        }
        
        public static string AskForRefund_BillSelection {
            get {
                return ResourceManager.GetString("AskForRefund_BillSelection", resourceCulture);
            }
        }
        
        public static string AskForRefund_CareDate {
            get {
                return ResourceManager.GetString("AskForRefund_CareDate", resourceCulture);
            }
        }
        
        public static string AskForRefund_ConfirmationSuccess {
            get {
                return ResourceManager.GetString("AskForRefund_ConfirmationSuccess", resourceCulture);
            }
        }
        
        public static string AskForRefund_DemandDescription {
            get {
                return ResourceManager.GetString("AskForRefund_DemandDescription", resourceCulture);
            }
        }
        
        public static string AskForRefund_ImageError {
            get {
                return ResourceManager.GetString("AskForRefund_ImageError", resourceCulture);
            }
        }
        
        public static string AskForRefund_MaxSize {
            get {
                return ResourceManager.GetString("AskForRefund_MaxSize", resourceCulture);
            }
        }
        
        public static string AskForRefund_PickPicture {
            get {
                return ResourceManager.GetString("AskForRefund_PickPicture", resourceCulture);
            }
        }
        
        public static string AskForRefund_RefundedAmount {
            get {
                return ResourceManager.GetString("AskForRefund_RefundedAmount", resourceCulture);
            }
        }
        
        public static string AskForRefund_SendAskForRefund {
            get {
                return ResourceManager.GetString("AskForRefund_SendAskForRefund", resourceCulture);
            }
        }

		public static string AskForRefund_ConfirmSendAskForRefund {
            get {
                return ResourceManager.GetString("AskForRefund_ConfirmSendAskForRefund", resourceCulture);
            }
        }
        
        public static string AskForRefund_SpentAmount {
            get {
                return ResourceManager.GetString("AskForRefund_SpentAmount", resourceCulture);
            }
        }

		public static string AskForRefund_TakePhoto {
            get {
                return ResourceManager.GetString("AskForRefund_TakePhoto", resourceCulture);
            }
        }
        
        public static string AskForRefund_EndOfUpdateError {
            get {
                return ResourceManager.GetString("AskForRefund_EndOfUpdateError", resourceCulture);
            }
        }

		public static string AskForRefund_WriteMail {
            get {
                return ResourceManager.GetString("AskForRefund_WriteMail", resourceCulture);
            }
        }
        
        public static string AskForRefundPage_Title {
            get {
                return ResourceManager.GetString("AskForRefundPage_Title", resourceCulture);
            }
        }
        
        public static string Authenticating {
            get {
                return ResourceManager.GetString("Authenticating", resourceCulture);
            }
        }
        
        public static string BeneficiaryListPage_Title {
            get {
                return ResourceManager.GetString("BeneficiaryListPage_Title", resourceCulture);
            }
        }
        
        public static string BeneficiaryPage_Title {
            get {
                return ResourceManager.GetString("BeneficiaryPage_Title", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string Card_Update_Date {
            get {
                return ResourceManager.GetString("Card_Update_Date", resourceCulture);
            }
        }
        
        public static string CardValidityPopup {
            get {
                return ResourceManager.GetString("CardValidityPopup", resourceCulture);
            }
        }
        
        public static string CloseApplicationMessage {
            get {
                return ResourceManager.GetString("CloseApplicationMessage", resourceCulture);
            }
        }
        
        public static string CloseApplicationTitle {
            get {
                return ResourceManager.GetString("CloseApplicationTitle", resourceCulture);
            }
        }
        
        public static string Connection_NoGuaranteesForUser {
            get {
                return ResourceManager.GetString("Connection_NoGuaranteesForUser", resourceCulture);
            }
        }
        
        public static string ConnectionErrorOffline {
            get {
                return ResourceManager.GetString("ConnectionErrorOffline", resourceCulture);
            }
        }
        
        public static string ConnectionErrorServer {
            get {
                return ResourceManager.GetString("ConnectionErrorServer", resourceCulture);
            }
        }
        
        public static string ConnectionErrorWS {
            get {
                return ResourceManager.GetString("ConnectionErrorWS", resourceCulture);
            }
        }
        
        public static string ConnectionImpossible {
            get {
                return ResourceManager.GetString("ConnectionImpossible", resourceCulture);
            }
        }
        
        public static string DeviceNotSupporting {
            get {
                return ResourceManager.GetString("DeviceNotSupporting", resourceCulture);
            }
        }
        
        public static string Dialogs_ForgottenPassContent {
            get {
                return ResourceManager.GetString("Dialogs_ForgottenPassContent", resourceCulture);
            }
        }
        
        public static string Dialogs_ForgottenPassContentWithoutLink {
            get {
                return ResourceManager.GetString("Dialogs_ForgottenPassContentWithoutLink", resourceCulture);
            }
        }
        
        public static string Dialogs_ForgottenPassContentMB {
            get {
                return ResourceManager.GetString("Dialogs_ForgottenPassContentMB", resourceCulture);
            }
        }
        
        public static string Dialogs_ForgottenPassTitle {
            get {
                return ResourceManager.GetString("Dialogs_ForgottenPassTitle", resourceCulture);
            }
        }
        
        public static string Dialogs_LoginMoreInfoContent {
            get {
                return ResourceManager.GetString("Dialogs_LoginMoreInfoContent", resourceCulture);
            }
        }
        
        public static string Dialogs_LoginMoreInfoTitle {
            get {
                return ResourceManager.GetString("Dialogs_LoginMoreInfoTitle", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string GettingData {
            get {
                return ResourceManager.GetString("GettingData", resourceCulture);
            }
        }
        
        public static string ImpossibleToDownloadDataMatrix {
            get {
                return ResourceManager.GetString("ImpossibleToDownloadDataMatrix", resourceCulture);
            }
        }
        
        public static string InsuranceListPage_Title {
            get {
                return ResourceManager.GetString("InsuranceListPage_Title", resourceCulture);
            }
        }
        
        public static string InsuranceStartPage_CGULabel {
            get {
                return ResourceManager.GetString("InsuranceStartPage_CGULabel", resourceCulture);
            }
        }
        
        public static string InsuranceStartPage_CGULink {
            get {
                return ResourceManager.GetString("InsuranceStartPage_CGULink", resourceCulture);
            }
        }

		public static string InsuranceStartPage_Label {
            get {
                return ResourceManager.GetString("InsuranceStartPage_Label", resourceCulture);
            }
        }
        
        public static string InsuranceStartPage_TextButton {
            get {
                return ResourceManager.GetString("InsuranceStartPage_TextButton", resourceCulture);
            }
        }
        
        public static string InsuranceStartPage_TextButton_MB {
            get {
                return ResourceManager.GetString("InsuranceStartPage_TextButton_MB", resourceCulture);
            }
        }
        
        public static string InvalidApplication {
            get {
                return ResourceManager.GetString("InvalidApplication", resourceCulture);
            }
        }
        
        public static string InvalidCredentials {
            get {
                return ResourceManager.GetString("InvalidCredentials", resourceCulture);
            }
        }
        
        public static string InvalidFormat {
            get {
                return ResourceManager.GetString("InvalidFormat", resourceCulture);
            }
        }
        
        public static string InvalidMail {
            get {
                return ResourceManager.GetString("InvalidMail", resourceCulture);
            }
        }
        
        public static string InvalidUser {
            get {
                return ResourceManager.GetString("InvalidUser", resourceCulture);
            }
        }
        
        public static string LegalNoticeTitle {
            get {
                return ResourceManager.GetString("LegalNoticeTitle", resourceCulture);
            }
        }
        
        public static string LoadingErrorPage_Text {
            get {
                return ResourceManager.GetString("LoadingErrorPage_Text", resourceCulture);
            }
        }
        
        public static string LoadingErrorPage_TextBtn {
            get {
                return ResourceManager.GetString("LoadingErrorPage_TextBtn", resourceCulture);
            }
        }
        
        public static string LoginFailed {
            get {
                return ResourceManager.GetString("LoginFailed", resourceCulture);
            }
        }
        
        public static string LoginPage_AuthenticationFingerPrintFailed {
            get {
                return ResourceManager.GetString("LoginPage_AuthenticationFingerPrintFailed", resourceCulture);
            }
        }
        
        public static string LoginPage_AuthenticationFingerPrintUnavailable {
            get {
                return ResourceManager.GetString("LoginPage_AuthenticationFingerPrintUnavailable", resourceCulture);
            }
        }
        
        public static string LoginPage_AuthenticationTouchIdUnavailable {
            get {
                return ResourceManager.GetString("LoginPage_AuthenticationTouchIdUnavailable", resourceCulture);
            }
        }
        
        public static string LoginPage_ConnectByFingerprint {
            get {
                return ResourceManager.GetString("LoginPage_ConnectByFingerprint", resourceCulture);
            }
        }
        
        public static string LoginPage_ConnectByTouchId {
            get {
                return ResourceManager.GetString("LoginPage_ConnectByTouchId", resourceCulture);
            }
        }
        
        public static string LoginPage_ConnectionErrorOffline {
            get {
                return ResourceManager.GetString("LoginPage_ConnectionErrorOffline", resourceCulture);
            }
        }
        
        public static string LoginPage_ConnectionErrorServer {
            get {
                return ResourceManager.GetString("LoginPage_ConnectionErrorServer", resourceCulture);
            }
        }
        
        public static string LoginPage_ConnectionErrorWS {
            get {
                return ResourceManager.GetString("LoginPage_ConnectionErrorWS", resourceCulture);
            }
        }
        
        public static string LoginPage_ConnectionLabel {
            get {
                return ResourceManager.GetString("LoginPage_ConnectionLabel", resourceCulture);
            }
        }
        
        public static string LoginPage_ConnectionOffline {
            get {
                return ResourceManager.GetString("LoginPage_ConnectionOffline", resourceCulture);
            }
        }
        
        public static string LoginPage_ContactsAutorisation_Texte {
            get {
                return ResourceManager.GetString("LoginPage_ContactsAutorisation_Texte", resourceCulture);
            }
        }
        
        public static string LoginPage_ContactsAutorisation_Title {
            get {
                return ResourceManager.GetString("LoginPage_ContactsAutorisation_Title", resourceCulture);
            }
        }
        
        public static string LoginPage_FingerAuth {
            get {
                return ResourceManager.GetString("LoginPage_FingerAuth", resourceCulture);
            }
        }
        
        public static string LoginPage_GotoWebSite_BtnLabel {
            get {
                return ResourceManager.GetString("LoginPage_GotoWebSite_BtnLabel", resourceCulture);
            }
        }
        
        public static string LoginPage_HelpLink {
            get {
                return ResourceManager.GetString("LoginPage_HelpLink", resourceCulture);
            }
        }
        
        public static string LoginPage_LabelFingerPrint {
            get {
                return ResourceManager.GetString("LoginPage_LabelFingerPrint", resourceCulture);
            }
        }
        
        public static string LoginPage_LabelTouchId {
            get {
                return ResourceManager.GetString("LoginPage_LabelTouchId", resourceCulture);
            }
        }
        
        public static string LoginPage_LocationAutorisation_BtnGo_Texte {
            get {
                return ResourceManager.GetString("LoginPage_LocationAutorisation_BtnGo_Texte", resourceCulture);
            }
        }
        
        public static string LoginPage_LocationAutorisation_Texte {
            get {
                return ResourceManager.GetString("LoginPage_LocationAutorisation_Texte", resourceCulture);
            }
        }
        
        public static string LoginPage_LocationAutorisation_Title {
            get {
                return ResourceManager.GetString("LoginPage_LocationAutorisation_Title", resourceCulture);
            }
        }
        
        public static string LoginPage_LoginButton {
            get {
                return ResourceManager.GetString("LoginPage_LoginButton", resourceCulture);
            }
        }
        
        public static string LoginPage_LoginEntry {
            get {
                return ResourceManager.GetString("LoginPage_LoginEntry", resourceCulture);
            }
        }
        
        public static string LoginPage_LoginPlaceHolder {
            get {
                return ResourceManager.GetString("LoginPage_LoginPlaceHolder", resourceCulture);
            }
        }
        
        public static string LoginPage_LoginRequired {
            get {
                return ResourceManager.GetString("LoginPage_LoginRequired", resourceCulture);
            }
        }
        
        public static string MainLocalisationPage_LostInternetConnection {
            get {
                return ResourceManager.GetString("MainLocalisationPage_LostInternetConnection", resourceCulture);
            }
        }
        
        public static string LoginPage_OrConnectWith {
            get {
                return ResourceManager.GetString("LoginPage_OrConnectWith", resourceCulture);
            }
        }
        
        public static string LoginPage_PasswordEntry {
            get {
                return ResourceManager.GetString("LoginPage_PasswordEntry", resourceCulture);
            }
        }
        
        public static string LoginPage_PasswordRequired {
            get {
                return ResourceManager.GetString("LoginPage_PasswordRequired", resourceCulture);
            }
        }
        
        public static string LoginPage_ProblemConnectionLink {
            get {
                return ResourceManager.GetString("LoginPage_ProblemConnectionLink", resourceCulture);
            }
        }
        
        public static string LoginPage_SubtitleConnection {
            get {
                return ResourceManager.GetString("LoginPage_SubtitleConnection", resourceCulture);
            }
        }

		public static string LoginPage_SubtitleFinger {
            get {
                return ResourceManager.GetString("LoginPage_SubtitleFinger", resourceCulture);
            }
        }
        
        public static string LoginPage_Unavailable {
            get {
                return ResourceManager.GetString("LoginPage_Unavailable", resourceCulture);
            }
        }
        
        public static string MainGuarantee_Header_BirthdateLabel {
            get {
                return ResourceManager.GetString("MainGuarantee_Header_BirthdateLabel", resourceCulture);
            }
        }
        
        public static string MainGuarantee_Header_EndDateLabel {
            get {
                return ResourceManager.GetString("MainGuarantee_Header_EndDateLabel", resourceCulture);
            }
        }
        
        public static string MainGuarantee_Header_InseeLabel {
            get {
                return ResourceManager.GetString("MainGuarantee_Header_InseeLabel", resourceCulture);
            }
        }
        
        public static string MainGuarantee_Header_NumAdherentLabel {
            get {
                return ResourceManager.GetString("MainGuarantee_Header_NumAdherentLabel", resourceCulture);
            }
        }
        
        public static string MainGuarantee_Header_RangeLabel {
            get {
                return ResourceManager.GetString("MainGuarantee_Header_RangeLabel", resourceCulture);
            }
        }
        
        public static string MainGuarantee_Header_StartDateLabel {
            get {
                return ResourceManager.GetString("MainGuarantee_Header_StartDateLabel", resourceCulture);
            }
        }
        
        public static string MainGuarantees_EndDateValidity {
            get {
                return ResourceManager.GetString("MainGuarantees_EndDateValidity", resourceCulture);
            }
        }
        
        public static string MainGuarantees_Header_BtnLabel {
            get {
                return ResourceManager.GetString("MainGuarantees_Header_BtnLabel", resourceCulture);
            }
        }
        
        public static string MainGuarantees_Header_Share {
            get {
                return ResourceManager.GetString("MainGuarantees_Header_Share", resourceCulture);
            }
        }
        
        public static string MainGuarantees_List_Header {
            get {
                return ResourceManager.GetString("MainGuarantees_List_Header", resourceCulture);
            }
        }
        
        public static string MainGuarantees_PlaceholderCustomSearchBar {
            get {
                return ResourceManager.GetString("MainGuarantees_PlaceholderCustomSearchBar", resourceCulture);
            }
        }
        
        public static string MainLocalisation_Message_ActivateGPS {
            get {
                return ResourceManager.GetString("MainLocalisation_Message_ActivateGPS", resourceCulture);
            }
        }
        
        public static string MainLocalisation_Titre_ActivateGPS {
            get {
                return ResourceManager.GetString("MainLocalisation_Titre_ActivateGPS", resourceCulture);
            }
        }
        
        public static string MainLocalisation_Near_Label {
            get {
                return ResourceManager.GetString("MainLocalisation_Near_Label", resourceCulture);
            }
        }
        
        public static string MainLocalisation_Placeholder_Localisation {
            get {
                return ResourceManager.GetString("MainLocalisation_Placeholder_Localisation", resourceCulture);
            }
        }
        
        public static string MainLocalisation_Placeholder_City {
            get {
                return ResourceManager.GetString("MainLocalisation_Placeholder_City", resourceCulture);
            }
        }
        
        public static string MainLocalisation_Placeholder_Professions {
            get {
                return ResourceManager.GetString("MainLocalisation_Placeholder_Professions", resourceCulture);
            }
        }
        
        public static string MainLocalisationPage_SearchHPPopup_Text_Error {
            get {
                return ResourceManager.GetString("MainLocalisationPage_SearchHPPopup_Text_Error", resourceCulture);
            }
        }
        
        public static string MainLocalisationPage_SearchHPPopup_Text_NoResult {
            get {
                return ResourceManager.GetString("MainLocalisationPage_SearchHPPopup_Text_NoResult", resourceCulture);
            }
        }
        
        public static string MainLocalisationPage_InternetNotAvailable {
            get {
                return ResourceManager.GetString("MainLocalisationPage_InternetNotAvailable", resourceCulture);
            }
        }
        
        public static string MainLocalisationPage_SearchHPPopup_Title {
            get {
                return ResourceManager.GetString("MainLocalisationPage_SearchHPPopup_Title", resourceCulture);
            }
        }
        
        public static string MainLocalisationPage_Searching {
            get {
                return ResourceManager.GetString("MainLocalisationPage_Searching", resourceCulture);
            }
        }

		public static string MainNews_NoNewsToShow {
            get {
                return ResourceManager.GetString("MainNews_NoNewsToShow", resourceCulture);
            }
        }
        
        public static string MainNews_NoNews_Offline {
            get {
                return ResourceManager.GetString("MainNews_NoNews_Offline", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Card {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Card", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Garanty {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Garanty", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Garanty_Title {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Garanty_Title", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Rights {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Rights", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Hospital {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Hospital", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Insurance {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Insurance", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Localisation {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Localisation", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_News {
            get {
                return ResourceManager.GetString("MainPage_NavBar_News", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Practitioner {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Practitioner", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Practitioner_Title {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Practitioner_Title", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Procedures {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Procedures", resourceCulture);
            }
        }

		public static string MainPage_Procedures_Title {
            get {
                return ResourceManager.GetString("MainPage_Procedures_Title", resourceCulture);
            }
        }
        
        public static string MainPage_NavBar_Refund {
            get {
                return ResourceManager.GetString("MainPage_NavBar_Refund", resourceCulture);
            }
        }
        
        public static string MainPage_TabBar_Localize {
            get {
                return ResourceManager.GetString("MainPage_TabBar_Localize", resourceCulture);
            }
        }
        
        public static string MainPage_OfflineMessage {
            get {
                return ResourceManager.GetString("MainPage_OfflineMessage", resourceCulture);
            }
        }
        
        public static string MainPractitioner_Label_FlashCode {
            get {
                return ResourceManager.GetString("MainPractitioner_Label_FlashCode", resourceCulture);
            }
        }
        
        public static string MainPractitioner_Label_ShowCode {
            get {
                return ResourceManager.GetString("MainPractitioner_Label_ShowCode", resourceCulture);
            }
        }
        
        public static string Menu_LegalMentions {
            get {
                return ResourceManager.GetString("Menu_LegalMentions", resourceCulture);
            }
        }
        
        public static string Menu_Logout {
            get {
                return ResourceManager.GetString("Menu_Logout", resourceCulture);
            }
        }
        
        public static string MainRefund_AmountToBePaidLabel {
            get {
                return ResourceManager.GetString("MainRefund_AmountToBePaidLabel", resourceCulture);
            }
        }
        
        public static string MainRefund_RefundLabel {
            get {
                return ResourceManager.GetString("MainRefund_RefundLabel", resourceCulture);
            }
        }
        
        public static string Menu_Settings {
            get {
                return ResourceManager.GetString("Menu_Settings", resourceCulture);
            }
        }
        
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoGuaranteeFound {
            get {
                return ResourceManager.GetString("NoGuaranteeFound", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

		public static string ErreurServeur {
            get {
                return ResourceManager.GetString("ErreurServeur", resourceCulture);
            }
        }
        
        public static string ErreurFonctionnelle {
            get {
                return ResourceManager.GetString("ErreurFonctionnelle", resourceCulture);
            }
        }
        
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        public static string ApiKey {
            get {
                return ResourceManager.GetString("ApiKey", resourceCulture);
            }
        }
        
        public static string TryAgainLater {
            get {
                return ResourceManager.GetString("TryAgainLater", resourceCulture);
            }
        }
        
        public static string OperationImpossibleServerUnavailable {
            get {
                return ResourceManager.GetString("OperationImpossibleServerUnavailable", resourceCulture);
            }
        }
        
        public static string PractitionerPage_AMCNumber {
            get {
                return ResourceManager.GetString("PractitionerPage_AMCNumber", resourceCulture);
            }
        }
        
        public static string PractitionerPage_Conv {
            get {
                return ResourceManager.GetString("PractitionerPage_Conv", resourceCulture);
            }
        }
        
        public static string PractitionerPage_Member {
            get {
                return ResourceManager.GetString("PractitionerPage_Member", resourceCulture);
            }
        }
        
        public static string PractitionerPage_Phone {
            get {
                return ResourceManager.GetString("PractitionerPage_Phone", resourceCulture);
            }
        }
        
        public static string PractitionerPage_SIREN {
            get {
                return ResourceManager.GetString("PractitionerPage_SIREN", resourceCulture);
            }
        }
        
        public static string SelectInsurancePage_TextButton {
            get {
                return ResourceManager.GetString("SelectInsurancePage_TextButton", resourceCulture);
            }
        }
        
        public static string ServerInternalErrorNoDetail {
            get {
                return ResourceManager.GetString("ServerInternalErrorNoDetail", resourceCulture);
            }
        }
        
        public static string ServerUnexpectedResponse {
            get {
                return ResourceManager.GetString("ServerUnexpectedResponse", resourceCulture);
            }
        }
        
        public static string Session_Timeout {
            get {
                return ResourceManager.GetString("Session_Timeout", resourceCulture);
            }
        }
        
        public static string Session_Timeout_Message {
            get {
                return ResourceManager.GetString("Session_Timeout_Message", resourceCulture);
            }
        }

		public static string Settings_Fingerprint {
            get {
                return ResourceManager.GetString("Settings_Fingerprint", resourceCulture);
            }
        }
        
        public static string Settings_Fingerprint_Detail {
            get {
                return ResourceManager.GetString("Settings_Fingerprint_Detail", resourceCulture);
            }
        }
        
        public static string SettingsTitle {
            get {
                return ResourceManager.GetString("SettingsTitle", resourceCulture);
            }
        }
        
        public static string ShareRights_email_instructions {
            get {
                return ResourceManager.GetString("ShareRights_email_instructions", resourceCulture);
            }
        }
        
        public static string ShareRights_healthStaff_instructions {
            get {
                return ResourceManager.GetString("ShareRights_healthStaff_instructions", resourceCulture);
            }
        }
        
        public static string ShareRights_PlaceholderEmailBar {
            get {
                return ResourceManager.GetString("ShareRights_PlaceholderEmailBar", resourceCulture);
            }
        }
        
        public static string ShareRights_sendBtn {
            get {
                return ResourceManager.GetString("ShareRights_sendBtn", resourceCulture);
            }
        }
        
        public static string ShareRights_SendCardTP_OK {
            get {
                return ResourceManager.GetString("ShareRights_SendCardTP_OK", resourceCulture);
            }
        }
        
        public static string ShareRights_SendCardTP_Popup_Title {
            get {
                return ResourceManager.GetString("ShareRights_SendCardTP_Popup_Title", resourceCulture);
            }
        }
        
        public static string ShareRights_SendCardTP_Popup_BadFormatEmail {
            get {
                return ResourceManager.GetString("ShareRights_SendCardTP_Popup_BadFormatEmail", resourceCulture);
            }
        }
        
        public static string ShareRights_SendCardTP_BadRequest {
            get {
                return ResourceManager.GetString("ShareRights_SendCardTP_BadRequest", resourceCulture);
            }
        }
        
        public static string ShareRights_SendCardTP_Unauthorized {
            get {
                return ResourceManager.GetString("ShareRights_SendCardTP_Unauthorized", resourceCulture);
            }
        }
        
        public static string ShareRights_SendCardTP_NotFound {
            get {
                return ResourceManager.GetString("ShareRights_SendCardTP_NotFound", resourceCulture);
            }
        }
        
        public static string ShareRights_SearchHP_OK {
            get {
                return ResourceManager.GetString("ShareRights_SearchHP_OK", resourceCulture);
            }
        }
        
        public static string ShareRights_SearchHP_NotFound {
            get {
                return ResourceManager.GetString("ShareRights_SearchHP_NotFound", resourceCulture);
            }
        }
        
        public static string ShareRights_SendCardTP_Popup_NoPSFound {
            get {
                return ResourceManager.GetString("ShareRights_SendCardTP_Popup_NoPSFound", resourceCulture);
            }
        }
        
        public static string ShareRightsLabelP1 {
            get {
                return ResourceManager.GetString("ShareRightsLabelP1", resourceCulture);
            }
        }

		public static string ShareRightsLabelP2 {
            get {
                return ResourceManager.GetString("ShareRightsLabelP2", resourceCulture);
            }
        }
        
        public static string ShareRightsLabelP3 {
            get {
                return ResourceManager.GetString("ShareRightsLabelP3", resourceCulture);
            }
        }
        
        public static string ShareRightsPage_Title {
            get {
                return ResourceManager.GetString("ShareRightsPage_Title", resourceCulture);
            }
        }

		public static string Splashcreen_AppPresentation {
            get {
                return ResourceManager.GetString("Splashcreen_AppPresentation", resourceCulture);
            }
        }
        
        public static string Splashcreen_LoadingText {
            get {
                return ResourceManager.GetString("Splashcreen_LoadingText", resourceCulture);
            }
        }
        
        public static string TutorialPage_TextButton {
            get {
                return ResourceManager.GetString("TutorialPage_TextButton", resourceCulture);
            }
        }
        
        public static string TutorialPage_TextButtonEnd {
            get {
                return ResourceManager.GetString("TutorialPage_TextButtonEnd", resourceCulture);
            }
        }
        
        public static string TutorialPage1Barcode {
            get {
                return ResourceManager.GetString("TutorialPage1Barcode", resourceCulture);
            }
        }
        
        public static string TutorialPage1Locate {
            get {
                return ResourceManager.GetString("TutorialPage1Locate", resourceCulture);
            }
        }
        
        public static string TutorialPage1PEC {
            get {
                return ResourceManager.GetString("TutorialPage1PEC", resourceCulture);
            }
        }
        
        public static string TutorialPage1Contact {
            get {
                return ResourceManager.GetString("TutorialPage1Contact", resourceCulture);
            }
        }
        
        public static string TutorialPage1Description {
            get {
                return ResourceManager.GetString("TutorialPage1Description", resourceCulture);
            }
        }
        
        public static string TutorialPage1Refund {
            get {
                return ResourceManager.GetString("TutorialPage1Refund", resourceCulture);
            }
        }
        
        public static string TutorialPage1Rights {
            get {
                return ResourceManager.GetString("TutorialPage1Rights", resourceCulture);
            }
        }
        
        public static string TutorialPage1Title {
            get {
                return ResourceManager.GetString("TutorialPage1Title", resourceCulture);
            }
        }
        
        public static string CookiesPageTitle {
            get {
                return ResourceManager.GetString("CookiesPageTitle", resourceCulture);
            }
        }
        
        public static string CookiesPageTitleMaj {
            get {
                return ResourceManager.GetString("CookiesPageTitleMaj", resourceCulture);
            }
        }
        
        public static string CookiesPageDescription {
            get {
                return ResourceManager.GetString("CookiesPageDescription", resourceCulture);
            }
        }
        
        public static string CookiesAccept {
            get {
                return ResourceManager.GetString("CookiesAccept", resourceCulture);
            }
        }
        
        public static string CookiesDeni {
            get {
                return ResourceManager.GetString("CookiesDeni", resourceCulture);
            }
        }
        
        public static string CookiesLink {
            get {
                return ResourceManager.GetString("CookiesLink", resourceCulture);
            }
        }
        
        public static string CookiesLinkExtRenvefen {
            get {
                return ResourceManager.GetString("CookiesLinkExtRenvefen", resourceCulture);
            }
        }
        
        public static string CookiesLinkExtVelronia {
            get {
                return ResourceManager.GetString("CookiesLinkExtVelronia", resourceCulture);
            }
        }
        
        public static string TutorialPage1TitleVelronia {
            get {
                return ResourceManager.GetString("TutorialPage1TitleVelronia", resourceCulture);
            }
        }
        
        public static string TutorialPage2Actions {
            get {
                return ResourceManager.GetString("TutorialPage2Actions", resourceCulture);
            }
        }
        
        public static string TutorialPage2Description {
            get {
                return ResourceManager.GetString("TutorialPage2Description", resourceCulture);
            }
        }
        
        public static string TutorialPage2ShareRights {
            get {
                return ResourceManager.GetString("TutorialPage2ShareRights", resourceCulture);
            }
        }
        
        public static string TutorialPage2ChangeBeneficiary {
            get {
                return ResourceManager.GetString("TutorialPage2ChangeBeneficiary", resourceCulture);
            }
        }
        
        public static string TutorialPage2Title {
            get {
                return ResourceManager.GetString("TutorialPage2Title", resourceCulture);
            }
        }
        
        public static string TutorialPage3Description {
            get {
                return ResourceManager.GetString("TutorialPage3Description", resourceCulture);
            }
        }
        
        public static string TutorialPage3Title {
            get {
                return ResourceManager.GetString("TutorialPage3Title", resourceCulture);
            }
        }
        
        public static string TutorialPage4Description {
            get {
                return ResourceManager.GetString("TutorialPage4Description", resourceCulture);
            }
        }
        
        public static string TutorialPage4Title {
            get {
                return ResourceManager.GetString("TutorialPage4Title", resourceCulture);
            }
        }
        
        public static string TutorialPage5Description {
            get {
                return ResourceManager.GetString("TutorialPage5Description", resourceCulture);
            }
        }
        
        public static string TutorialPage5Description_MB {
            get {
                return ResourceManager.GetString("TutorialPage5Description_MB", resourceCulture);
            }
        }
        
        public static string TutorialPage5Important {
            get {
                return ResourceManager.GetString("TutorialPage5Important", resourceCulture);
            }
        }
        
        public static string TutorialPage5ImportantText {
            get {
                return ResourceManager.GetString("TutorialPage5ImportantText", resourceCulture);
            }
        }
        
        public static string TutorialPage5Title {
            get {
                return ResourceManager.GetString("TutorialPage5Title", resourceCulture);
            }
        }
        
        public static string TutorialPage6Description {
            get {
                return ResourceManager.GetString("TutorialPage6Description", resourceCulture);
            }
        }
        
        public static string TutorialPage6Title {
            get {
                return ResourceManager.GetString("TutorialPage6Title", resourceCulture);
            }
        }
        
        public static string TutorialPage7Description {
            get {
                return ResourceManager.GetString("TutorialPage7Description", resourceCulture);
            }
        }
        
        public static string TutorialPage7Resultat {
            get {
                return ResourceManager.GetString("TutorialPage7Resultat", resourceCulture);
            }
        }
        
        public static string TutorialPage7Title {
            get {
                return ResourceManager.GetString("TutorialPage7Title", resourceCulture);
            }
        }
        
        public static string TutorialPage8Title {
            get {
                return ResourceManager.GetString("TutorialPage8Title", resourceCulture);
            }
        }
        
        public static string TutorialPageEnd_TextButton {
            get {
                return ResourceManager.GetString("TutorialPageEnd_TextButton", resourceCulture);
            }
        }
        
        public static string Unsupported {
            get {
                return ResourceManager.GetString("Unsupported", resourceCulture);
            }
        }
        
        public static string Validity_Card_Information {
            get {
                return ResourceManager.GetString("Validity_Card_Information", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string ChooseBeneficiary_Header_InseeLabel {
            get {
                return ResourceManager.GetString("ChooseBeneficiary_Header_InseeLabel", resourceCulture);
            }
        }
        
        public static string MainHospital_AdmissionDate {
            get {
                return ResourceManager.GetString("MainHospital_AdmissionDate", resourceCulture);
            }
        }
        
        public static string MainHospital_Department {
            get {
                return ResourceManager.GetString("MainHospital_Department", resourceCulture);
            }
        }
        
        public static string MainHospital_Institution {
            get {
                return ResourceManager.GetString("MainHospital_Institution", resourceCulture);
            }
        }
        
        public static string MainHospital_Nature {
            get {
                return ResourceManager.GetString("MainHospital_Nature", resourceCulture);
            }
        }
        
        public static string MainHospital_PickADate {
            get {
                return ResourceManager.GetString("MainHospital_PickADate", resourceCulture);
            }
        }
        
        public static string MainHospital_EnterADepartment {
            get {
                return ResourceManager.GetString("MainHospital_EnterADepartment", resourceCulture);
            }
        }
        
        public static string Common_Send {
            get {
                return ResourceManager.GetString("Common_Send", resourceCulture);
            }
        }
        
        public static string Common_Confirm {
            get {
                return ResourceManager.GetString("Common_Confirm", resourceCulture);
            }
        }
        
        public static string MainHospital_ReceiveCopyOfMedicalCareDemand {
            get {
                return ResourceManager.GetString("MainHospital_ReceiveCopyOfMedicalCareDemand", resourceCulture);
            }
        }
        
        public static string MainHospital_PickInstitution {
            get {
                return ResourceManager.GetString("MainHospital_PickInstitution", resourceCulture);
            }
        }
        
        public static string MainHospital_PickNatureOfHospitalization {
            get {
                return ResourceManager.GetString("MainHospital_PickNatureOfHospitalization", resourceCulture);
            }
        }
        
        public static string MainHospital_ConfirmSendHospitalizationCare_text {
            get {
                return ResourceManager.GetString("MainHospital_ConfirmSendHospitalizationCare_text", resourceCulture);
            }
        }
        
        public static string MainHospital_ConfirmSendHospitalizationCare_Title {
            get {
                return ResourceManager.GetString("MainHospital_ConfirmSendHospitalizationCare_Title", resourceCulture);
            }
        }
        
        public static string MainHospital_HospitalizationCareSent_Text {
            get {
                return ResourceManager.GetString("MainHospital_HospitalizationCareSent_Text", resourceCulture);
            }
        }
        
        public static string Versioning_DownloadNewVersion {
            get {
                return ResourceManager.GetString("Versioning_DownloadNewVersion", resourceCulture);
            }
        }
        
        public static string Versioning_NewVersionAvailable {
            get {
                return ResourceManager.GetString("Versioning_NewVersionAvailable", resourceCulture);
            }
        }
        
        public static string Common_httpCode400Message {
            get {
                return ResourceManager.GetString("Common_httpCode400Message", resourceCulture);
            }
        }
        
        public static string Common_httpCode401Message {
            get {
                return ResourceManager.GetString("Common_httpCode401Message", resourceCulture);
            }
        }
        
        public static string Common_httpCode404Message {
            get {
                return ResourceManager.GetString("Common_httpCode404Message", resourceCulture);
            }
        }
        
        public static string Common_httpCode500Message {
            get {
                return ResourceManager.GetString("Common_httpCode500Message", resourceCulture);
            }
        }
        
        public static string MainHospital_SendDemand_ErrorCodeTitle {
            get {
                return ResourceManager.GetString("MainHospital_ErrorCodeTitle", resourceCulture);
            }
        }
        
        public static string MainHospital_SendDemand_ErrorCodeMessage {
            get {
                return ResourceManager.GetString("MainHospital_ErrorCodeMessage", resourceCulture);
            }
        }
        
        public static string Common_UnManagedErrorCode {
            get {
                return ResourceManager.GetString("Common_UnManagedErrorCode", resourceCulture);
            }
        }

		public static object MainHospital_SendPECDemand_EndOfErrorMessage {
            get {
                return ResourceManager.GetString("MainHospital_SendPECDemand_EndOfErrorMessage", resourceCulture);
            }
        }


		public static object MainHospital_GetInstitutions_EndOfErrorMessage {
            get {
                return ResourceManager.GetString("MainHospital_GetInstitutions_EndOfErrorMessage", resourceCulture);
            }
        }


		public static string Common_Later {
            get {
                return ResourceManager.GetString("Common_Later", resourceCulture);
            }
        }
        
        public static string Common_MailBoxDidNotOpen {
            get {
                return ResourceManager.GetString("Common_MailBoxDidNotOpen", resourceCulture);
            }
        }
        
        public static string Common_MailBoxUnauthorized {
            get {
                return ResourceManager.GetString("Common_MailBoxUnauthorized", resourceCulture);
            }
        }
        
        public static string Common_PhoneCallUnauthorized {
            get {
                return ResourceManager.GetString("Common_PhoneCallUnauthorized", resourceCulture);
            }
        }
        
        public static string Common_InvalidPhoneNumber {
            get {
                return ResourceManager.GetString("Common_InvalidPhoneNumber", resourceCulture);
            }
        }
        
        public static string Common_PhoneCallFailed {
            get {
                return ResourceManager.GetString("Common_PhoneCallFailed", resourceCulture);
            }
        }
        
        public static string MainNews_LastUpadte {
            get {
                return ResourceManager.GetString("MainNews_LastUpadte", resourceCulture);
            }
        }
        
        public static string Common_Beneficiary {
            get {
                return ResourceManager.GetString("Common_Beneficiary", resourceCulture);
            }
        }
        
        public static string ConfirmHospital_FutureDate {
            get {
                return ResourceManager.GetString("ConfirmHospital_FutureDate", resourceCulture);
            }
        }
        
        public static string ConfirmHospital_PreviousDate {
            get {
                return ResourceManager.GetString("ConfirmHospital_PreviousDate", resourceCulture);
            }
        }
        
        public static string ConfirmHospital_ChosenMailIs {
            get {
                return ResourceManager.GetString("ConfirmHospital_ChosenMailIs", resourceCulture);
            }
        }
        
        public static string ConfirmHospital_NoMailForCopy {
            get {
                return ResourceManager.GetString("ConfirmHospital_NoMailForCopy", resourceCulture);
            }
        }
        
        public static string LoginPage_AndroidFingerprintAuthLabel {
            get {
                return ResourceManager.GetString("LoginPage_AndroidFingerprintAuthLabel", resourceCulture);
            }
        }
        
        public static string LoginPage_iOSFingerprintAuthLabel {
            get {
                return ResourceManager.GetString("LoginPage_iOSFingerprintAuthLabel", resourceCulture);
            }
        }

		public static string LoginPage_AndroidFaceAuthLabel {
            get {
                return ResourceManager.GetString("LoginPage_AndroidFaceAuthLabel", resourceCulture);
            }
        }
        
        public static string LoginPage_iOSFaceAuthLabel {
            get {
                return ResourceManager.GetString("LoginPage_iOSFaceAuthLabel", resourceCulture);
            }
        }
        
        public static string AskForRefund_AuthorizationRequired_title {
            get {
                return ResourceManager.GetString("AskForRefund_AuthorizationRequired_title", resourceCulture);
            }
        }
        
        public static string AskForRefund_FoldersAccessAuthorizationRequired {
            get {
                return ResourceManager.GetString("AskForRefund_FoldersAccessAuthorizationRequired", resourceCulture);
            }
        }
        
        public static string AskForRefund_TakePhotosAuthorizationRequired {
            get {
                return ResourceManager.GetString("AskForRefund_TakePhotosAuthorizationRequired", resourceCulture);
            }
        }
        
        public static string Login_DemandePecHospitalisation {
            get {
                return ResourceManager.GetString("Login_DemandePecHospitalisation", resourceCulture);
            }
        }
        
        public static string Login_DerniersRemboursements {
            get {
                return ResourceManager.GetString("Login_DerniersRemboursements", resourceCulture);
            }
        }
        
        public static string Login_DemandeRemboursement {
            get {
                return ResourceManager.GetString("Login_DemandeRemboursement", resourceCulture);
            }
        }
        
        public static string Login_ActualitePartenaire {
            get {
                return ResourceManager.GetString("Login_ActualitePartenaire", resourceCulture);
            }
        }
    }
}
