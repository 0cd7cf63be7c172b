// Stand-in for the payslip-delivery API that 004_PmePaieLpdHelper calls (subscription activation, token,
// employee directory and its check, payslip batches), kept in memory. A subscription activates only
// after a test's own call to the stub-only route POST /stub/lpd/subscriptions registered it.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ApiStubs;

public static class Lpd
{
    public record Subscription(string subscriptionId, string activationKey);

    class Salaries
    {
        public required JsonArray Companies;
        public int Polls;
    }

    static readonly ConcurrentDictionary<string, string> subscriptions = new();
    // bearer token -> API key it was handed out with, and its end of validity
    static readonly ConcurrentDictionary<string, (string apiKey, DateTime end)> tokens = new();
    const int tokenSeconds = 3600;
    static readonly ConcurrentDictionary<string, Salaries> directories = new();
    static readonly string[] requiredFields = ["identifier", "firstName", "lastName", "sendingMode"];
    static readonly string[] sendingModes = ["DIGIPOSTE", "MAILEVA", "PRINT"];

    public static void Map(WebApplication app)
    {
        app.MapPost("/stub/lpd/subscriptions", (Subscription s) =>
        {
            subscriptions[s.subscriptionId] = s.activationKey;
            return Results.NoContent();
        });

        app.MapPost("/interco/subscriptions/{id}/validate", async (string id, HttpRequest request) =>
        {
            var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
            if (form == null || !subscriptions.TryGetValue(id, out var key) || key != form["activationKey"])
                return Refused("abonnement ou clé d'activation inconnus");
            string apiKey = Guid.NewGuid().ToString("N");
            return Results.Json(new { apiKey, token = NewToken(apiKey) });
        });

        app.MapGet("/interco/token", (HttpRequest request) =>
            ApiKey(request) is string apiKey ? Results.Json(new { idToken = NewToken(apiKey), expire = tokenSeconds }) : Refused());

        app.MapPut("/interco/annuaire-salaries", async (HttpRequest request) =>
        {
            if (ApiKey(request) == null)
                return Refused();
            var body = await JsonNode.ParseAsync(request.Body);
            if (body?["companies"] is not JsonArray companies)
                return Results.Json(new { statut = "KO", erreur = "companies manquant" }, statusCode: 400);
            string request_id = Guid.NewGuid().ToString();
            directories[request_id] = new Salaries { Companies = companies };
            return Results.Json(new { request_id, statut = "PENDING" });
        });

        app.MapGet("/interco/annuaire-salaries/{request_id}/status", (string request_id, HttpRequest request) =>
        {
            if (ApiKey(request) == null)
                return Refused();
            if (!directories.TryGetValue(request_id, out var directory))
                return Results.Json(new { statut = "KO", erreur = "request_id inconnu" }, statusCode: 404);
            if (Interlocked.Increment(ref directory.Polls) == 1)
                return Results.Json(new { request_id, statut = "PROCESSING" });
            return Results.Json(new { request_id, statut = "DONE", companies = directory.Companies.Select(Check) });
        });

        app.MapPost("/interco/lot-bs", async (HttpRequest request) =>
        {
            if (ApiKey(request) == null)
                return Refused();
            var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
            try
            {
                using var zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(form?["content"].ToString() ?? "")));
                var names = zip.Entries.Select(e => e.FullName).ToArray();
                var manifest = zip.GetEntry("COMPAGNON.json") ?? throw new InvalidDataException("COMPAGNON.json absent du zip");
                var lot = JsonNode.Parse(manifest.Open());
                var missing = (lot?["companies"]?.AsArray() ?? throw new InvalidDataException("companies absent de COMPAGNON.json"))
                    .SelectMany(c => c?["documents"]?.AsArray() ?? [])
                    .Select(d => (string?)d?["fileName"] ?? "")
                    .FirstOrDefault(f => !names.Contains(f));
                if (missing != null)
                    throw new InvalidDataException($"fichier absent du zip : {missing}");
                return Results.Json(new { statut = "OK", request_id = Guid.NewGuid().ToString() });
            }
            catch (Exception e) when (e is FormatException or InvalidDataException or System.Text.Json.JsonException)
            {
                return Results.Json(new { statut = "KO", erreur = e.Message }, statusCode: 400);
            }
        });
    }

    static IResult Refused(string erreur = "clé d'API ou jeton inconnus") =>
        Results.Json(new { statut = "KO", erreur }, statusCode: 401);

    static string NewToken(string apiKey)
    {
        string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
        tokens[token] = (apiKey, DateTime.UtcNow.AddSeconds(tokenSeconds));
        return token;
    }

    /// <summary>
    /// The API key of the call when both it and an unexpired bearer token were handed out together, else null.
    /// </summary>
    static string? ApiKey(HttpRequest request)
    {
        string apiKey = request.Headers["X-Gravitee-Api-Key"].ToString();
        string auth = request.Headers.Authorization.ToString();
        return auth.StartsWith("Bearer ") && tokens.TryGetValue(auth[7..], out var t) && t.apiKey == apiKey && t.end > DateTime.UtcNow ? apiKey : null;
    }

    /// <summary>
    /// Checks one company of a stored directory: its siret, then each employee field by field.
    /// </summary>
    static object Check(JsonNode? company)
    {
        string siret = (string?)company?["siret"] ?? "";
        var seen = new HashSet<string>();
        var employees = new List<object>();
        foreach (var employee in company?["employees"]?.AsArray() ?? [])
        {
            var anomalies = new List<object>();
            string Field(string name) => employee?[name]?.ToString() ?? "";
            foreach (var name in requiredFields.Where(n => Field(n).Trim() == ""))
                anomalies.Add(Anomaly(name, "champ obligatoire manquant", missing: true));
            if (Field("sendingMode") != "" && !sendingModes.Contains(Field("sendingMode")))
                anomalies.Add(Anomaly("sendingMode", "valeur attendue : " + string.Join(", ", sendingModes), invalid: true));
            if (Field("email") != "" && !Regex.IsMatch(Field("email"), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                anomalies.Add(Anomaly("email", "adresse e-mail invalide", invalid: true));
            if (Field("identifier") != "" && !seen.Add(Field("identifier")))
                anomalies.Add(Anomaly("identifier", "identifiant en doublon", duplicate: true));
            if (anomalies.Count > 0)
                employees.Add(new { identifier = Field("identifier"), anomalies });
        }
        string? error = !Regex.IsMatch(siret, @"^\d{14}$") ? "siret invalide"
            : employees.Count > 0 ? "salariés en anomalie" : null;
        return new { siret, success = error == null ? "true" : "false", code = error == null ? "OK" : "KO", error, employees };
    }

    static object Anomaly(string nomChamp, string detail, bool missing = false, bool invalid = false, bool duplicate = false) => new
    {
        nomChamp,
        champManquant = missing.ToString().ToLowerInvariant(),
        champInvalide = invalid.ToString().ToLowerInvariant(),
        champInvalideDetail = $"{nomChamp} : {detail}",
        doublon = duplicate.ToString().ToLowerInvariant(),
    };
}
