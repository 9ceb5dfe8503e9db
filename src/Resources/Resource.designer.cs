#pragma warning disable 1591
/* Written by hand, as Xamarin projects keep it: the ids of the layouts, views and strings under Resources/. */

namespace _288Download
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int tvAddress = 0x7f0a0001;
            public const int etCompanyName = 0x7f0a0002;
            public const int etAddressOne = 0x7f0a0003;
            public const int etAddressTwo = 0x7f0a0004;
            public const int etPostcode = 0x7f0a0005;
            public const int etPhoneNumber = 0x7f0a0006;
            public const int btSaveAddress = 0x7f0a0007;
            public const int textView1 = 0x7f0a0008;
            public const int textView3 = 0x7f0a0009;
            public const int lvDevices = 0x7f0a000a;
            public const int btBluetoothSettings = 0x7f0a000b;
            public const int tvHelpTitle = 0x7f0a000c;
            public const int tvHelp = 0x7f0a000d;
            public const int btContinue = 0x7f0a000e;
            public const int tvLanguage = 0x7f0a000f;
            public const int lvLanguages = 0x7f0a0010;
            public const int tvDeviceName = 0x7f0a0011;
            public const int tvStatus = 0x7f0a0012;
            public const int tvData = 0x7f0a0013;
            public const int btDownload = 0x7f0a0014;
            public const int btSettings = 0x7f0a0015;
            public const int lvFiles = 0x7f0a0016;
            public const int btDelete = 0x7f0a0017;
            public const int tvSettings = 0x7f0a0018;
            public const int llSetBT = 0x7f0a0019;
            public const int llSetAdd = 0x7f0a001a;
            public const int textView5 = 0x7f0a001b;
            public const int languageSetActivity = 0x7f0a001c;
            public const int signatureView = 0x7f0a001d;
            public const int SaveButton = 0x7f0a001e;
            public const int tvName = 0x7f0a001f;
            public const int tvMac = 0x7f0a0020;
            public const int checkbox = 0x7f0a0021;
            public const int tvFilename = 0x7f0a0022;
            public const int tvLanguageName = 0x7f0a0023;
        }

        public partial class Layout
        {
            public const int AddressActivityLayout = 0x7f0b0001;
            public const int BluetothActivityLayout = 0x7f0b0002;
            public const int HelpActivityLayout = 0x7f0b0003;
            public const int LanguageActivityLayout = 0x7f0b0004;
            public const int MainActivityLayout = 0x7f0b0005;
            public const int SettingsActivityLayout = 0x7f0b0006;
            public const int SignatureActivityLayout = 0x7f0b0007;
            public const int list_bluetooth_devices = 0x7f0b0008;
            public const int list_file_names = 0x7f0b0009;
            public const int list_language_names = 0x7f0b000a;
        }

        public partial class String
        {
            public const int TestDetails_Term_Status = 0x7f0f0001;
            public const int idTestInfoIdFragmentPass = 0x7f0f0002;
            public const int idPdfResultMeasurement = 0x7f0f0003;
            public const int idTesting_Result = 0x7f0f0004;
            public const int idTestResultFragmentTest = 0x7f0f0005;
            public const int idMeasurement_Overall_Status = 0x7f0f0006;
            public const int TestResult_Info = 0x7f0f0007;
            public const int idTesting_Pass = 0x7f0f0008;
            public const int idTesting_Fail = 0x7f0f0009;
            public const int idTestResult_Skipped = 0x7f0f000a;
            public const int asset_audit_report = 0x7f0f000b;
            public const int report_for = 0x7f0f000c;
            public const int report_header_1 = 0x7f0f000d;
            public const int report_instrument = 0x7f0f000e;
            public const int tvInfo = 0x7f0f000f;
            public const int blank_sig = 0x7f0f0010;
            public const int abort = 0x7f0f0011;
            public const int button_continue = 0x7f0f0012;
            public const int ok = 0x7f0f0013;
            public const int cancel = 0x7f0f0014;
            public const int bluetooth_adapter_not_found = 0x7f0f0015;
            public const int bluetooth_error_title = 0x7f0f0016;
            public const int bluetooth_error_message = 0x7f0f0017;
            public const int help_title = 0x7f0f0018;
            public const int help_text = 0x7f0f0019;
            public const int choose_device = 0x7f0f001a;
            public const int paired_devices = 0x7f0f001b;
            public const int bluetooth_settings = 0x7f0f001c;
            public const int settings = 0x7f0f001d;
            public const int settings_device = 0x7f0f001e;
            public const int settings_address = 0x7f0f001f;
            public const int settings_language = 0x7f0f0020;
            public const int no_device = 0x7f0f0021;
            public const int download = 0x7f0f0022;
            public const int status_connected = 0x7f0f0023;
            public const int status_disconnected = 0x7f0f0024;
            public const int status_failed = 0x7f0f0025;
            public const int status_receiving = 0x7f0f0026;
            public const int reports = 0x7f0f0027;
            public const int delete = 0x7f0f0028;
            public const int report_made = 0x7f0f0029;
            public const int no_report = 0x7f0f002a;
            public const int company_name = 0x7f0f002b;
            public const int address_one = 0x7f0f002c;
            public const int address_two = 0x7f0f002d;
            public const int postcode = 0x7f0f002e;
            public const int phone_number = 0x7f0f002f;
            public const int save = 0x7f0f0030;
            public const int address_saved = 0x7f0f0031;
            public const int sign_here = 0x7f0f0032;
            public const int downloader_ap_abbrev = 0x7f0f0033;
            public const int downloader_client = 0x7f0f0034;
            public const int downloader_comment = 0x7f0f0035;
            public const int downloader_date = 0x7f0f0036;
            public const int downloader_description = 0x7f0f0037;
            public const int downloader_id = 0x7f0f0038;
            public const int downloader_location = 0x7f0f0039;
            public const int downloader_make = 0x7f0f003a;
            public const int downloader_model = 0x7f0f003b;
            public const int downloader_not_stored = 0x7f0f003c;
            public const int downloader_sc = 0x7f0f003d;
            public const int downloader_serialno = 0x7f0f003e;
            public const int downloader_site = 0x7f0f003f;
            public const int downloader_status = 0x7f0f0040;
            public const int downloader_testresult_correct = 0x7f0f0041;
            public const int downloader_testresult_pass = 0x7f0f0042;
            public const int downloader_testsequence = 0x7f0f0043;
            public const int downloader_user = 0x7f0f0044;
            public const int downloader_userTitle = 0x7f0f0045;
            public const int downloader_visual = 0x7f0f0046;
            public const int downloader_startBond3A = 0x7f0f0047;
            public const int downloader_startBondp6A = 0x7f0f0048;
            public const int downloader_startBondm6A = 0x7f0f0049;
            public const int downloader_startEartholm10A = 0x7f0f004a;
            public const int downloader_startEartholm25A = 0x7f0f004b;
            public const int downloader_startInsEut50V = 0x7f0f004c;
            public const int downloader_startInsAP50V = 0x7f0f004d;
            public const int downloader_startInsAPEut50V = 0x7f0f004e;
            public const int downloader_startInsEut100V = 0x7f0f004f;
            public const int downloader_startInsAP100V = 0x7f0f0050;
            public const int downloader_startInsAPEut100V = 0x7f0f0051;
            public const int downloader_startInsEut250V = 0x7f0f0052;
            public const int downloader_startInsAP250V = 0x7f0f0053;
            public const int downloader_startInsAPEut250V = 0x7f0f0054;
            public const int downloader_startInsEut500V = 0x7f0f0055;
            public const int downloader_startInsAP500V = 0x7f0f0056;
            public const int downloader_startInsAPEut500V = 0x7f0f0057;
            public const int downloader_startEarthCurrent = 0x7f0f0058;
            public const int downloader_startEarthCurrentNfpa = 0x7f0f0059;
            public const int downloader_startEarthCurrentAs3551 = 0x7f0f005a;
            public const int downloader_startEarthCurrentAs3200 = 0x7f0f005b;
            public const int downloader_startEnclNorm = 0x7f0f005c;
            public const int downloader_startEnclRvs = 0x7f0f005d;
            public const int downloader_startEnclNfpa = 0x7f0f005e;
            public const int downloader_startEnclAs3200 = 0x7f0f005f;
            public const int downloader_startElkDifBoth_120 = 0x7f0f0060;
            public const int downloader_startElkDifBoth_130 = 0x7f0f0061;
            public const int downloader_startElkDifAppl_120 = 0x7f0f0062;
            public const int downloader_startElkDifAppl_130 = 0x7f0f0063;
            public const int downloader_startElkDifEvery = 0x7f0f0064;
            public const int downloader_startElkDifONAP = 0x7f0f0065;
            public const int downloader_startElkDifDiff = 0x7f0f0066;
            public const int downloader_startElkAs3200AP = 0x7f0f0067;
            public const int downloader_startElkAsAPAS3551 = 0x7f0f0068;
            public const int downloader_startElkPatFault = 0x7f0f0069;
            public const int downloader_startElkPatFaultNfpa = 0x7f0f006a;
            public const int downloader_startElkPatFaultAs3551 = 0x7f0f006b;
            public const int downloader_startElkPatFaultAs3200 = 0x7f0f006c;
            public const int downloader_startElkAux = 0x7f0f006d;
            public const int downloader_startElkAuxMeasAPAP = 0x7f0f006e;
            public const int downloader_startElkAuxMeasAPAll = 0x7f0f006f;
            public const int downloader_startElkAs3200 = 0x7f0f0070;
            public const int downloader_startLoadCurrent = 0x7f0f0071;
            public const int downloader_startPolar = 0x7f0f0072;
            public const int downloader_startLineVoltage = 0x7f0f0073;
            public const int downloader_startLineCurrent = 0x7f0f0074;
            public const int downloader_startNeutralVoltage = 0x7f0f0075;
            public const int downloader_startInputVoltage = 0x7f0f0076;
        }
    }
}
