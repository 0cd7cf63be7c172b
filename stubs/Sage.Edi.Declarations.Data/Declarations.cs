// Stand-in for the outside data library Sage.Edi.Declarations.Data (not served): only the members
// that 008_SageEdiPostFront and its callers use. The JSON names are those the EDI front reads.
namespace Sage.Edi.Declarations.Data.Common
{
    using Sage.Edi.Declarations.Data.Interface;

    /// <summary>
    /// Type of the flux sent; its name also names the odata entity set ({TypeFlux}s).
    /// </summary>
    public enum TypeFlux
    {
        Dsn
    }

    /// <summary>
    /// Answer of GET api/EdiAuthorizations: where the flux is to be uploaded.
    /// </summary>
    public class EdiAuthorization
    {
        public string DeclarationPath { get; set; }
    }

    /// <summary>
    /// Answer of the odata POST of a declaration.
    /// </summary>
    public class EdiPostResult
    {
        public int IdEnvoi { get; set; }
    }

    public class DeclarationEmetteur
    {
        public string CodeOctave { get; set; }
    }

    /// <summary>
    /// Metadata of one declaration sent with its flux.
    /// </summary>
    public class Flux : IFlux
    {
        public DeclarationEmetteur DeclarationEmetteur { get; set; } = new DeclarationEmetteur();
        public string DeclarationLocation { get; set; }
    }
}

namespace Sage.Edi.Declarations.Data.Interface
{
    using Sage.Edi.Declarations.Data.Common;

    public interface IFlux
    {
        DeclarationEmetteur DeclarationEmetteur { get; }
        string DeclarationLocation { get; set; }
    }
}
