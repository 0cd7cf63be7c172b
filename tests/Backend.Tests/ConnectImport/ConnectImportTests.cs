/*
 * Checks the ConnectImport model in three ways. An import tree read from the XML of one folder
 * must keep its companies, files and messages, and must be written back without the password.
 * Giving a file a format must raise change notices for the format and for the selection. The flags
 * of a preset, given as text, must become one bit each in the option mask.
 */
using System;
using System.Collections.Generic;
using ConnectImport.Model;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Xunit;

namespace Backend.Tests.ConnectImport
{
    public class ConnectImportTests
    {
        // The tree as the native library gives it for a folder, and as a scenario stores it.
        const string Tree = "<Companies><Company Name=\"SOC1\" DisplayNameSpc=\"Société Un\" Status=\"Warning\" Selected=\"true\">"
            + "<File Name=\"paie.xlsx\" Status=\"Error\" Selected=\"true\" FormatGA=\"GA1\"><Message>Ligne 3 rejetée</Message></File>"
            + "<File Name=\"salaries.csv\" Selected=\"false\" FormatGA=\"\" /></Company>"
            + "<Company Name=\"SOC2\" DisplayNameSpc=\"Société Deux\" Selected=\"false\" /></Companies>";

        [Fact]
        public void ImportTreeIsReadFromItsXmlAndWrittenBack()
        {
            ImportTreeView tree = new ImportTreeView(Tree);
            Company soc1 = tree.Children[0];
            // Adding a character to the first company's Password gives the written XML a password
            // it could show, which the next assertions require to be absent.
            soc1.Password.AppendChar('x');

            string xml = tree.ToString();
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", xml);
            Assert.DoesNotContain("Password", xml);

            // The written XML is parsed again, not the constant, so every following assertion
            // checks the round trip.
            ImportTreeView back = new ImportTreeView(xml);
            Assert.Equal(new[] { "SOC1", "SOC2" }, back.Children.Select(c => c.Name));
            Company company = back.Children[0];
            Assert.Equal("Société Un", company.DisplayNameSpc);
            Assert.Equal("Warning", company.Status);
            Assert.True(company.Selected);
            Assert.False(back.Children[1].Selected);
            Assert.Equal(new[] { "paie.xlsx", "salaries.csv" }, company.Children.Select(f => f.Name));
            FileToImport file = company.Children[0];
            // The three values are compared as one array, in the order Status, Selected, FormatGA.
            Assert.Equal(new object[] { "Error", true, "GA1" }, new object[] { file.Status, file.Selected, file.FormatGA });
            Assert.Equal("Ligne 3 rejetée", file.Children.Single().ErrorMessage);
            // SOC2 has no File elements in Tree, so its children must be an empty list rather than
            // null.
            Assert.Empty(back.Children[1].Children);
        }

        [Fact]
        public void ChoosingAFormatNotifiesTheFormatAndTheSelection()
        {
            // FormatGA starts as "", so setting "GA1" is a real change.
            FileToImport file = new FileToImport { Name = "paie.xlsx", FormatGA = "" };
            List<string> changed = new List<string>();
            file.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            file.FormatGA = "GA1";
            // Exactly these two notices are expected, in this order; the second is named
            // IsSelected, not Selected.
            Assert.Equal(new[] { "FormatGA", "IsSelected" }, changed);
        }

        // Import is internal and GetOptions private: they are reached by reflection.
        static int Options(Preference preference)
        {
            Type type = typeof(Preference).Assembly.GetType("ConnectImport.Core.Import");
            // The argument true lets Activator use a non-public constructor.
            object import = Activator.CreateInstance(type, true);
            type.GetProperty("ImportPreference").SetValue(import, preference);
            return (int)type.GetMethod("GetOptions", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(import, null);
        }

        [Fact]
        public void OptionMaskHasOneBitPerPresetFlag()
        {
            // Presets as the native library lists them: the flags are text, in any casing.
            const string presets = "<Preferences><Preference Code=\"P1\" Name=\"Mensuel\"><Update>true</Update>"
                + "<FourDigitYear>TRUE</FourDigitYear><DeleteAfterImport>True</DeleteAfterImport><UpdateDates>NON</UpdateDates></Preference>"
                + "<Preference Code=\"P2\" Name=\"Vide\" /></Preferences>";
            ListPreferences list = (ListPreferences)new XmlSerializer(typeof(ListPreferences)).Deserialize(new StringReader(presets));
            // P1 has Update, FourDigitYear and DeleteAfterImport set in three casings of true,
            // while UpdateDates is "NON" and so counts as unset. The mask is 1 + 4 + 64 = 69.
            // Together with the next assertion, the eight bits 1 through 128 are each used once.
            Assert.Equal(1 + 4 + 64, Options(list[0]));
            // Five flags set through their AsBool properties give 2 + 8 + 16 + 32 + 128 = 186.
            Assert.Equal(2 + 8 + 16 + 32 + 128, Options(new Preference { UpdateHistoryAsBool = true, CalcLengthServiceAsBool = true, AlwaysCreateEventAsBool = true,
                CancelAndReplaceAnalyticalBreakdownAsBool = true, UpdateDatesAsBool = true }));
        }
    }
}
