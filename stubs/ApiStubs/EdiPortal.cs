// Stand-in for the EDI portal's SOAP web service (namespace http://sage.com/EdiPortal/V3.0/) that 003's
// EdiPortalServicesHelper calls through its EdiPortalService proxy at the Dev address http://127.0.0.1:3000/.
// One operation, GetDeclarationStatuses(accessToken, notificationEmail, idDsn[]): for each DSN id it keeps, one
// DeclarationStatusInfo whose StatusDetails holds a Zip element: in base64, a zip of the declaration's status details; an unknown
// id gives nothing; a missing access token, or another operation, a SOAP fault (HTTP 500).
// Seed: one file per declaration in EdiPortalSeed/ (copied beside the program), named after its DSN id, read at start:
//   1001.xml  anomaly reports 11 ANO and 93 ANO (2026-02-12, the later of the two), 20 OK and 121 KO (which the
//             client's filters drop), and the accepted assessment 117 OK (SIREN 123456789, NIC 00011, 2026-02-15);
//   1002.xml  a NEORes report 62 KO (2026-03-01) and 130 ANO;
//   1003.xml  a NEORes report 62 ANO, its only one.
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;

public static class EdiPortal
{
    private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    private static readonly XNamespace Ns = "http://sage.com/EdiPortal/V3.0/";

    private static readonly Dictionary<string, string> Declarations = Directory
        .GetFiles(Path.Combine(AppContext.BaseDirectory, "EdiPortalSeed"), "*.xml")
        .ToDictionary(f => Path.GetFileNameWithoutExtension(f), File.ReadAllText);

    public static void Map(WebApplication app)
    {
        app.MapPost("/", async (HttpRequest request) =>
        {
            var call = (await XDocument.LoadAsync(request.Body, LoadOptions.None, default)).Descendants(Ns + "GetDeclarationStatuses").FirstOrDefault();
            if (call == null)
                return Envelope(Fault("Opération inconnue"), 500);
            if (string.IsNullOrEmpty((string?)call.Element(Ns + "accessToken")))
                return Envelope(Fault("Jeton d'accès manquant"), 500);
            var infos = (call.Element(Ns + "idDsn")?.Elements(Ns + "string") ?? []).Select(id => id.Value).Where(Declarations.ContainsKey)
                .Select(id => new XElement(Ns + "DeclarationStatusInfo", new XElement(Ns + "StatusDetails", new XElement(Ns + "Zip", Zip(Declarations[id])))));
            return Envelope(new XElement(Ns + "GetDeclarationStatusesResponse", new XElement(Ns + "GetDeclarationStatusesResult", infos)), 200);
        });
    }

    private static XElement Fault(string message) =>
        new(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", message));

    private static IResult Envelope(XElement body, int status) =>
        Results.Text(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString(),
            "text/xml; charset=utf-8", Encoding.UTF8, status);

    /// <summary>
    /// The status details as the client unzips them: a zip of one UTF-8 entry, in base64.
    /// </summary>
    private static string Zip(string statusDetails)
    {
        var packed = new MemoryStream();
        using (var zip = new ZipArchive(packed, ZipArchiveMode.Create))
        using (var entry = zip.CreateEntry("StatusDetails.xml").Open())
            entry.Write(Encoding.UTF8.GetBytes(statusDetails));
        return Convert.ToBase64String(packed.ToArray());
    }
}
