// Plain stand-in for the OpenID Connect sign-in service behind 005 (the service is not rebuilt), under /cloudid:
// discovery, keys (none: its identity tokens are unsigned, which the Auth0.OidcClient replacement accepts from a
// loopback domain only, as Mono can't check RS256 signatures with the client's token library), authorize (signs in
// the one user below, no sign-in page), token (authorization code with PKCE, refresh token), userinfo and logout.
// The client's domain is "127.0.0.1:3000/cloudid".
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

/// <summary>
/// Answers the OpenID Connect calls under /cloudid from three in-memory maps: authorize stores the
/// request as a grant under a new code, the token endpoint takes that code once against the SHA-256
/// of its PKCE verifier and returns an access token (plus a refresh token with offline_access), and
/// userinfo accepts any access token it issued.
/// </summary>
public static class CloudIdSignIn
{
    private static readonly Dictionary<string, string> User = new()
    {
        ["sub"] = "cloudid|1001",
        ["given_name"] = "Camille",
        ["family_name"] = "Martin",
        ["email"] = "camille.martin@example.com",
    };

    private record Grant(string ClientId, string Scope, string RedirectUri, string Challenge, string? Nonce);

    private static readonly ConcurrentDictionary<string, Grant> Codes = new();
    private static readonly ConcurrentDictionary<string, string> RefreshTokens = new();
    /// <summary>
    /// Codes, refresh tokens and access tokens have no stored lifetime, so expires_in 3600 is only
    /// reported; an OAuth provider stops accepting a token once its lifetime ends.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> AccessTokens = new();

    public static void Map(WebApplication app)
    {
        var group = app.MapGroup("/cloudid");

        group.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
        {
            string issuer = Issuer(request);
            return Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["authorization_endpoint"] = issuer + "/authorize",
                ["token_endpoint"] = issuer + "/oauth/token",
                ["userinfo_endpoint"] = issuer + "/userinfo",
                ["jwks_uri"] = issuer + "/.well-known/jwks.json",
                ["end_session_endpoint"] = issuer + "/logout",
                ["response_types_supported"] = new[] { "code" },
                ["id_token_signing_alg_values_supported"] = new[] { "none" },
                ["code_challenge_methods_supported"] = new[] { "S256" },
            });
        });

        group.MapGet("/.well-known/jwks.json", () => Results.Json(new { keys = Array.Empty<object>() }));

        group.MapGet("/authorize", (HttpRequest request) =>
        {
            var q = request.Query;
            string? clientId = q["client_id"], redirectUri = q["redirect_uri"], scope = q["scope"], challenge = q["code_challenge"];
            if (q["response_type"] != "code" || string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(redirectUri)
                || scope?.Split(' ').Contains("openid") != true || string.IsNullOrEmpty(challenge) || q["code_challenge_method"] != "S256")
                return Results.BadRequest(new { error = "invalid_request" });
            string code = NewToken();
            Codes[code] = new Grant(clientId, scope, redirectUri, challenge, q["nonce"]);
            return Results.Redirect($"{redirectUri}?code={code}&state={Uri.EscapeDataString(q["state"].ToString())}");
        });

        group.MapPost("/oauth/token", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            string? clientId = form["client_id"];
            Grant? grant = null;
            switch (form["grant_type"].ToString())
            {
                case "authorization_code":
                    string challenge = Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString())));
                    if (!Codes.TryRemove(form["code"].ToString(), out grant) || grant.ClientId != clientId
                        || grant.RedirectUri != form["redirect_uri"] || grant.Challenge != challenge)
                        return Results.BadRequest(new { error = "invalid_grant" });
                    break;
                case "refresh_token":
                    if (!RefreshTokens.TryGetValue(form["refresh_token"].ToString(), out string? owner) || owner != clientId)
                        return Results.BadRequest(new { error = "invalid_grant" });
                    break;
                default:
                    return Results.BadRequest(new { error = "unsupported_grant_type" });
            }
            string accessToken = NewToken();
            AccessTokens[accessToken] = clientId!;
            var response = new Dictionary<string, object> { ["access_token"] = accessToken, ["token_type"] = "Bearer", ["expires_in"] = 3600 };
            if (grant != null)
            {
                response["id_token"] = IdToken(Issuer(request), grant);
                if (grant.Scope.Split(' ').Contains("offline_access"))
                {
                    string refreshToken = NewToken();
                    RefreshTokens[refreshToken] = clientId!;
                    response["refresh_token"] = refreshToken;
                }
            }
            return Results.Json(response);
        });

        group.MapGet("/userinfo", (HttpRequest request) =>
        {
            string authorization = request.Headers.Authorization.ToString();
            // Every claim of the user is returned whatever scope was granted, whereas OpenID
            // Connect ties the profile and email claims to those scopes.
            return authorization.StartsWith("Bearer ") && AccessTokens.ContainsKey(authorization[7..])
                ? Results.Json(User)
                : Results.Unauthorized();
        });

        group.MapGet("/logout", (HttpRequest request) =>
        {
            string? returnTo = request.Query["post_logout_redirect_uri"];
            return string.IsNullOrEmpty(returnTo) ? Results.BadRequest(new { error = "invalid_request" }) : Results.Redirect(returnTo);
        });
    }

    private static string Issuer(HttpRequest request) => $"{request.Scheme}://{request.Host}/cloudid";

    private static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

    private static string IdToken(string issuer, Grant grant)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var claims = new Dictionary<string, object>(User.ToDictionary(c => c.Key, c => (object)c.Value))
        {
            ["iss"] = issuer,
            ["aud"] = grant.ClientId,
            ["iat"] = now,
            ["exp"] = now + 3600,
        };
        if (grant.Nonce != null)
            claims["nonce"] = grant.Nonce;
        return Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(new { alg = "none", typ = "JWT" }))
            + "." + Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(claims)) + ".";
    }
}
