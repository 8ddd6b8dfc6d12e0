using ValtaRen.Core.Helpers;
using ValtaRen.Core.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Interface pour le service API Géo
    /// </summary>
    public interface IApiGeoService
    { 
        /// <summary>
        /// Mise à jour des départements
        /// </summary>
        Task<WebServiceResponse<List<Department>>> UpdateDepartments(string enteredCharactersDpt);

        /// <summary>
        /// Mise à jour des communes
        /// </summary>
        Task<WebServiceResponse<List<City>>> UpdateCities(string enteredCharactersDpt);

    }
}
