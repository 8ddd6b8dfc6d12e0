// Stand-in for the insurer's REST back end (<base>/v1.0/...) and for geo.api.gouv.fr (/departements, /communes),
// answering from the seeded data of data.json. Listens on --urls, else VALTAREN_SERVER_URL, else http://127.0.0.1:5080.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using ValtaRen.Server;
using static ValtaRen.Server.Store;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(builder.Configuration["urls"] ?? Environment.GetEnvironmentVariable("VALTAREN_SERVER_URL") ?? "http://127.0.0.1:5080");
var app = builder.Build();
var store = new Store(Path.Combine(AppContext.BaseDirectory, "data.json"));

app.Use(async (context, next) =>
{
    try
    {
        await next(context);
    }
    catch (Exception e)
    {
        await Error(500, "Requête invalide : " + e.Message).ExecuteAsync(context);
    }
});
// Every request, the /departements and /communes ones included, needs the apiKey header or gets
// 401, whereas geo.api.gouv.fr takes no key.
app.Use(async (context, next) =>
{
    if (context.Request.Headers["apiKey"] != store.ApiKey)
        await Error(401, "Application non autorisée.").ExecuteAsync(context);
    else
        await next(context);
});

// The app sends no version of its own: the "v1.0" of its paths is compared with minimumApiVersion; 301 carries no Location.
var api = app.MapGroup("/v{version}").AddEndpointFilter(async (context, next) =>
    Version.TryParse((string)context.HttpContext.GetRouteValue("version"), out var version) && version >= store.MinimumVersion
        ? await next(context)
        : Error(301, "Cette version de l'application n'est plus prise en charge, veuillez la mettre à jour."));

api.MapPost("/login", async (HttpContext context) =>
{
    var body = await Body(context.Request);
    string partner = (string)Get(body, "id_partenaire"), login = (string)Get(body, "identifiant"), password = (string)Get(body, "mot_de_passe");
    if (string.IsNullOrEmpty(partner) || string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password))
        return Error(400, "Identifiant, mot de passe et partenaire sont obligatoires.");
    var member = store.FindMember(partner, (string)Get(body, "id_institution"), login);
    if (member == null)
        return Error(404, "Utilisateur inconnu.");
    if (!store.CheckPassword(member, password))
        return Error(403, "Identifiant ou mot de passe incorrect.");
    if (!member["user"]["cartesTP"].Any(c => Date((string)c["date_fin_validite"]) >= DateTime.Today && c["beneficiaires"].Any(b => b["garanties"].Any())))
        return Error(406, "Aucune garantie en cours pour cet adhérent.");
    var user = (JObject)member["user"].DeepClone();
    user.AddFirst(new JProperty("token", store.NewToken(member)));
    return Json(user);
});

api.MapGet("/partenaires", () => Json(store.Data["partners"]));

var secured = api.MapGroup("").AddEndpointFilter(async (context, next) =>
{
    var member = store.MemberOfToken(context.HttpContext.Request.Headers["token"]);
    if (member == null)
        return Error(401, "Session expirée, veuillez vous reconnecter.");
    context.HttpContext.Items["member"] = member;
    return await next(context);
});
JObject Member(HttpContext context) => (JObject)context.Items["member"];

secured.MapGet("/datamatrix/{**chain}", (HttpContext context, string chain) =>
    Member(context)["user"]["cartesTP"].Any(c => (string)c["datamatrix_chaine"] == chain)
        ? Text(Convert.ToBase64String(DataMatrixPng(chain)))
        : Error(404, "Datamatrix inconnu."));

secured.MapGet("/professionsPS", () => Json(store.Data["jobs"]));

