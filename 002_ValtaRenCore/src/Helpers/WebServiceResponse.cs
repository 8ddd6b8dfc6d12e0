/*
 * Carries an HTTP outcome as plain settable values: whether the status counts as success, the
 * status code, the reason phrase and a typed payload, all set together by the constructor.
 */
using System.Net;
using System.Net.Http;

namespace ValtaRen.Core.Helpers
{
    public class WebServiceResponse<T>
    {
        public bool IsSuccessStatusCode { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public T Data { get; set; }
        public string ReasonPhrase { get; set; }

        public WebServiceResponse(bool isSuccessStatusCode, HttpStatusCode statusCode, T data, string reasonPhrase)
        {
            IsSuccessStatusCode = isSuccessStatusCode;
            StatusCode = statusCode;
            Data = data;
            ReasonPhrase = reasonPhrase;
        }
    }
}
