// Stand-in for the insurer's back end data: the seeded data of data.json, the issued tokens, the requests received,
// and the helpers the endpoints of Program.cs share (JSON answers, DataMatrix PNG, distances).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZXing;
using ZXing.Common;

namespace ValtaRen.Server
{
    public class Store
    {
        public JObject Data { get; }
        public string ApiKey => (string)Data["apiKey"];
        public Version MinimumVersion => Version.Parse((string)Data["minimumApiVersion"]);

        readonly ConcurrentDictionary<string, (JObject member, DateTime expiry)> tokens = new ConcurrentDictionary<string, (JObject, DateTime)>();
        readonly List<JObject> requests = new List<JObject>();

        public Store(string path)
        {
            Data = JObject.Parse(File.ReadAllText(path));
            // The cards, refunds and news of the data are dated for its dataYear: they move to the current year.
            int shift = DateTime.Today.Year - (int)Data["dataYear"];
            foreach (var value in Data.Descendants().OfType<JValue>().Where(v => v.Value != null && v.Parent is JProperty p && Regex.IsMatch(p.Name, "^(annee|date(?!_naissance)|libelle_fin_carte|datamatrix_chaine)", RegexOptions.IgnoreCase)).ToList())
                value.Value = value.Type == JTokenType.Integer ? (long)value + shift
                    : value.Type == JTokenType.Date ? ((DateTime)value).AddYears(shift)
                    : Regex.Replace((string)value, @"\b20\d\d\b", m => (int.Parse(m.Value) + shift).ToString());
        }

        public JObject FindMember(string partner, string institution, string login) =>
            Data["members"].Cast<JObject>().FirstOrDefault(m => (string)m["partner"] == partner && ((string)m["institution"] ?? "") == (institution ?? "") && (string)m["login"] == login);

        /// <summary>Partners of hashedPasswordPartners get the SHA-512 of the password, as lowercase hex of its UTF-8 bytes.</summary>
        public bool CheckPassword(JObject member, string password)
        {
            var expected = (string)member["password"];
            if (Data["hashedPasswordPartners"].Values<string>().Contains((string)member["partner"]))
                expected = Convert.ToHexStringLower(SHA512.HashData(Encoding.UTF8.GetBytes(expected)));
            return password == expected;
        }

        public string NewToken(JObject member)
        {
            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            tokens[token] = (member, DateTime.UtcNow.AddMinutes((int)Data["tokenLifetimeMinutes"]));
            return token;
        }

        public JObject MemberOfToken(string token) =>
            token != null && tokens.TryGetValue(token, out var session) && session.expiry > DateTime.UtcNow ? session.member : null;

        /// <summary>Keeps a received request and prints it on one line; returns the id given to it.</summary>
        public string Keep(string kind, JObject body)
        {
            lock (requests)
            {
                requests.Add(body);
                var id = $"{kind}-{requests.Count:D6}";
                Console.WriteLine(new JObject { ["demande"] = id, ["recu"] = body }.ToString(Formatting.None));
                return id;
            }
        }

        /// <summary>The beneficiary of the member with this 15-character INSEE (and birth date, card number when given).</summary>
        public static JToken Beneficiary(JObject member, string insee, DateTime? birthDate, string adherentNumber = null) =>
            member["user"]["cartesTP"].Where(c => adherentNumber == null || (string)c["numero_adherent"] == adherentNumber)
                .SelectMany(c => c["beneficiaires"])
                .FirstOrDefault(b => ((string)b["insee"]).Replace(" ", "") == insee && (birthDate == null || Date((string)b["date_naissance"]) == birthDate.Value.Date));

        public IEnumerable<JToken> AllInstitutions => ((JObject)Data["institutions"]).Properties().SelectMany(p => p.Value);

        public string DepartmentOf(string postalCode) =>
            (string)Data["towns"].FirstOrDefault(t => t["codesPostaux"].Values<string>().Contains(postalCode))?["codeDepartement"]
            ?? postalCode.Substring(0, postalCode.StartsWith("97") ? 3 : 2);

        public static DateTime Date(string ddMMyyyy) => DateTime.ParseExact(ddMMyyyy, "dd-MM-yyyy", CultureInfo.InvariantCulture);

        public static async Task<JObject> Body(HttpRequest request)
        {
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text) as JObject;
        }

        /// <summary>A field of a request body, its name matched case-insensitively (the app sends "Insee", "cleinsee"...).</summary>
        public static JToken Get(JObject body, string name) => body?.GetValue(name, StringComparison.OrdinalIgnoreCase);

        public static IResult Json(object value, int status = 200) =>
            Results.Content(JsonConvert.SerializeObject(value), "application/json; charset=utf-8", null, status);

        public static IResult Text(string value) => Results.Content(value, "text/plain; charset=utf-8");

        public static IResult Error(int status, string message) => Json(new JObject { ["message"] = message }, status);

        /// <summary>Upper case without accents, to compare place names as geo.api.gouv.fr does.</summary>
        public static string Fold(string text) =>
            string.Concat(text.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)).ToUpperInvariant();

        public static double DistanceKm(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double radians(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(radians(latitude2 - latitude1) / 2), 2)
                    + Math.Cos(radians(latitude1)) * Math.Cos(radians(latitude2)) * Math.Pow(Math.Sin(radians(longitude2 - longitude1) / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        /// <summary>A grayscale PNG of the DataMatrix of the chain.</summary>
        public static byte[] DataMatrixPng(string chain)
        {
            var pixels = new BarcodeWriterPixelData { Format = BarcodeFormat.DATA_MATRIX, Options = new EncodingOptions { Width = 240, Height = 240, Margin = 2 } }.Write(chain);
            var rows = new MemoryStream();
            using (var zlib = new ZLibStream(rows, CompressionLevel.Optimal, true))
                for (int y = 0; y < pixels.Height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < pixels.Width; x++)
                        zlib.WriteByte(pixels.Pixels[(y * pixels.Width + x) * 4]);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", BigEndian(pixels.Width).Concat(BigEndian(pixels.Height)).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", rows.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var typeAndData = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length));
            png.Write(typeAndData);
            uint crc = 0xFFFFFFFF;
            foreach (var b in typeAndData)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            png.Write(BigEndian((int)~crc));
        }

        static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
    }
}
