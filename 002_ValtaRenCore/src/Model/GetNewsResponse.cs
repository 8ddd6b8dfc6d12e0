/*
 * Result of a news request: the News item, a numeric code and a message.
 */
namespace ValtaRen.Core.Model
{
    public class GetNewsResponse
    {
        public GetNewsResponse()
        {
        }

        public News News { get; set; }

        public int ResponseCode { get; set; }

        public string ResponseMessage { get; set; }
    }
}
