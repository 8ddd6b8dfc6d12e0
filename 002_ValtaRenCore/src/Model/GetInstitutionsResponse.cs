/*
 * Result of an institution lookup: a numeric response code, a message and the institutions found,
 * with no JSON key mapping.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class GetInstitutionsResponse
    {
        public GetInstitutionsResponse()
        {
        }

        public int ResponseCode { get; set; }

        public string Message { get; set; }

        public List<Institution> Institutions { get; set; }
    }
}
