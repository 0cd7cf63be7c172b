/*
 * Holds one boolean, NePlusAfficher, in a plain backing field.
 */
using System.Windows;

namespace ConnectImport.Model
{
    class PreRequis
    {
        private bool nePlusAfficher;

        public bool NePlusAfficher { get => nePlusAfficher; set => nePlusAfficher = value; }
    }
}
