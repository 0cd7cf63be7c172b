/*
 * Root object that SettingsHelper fills from the extra-settings JSON file.
 */
namespace Sage.EdiPostFront.Settings
{
    using Sage.EdiPostFront.Settings.Model;

    public class ExtraSettings
    {
        public EdiEnvironments EdiEnvironments { get; set; }
    }
}
