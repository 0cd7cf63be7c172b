// Stand-in for the HR employee API (ERM) that 007_SageHR's ErmHelper calls: employees, their
// addresses and email addresses, kept in memory per tenant and answered back from what was stored.
using System.Text.Json.Nodes;

/// <summary>
/// Keeps employees per tenant as JSON objects in memory under one lock: POST stores the sent body
/// with empty Addresses, EmailAddresses and PhoneNumbers lists and a new Id, PUT and PATCH copy the
/// sent fields onto it, the address routes append to its lists, and the GETs answer deep copies,
/// paged or with the lists left out unless expanded.
/// </summary>
public static class HrErm
{
    private static readonly Dictionary<string, List<JsonObject>> Tenants = new();
    private static readonly string[] Lists = ["Addresses", "EmailAddresses", "PhoneNumbers"];

    /// <summary>
    /// Refuses a call without a bearer token with 401; shared by the HR and EDI data-service stand-ins.
    /// </summary>
    public static async ValueTask<object?> RequireBearer(EndpointFilterInvocationContext context, EndpointFilterDelegate next)
    {
        string auth = context.HttpContext.Request.Headers.Authorization.ToString();
        if (!auth.StartsWith("Bearer ") || string.IsNullOrWhiteSpace(auth[7..]))
            return Results.Unauthorized();
        return await next(context);
    }

    public static JsonObject? Find(string tenant, string id)
    {
        lock (Tenants)
            return Tenants.GetValueOrDefault(tenant)?.FirstOrDefault(e => Same(e["Id"], id));
    }

    private static bool Same(JsonNode? id, string? other) => string.Equals((string?)id, other, StringComparison.OrdinalIgnoreCase);

    private static IResult Created(JsonObject item)
    {
        string id = Guid.NewGuid().ToString();
        item["Id"] = id;
        return Results.Json(new { id }, statusCode: 201);
    }

    /// <summary>
    /// Copies the sent fields onto the employee (PUT first clears its own fields); the addresses
    /// and email addresses sent must already exist, and replace the stored ones of the same id.
    /// </summary>
    private static IResult Apply(JsonObject? employee, JsonObject body, bool replace)
    {
        if (employee == null)
            return Results.NotFound();
        lock (Tenants)
        {
            foreach (string list in Lists)
            {
                foreach (JsonNode? sent in body[list]?.AsArray() ?? [])
                {
                    JsonArray stored = employee[list]!.AsArray();
                    JsonNode? old = stored.FirstOrDefault(a => Same(a!["Id"], (string?)sent!["Id"]));
                    if (old == null)
                        return Results.NotFound($"{list} {sent!["Id"]}");
                    stored[stored.IndexOf(old)] = sent!.DeepClone();
                }
                body.Remove(list);
            }
            if (replace)
                foreach (string key in employee.Select(p => p.Key).Where(k => k != "Id" && !Lists.Contains(k)).ToList())
                    employee.Remove(key);
            foreach (var field in body.Where(p => p.Key != "Id").ToList())
                employee[field.Key] = field.Value?.DeepClone();
        }
        return Results.Ok();
    }

    private static IResult Add(JsonObject? employee, string list, JsonObject item, string required)
    {
        if (employee == null)
            return Results.NotFound();
        if (string.IsNullOrWhiteSpace((string?)item[required]))
            return Results.BadRequest($"{required} is required");
        lock (Tenants)
            employee[list]!.AsArray().Add(item);
        return Created(item);
    }

    public static void Map(WebApplication app)
    {
        var erm = app.MapGroup("/erm").AddEndpointFilter(RequireBearer);

        erm.MapPost("/v2/tenant/{t}/employees", (string t, JsonObject body) =>
        {
            if (string.IsNullOrWhiteSpace((string?)body["Name"]))
                return Results.BadRequest("Name is required");
            foreach (string list in Lists)
                body[list] = new JsonArray();
            lock (Tenants)
            {
                if (!Tenants.TryGetValue(t, out var employees))
                    Tenants[t] = employees = [];
                employees.Add(body);
            }
            return Created(body);
        });
        erm.MapPut("/v2/tenant/{t}/employees/{id}", (string t, string id, JsonObject body) => Apply(Find(t, id), body, true));
        erm.MapPatch("/v2/tenant/{t}/employees/{id}", (string t, string id, JsonObject body) => Apply(Find(t, id), body, false));
        erm.MapPost("/v1/tenant/{t}/employees/{id}/addresses", (string t, string id, JsonObject body) => Add(Find(t, id), "Addresses", body, "AddressLine1"));
        erm.MapPost("/v1/tenant/{t}/employees/{id}/email-addresses", (string t, string id, JsonObject body) => Add(Find(t, id), "EmailAddresses", body, "EmailAddress"));

        // The list is paged: the page counts go back in the X-Page, X-Page-Items, X-Total-Items
        // and X-Total-Pages headers, and each item leaves out the expandable lists.
        erm.MapGet("/v2/tenant/{t}/employees", (HttpContext http, string t, int? page, [Microsoft.AspNetCore.Mvc.FromQuery(Name = "page-items")] int? pageItems) =>
        {
            int number = Math.Max(page ?? 1, 1), size = Math.Clamp(pageItems ?? 25, 1, 100);
            JsonArray items = [];
            int total;
            lock (Tenants)
            {
                var employees = Tenants.GetValueOrDefault(t) ?? [];
                total = employees.Count;
                foreach (var employee in employees.Skip((number - 1) * size).Take(size))
                {
                    var item = (JsonObject)employee.DeepClone();
                    foreach (string list in Lists)
                        item.Remove(list);
                    items.Add(item);
                }
            }
            http.Response.Headers["X-Page"] = number.ToString();
            http.Response.Headers["X-Page-Items"] = size.ToString();
            http.Response.Headers["X-Total-Items"] = total.ToString();
            http.Response.Headers["X-Total-Pages"] = ((total + size - 1) / size).ToString();
            return Results.Json(items);
        });

        erm.MapGet("/v2/tenant/{t}/employees/{id}", (string t, string id, [Microsoft.AspNetCore.Mvc.FromQuery(Name = "$expand")] string? expand) =>
        {
            var employee = Find(t, id);
            if (employee == null)
                return Results.NotFound();
            var expanded = (expand ?? "").Split(',', StringSplitOptions.TrimEntries);
            JsonObject answer;
            lock (Tenants)
                answer = (JsonObject)employee.DeepClone();
            foreach (string list in Lists.Where(l => !expanded.Contains(l, StringComparer.OrdinalIgnoreCase)))
                answer.Remove(list);
            return Results.Json(answer);
        });
    }
}
