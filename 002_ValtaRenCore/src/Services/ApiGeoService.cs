/*
 * Looks up departments or cities from the configured geo API as the user types. Each public method
 * asks SelectUriFormat for a query template, picked by whether the input starts with a digit. It
 * then sends a GET through the inherited getAsync, typed to a list of results. When no template
 * comes back, the method returns null rather than a response, so callers must check for null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Interfaces;
using System.Text.RegularExpressions;
using ValtaRen.Core.Model;

namespace ValtaRen.Core.Services
{
    public class ApiGeoService : WebServiceBase, IApiGeoService
    {
        public enum PlaceToFind
        {
            Department,
            City
        }

        public ApiGeoService()
        {
        }

        public async Task<WebServiceResponse<List<Department>>> UpdateDepartments(string enteredCharactersDpt)
        {
            // The format is chosen from the input, and the same input, escaped for a URL, is then
            // substituted into the {0} placeholder.
            string uri = SelectUriFormat(enteredCharactersDpt, PlaceToFind.Department);
            if (!String.IsNullOrWhiteSpace(uri))
            {
                // Escaping keeps spaces, accents and '&' in the typed text from breaking the query
                // string; for example 'Saint Denis' becomes 'Saint%20Denis'.
                string formattedUri = string.Format(uri, Uri.EscapeDataString(enteredCharactersDpt));
                return await getAsync<List<Department>>(formattedUri, false, false);
            }

            return null;
        }

        public async Task<WebServiceResponse<List<City>>> UpdateCities(string enteredCharactersDpt)
        {
            string uri = SelectUriFormat(enteredCharactersDpt, PlaceToFind.City);
            if (!String.IsNullOrWhiteSpace(uri))
            {
                string formattedUri = string.Format(uri, Uri.EscapeDataString(enteredCharactersDpt));
                return await getAsync<List<City>>(formattedUri, false, false);
            }

            return null;
        }

        private string SelectUriFormat(string enteredCharacters, PlaceToFind placeToFind)
        {
            // True when the first character is a digit, whatever follows: '75' or '7a' picks the
            // code query, 'Paris' picks the name query. A null input makes Regex.IsMatch throw.
            bool ContainsOnlyDigits = Regex.IsMatch(enteredCharacters, @"^\d");

            switch (placeToFind)
            {
                case PlaceToFind.Department:
                    if (!ContainsOnlyDigits)
                        return ConfigStaging.GeoApiURL + "/departements?nom={0}";
                    else
                        return ConfigStaging.GeoApiURL + "/departements?code={0}";

                case PlaceToFind.City:
                    if (!ContainsOnlyDigits)
                        return ConfigStaging.GeoApiURL + "/communes?nom={0}";
                    else
                        return ConfigStaging.GeoApiURL + "/communes?codePostal={0}";
            }

            return String.Empty;
        }
    }
}
