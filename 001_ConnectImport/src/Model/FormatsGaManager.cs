/*
 * Parses the XML text returned by the native GetAllFormatsGa entry point into a ListFormatsGa,
 * with root FormatsGa and one FormatGa per code. Later reads reuse that same list.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// The formats come from the native library on first use and are then kept.
    /// </summary>
    public static class FormatsGaManager
    {
        [DllImport("ConnectImport.dll", EntryPoint = "GetAllFormatsGa", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        private static extern string DllGetAllFormatsGa();

        private static ListFormatsGa formatsGa;

        public static ListFormatsGa FormatsGa
        {
            get
            {
                if (formatsGa == null)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ListFormatsGa));
                    formatsGa = (ListFormatsGa)serializer.Deserialize(new StringReader(DllGetAllFormatsGa()));
                }
                return formatsGa;
            }
            // Assigning null makes the next read call the native library and parse its XML again.
            set { formatsGa = value; }
        }
    }
}
