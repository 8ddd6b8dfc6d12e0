/*
 * Server answer to a hospitalization request, holding its response code as text and a message.
 */
namespace ValtaRen.Core.Model
{
    public class HospitalizationDemandResult
    {
        public HospitalizationDemandResult()
        {
        }

        public string ResponseCode { get; set; }

        public string ResponseMessage { get; set; }
    }
}
