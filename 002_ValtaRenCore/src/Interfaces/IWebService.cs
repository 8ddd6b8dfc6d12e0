using ValtaRen.Core.Helpers;
using ValtaRen.Core.Model;
using System.Threading.Tasks;

namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Web service de connexion d'un utilisateur
    /// </summary>
    public interface IWebService
    {
        /// <summary>
        /// Demande de connexion
        /// </summary>
        /// <param name="userLogin">Modèle de la connexion</param>
        Task<WebServiceResponse<UserInfoResponse>> Login(UserLogin userLogin);

        /// <summary>
        /// Liste des partenaires
        /// </summary>
        Task<WebServiceResponse<Partner[]>> Partenaires();

        /// <summary>
        /// Datamatrix
        /// </summary>
        Task<WebServiceResponse<string>> Datamatrix(string chainDatamatrix);

        /// <summary>
        /// Liste des professionnels de santé proposés par un partenaire
        /// </summary>
        Task<WebServiceResponse<JobHP[]>> ProfessionnelsSante();

        /// <summary>
        /// Envoi de la demande de carte TP
        /// </summary>
        Task<WebServiceResponse<string>> SendCardTP(InfoSendCardTP infosUser);

        /// <summary>
        /// Recherche de professionnels de la santé
        /// </summary>
        Task<WebServiceResponse<SearchResultHP>> SearchHP(SearchHP infosSearchHP);

        /// <summary>
        /// Test si ça répond : vérifie si le service est joignable
        /// </summary>
        Task<bool> TestWebServiceOnline();

        /// <summary>
        /// Demande de liste de remboursements
        /// </summary>
        Task<WebServiceResponse<Refund[]>> GetRefunds(RefundInfo refundInfo);

        /// <summary>
        /// Demande de nouveau remboursement
        /// </summary>
        Task<WebServiceResponse<string>> SendAskForRefund(AskForRefund askForRefundInfos);

        /// <summary>
        /// Demande de liste d'actualités utilisateur
        /// </summary>
        Task<WebServiceResponse<News>> GetNews(NewsDemand newsDemand);

        /// <summary>
        /// Demande de liste d'établissements de soins partenaires
        /// </summary>
        Task<WebServiceResponse<GetInstitutionsResponse>> GetInstitutionsForBeneficiary(InstitutionsDemand institutionsDemand);

        /// <summary>
        /// Demande de PEC Hospitalisation
        /// </summary>
        Task<WebServiceResponse<string>> SendHospitalizationDemand(Hospitalization hospitalization);
    }
}