secured.MapPost("/sendCarteTP", async (HttpContext context) =>
{
    var body = await Body(context.Request);
    string insee = (string)Get(body, "insee"), birthDate = (string)Get(body, "date_naissance"), adherentNumber = (string)Get(body, "numero_adherent");
    if (body == null || insee == null || birthDate == null || adherentNumber == null || Get(body, "date_debut_validite") == null || Get(body, "date_fin_validite") == null)
        return Error(400, "Demande incomplète.");
    var idPS = (int?)Get(body, "id_PS") ?? 0;
    var professional = store.Data["healthProfessionals"].FirstOrDefault(h => (string)h["id"] == idPS.ToString());
    if (idPS != 0 && professional == null)
        return Error(404, "Professionnel de santé inconnu.");
    var email = (string)Get(body, "email_PS");
    if (!((string.IsNullOrEmpty(email) ? (string)professional?["email"] : email)?.Contains('@') ?? false))
        return Error(400, "Adresse e-mail du professionnel de santé invalide.");
    if (Beneficiary(Member(context), insee, Date(birthDate), adherentNumber) == null)
        return Error(404, "Bénéficiaire inconnu.");
    return Text(store.Keep("TP", body));
});

secured.MapPost("/searchPS", async (HttpContext context) =>
{
    var body = await Body(context.Request);
    if (!((int?)Get(body, "rayon") > 0))
        return Error(400, "Recherche incomplète.");
    double latitude = (double?)Get(body, "lat") ?? 0, longitude = (double?)Get(body, "long") ?? 0;
    int radius = (int)Get(body, "rayon");
    string place = (string)Get(body, "lieu"), jobCode = (string)Get(body, "code_libelle_profession");
    var professions = Get(body, "professions") as JArray ?? new JArray();
    var found = store.Data["healthProfessionals"].Select(h => (professional: h, km: DistanceKm(latitude, longitude, (double)h["lat"], (double)h["long"]))).ToList();
    // Keeps the professionals whose profession is the label of a job that matches.
    void keepJobs(Func<JToken, bool> match)
    {
        var wanted = store.Data["jobs"].Where(match).Select(j => (string)j["libelle_profession"]).ToList();
        found = found.Where(f => wanted.Contains((string)f.professional["profession"])).ToList();
    }
    if (professions.Count > 0)
        keepJobs(j => professions.Any(p => (string)p["code_specialite"] == (string)j["code_specialite"] && (string)p["code_categorie"] == (string)j["code_categorie"]));
    if (!string.IsNullOrEmpty(jobCode))
        keepJobs(j => (string)j["code_libelle_profession"] == jobCode);
    if (!string.IsNullOrEmpty(place))
        found = found.Where(f => place.Length == 5 && place.All(char.IsDigit)
            ? (string)f.professional["code_postal"] == place
            : store.DepartmentOf((string)f.professional["code_postal"]) == place).ToList();
    else
    {
        // Nothing within the radius: it is widened up to 1000 km and the radius used is returned.
        while (!found.Any(f => f.km <= radius) && radius < 1000)
            radius = Math.Min(radius * 2, 1000);
        found = found.Where(f => f.km <= radius).OrderBy(f => f.km).ToList();
    }
    if (found.Count == 0)
        return Error(404, "Aucun professionnel de santé trouvé.");
    return Json(new JObject { ["rayon"] = radius, ["resultat"] = new JArray(found.Select(f => f.professional)) });
});

secured.MapGet("/RBT/getDerniers", async (HttpContext context) =>
{
    var body = await Body(context.Request);
    var insee = (string)Get(body, "insee") + (string)Get(body, "cleInsee");
    if (insee.Length != 15 || Get(body, "dateNai") == null)
        return Error(400, "Bénéficiaire incomplet.");
    if (Beneficiary(Member(context), insee, (DateTime)Get(body, "dateNai")) == null)
        return Error(404, "Bénéficiaire inconnu.");
    return Json(store.Data["refunds"][insee] ?? new JArray());
});

