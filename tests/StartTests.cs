/*
 * Checks the first-run path: help screen, Continue, device list, pick a device. Later starts then
 * skip the help screen. The second test picks a device after visiting Bluetooth settings.
 */
using Xunit;

namespace Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void FirstRunGoesThroughHelpAndDeviceListThenLaterStartsOpenTheMainScreen()
        {
            pair("", "");
            start();
            waitFor("HelpActivity");
            run("click btContinue");
            Assert.Contains("lvDevices 1: Ralrorex 288+ 1 | 00:11:22:33:44:01", screen);
            run("item lvDevices 1");
            waitFor("tvDeviceName: Ralrorex 288+ 1");
            run("quit");

            start();
            waitFor("tvDeviceName: Ralrorex 288+ 1");
            Assert.DoesNotContain("HelpActivity", screen);
        }

        [Fact]
        public void DeviceChosenAfterTheBluetoothSettingsOpensOneMainScreen()
        {
            pair("", "");
            start();
            waitFor("HelpActivity");
            run("click btContinue", "click btBluetoothSettings");
            Assert.Contains("== system screen: android.settings.BLUETOOTH_SETTINGS ==", screen);
            run("back", "item lvDevices 1");
            waitFor("tvDeviceName: Ralrorex 288+ 1");
            // One back reaching app closed shows that no second main screen is stacked beneath.
            run("back");
            waitFor("app closed");
        }
    }
}
