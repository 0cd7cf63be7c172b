using PmePaieLpdHelper.Models.ControleSalarie;

namespace PmePaieLpdHelper.Core.Extensions
{
    //Appel de l'API pour verifier les salaries
    public static class  ExtensionIControleSalarie {
        public static ControleSalarieBody ControleSalarie() {
            return null;
        }
    }
}