secured.MapPost("/RBT/createDemande", async (HttpContext context) =>
{
    var body = await Body(context.Request);
    var insee = (string)Get(body, "insee") + (string)Get(body, "cleInsee");
    if (insee.Length != 15 || Get(body, "dateNai") == null || string.IsNullOrEmpty((string)Get(body, "acte")) || string.IsNullOrEmpty((string)Get(body, "number"))
        || ((DateTime?)Get(body, "dateSoin") ?? DateTime.MinValue) == DateTime.MinValue || !((double?)Get(body, "montantRestantCharge") > 0))
        return Error(400, "Demande de remboursement incomplète.");
    if (Beneficiary(Member(context), insee, (DateTime)Get(body, "dateNai")) == null)
        return Error(404, "Bénéficiaire inconnu.");
    return Text(store.Keep("RBT", body));
});

secured.MapPost("/PEC/createDemande", async (HttpContext context) =>
{
    var body = await Body(context.Request);
    var insee = (string)Get(body, "insee") + (string)Get(body, "cleinsee");
    var finess = (int?)Get(body, "finessEtab");
    string activity = (string)Get(body, "activite"), adherentNumber = (string)Get(body, "adhesion");
    if (insee.Length != 15 || finess == null || activity == null || adherentNumber == null || Get(body, "dateNai") == null
        || ((DateTime?)Get(body, "dateDeb") ?? DateTime.MinValue) == DateTime.MinValue || string.IsNullOrEmpty((string)Get(body, "utilCreation")))
        return Error(400, "Demande de prise en charge incomplète.");
    var institution = store.AllInstitutions.FirstOrDefault(i => (int)i["finess"] == finess);
    if (institution == null)
        return Error(404, "Établissement inconnu.");
    if (!institution["activites"].Any(a => (string)a["code"] == activity))
        return Error(400, "Activité inconnue dans cet établissement.");
    if (Beneficiary(Member(context), insee, (DateTime)Get(body, "dateNai"), adherentNumber) == null)
        return Error(404, "Bénéficiaire inconnu.");
    return Json(store.Keep("PEC", body));
});

secured.MapGet("/PEC/etablissementsByBenef", async (HttpContext context) =>
{
    var body = await Body(context.Request);
    var insee = (string)Get(body, "Insee") + (string)Get(body, "cleInsee");
    var department = (string)Get(body, "departement");
    if (insee.Length != 15 || Get(body, "dateNai") == null || string.IsNullOrEmpty(department))
        return Error(400, "Demande d'établissements incomplète.");
    if (Beneficiary(Member(context), insee, (DateTime)Get(body, "dateNai")) == null)
        return Error(404, "Bénéficiaire inconnu.");
    return Json(new JObject { ["ResponseCode"] = 0, ["Message"] = "", ["Institutions"] = store.Data["institutions"][department] ?? new JArray() });
});

// The app's "mutuelle" is its local card id, so the news are those of the token owner's partner.
secured.MapGet("/actualitesPartenaire", (HttpContext context) =>
    store.Data["news"][(string)Member(context)["partner"]] is JToken news ? Json(news) : Error(404, "Aucune actualité."));

// Only nom and code are read, and each department is returned as stored in data.json;
// geo.api.gouv.fr also takes a fields parameter that chooses the properties returned.
app.MapGet("/departements", (string nom, string code) =>
    Json(store.Data["departments"].Where(d => (code == null || (string)d["code"] == code) && (nom == null || Fold((string)d["nom"]).Contains(Fold(nom))))));

// Only nom and codePostal are read, and nom matches as an accent-blind and case-blind substring in
// data order, whereas geo.api.gouv.fr also takes fields and limit and scores name matches by
// relevance.
app.MapGet("/communes", (string nom, string codePostal) =>
    Json(store.Data["towns"].Where(t => (codePostal == null || t["codesPostaux"].Values<string>().Contains(codePostal)) && (nom == null || Fold((string)t["nom"]).Contains(Fold(nom))))));

app.Run();
