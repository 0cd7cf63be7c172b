// Stand-in for the EDI data services that 003's TauxATHelper and BpijHelper call (Dev root http://127.0.0.1:3000/).
// Every call needs "Authorization: Bearer <token>" with a token, else 401.
// Taux AT, api/tauxat/v1/: POST crm?siret=S (14 digits, else 400) stores a ticket and answers {ticketId, parameters};
// GET crm/{ticketId} answers "running" on the first poll, then "done" with three notices computed from the siret
// (regime, fraction, a rate from its digits), the file content in base64 compressed as Compression says: none,
// deflate, gzip. Unknown ticket: 404.
// BPIJ, api/bpij/v1/: GET list?siretDeclarant&nomDeclarant&prenomDeclarant&sirets=S1,S2&dateDebut&dateFin
// (yyyy-MM-dd) lists, per siret asked, the statements published in the period (OK), or KO with a message for a
// malformed or unknown siret; a missing declarant is 400. GET file/{fileToken} gives one statement (404 if unknown).
// Seed: the statements of Seed below, three for 12345678900011 (2026-01-05, 2026-02-05, 2026-03-05), one for
// 98765432100022 (2026-01-20), each with a token made at start.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

public static class EdiDataServices
{
    private static readonly ConcurrentDictionary<string, (string Siret, int Polls)> Tickets = new();

    private static readonly (string Siret, DateTime Publication, string Token)[] Seed =
    {
        ("12345678900011", new DateTime(2026, 1, 5), Guid.NewGuid().ToString("N")),
        ("12345678900011", new DateTime(2026, 2, 5), Guid.NewGuid().ToString("N")),
        ("12345678900011", new DateTime(2026, 3, 5), Guid.NewGuid().ToString("N")),
        ("98765432100022", new DateTime(2026, 1, 20), Guid.NewGuid().ToString("N")),
    };

    private static bool IsSiret(string? siret) => siret != null && Regex.IsMatch(siret, "^[0-9]{14}$");

    public static void Map(WebApplication app)
    {
        var tauxAt = app.MapGroup("/api/tauxat/v1").AddEndpointFilter(HrErm.RequireBearer);
        tauxAt.MapPost("/crm", (string? siret) =>
        {
            if (!IsSiret(siret))
                return Results.BadRequest("siret invalide");
            var ticketId = Guid.NewGuid().ToString("N");
            Tickets[ticketId] = (siret!, 0);
            return Results.Ok(new { ticketId, parameters = new { siret } });
        });
        tauxAt.MapGet("/crm/{ticketId}", (string ticketId) =>
        {
            if (!Tickets.TryGetValue(ticketId, out var ticket))
                return Results.NotFound();
            Tickets[ticketId] = (ticket.Siret, ticket.Polls + 1);
            var parameters = new { siret = ticket.Siret };
            if (ticket.Polls == 0)
                return Results.Ok(new { ticketId, parameters, status = "running", count = 0, data = Array.Empty<object>() });
            var data = new[] { "none", "deflate", "gzip" }.Select((compression, i) => Notice(ticket.Siret, ticketId, i + 1, compression)).ToArray();
            return Results.Ok(new { ticketId, parameters, status = "done", count = data.Length, data });
        });

        var bpij = app.MapGroup("/api/bpij/v1").AddEndpointFilter(HrErm.RequireBearer);
        bpij.MapGet("/list", (string? siretDeclarant, string? nomDeclarant, string? prenomDeclarant, string? sirets, DateTime dateDebut, DateTime dateFin) =>
        {
            if (!IsSiret(siretDeclarant) || string.IsNullOrEmpty(nomDeclarant) || string.IsNullOrEmpty(prenomDeclarant))
                return Results.BadRequest("déclarant manquant ou invalide");
            var declares = (sirets ?? "").Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries).Select(siret =>
                !IsSiret(siret) ? new { siret, status = "KO", message = "siret invalide", bpijItems = Array.Empty<object>() }
                : !Seed.Any(s => s.Siret == siret) ? new { siret, status = "KO", message = "siret inconnu", bpijItems = Array.Empty<object>() }
                : new { siret, status = "OK", message = "", bpijItems = Seed.Where(s => s.Siret == siret && s.Publication >= dateDebut && s.Publication <= dateFin)
                    .Select(s => (object)new { publication = s.Publication.ToString("yyyy-MM-ddTHH:mm:ss"), fileToken = s.Token }).ToArray() }).ToArray();
            return Results.Ok(new { declarant = new { siret = siretDeclarant, declares }, currentPage = 1, countPage = 1 });
        });
        bpij.MapGet("/file/{fileToken}", (string fileToken) =>
        {
            var statement = Seed.FirstOrDefault(s => s.Token == fileToken);
            return statement.Token == null ? Results.NotFound()
                : Results.Text($"Bordereau de paiement des indemnités journalières\nSIRET {statement.Siret}\nPublié le {statement.Publication:dd/MM/yyyy}\n");
        });
    }

    /// <summary>
    /// One notice of the siret: its text, compressed as asked, in base64.
    /// </summary>
    private static object Notice(string siret, string ticketId, int fraction, string compression)
    {
        var rate = (siret.Sum(c => c - '0') * fraction % 500) / 100m + 0.5m;
        var content = Encoding.UTF8.GetBytes($"Notification de taux AT/MP\nSIRET {siret}\nRégime général, fraction {fraction}\nTaux {rate:0.00} %\n");
        var packed = new MemoryStream();
        using (Stream zip = compression == "gzip" ? new GZipStream(packed, CompressionLevel.Optimal) : compression == "deflate" ? new DeflateStream(packed, CompressionLevel.Optimal) : packed)
            zip.Write(content);
        return new
        {
            idEnvoi = $"{ticketId}-{fraction}",
            datePublication = DateTime.Today.ToString("yyyy-MM-dd"),
            regime = "RG",
            fraction = fraction.ToString(),
            resultat = "disponible",
            compression,
            fileName = $"TauxAT_{siret}_{fraction}.txt",
            fileContent = Convert.ToBase64String(packed.ToArray()),
        };
    }
}
