using System.Collections.Generic;
using System.Linq;

namespace Sage.EdiPostFront.Settings.Model
{
    // A list of EdiEnvironment
    // There is possibility to specify a default environment among the set of environments in the list.
    public class EdiEnvironments
    {
        // Default environment (Optional)
        public string DefaultEdiEnvironment { get; set; } = string.Empty;

        // List of ediEnvironments.
        public List<EdiEnvironment> List { get; set; } = new List<EdiEnvironment>();

        /// <summary>
        /// An empty name gives the first environment. Matching ignores case, and the first
        /// duplicate name wins.
        /// </summary>
        public EdiEnvironment GetEdiEnvironment(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return List.FirstOrDefault();
            }
            // Throws if an entry in the list has a null Name.
            return List.FirstOrDefault(i => i.Name.ToLower() == name.ToLower());
        }

        /// <summary>
        /// Without a default set, this gives the first listed environment, or null when the list is
        /// empty.
        /// </summary>
        public EdiEnvironment GetDefaultEdiEnvironment()
        {
            return GetEdiEnvironment(DefaultEdiEnvironment);
        }
    }
}
