/*
 * Builds the versioned endpoint URLs of the remote service and passes each call to the base
 * class's GET and POST helpers, which set headers, send the request and wrap the reply in a
 * WebServiceResponse. Login is the only call that reshapes its result: when data comes back,
 * dashes in card, beneficiary and guarantee dates become slashes, and then beneficiaries are
 * numbered by position. TestWebServiceOnline uses Login with an empty UserLogin as a probe. Calls
 * passing true as the token flag read the stored token from the database before sending.
 */
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using System;
using System.Net;
using System.Threading.Tasks;

namespace ValtaRen.Core.Services
{
    public class WebService : WebServiceBase, IWebService
    {
        string versionWS = "v1.0";

        public string WebServiceBaseUrl_Versioned
        {
            // The configured simulation URL and the version are joined with a slash, so a base
            // ending in /api gives /api/v1.0 for every endpoint below.
            get { return string.Format("{0}/{1}", ConfigStaging.WebServiceSimulationURL, versionWS); }
        }

        #region Web Service Call

        public async Task<WebServiceResponse<UserInfoResponse>> Login(UserLogin userLogin)
        {
            var myURI = WebServiceBaseUrl_Versioned + "/login";
            // Passing false sends the request without the token header; the UserLogin is
            // serialized as the JSON body.
            var ws = await postAsync<UserInfoResponse>(myURI, userLogin, false);

            // handleResponse returns Data as default (null) for any non-success status, so the
            // reshaping below runs only on a successful, parsed body.
            if (ws.Data != null)
            {
                changeDateFormat(ws.Data);
                setRanks(ws.Data);
            }
            return ws;
        }

        public async Task<WebServiceResponse<Partner[]>> Partenaires()
        {
            var method = WebServiceBaseUrl_Versioned + "/partenaires";
            return await getAsync<Partner[]>(method, false);
        }

        /// <summary>Checks if we can link to a partner using a datamatrix scanned with barcode or QRcode</summary>
        /// <param name="chainDatamatrix">value of barcode/QRcode that we have scanned: partner ID followed by a code for TP</param>
        public async Task<WebServiceResponse<string>> Datamatrix(string chainDatamatrix)
        {
            // les parties du datamatrix sont separés par un / , un datamatrix pour carte de socctes ressemble à : 1371/M123-92/01-01-2015/O -> on remet les %2F (encodage url d'un slash "/") en /
            var method = WebServiceBaseUrl_Versioned + "/datamatrix/" + Uri.EscapeDataString(chainDatamatrix).Replace("%2F", "/");
            // The first true adds the token header. The second adds an octet-stream Accept header,
            // and the body is then converted to a string as it is, not parsed as JSON.
            return await getAsync<string>(method, true, true);
        }

        public async Task<WebServiceResponse<JobHP[]>> ProfessionnelsSante()
        {
            var method = WebServiceBaseUrl_Versioned + "/professionsPS";
            return await getAsync<JobHP[]>(method, true);
        }

        public async Task<WebServiceResponse<string>> SendCardTP(InfoSendCardTP infosUser)
        {
            var method = WebServiceBaseUrl_Versioned + "/sendCarteTP";
            // The final true makes handleResponse return the raw body text as the string result.
            return await postAsync<string>(method, infosUser, true, true);
        }

        public async Task<WebServiceResponse<SearchResultHP>> SearchHP(SearchHP infosSearchHP)
        {
            var method = WebServiceBaseUrl_Versioned + "/searchPS";
            return await postAsync<SearchResultHP>(method, infosSearchHP, true, false);
        }
        public async Task<bool> TestWebServiceOnline()
        {
            // Network failures and timeouts come back as a WebServiceException, not as false. Any
            // status other than 404, including 401 or 500, counts as online.
            var ws = await Login(new UserLogin());
            // “NotFound” = 404. Means the service is not running
            if (ws.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }
            return true;
        }
        public async Task<WebServiceResponse<Refund[]>> GetRefunds(RefundInfo refundInfo)
        {
            var myURI = WebServiceBaseUrl_Versioned + "/RBT/getDerniers";
            // getAsyncWithRequest sends refundInfo serialized as a JSON body on a GET request.
            return await getAsyncWithRequest<Refund[]>(myURI, refundInfo, true);
        }

        public async Task<WebServiceResponse<string>> SendAskForRefund(AskForRefund askForRefund)
        {
            var myURI = WebServiceBaseUrl_Versioned + "/RBT/createDemande";
            return await postAsync<string>(myURI, askForRefund, true, true);
        }
        public async Task<WebServiceResponse<string>> SendHospitalizationDemand(Hospitalization hospitalization)
        {
            var myURI = WebServiceBaseUrl_Versioned + "/PEC/createDemande";
            // isNotJson keeps its default of false here, so the string result is
            // JSON-deserialized, unlike SendAskForRefund, which returns the raw text.
            return await postAsync<string>(myURI, hospitalization, true);
        }
        public async Task<WebServiceResponse<GetInstitutionsResponse>> GetInstitutionsForBeneficiary(InstitutionsDemand institutionsDemand)
        {
            var myURI = WebServiceBaseUrl_Versioned + "/PEC/etablissementsByBenef";
            return await getAsyncWithRequest<GetInstitutionsResponse>(myURI, institutionsDemand, true);
        }
        public async Task<WebServiceResponse<News>> GetNews(NewsDemand newsDemand)
        {
            var myURI = WebServiceBaseUrl_Versioned + "/actualitesPartenaire";
            return await getAsyncWithRequest<News>(myURI, newsDemand, true);
        }
        #endregion

        #region Private Methods

        private void changeDateFormat(UserInfoResponse userInfoResponse)
        {
            //replace all "-" with "/"
            if (userInfoResponse?.Cards != null)
            {
                foreach (var card in userInfoResponse.Cards)
                {
                    // For example, "aa-bb-cc" becomes "aa/bb/cc". Every dash is replaced, not only
                    // the first.
                    card.UpdateDate = card.UpdateDate?.Replace('-', '/');
                    // Like UpdateDate, a missing date or collection is left as it is.
                    card.ValidityEndDate = card.ValidityEndDate?.Replace('-', '/');
                    card.ValidityStartDate = card.ValidityStartDate?.Replace('-', '/');
                    // A null collection is swapped for an empty array so that the loop simply does
                    // nothing.
                    foreach (var beneficiary in card.Beneficiaries ?? new Beneficiary[0])
                    {
                        beneficiary.BirthDate = beneficiary.BirthDate?.Replace('-', '/');
                        foreach (var gar in beneficiary.Garanties ?? new Garanty[0])
                        {
                            gar.ValidityDate = gar.ValidityDate?.Replace('-', '/');
                        }
                    }
                }
            }
        }

        private void setRanks(UserInfoResponse userInfoResponse)
        {
            if (userInfoResponse?.Cards != null)
            {
                foreach (var card in userInfoResponse.Cards)
                {
                    if (card.Beneficiaries != null)
                    {
                        for (int i = 0; i < card.Beneficiaries.Length; i++)
                        {
                            // Rank follows array order and restarts for each card: the first
                            // beneficiary gets 0, the second 1, and so on.
                            card.Beneficiaries[i].Rank = i; 
                        }
                    }
                }
            }
        }
        #endregion
    }
}
