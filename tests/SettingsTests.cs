/*
 * Drives the app through its settings screens with scripted steps and checks the screen text,
 * printed output and saved PDF reports. Each test first calls pair with download text and opens
 * the main screen. It then issues run commands in order, because each step acts on the screen the
 * previous one left. Assertions read the shared screen and printed text after those steps.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class SettingsTests : PhoneTest
    {
        /// <summary>
        /// A German download: header lines for date, ID and meter, then three test rows, a status
        /// line and, after a blank line, the end marker.
        /// </summary>
        private const string germanDownload = "Datum,03/12/2026\nID,GERAET-7\nRalrorex 288+,SN777\nSichtprüfung,Netz Normal,SFC Keiner,,Bestanden,\n"
            + "Erdableitstrom,Netz Normal,SFC Offen,150,Nicht bestanden,1000,?A\nPolarität,Netz Normal,SFC Keiner,,,OK\nStatus,Bestanden\n\nENDE DER DATEN\n";

        [Fact]
        public void DeviceListChoosesTheDeviceAndOpensBluetoothSettings()
        {
            // Two empty downloads are passed so that the device list has an entry at index 1 to
            // pick.
            pair("", "");
            startOnMain();
            run("click btSettings", "click llSetBT", "click btBluetoothSettings");
            Assert.Contains("system screen: android.settings.BLUETOOTH_SETTINGS", screen);
            // Going back from the system screen returns to the device list, and picking a device
            // there lands on the settings screen.
            run("back", "item lvDevices 1");
            Assert.Contains("tvSettings", screen);
            run("back");
            Assert.Contains("tvDeviceName: Ralrorex 288+ 1", screen);

            // With bluetooth.txt gone from the app's directory, the next settings visit asks to
            // enable Bluetooth instead of listing devices.
            File.Delete(Path.Combine(dir, "bluetooth.txt"));
            run("click btSettings", "click llSetBT");
            Assert.Contains("system screen: android.bluetooth.adapter.action.REQUEST_ENABLE", printed);
            Assert.DoesNotContain("lvDevices 0", screen);
        }

        [Fact]
        public void SavedAddressIsShownAndPrintedOnTheReportWhenItHasACompanyName()
        {
            pair(download3);
            startOnMain();
            run("click btSettings", "click llSetAdd", "type etCompanyName Acme Testing Ltd", "type etAddressOne 1 High Street",
                "type etAddressTwo Leeds", "type etPostcode LS1 4AB", "type etPhoneNumber 0113 496 0000", "click btSaveAddress", "click llSetAdd");
            Assert.Contains("etCompanyName: Acme Testing Ltd\n-: Address line 1\netAddressOne: 1 High Street", screen);
            run("back", "back");
            string report = download("click SaveButton", "press Continue");
            Assert.Contains("Report for: Acme Testing Ltd 1 High Street Leeds LS1 4AB 0113 496 0000", pdfText(report));

            File.Delete(report);
            // Saving with an empty company name drops the whole Report for line, even though the
            // other address fields were not retyped.
            run("click btSettings", "click llSetAdd", "type etCompanyName", "click btSaveAddress", "back");
            Assert.DoesNotContain("Report for:", pdfText(download("click SaveButton", "press Continue")));
        }

        [Fact]
        public void ChosenLanguageStaysOnEveryScreenAndTheNextStart()
        {
            pair("");
            startOnMain();
            run("click btSettings", "click languageSetActivity");
            // The list order fixes the indexes, so item 2 below is Deutsch.
            Assert.Contains("lvLanguages 0: English\nlvLanguages 1: Polski\nlvLanguages 2: Deutsch\nlvLanguages 3: Français\nlvLanguages 4: Español\nlvLanguages 5: Italiano", screen);
            run("item lvLanguages 2");
            Assert.Contains("btDownload: Herunterladen", screen);
            run("click btSettings");
            Assert.Contains("tvSettings: Einstellungen", screen);
            // Quitting and starting again checks that the choice survives a restart.
            run("back", "back", "quit");
            start();
            waitFor("btDownload: Herunterladen");
        }

        [Fact]
        public void GermanDownloadMakesAGermanReportAndKeepsTheUsersLanguage()
        {
            pair(germanDownload);
            startOnMain();
            string text = pdfText(download("click SaveButton", "press Continue"));
            // Fragments are matched as substrings of the PDF text, so Bestande also matches
            // Bestanden, and 150 µA 1000 expects the reading with its unit before the limit.
            foreach (string shown in new[] { "Prüfbericht", "Datum 03/12/2026", "Messgerät Ralrorex 288+ SN777", "Prüfung Netz SFC Ergebnis",
                "Sichtprüfung Normal Keiner Bestande", "Erdableitstrom Normal Offen Nicht", "150 µA 1000", "Polarität Normal Keiner Bestande", "Status Bestanden" })
            {
                Assert.Contains(shown, text);
            }
            // The report follows the download's language while the app screens stay English.
            Assert.Contains("btDownload: Download", screen);
            run("click btSettings");
            Assert.Contains("tvSettings: Settings", screen);
        }
    }
}
