/*
 * Wraps only the Id of a locale, with no name or code.
 */
namespace Sage.HR.Models.Erm.Api
{
    public class Locale
    {
        public string Id { get; set; }
    }
}
