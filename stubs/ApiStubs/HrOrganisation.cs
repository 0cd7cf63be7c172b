// Stand-in for the organisation service and the provisioning bridge that 007_SageHR's
// OrgServiceHelper and ConnectedBridgeHelper call, over one in-memory store. Provisioning creates
// the user, account, business, subscription, product instances and the licences it names: no
// licence exists otherwise. Invitations, permissions and roles are kept as the calls change them.
using System.Text.Json.Nodes;

/// <summary>
/// Holds users, businesses, subscriptions, product instances, licences and invitations in lists
/// guarded by the Store lock. Only the provisioning route adds users, businesses, subscriptions,
/// instances and licences, finding each again by email or key before creating it. The organisation
/// routes read these lists, invite by email, and change a user's roles and permissions. Invitations
/// are added by the invite routes and then changed in place by resend and cancel.
/// </summary>
public static class HrOrganisation
{
    private sealed record Role(string Name, string ProductInstanceId, string BusinessId);

    private sealed class User
    {
        public string Id = New(), Email = "", AccountId = New();
        public JsonObject Permissions = new() { ["UserManagement"] = false, ["SubscriptionManagement"] = false, ["CloudConnectionManagement"] = false };
        public List<Role> Roles = [];
    }

    private sealed class Item
    {
        public string Id = New(), TenantId = New(), AccountId = "", BusinessId = "", Key = "";
    }

    private sealed class Licence
    {
        public string Id = New(), AccountId = "", InstanceId = "", SubscriptionId = "", Product = "", Type = "";
        public DateTime CreatedAt = DateTime.UtcNow, Expires = DateTime.UtcNow.Date.AddYears(1);
    }

    private sealed class Invitation
    {
        public string Token = New(), Email = "", Type = "";
        public DateTime CreatedAt = DateTime.UtcNow, ExpiresAt = DateTime.UtcNow.AddDays(7);
        public DateTime? UpdatedAt, CancelledAt;
    }

    private static readonly object Store = new();
    private static readonly List<User> Users = [];
    // Businesses, subscriptions and product instances; Key tells them apart within their account.
    private static readonly List<Item> Businesses = [], Subscriptions = [], Instances = [];
    private static readonly List<Licence> Licences = [];
    private static readonly List<Invitation> Invitations = [];

    private static string New() => Guid.NewGuid().ToString();

