using Newtonsoft.Json.Converters;

namespace Sage.HR.Models.PayrollDomainServices.Api
{
    public class IsoDateConverter : IsoDateTimeConverter
    {
        /// <summary>
        /// Serialises dates as date only; for example a payment date of the 5th of March 2024
        /// becomes "2024-03-05".
        /// </summary>
        public IsoDateConverter()
        {
            // Always return a date using format yyyy-mm-dd rather than time stamp
            this.DateTimeFormat = "yyyy-MM-dd";
        }
    } 
}
