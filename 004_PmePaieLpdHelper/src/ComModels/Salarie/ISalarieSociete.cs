/*
 * Two-level payload: ISalarieSociete holds an array of ISalariecompagnies, and each of those holds
 * a siret and an array of ISalarieItem. The arrays are get-only, so callers fill them through
 * AddCompagnie, AddItem or AddSalarie.
 */
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Salarie
{
    [ComVisible(true)]
    [Guid("A40C6B76-ABA3-4BDE-BDB1-3FE821EA9D1E")]
    public interface ISalarieSociete
    {
        ISalariecompagnies[] companies { get; }

        void AddCompagnie(ISalariecompagnies aCompagnie);

        void AddItem(string Siret, ISalarieItem aItem);
        
    }
    [ComVisible(true)]
    [Guid("3787A1B3-D0FA-4109-9F18-E76FA6E137E4")]
    public interface ISalariecompagnies
    {
        string siret { get; set; }

        ISalarieItem[] salarieItems { get; }

        void AddSalarie(ISalarieItem aSalarie);
    }
    [ComVisible(true)]
    [Guid("AD779CA5-D163-46E1-8664-F37DAFE318F8")]
    public enum LpdModeEnvoi
    {
        /// <summary>
        /// EnumMember sets the text written when a data-contract serializer serializes the value;
        /// each one matches its member name.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "DIGIPOSTE")]
        DIGIPOSTE,
        [System.Runtime.Serialization.EnumMember(Value = "MAILEVA")]
        MAILEVA,
        [System.Runtime.Serialization.EnumMember(Value = "PRINT")]
        PRINT
    }
}