    private static bool Same(string? a, string? b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private static T FindOrAdd<T>(List<T> list, Func<T, bool> match, T item) => list.FirstOrDefault(match) ?? Add(list, item);

    private static T Add<T>(List<T> list, T item)
    {
        list.Add(item);
        return item;
    }

    private static object Show(Licence l) => new { l.Id, ProductSubscriptionId = l.SubscriptionId, l.Product, ProductLicenseType = l.Type, l.Expires, l.CreatedAt };

    private static User? AccountUser(string a, string u) => Users.FirstOrDefault(x => Same(x.Id, u) && Same(x.AccountId, a));

    private static IResult Invite(bool known, JsonObject body, string type)
    {
        if (!known)
            return Results.NotFound();
        string? email = (string?)body["Email"];
        if (email == null || email.Length is < 5 or > 255 || !email.Contains('@'))
            return Results.BadRequest("Email is invalid");
        var invitation = Add(Invitations, new Invitation { Email = email, Type = type });
        return Results.Json(new { invitation.Token });
    }

    /// <summary>
    /// Resends or cancels a pending invitation; a cancelled one is refused with 409.
    /// </summary>
    private static IResult Change(string token, Action<Invitation> change)
    {
        lock (Store)
        {
            var invitation = Invitations.FirstOrDefault(i => Same(i.Token, token));
            if (invitation == null)
                return Results.NotFound();
            if (invitation.CancelledAt != null)
                return Results.Conflict("the invitation is cancelled");
            change(invitation);
            return Results.NoContent();
        }
    }

    public static void Map(WebApplication app)
    {
        var org = app.MapGroup("/organisation").AddEndpointFilter(HrErm.RequireBearer);
        var bridge = app.MapGroup("/bridge").AddEndpointFilter(HrErm.RequireBearer);

        org.MapPost("/v1/accounts/{a}/invitations/user", (string a, JsonObject body) =>
        {
            lock (Store)
                return Invite(Users.Any(u => Same(u.AccountId, a)), body, "User");
        });
        // An employee is invited to a product of the business: its code and tenant must be those of
        // one of the business's product instances.
        org.MapPost("/v1/businesses/{b}/invitations/employee", (string b, JsonObject body) =>
        {
            lock (Store)
            {
                bool known = Businesses.Any(x => Same(x.Id, b));
                if (known && !(body["Roles"]?.AsArray().All(r => Instances.Any(i => Same(i.BusinessId, b) && i.Key == (string?)r?["ProductCode"] && Same(i.TenantId, (string?)r?["TenantId"]))) ?? false))
                    return Results.BadRequest("the business has no such product instance");
                return Invite(known, body, "Employee");
            }
        });
        org.MapGet("/v1/accounts/invitations/{token}", (string token) =>
        {
            lock (Store)
                return Invitations.FirstOrDefault(i => Same(i.Token, token)) is Invitation i
                    ? Results.Json(new { i.Token, i.Email, InviteType = i.Type, i.CreatedAt, i.ExpiresAt, i.UpdatedAt, i.CancelledAt })
                    : Results.NotFound();
        });
        org.MapPost("/v1/accounts/invitations/{token}/resend", (string token) => Change(token, i => (i.UpdatedAt, i.ExpiresAt) = (DateTime.UtcNow, DateTime.UtcNow.AddDays(7))));
        org.MapPut("/v1/accounts/invitations/{token}/cancel", (string token) => Change(token, i => i.CancelledAt = i.UpdatedAt = DateTime.UtcNow));

        // Roles are given and taken on product instances of the account; the permissions sent
        // replace the user's.
        org.MapPatch("/v1/accounts/{a}/users/{u}", (string a, string u, JsonObject body) =>
        {
            lock (Store)
            {
                var user = AccountUser(a, u);
                if (user == null)
                    return Results.NotFound();
                var changes = new List<(Role, bool)>();
                foreach (var (list, add) in new[] { ("RolesRemoved", false), ("RolesAdded", true) })
                    foreach (var role in body[list]?.AsArray() ?? [])
                    {
                        var instance = Instances.FirstOrDefault(i => Same(i.Id, (string?)role?["ProductInstanceId"]) && Same(i.AccountId, a));
                        string? name = (string?)role?["RoleName"];
                        if (instance == null || string.IsNullOrWhiteSpace(name))
                            return Results.BadRequest("unknown product instance or role");
                        changes.Add((new Role(name, instance.Id, instance.BusinessId), add));
                    }
                foreach (var (role, add) in changes)
                {
                    user.Roles.Remove(role);
                    if (add)
                        user.Roles.Add(role);
                }
                if (body["AccountPermissions"] is JsonObject permissions)
                    user.Permissions = (JsonObject)permissions.DeepClone();
                return Results.NoContent();
            }
        });
        org.MapGet("/v1/accounts/{a}/users/{u}/permissions", (string a, string u) =>
        {
            lock (Store)
                return AccountUser(a, u) is User user ? Results.Json(user.Permissions.DeepClone()) : Results.NotFound();
        });
        org.MapGet("/v2/accounts/{a}/product-instances/{pi}", (string a, string pi) =>
        {
            lock (Store)
            {
                var i = Instances.FirstOrDefault(x => Same(x.Id, pi) && Same(x.AccountId, a));
                if (i == null)
                    return Results.NotFound();
                var licences = Licences.Where(l => l.InstanceId == i.Id).ToList();
                string status = licences.Any(l => l.Expires > DateTime.UtcNow) ? "Active" : "Expired";
                return Results.Json(new { i.Id, i.AccountId, i.BusinessId, i.TenantId, ProductCode = i.Key, Status = status, ProductLicenseTypeCodes = licences.Select(l => l.Type) });
            }
        });
        org.MapGet("/v1/accounts/{a}/product-licenses", (string a) =>
        {
            lock (Store)
                return Users.Any(u => Same(u.AccountId, a)) ? Results.Json(Licences.Where(l => Same(l.AccountId, a)).Select(Show).ToList()) : Results.NotFound();
        });

        // One licence a request: the user (by email), its account, the business (by external id,
        // else name), the subscription (by back office) and the product instance (by product code
        // in the business) are found again or created.
        bridge.MapPost("/v1/Provision/Octave/Account", (JsonObject body) =>
        {
            string? email = (string?)body["User"]?["Email"], name = (string?)body["Business"]?["Name"];
            var licences = body["ProductLicences"]?.AsArray() ?? [];
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(name) || licences.Count == 0
                || licences.Any(l => string.IsNullOrWhiteSpace((string?)l?["Product"]) || string.IsNullOrWhiteSpace((string?)l?["ProductLicenseType"])))
                return Results.BadRequest("User.Email, Business.Name and the product licences are required");
            lock (Store)
            {
                var user = FindOrAdd(Users, u => Same(u.Email, email), new User { Email = email });
                string businessKey = (string?)body["Business"]!["ExternalId"] ?? name;
                var business = FindOrAdd(Businesses, b => b.AccountId == user.AccountId && b.Key == businessKey, new Item { AccountId = user.AccountId, Key = businessKey });
                string subscriptionKey = $"{body["ProductSubscription"]?["BackOfficeSource"]}/{body["ProductSubscription"]?["BackOfficeId"]}";
                var subscription = FindOrAdd(Subscriptions, s => s.AccountId == user.AccountId && s.Key == subscriptionKey, new Item { AccountId = user.AccountId, Key = subscriptionKey });
                var instances = new List<object>();
                foreach (var requested in licences)
                {
                    string product = (string)requested!["Product"]!;
                    var instance = FindOrAdd(Instances, i => i.BusinessId == business.Id && i.Key == product, new Item { AccountId = user.AccountId, BusinessId = business.Id, Key = product });
                    Add(Licences, new Licence { AccountId = user.AccountId, InstanceId = instance.Id, SubscriptionId = subscription.Id, Product = product, Type = (string)requested["ProductLicenseType"]! });
                    instances.Add(new { instance.Id, instance.TenantId, ProductCode = product, ProductLicences = Licences.Where(l => l.InstanceId == instance.Id).Select(Show) });
                }
                return Results.Json(new { UserId = user.Id, user.AccountId, BusinessId = business.Id, ProductSubscriptionId = subscription.Id, ProductInstances = instances });
            }
        });
        bridge.MapGet("/v1/users", (string? email) =>
        {
            if (string.IsNullOrWhiteSpace(email))
                return Results.BadRequest("email is required");
            lock (Store)
                return Results.Json(Users.Where(u => Same(u.Email, email))
                    .Select(u => new { u.Id, u.Email, Roles = u.Roles.Select(r => new Dictionary<string, object> { [r.Name] = new { r.BusinessId } }).ToList() }).ToList());
        });
        bridge.MapDelete("/v1/businesses/{b}/users/{u}", (string b, string u) =>
        {
            lock (Store)
            {
                var user = Users.FirstOrDefault(x => Same(x.Id, u));
                return user == null || user.Roles.RemoveAll(r => Same(r.BusinessId, b)) == 0 ? Results.NotFound() : Results.NoContent();
            }
        });
    }
}
