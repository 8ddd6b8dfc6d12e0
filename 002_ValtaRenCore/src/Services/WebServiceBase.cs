using ValtaRen.Core.Interfaces;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using ValtaRen.Core.Helpers;
using ValtaRen.Core.Model;
using ValtaRen.Core.Resources;
using MvvmCross.Platform;

namespace ValtaRen.Core.Services
{
    public class WebServiceBase
    {
        #region Properties
        public IConfigurationSettings ConfigStaging => Mvx.Resolve<IConfigurationSettings>();
        public ITokenService TokenService => Mvx.GetSingleton<ITokenService>();
        #endregion

        #region Private methods

        /// <summary>
        /// A new HttpClient is built for each call, and callers dispose it through using.
        /// </summary>
        private HttpClient buildClient(bool isTokenIncluded)
        {
            string apikey = "apiKey";
            string language = "lang";

            var client = new HttpClient();
            client.DefaultRequestHeaders.Add(apikey, ConfigStaging.WebServiceAPIKey);
            // Language header, e.g. "fr" for the French UI culture.
            client.DefaultRequestHeaders.Add(language, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower());

            if(isTokenIncluded)
            {
                // Reads the token from the local database on every authenticated call.
                client.DefaultRequestHeaders.Add("token", TokenService.GetTokenValue());
            }

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // HttpTimeOutDuration is read as milliseconds.
            client.Timeout = TimeSpan.FromMilliseconds(Mvx.GetSingleton<IConfigurationSettings>().HttpTimeOutDuration);

            return client;
        }

        #endregion

        #region Public methods

        #region http REST request

        #region GET

