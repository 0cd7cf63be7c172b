// Stand-in for the EDI front that 008_SageEdiPostFront posts declarations to: the authorisations API,
// the Blob service PUT that takes the uploaded flux once, and the odata POST of the declaration.
// Which customer may send which flux type is a purchase: nothing is authorised until a test registers
// it through POST /stub/EdiAuthorizations/{customer}/{typeFlux}, a route that no part of the project calls.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class EdiFront
{
    const string BlobFolder = "/edifront/declarations/";
    static readonly JsonSerializerOptions AsWritten = new();
    static readonly ConcurrentDictionary<string, bool> Authorized = new();
    // Storage path given to a customer -> whether its flux was uploaded.
    static readonly ConcurrentDictionary<string, bool> Blobs = new();
    static int lastIdEnvoi;

    public static void Map(WebApplication app)
    {
        app.MapPost("/stub/EdiAuthorizations/{customer}/{typeFlux}", (string customer, string typeFlux) =>
        {
            Authorized[customer + "/" + typeFlux] = true;
            return Results.NoContent();
        });

        app.MapGet("/api/EdiAuthorizations", (HttpRequest request) =>
        {
            var refused = Check(request, request.Headers["X-EDIAUTH-TYPEFLUX"].ToString(), false);
            if (refused != null)
                return refused;
            string path = BlobFolder + Guid.NewGuid().ToString("N");
            Blobs[path] = false;
            return Results.Json(new { DeclarationPath = $"{request.Scheme}://{request.Host}{path}" }, AsWritten);
        });

        app.MapGet("/api/EdiAuthorizations/IsAuthorized", (HttpRequest request) =>
            Check(request, request.Headers["X-EDIAUTH-TYPEFLUX"].ToString(), false) ?? Results.Ok());

        app.MapPut(BlobFolder + "{name}", (HttpContext context) =>
        {
            string path = context.Request.Path.Value!;
            if (!Blobs.TryGetValue(path, out var uploaded))
                return Results.StatusCode(403);
            if (uploaded)
                return Results.Conflict();
            Blobs[path] = true;
            context.Response.Headers.ETag = $"\"{Guid.NewGuid():N}\"";
            context.Response.Headers.LastModified = DateTimeOffset.UtcNow.ToString("R");
            return Results.StatusCode(201);
        });

        app.MapPost("/odata/{entitySet}", async (string entitySet, HttpRequest request) =>
        {
            var refused = Check(request, entitySet[..^1], true);
            if (refused != null)
                return refused;
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            var location = JsonNode.Parse(body)?["DeclarationLocation"]?.GetValue<string>();
            if (!Uri.TryCreate(location, UriKind.Absolute, out var uri) || !Blobs.TryGetValue(uri.AbsolutePath, out var uploaded) || !uploaded)
                return Results.Json(new { Error = new { Message = "DeclarationLocation ne désigne aucun flux déposé." } }, AsWritten, statusCode: 400);
            int idEnvoi = Interlocked.Increment(ref lastIdEnvoi);
            return Results.Json(new { IdEnvoi = idEnvoi }, AsWritten, statusCode: 201);
        });
    }

    /// <summary>
    /// 401 without a bearer token, 403 with a Message for a customer not authorised for the flux type,
    /// else null. The odata answers nest their Message under Error.
    /// </summary>
    static IResult? Check(HttpRequest request, string typeFlux, bool odata)
    {
        string authorization = request.Headers.Authorization.ToString();
        if (!authorization.StartsWith("Bearer ") || authorization.Trim() == "Bearer")
            return Results.Unauthorized();
        string customer = request.Headers["X-EDIAUTH-ASCUSTOMER"].ToString();
        if (Authorized.ContainsKey(customer + "/" + typeFlux))
            return null;
        string message = $"Le client {customer} n'est pas autorisé à envoyer des flux {typeFlux}.";
        return Results.Json(odata ? new { Error = new { Message = message } } : (object)new { Message = message }, AsWritten, statusCode: 403);
    }
}
