/*
 * Covers the procedures tab: the refund list grouped by month, the two-step refund request with
 * bill picture, mail copy and validation, and the hospital admission request. Each test signs in,
 * opens the procedures tab, fills forms through the screen harness, then checks the body the
 * server kept for the RBT or PEC request. The bill picture comes from Stubs.Phone.ImageFile, a
 * process-wide value the tests point at a temporary file and clear in finally.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using ValtaRen.Core.Resources;
using Xunit;

namespace ValtaRen.Tests
{
    /// <summary>Issue 7: the procedures tab, the refund list, the refund request with a bill photo and the hospital
    /// admission request, signed in as jdupont (beneficiaries Jean, Marie and Lucas DUPONT).</summary>
    [Collection("device")]
    public class ProceduresTests
    {
        /// <summary>
        /// The server process shared by the device collection, used for its Url and for the
        /// requests it kept.
        /// </summary>
        readonly ServerFixture server;

        public ProceduresTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Signs in, skips the tutorial and taps the procedures title; callers wait for or tap the
        /// next page themselves.
        /// </summary>
        AppHarness SignInToProcedures()
        {
            var app = AppHarness.SignInToMainPage(server.Url);
            app.Tap(AppResources.MainPage_Procedures_Title);
            return app;
        }

        /// <summary>
        /// Fills the first step of the refund form with valid values; amounts use a decimal comma.
        /// </summary>
        void FillRefundForm(AppHarness app)
        {
            app.Pick(AppResources.AskForRefund_ActNature, "Pharmacien");
            app.Type(AppResources.AskForRefund_AdelieNumber, "751234567");
            app.Type(AppResources.AskForRefund_SpentAmount, "42,50");
            // The care date is typed as dd/MM/yyyy text and set three days back, so it is always
            // in the past.
            app.Pick("RefundDatePicker", DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy"));
            app.Type(AppResources.AskForRefund_RefundedAmount, "20");
        }

        [Fact]
        public void ProceduresLeadToTheFirstBeneficiarysLatestRefundsByMonth()
        {
            var app = SignInToProcedures();
            var screen = app.WaitFor("page MainProceduresView");
            Assert.Contains("[" + AppResources.MainPage_NavBar_Hospital + "]", screen);
            screen = app.Tap(AppResources.MainPage_NavBar_Refund);
            var year = DateTime.Today.Year;
            // Position of each month heading in the screen text, listed from the latest month
            // down.
            var months = new[] { "NOVEMBRE " + year, "OCTOBRE " + year, "AOÛT " + year }.Select(m => screen.IndexOf(m + ":")).ToArray();
            // IndexOf gives -1 for a missing heading, so i > 0 checks that each is shown, and the
            // increasing positions check that the latest month comes first; the screen is the
            // failure message.
            Assert.True(months.All(i => i > 0) && months[0] < months[1] && months[1] < months[2], screen);
            // string.Format uses the current culture's decimal separator, so the expected amounts
            // match the app's text in the same culture.
            Assert.Contains("- 18/11/" + year + string.Format(" · Jean · Pharmacien · Remboursé · {0:0.00} € · Reste à charge · {1:0.00} €", 14.6, 1.5), screen);
            Assert.Contains("- 21/08/" + year + string.Format(" · Jean · Opticien · Remboursé · {0:0.00} € · Reste à charge · {1:0.00} €", 150, 89), screen);
            // Only the first beneficiary's refunds are listed.
            Assert.DoesNotContain("Marie", screen);
        }

        [Fact]
        public void RefundRequestForTheChosenBeneficiarySendsTheBillPhoto()
        {
            var bill = Path.Combine(Path.GetTempPath(), "bill-" + Path.GetRandomFileName() + ".jpg");
            // The bill is sixteen random bytes in a temporary .jpg, so the server check can
            // compare its exact base64 content.
            File.WriteAllBytes(bill, Guid.NewGuid().ToByteArray());
            // The phone returns this file for a photo or a picked picture; it is cleared in
            // finally so later tests get none.
            Stubs.Phone.ImageFile = bill;
            try
            {
                var app = SignInToProcedures();
                app.Tap(AppResources.MainPage_NavBar_Refund);
                app.Tap(AppResources.AskForRefundPage_Title);
                Assert.Contains("Marie DUPONT", app.Tap("Marie DUPONT"));
                FillRefundForm(app);
                // Next leads to the confirm page, where the message, the bill and the mail copy
                // are added.
                app.Tap(AppResources.Next);
                app.Type(AppResources.Message, "Pharmacie, ordonnance du mois");
                app.Tap(AppResources.AskForRefundPage_AddBill);
                app.Tap(AppResources.AskForRefund_TakePhoto);
                app.Tap(AppResources.AskForRefund_AddMail);
                app.Type(AppResources.AskForRefund_WriteMail, "marie.dupont@example.fr");
                app.Tap("Envoyer");
                // Envoyer asks for confirmation, and Yes sends the request.
                app.Tap(AppResources.Yes);
                app.WaitFor(AppResources.AskForRefund_ConfirmationSuccess);
                Assert.Contains("page MainProceduresView", app.Tap(AppResources.OK));

                // Matched on the typed message; then the chosen beneficiary's identity fields, the
                // copy mail and the exact bill bytes are checked.
                var received = server.Received("RBT", r => (string)r["description"] == "Pharmacie, ordonnance du mois");
                Assert.Equal("2820369123456", (string)received["insee"]);
                Assert.Equal("09", (string)received["cleInsee"]);
                Assert.Equal("marie.dupont@example.fr", (string)received["mail"]);
                // The remaining charge field carries 42.5, the amount typed as spent.
                Assert.Equal(42.5, (double)received["montantRestantCharge"]);
                Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(bill)), (string)received["imageFile"]);
            }
            finally
            {
                Stubs.Phone.ImageFile = null;
            }
        }

        [Fact]
        public void RefundRequestGoesOnOnlyWhenCompleteAndForTheBeneficiaryChosenLast()
        {
            var app = SignInToProcedures();
            app.Tap(AppResources.MainPage_NavBar_Refund);
            app.Tap(AppResources.AskForRefundPage_Title);
            app.Tap("Marie DUPONT");
            app.Tap("NavigationBack");
            // Jean was the current beneficiary when the list opened: choosing him again must still switch back to him.
            Assert.Contains("Jean DUPONT", app.Tap("Jean DUPONT"));

            FillRefundForm(app);
            // A number with a letter shows the invalid format message, and Next stays on the form.
            Assert.Contains(AppResources.InvalidFormat, app.Type(AppResources.AskForRefund_AdelieNumber, "75A"));
            Assert.Contains("page AskForRefundPage", app.Tap(AppResources.Next));
            app.Type(AppResources.AskForRefund_AdelieNumber, "751234567");
            app.Tap(AppResources.Next);
            // Without a bill the request is not sent (no confirmation asked).
            var screen = app.Tap("Envoyer");
            Assert.Contains("page ConfirmAskForRefundPage", screen);
            Assert.DoesNotContain("prompt", screen);
            // A picture over 20 MB is refused.
            var big = Path.Combine(Path.GetTempPath(), "bill-" + Path.GetRandomFileName() + ".jpg");
            using (var file = File.Create(big))
                file.SetLength(21 * 1024 * 1024);
            Stubs.Phone.ImageFile = big;
            try
            {
                app.Tap(AppResources.AskForRefundPage_AddBill);
                app.Tap(AppResources.AskForRefund_PickPicture);
                app.WaitFor(AppResources.AskForRefund_MaxSize);
                app.Tap(AppResources.OK);
                // After the size message, sending still asks nothing, so the big picture was not
                // attached.
                Assert.DoesNotContain("prompt", app.Tap("Envoyer"));
            }
            finally
            {
                Stubs.Phone.ImageFile = null;
                // Deleted in finally, so the 21 MB file is removed even when an assertion fails.
                File.Delete(big);
            }
            // The picture picked now is accepted, so Envoyer asks for confirmation and the kept
            // body has a non-empty imageFile.
            app.Tap(AppResources.AskForRefundPage_AddBill);
            app.Tap(AppResources.AskForRefund_PickPicture);
            app.Tap("Envoyer");
            app.Tap(AppResources.Yes);
            app.WaitFor(AppResources.AskForRefund_ConfirmationSuccess);
            // Matched on the first beneficiary's insee and a null mail, since no copy was asked:
            // the request went for the beneficiary chosen last.
            var received = server.Received("RBT", r => (string)r["insee"] == "1800575112345" && r["mail"].Type == JTokenType.Null);
            Assert.False(string.IsNullOrEmpty((string)received["imageFile"]));
        }

        [Fact]
        public void HospitalRequestSendsTheChosenInstitutionAndStay()
        {
            var app = SignInToProcedures();
            app.Tap(AppResources.MainPage_NavBar_Hospital);
            app.Tap("Lucas DUPONT");
            // Five days ahead, a future admission date that is compared later with dateDeb.
            var admission = DateTime.Today.AddDays(5);
            app.Pick("dateOfAdmission_DatePicker", admission.ToString("dd/MM/yyyy"));
            // Typing part of a department name lists matching departments; picking one loads its
            // institutions.
            app.Type("departmentSearchBar", "pari");
            app.WaitFor("- 75 - Paris");
            app.Tap("75 - Paris");
            app.WaitFor("Hôpital Necker-Enfants malades");
            app.Pick("ChooseInstitution_Picker", "Hôpital Necker-Enfants malades");
            app.Pick("ChooseNatureOfHospitalization_Picker", "Chirurgie");
            app.Tap(AppResources.MainHospital_ReceiveCopyOfMedicalCareDemand);
            app.Type(AppResources.MainHospital_ReceiveCopyOfMedicalCareDemand, "jean.dupont@example.fr");
            // Sending opens a confirm page that sums up the beneficiary with insee and key, the
            // department and the copy mail.
            var screen = app.Tap(AppResources.Common_Send);
            Assert.Contains("page ConfirmHospitalPage", screen);
            Assert.Contains("Lucas DUPONT (1150775056789 71)", screen);
            Assert.Contains("75 - Paris", screen);
            Assert.Contains("jean.dupont@example.fr", screen);

            app.Tap("Confirmer");
            app.WaitFor(AppResources.MainHospital_HospitalizationCareSent_Text);
            app.Tap(AppResources.OK);
            // Matched on the beneficiary's insee; the institution number, the activity code for
            // the picked surgery, the admission date, the membership and the copy mail are
            // checked.
            var received = server.Received("PEC", r => (string)r["insee"] == "1150775056789");
            Assert.Equal(750100208, (int)received["finessEtab"]);
            Assert.Equal("CHIR", (string)received["activite"]);
            // The kept date must equal the picked day exactly, with no time part.
            Assert.Equal(admission, (DateTime)received["dateDeb"]);
            Assert.Equal("REN-100245", (string)received["adhesion"]);
            Assert.Equal("jean.dupont@example.fr", (string)received["email"]);
        }
    }
}
