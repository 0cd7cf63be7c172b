// Stand-in for the HR documents API that 007_SageHR's PayrollServicesHelper calls: payslips of
// the employees known to the ERM stand-in, each with its PDF uploaded through a one-use upload URL.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

public static class HrDocuments
{
    private sealed class Payslip
    {
        public required string Tenant, Employee;
        public JsonObject Body = new();
        public byte[]? File;
    }

    private static readonly Dictionary<string, Payslip> Payslips = new(StringComparer.OrdinalIgnoreCase);
    private static readonly Dictionary<string, Payslip> Uploads = new();

    /// <summary>
    /// Checks a payslip body as the client's model declares it: reference, names and facility
    /// name are required, and a post code has five digits.
    /// </summary>
    private static string? Invalid(JsonObject body)
    {
        foreach (string field in new[] { "Reference", "FirstNames", "LastNames", "FacilityName" })
            if (string.IsNullOrWhiteSpace((string?)body[field]))
                return $"{field} is required";
        string? postcode = (string?)body["Postcode"];
        return postcode == null || Regex.IsMatch(postcode, "^[0-9]{5}$") ? null : "Postcode must have five digits";
    }

    private static Payslip? Find(string t, string e, string p)
    {
        lock (Payslips)
            return Payslips.TryGetValue(p, out var payslip) && payslip.Tenant == t && payslip.Employee.Equals(e, StringComparison.OrdinalIgnoreCase) ? payslip : null;
    }

    /// <summary>
    /// Hands out the upload URL of a payslip's file: a first file only, or a new file for a
    /// payslip that has one.
    /// </summary>
    private static IResult UploadUrl(HttpRequest request, string t, string e, string p, bool update)
    {
        var payslip = Find(t, e, p);
        if (payslip == null)
            return Results.NotFound();
        if (update != (payslip.File != null))
            return Results.Conflict(update ? "the payslip has no file yet" : "the payslip already has its file");
        string id = Guid.NewGuid().ToString("N");
        lock (Payslips)
            Uploads[id] = payslip;
        return Results.Json(new { uploadUrl = $"{request.Scheme}://{request.Host}/documents/uploads/{id}" });
    }

    public static void Map(WebApplication app)
    {
        var payslips = app.MapGroup("/documents/v1/fr/tenant/{t}/employees/{e}/payslips").AddEndpointFilter(HrErm.RequireBearer);

        payslips.MapPost("", (string t, string e, JsonObject body) =>
        {
            if (HrErm.Find(t, e) == null)
                return Results.NotFound();
            if (Invalid(body) is string error)
                return Results.BadRequest(error);
            string id = Guid.NewGuid().ToString();
            lock (Payslips)
                Payslips[id] = new Payslip { Tenant = t, Employee = e, Body = body };
            return Results.Json(new { id }, statusCode: 201);
        });
        payslips.MapPut("/{p}", (string t, string e, string p, JsonObject body) =>
        {
            var payslip = Find(t, e, p);
            if (payslip == null)
                return Results.NotFound();
            if (Invalid(body) is string error)
                return Results.BadRequest(error);
            payslip.Body = body;
            return Results.Ok();
        });
        payslips.MapDelete("/{p}", (string t, string e, string p) =>
        {
            if (Find(t, e, p) == null)
                return Results.NotFound();
            lock (Payslips)
                Payslips.Remove(p);
            return Results.NoContent();
        });
        payslips.MapPost("/{p}/upload-payslip-file", (HttpRequest request, string t, string e, string p) => UploadUrl(request, t, e, p, false));
        payslips.MapPost("/{p}/update-payslip-file", (HttpRequest request, string t, string e, string p) => UploadUrl(request, t, e, p, true));

        // The upload URL takes one PUT of a PDF, without a bearer token, as a pre-signed URL does.
        app.MapPut("/documents/uploads/{id}", async (HttpRequest request, string id) =>
        {
            Payslip? payslip;
            lock (Payslips)
                Uploads.Remove(id, out payslip);
            if (payslip == null)
                return Results.NotFound();
            if (request.ContentType != "application/pdf")
                return Results.StatusCode(415);
            using var file = new MemoryStream();
            await request.Body.CopyToAsync(file);
            payslip.File = file.ToArray();
            return Results.Ok();
        });
    }
}
