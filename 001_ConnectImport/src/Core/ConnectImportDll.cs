/*
 * Declares the managed entry points into the native ConnectImport.dll. They cover scanning a
 * folder into an import tree, running an import from a tree, a folder or a scenario, listing and
 * deleting history, and account services. Every string crosses as UTF-16 through LPWStr with the
 * StdCall convention. Each import call takes a user, a password, one password per company with its
 * count, and a progress callback. Import.Run chooses among the five import calls, and the tree
 * text passed in and out is the XML that ImportTreeView reads and writes.
 */
using ConnectImport.Model;
using System.Runtime.InteropServices;

namespace ConnectImport.Core
{
    /// <summary>
    /// The native side calls this with StdCall, matching the imports below. Native code does not
    /// keep a delegate alive, so the caller must hold a reference for as long as the DLL may call
    /// it, or the garbage collector can reclaim it. Import holds it in ShowProgress.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ProcDefShowProgress(int IntiProgress, int itemCompany, int itemFile);
    static class ConnectImportDll
    {

        /// <summary>
        /// Returns the tree as XML, which ImportTreeView's constructor deserializes. For an LPWStr
        /// return the marshaller copies the text into a managed string and frees the native buffer
        /// with CoTaskMemFree, so the DLL must allocate it with CoTaskMemAlloc. The bool goes
        /// across as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetImportTree([MarshalAs(UnmanagedType.LPWStr)] string folderToImport,
                                                    [MarshalAs(UnmanagedType.Bool)] bool azure);

        /// <summary>
        /// SizeParamIndex is zero-based, so 4 names arraylength as the length of aPassSoc; with
        /// arraylength 3 the marshaller passes three string pointers. Options is the bitmask from
        /// Import.GetOptions, for example 5 for Update plus FourDigitYear.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string ImportByImportTreeOptions([MarshalAs(UnmanagedType.LPWStr)] string aImportTree,
                                                            [MarshalAs(UnmanagedType.LPWStr)] string aUser,
                                                            [MarshalAs(UnmanagedType.LPWStr)] string aPassword,
                                                            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4, ArraySubType = UnmanagedType.LPWStr)] string[] aPassSoc, int arraylength,
                                                            int Options,
                                                            ProcDefShowProgress showProgressCallBack,
                                                             [MarshalAs(UnmanagedType.Bool)]bool GenerationLog);

        /// <summary>
        /// Same contract as the tree variant, but it starts from a folder path and, like
        /// GetImportTree, takes the extra azure flag.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string ImportFolderOptions([MarshalAs(UnmanagedType.LPWStr)] string folderToImport,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aUser,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aPassword,
                                                        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4, ArraySubType = UnmanagedType.LPWStr)] string[] aPassSoc, int arraylength,
                                                        int Options,
                                                         ProcDefShowProgress showProgressCallBack,
                                                         [MarshalAs(UnmanagedType.Bool)]bool GenerationLog,
                                                         [MarshalAs(UnmanagedType.Bool)]bool azure);

        /// <summary>
        /// Takes a preference code in place of the options bitmask; Import.Run uses this form
        /// whenever the preference code is not empty.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string ImportByImportTreePreference([MarshalAs(UnmanagedType.LPWStr)] string aImportTree,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aUser,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aPassword,
                                                        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4, ArraySubType = UnmanagedType.LPWStr)] string[] aPassSoc, int arraylength,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aCodeScenario,
                                                        ProcDefShowProgress showProgressCallBack,
                                                         [MarshalAs(UnmanagedType.Bool)]bool GenerationLog);

        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string ImportFolderPreference([MarshalAs(UnmanagedType.LPWStr)] string folderToImport,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aUser,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aPassword,
                                                        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4, ArraySubType = UnmanagedType.LPWStr)] string[] aPassSoc, int arraylength,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aCodeScenario,
                                                        ProcDefShowProgress showProgressCallBack,
                                                         [MarshalAs(UnmanagedType.Bool)]bool GenerationLog,
                                                         [MarshalAs(UnmanagedType.Bool)]bool azure);

        /// <summary>
        /// Takes no input and returns one wide string, copied and freed by the marshaller as
        /// described for GetImportTree.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string GetAllHistoriques();

        /// <summary>
        /// Nothing comes back, so unlike the other imports no return marshalling is declared; the
        /// id goes across as a wide string.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void DeleteHistory([MarshalAs(UnmanagedType.LPWStr)] string aHistoryId);

        /// <summary>
        /// Needs neither options nor a preference code; Import.Run calls it first whenever
        /// ScenarioCode is not empty, ahead of any tree or folder.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string ImportByScenario(   [MarshalAs(UnmanagedType.LPWStr)] string ScenarioCode,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aUser,
                                                        [MarshalAs(UnmanagedType.LPWStr)] string aPassword,
                                                        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4, ArraySubType = UnmanagedType.LPWStr)] string[] aPassSoc, int arraylength,
                                                        ProcDefShowProgress showProgressCallBack,
                                                        [MarshalAs(UnmanagedType.Bool)] bool GenerationLog);

        /// <summary>
        /// Only a path goes in, and the result comes back as a wide string under the same
        /// copy-and-free rule.
        /// </summary>
        [DllImport("ConnectImport.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static extern string CreateUpdateAccountServices([MarshalAs(UnmanagedType.LPWStr)] string aPath);

    }
}
