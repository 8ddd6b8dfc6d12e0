/*
 * Department with a code, name and region number, built from JSON or by the three-argument
 * constructor.
 */
using Newtonsoft.Json;

namespace ValtaRen.Core.Model
{
    public class Department
    {
        public Department()
        {
        }

        public Department(string code, string name, int region)
        {
            DepartmentCode = code;
            DepartmentName = name;
            RegionCode = region;
        }

        [JsonProperty("code")]
        public string DepartmentCode { get; set; }

        [JsonProperty("nom")]
        public string DepartmentName { get; set; }

        [JsonProperty("codeRegion")]
        public int RegionCode { get; set; }

        /// <summary>
        /// Formats as "code - name": code "35" and name "X" give "35 - X".
        /// </summary>
        public override string ToString()
        {
            return $"{DepartmentCode:D2} - {DepartmentName}";
        }
    }
}
