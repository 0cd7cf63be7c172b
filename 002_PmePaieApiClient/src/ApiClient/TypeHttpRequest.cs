/*
 * Numbers HTTP verbs from one, so the default value zero names none.
 */
namespace PmePaieApiClient.ApiClient
{
    public enum TypeHttpRequest
    {
        Get = 1,
        Post = 2,
        Put = 3,
        Patch = 4,
        Delete = 5
    }
}
