/*
 * One import preference as read from the DLL's XML. Code and Name are attributes, and each of the
 * eight import flags is an element holding the text TRUE or FALSE. Each string has a bool wrapper
 * that Import.GetOptions reads to build the options bitmask and that callers can set. An empty
 * Code marks the unsaved custom entry added by PreferencesManager, which is the only entry
 * IsEditable accepts.
 */
using System;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    [XmlRoot("Preference")]
    [XmlType(TypeName = "Preference")]
    public class Preference
    {
        [XmlAttribute(AttributeName = "Code")]
        public string Code { get; set; }

        [XmlAttribute(AttributeName = "Name")]
        public string Nom { get; set; }

        [XmlElement("Update")]
        public string UpdateAsString { get; set; }
        public bool UpdateAsBool
        {
            // The test ignores case, so "true" reads as true, and any other text, "1" included,
            // reads as false. The setter always writes upper case. This flag gives 1 in the
            // GetOptions bitmask.
            get { return UpdateAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    UpdateAsString = "TRUE";
                else
                    UpdateAsString = "FALSE";
            }
        }

        [XmlElement("UpdateHistory")]
        public string UpdateHistoryAsString { get; set; }
        public bool UpdateHistoryAsBool
        {
            // Gives 2 in the GetOptions bitmask.
            get { return UpdateHistoryAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    UpdateHistoryAsString = "TRUE";
                else
                    UpdateHistoryAsString = "FALSE";
            }
        }

        [XmlElement("FourDigitYear")]
        public string FourDigitYearAsString { get; set; }
        public bool FourDigitYearAsBool
        {
            // Gives 4 in the GetOptions bitmask.
            get { return FourDigitYearAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    FourDigitYearAsString = "TRUE";
                else
                    FourDigitYearAsString = "FALSE";
            }
        }

        [XmlElement("CalcLengthService")]
        public string CalcLengthServiceAsString { get; set; }
        public bool CalcLengthServiceAsBool
        {
            // Gives 8 in the GetOptions bitmask.
            get { return CalcLengthServiceAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    CalcLengthServiceAsString = "TRUE";
                else
                    CalcLengthServiceAsString = "FALSE";
            }
        }

        [XmlElement("AlwaysCreateEvent")]
        public string AlwaysCreateEventAsString { get; set; }
        public bool AlwaysCreateEventAsBool
        {
            // Gives 16 in the GetOptions bitmask.
            get { return AlwaysCreateEventAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    AlwaysCreateEventAsString = "TRUE";
                else
                    AlwaysCreateEventAsString = "FALSE";
            }
        }

        [XmlElement("CancelAndReplaceAnalyticalBreakdown")]
        public string CancelAndReplaceAnalyticalBreakdownAsString { get; set; }
        public bool CancelAndReplaceAnalyticalBreakdownAsBool
        {
            // Gives 32 in the GetOptions bitmask.
            get { return CancelAndReplaceAnalyticalBreakdownAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    CancelAndReplaceAnalyticalBreakdownAsString = "TRUE";
                else
                    CancelAndReplaceAnalyticalBreakdownAsString = "FALSE";
            }
        }

        [XmlElement("UpdateDates")]
        public string UpdateDatesAsString { get; set; }
        public bool UpdateDatesAsBool
        {
            // Declared before DeleteAfterImport here, yet it takes bit 128 in GetOptions while
            // DeleteAfterImport takes 64, so the XML order is not the bit order.
            get { return UpdateDatesAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    UpdateDatesAsString = "TRUE";
                else
                    UpdateDatesAsString = "FALSE";
            }
        }

        [XmlElement("DeleteAfterImport")]
        public string DeleteAfterImportAsString { get; set; }
        public bool DeleteAfterImportAsBool
        {
            // Gives 64 in the GetOptions bitmask.
            get { return DeleteAfterImportAsString.ToUpper().Equals("TRUE") ? true : false; }
            set
            {
                if (value)
                    DeleteAfterImportAsString = "TRUE";
                else
                    DeleteAfterImportAsString = "FALSE";
            }
        }

        public bool IsEditable
        {
            get
            {
                // True only for the custom entry, whose empty Code also makes Import.Run send the
                // options bitmask instead of a code.
                return Code.Equals("");
            }
        }

        public Preference()
        {
            // XmlSerializer runs this constructor before reading, so a flag element missing from
            // the XML keeps FALSE rather than null.
            Code = "";
            Nom = "";
            UpdateAsString = "FALSE";
            UpdateHistoryAsString = "FALSE";
            FourDigitYearAsString = "FALSE";
            CalcLengthServiceAsString = "FALSE";
            AlwaysCreateEventAsString = "FALSE";
            CancelAndReplaceAnalyticalBreakdownAsString = "FALSE";
            DeleteAfterImportAsString = "FALSE";
            UpdateDatesAsString = "FALSE";
        }
    }
}