        public async Task<WebServiceResponse<T>> getAsyncWithRequest<T>(string uriString, object request, bool isTokenRequired, bool isOctetStream = false)
        {
            try
            {
                using (var client = buildClient(isTokenRequired))
                {
                    StringContent content = toStringContent(request);

                    var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Get, new Uri(uriString)) { Content = content });

                    return await handleResponse<T>(response, isOctetStream);
                }
            }
            catch (Exception ex)
            {
                throw new WebServiceException("Error in postAsync for uri=" + uriString, ex);
            }
        }
        /// <summary>
        /// Appelle une methode GET du serveur Web
        /// </summary>
        /// <typeparam name="T">Type de données attendu pour la réponse</typeparam>
        /// <param name="uriString">URL de la methode du WebService</param>
        /// <param name="isTokenIncluded">Transmission (ou pas) du token avec la requête. Ce token est un element integrant la vérification des données envoyées aux services (Meme anonyme)</param>
        /// <param name="isOctetStream">Force l'header à accepter/transmettre un Mime-Type type de MIME application/octet-stream.
        /// Attention, ne pas confondre cet element avec la serialisation d'octets de la reponse d'un appel au WebService. Le parametre isOctetStream est un type Mime de parametrage d'appel.
        /// </param>
        /// <returns>La réponse du WebService</returns>
        public async Task<WebServiceResponse<T>> getAsync<T>(string uriString, bool isTokenIncluded, bool isOctetStream = false)
        {
            try
            {
                using (var client = buildClient(isTokenIncluded))
                {
                    if (isOctetStream)
                    {
                        // Adds octet-stream to the Accept header alongside the application/json
                        // that buildClient already set.
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/octet-stream"));
                    }

                    var response = await client.GetAsync(new Uri(uriString));

                    return await handleResponse<T>(response, isOctetStream);
                }
            }
            catch (Exception ex)
            {
                throw new WebServiceException("Error in getAsync for uri=" + uriString, ex);
            }
        }
        #endregion

        #region POST/PUT/Delete
        /// <summary>
        /// Appelle une methode DELETE du serveur Web
        /// </summary>
        /// <typeparam name="T"> Type de données attendu pour la réponse</typeparam>
        /// <param name="uriString">URL de la methode du WebService</param>
        /// <param name="isTokenIncluded">Transmission (ou pas) du token avec la requête. Ce token est un element integrant la vérification des données envoyées aux services (Meme anonyme)</param>
        /// <returns>La réponse du WebService</returns>
        public async Task<WebServiceResponse<T>> deleteAsync<T>(string uriString, bool isTokenIncluded)
        {
            try
            {
                using (var client = buildClient(isTokenIncluded))
                {
                    var response = await client.DeleteAsync(new Uri(uriString));

                    return await handleResponse<T>(response);
                }
            }
            catch (Exception ex)
            {
                throw new WebServiceException("Error in deleteAsync for uri=" + uriString, ex);
            }
        }


        /// <summary>
        /// Appelle une methode POST du serveur Web
        /// </summary>
        /// <typeparam name="T"> Type de données attendu pour la réponse</typeparam>
        /// <param name="uriString">URL de la methode du WebService</param>
        /// <param name="request">La requête pour WebService</param>
        /// <param name="isTokenIncluded">Transmission (ou pas) du token avec la requête. Ce token est un element integrant la vérification des données envoyées aux services (Meme anonyme)</param>
        /// <param name="isNotJson">Indiquer si la réponse est en type {"data":"valeur"} ou simplement valeur</param>
        /// <returns>La réponse du WebService</returns>
        public async Task<WebServiceResponse<T>> postAsync<T>(string uriString, object request, bool isTokenIncluded, bool isNotJson = false)
        {
            try
            {
                using (var client = buildClient(isTokenIncluded))
                {
                    // The request object is serialized to a JSON body in UTF-8.
                    var response = await client.PostAsync(new Uri(uriString), toStringContent(request));

                    return await handleResponse<T>(response, isNotJson);
                }
            }
            catch (Exception ex)
            {
                throw new WebServiceException("Error in postAsync for uri=" + uriString, ex);
            }
        }

        public async Task<WebServiceResponse<T>> putAsync<T>(string uriString, object request, bool isTokenIncluded)
        {
            try
            {
                using (var client = buildClient(isTokenIncluded))
                {
                    var response = await client.PutAsync(new Uri(uriString), toStringContent(request));

                    return await handleResponse<T>(response);
                }
            }
            catch (Exception ex)
            {
                throw new WebServiceException("Error in putAsync for uri=" + uriString, ex);
            }
        }
     
        #endregion
        #endregion

        #region private

        /// <summary>
        /// Transforme une requête en StringContent
        /// </summary>
        /// <param name="request">Requête a transformer</param>
        /// <returns>Le StringContent, la requête, prete a etre envoyer par un post</returns>
        private StringContent toStringContent(object request)
        {
            return new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Traite la réponse du Web Service
        /// </summary>
        /// <param name="response">La réponse du Webservice</param>
        /// <param name="isNotJson">Indiquer si la réponse est en type {"data":"valeur"} ou simplement valeur</param>
        /// <returns>La réponse de la requête</returns>
        protected async Task<WebServiceResponse<T>> handleResponse<T>(HttpResponseMessage response, bool isNotJson = false)
        {
            if (response.IsSuccessStatusCode)
            {
                var data = response.Content.ReadAsByteArrayAsync().Result;
                string deserializedResult;
                // The body is decoded as UTF-8 only when the server declares that charset, in any
                // case. Every other case, a body without a content type included, is decoded as
                // ISO-8859-1 from the raw bytes.
                if (string.Equals(response.Content.Headers.ContentType?.CharSet, "utf-8", StringComparison.OrdinalIgnoreCase))
                {
                    deserializedResult = await response.Content.ReadAsStringAsync();
                }
                else
                {
                    deserializedResult = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(data, 0, data.Length);
                }

                try
                {
                    T DataResult = default(T);
                    if (isNotJson)
                    {
                        // In raw mode the whole body text is converted to T, so T must be a type
                        // convertible from a string, such as string.
                        DataResult = (T)Convert.ChangeType(deserializedResult, typeof(T));
                    }
                    else
                    {
                        DataResult = JsonConvert.DeserializeObject<T>(deserializedResult);
                    }
                    return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, DataResult, response.ReasonPhrase);
                }
                catch (Exception e)
                {
                    Mvx.Trace(MvvmCross.Platform.Platform.MvxTraceLevel.Warning, "Deserialization of response with code 200 (OK) failed. Response : " + deserializedResult + ". Exception : " + e.ToString());
                    // A body that cannot be parsed on a success status is logged and thrown as
                    // WebServiceException. The catch in the calling method then wraps it a second
                    // time.
                    throw new WebServiceException(AppResources.ServerUnexpectedResponse, e);
                }
            }
            else if (response.StatusCode == HttpStatusCode.InternalServerError)
            {
                var deserializedResult = await response.Content.ReadAsStringAsync();
                try
                {
                    Error DataResult = JsonConvert.DeserializeObject<Error>(deserializedResult);
                    // For 500, 402 and 301, a parseable Error body supplies the message shown to
                    // the caller, and Data stays default.
                    return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, default(T), DataResult.Message);
                }
                catch (Exception e)
                {
                    Mvx.Trace(MvvmCross.Platform.Platform.MvxTraceLevel.Warning, "Deserialization of response with code 500 (InternalServerError) failed. Response : " + deserializedResult + ". Exception : " + e.ToString());
                    return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, default(T), AppResources.ServerInternalErrorNoDetail);
                }
            }
            else if (response.StatusCode == HttpStatusCode.PaymentRequired)
            {
                var deserializedResult = await response.Content.ReadAsStringAsync();
                try
                {
                    Error DataResult = JsonConvert.DeserializeObject<Error>(deserializedResult);
                    return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, default(T), DataResult.Message);
                }
                catch (Exception e)
                {
                    Mvx.Trace(MvvmCross.Platform.Platform.MvxTraceLevel.Warning, "Deserialization of response with code 402 (InternalServerError) failed. Response : " + deserializedResult + ". Exception : " + e.ToString());
                    return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, default(T), AppResources.ServerInternalErrorNoDetail);
                }
            }
            else if (response.StatusCode == HttpStatusCode.Moved)
            {
                var deserializedResult = await response.Content.ReadAsStringAsync();
                try
                {
                    Error DataResult = JsonConvert.DeserializeObject<Error>(deserializedResult);
                    return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, default(T), DataResult.Message);
                }
                catch (Exception e)
                {
                    Mvx.Trace(MvvmCross.Platform.Platform.MvxTraceLevel.Warning, "Deserialization of response with code 301 (Moved Permanently = Api Version Obsolete) failed. Response : " + deserializedResult + ". Exception : " + e.ToString());
                    return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, default(T), AppResources.ServerInternalErrorNoDetail);
                }
            }
            // Any other failure status is returned without throwing, with the HTTP reason phrase
            // as the message.
            return new WebServiceResponse<T>(response.IsSuccessStatusCode, response.StatusCode, default(T), response.ReasonPhrase);
        }
        #endregion

        #endregion
    }
}
