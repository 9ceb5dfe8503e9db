/* Stand-in for Mono.Android's application model (Android.App, Android.Content, Android.Content.Res,
   Android.Preferences, Android.OS, the Support libraries and the small namespaces the app names):
   only the members that the app calls, each doing what Android does for that call. */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using PhoneHost;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();

        public override Resources Resources
        {
            get { return Phone.Current.resources; }
        }
    }

    public class Activity : ContextWrapper
    {
        internal View content;
        internal Activity caller;
        internal int requestCode;
        private Result resultCode = Result.Canceled;
        private Intent resultData;

        public Intent Intent { get; set; }

        public bool IsFinishing { get; internal set; }

        internal void attach(Context context)
        {
            AttachBaseContext(context);
        }

        internal void create()
        {
            OnCreate(null);
        }

        internal void resume()
        {
            OnResume();
        }

        internal void result(Activity finished)
        {
            OnActivityResult(finished.requestCode, finished.resultCode, finished.resultData);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void SetContentView(int layoutResID)
        {
            content = LayoutInflater.From(this).Inflate(layoutResID, null, false);
        }

        public View FindViewById(int id)
        {
            return content?.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Phone.Current.startActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            this.resultCode = resultCode;
            resultData = data;
        }

        public void Finish()
        {
            Phone.Current.finish(this);
        }

        public void RunOnUiThread(Action action)
        {
            Phone.Current.Post(action);
        }

        /* the manifest's permissions are granted: the answer comes back on the UI thread */
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Permission[] results = permissions.Select(CheckSelfPermission).ToArray();
            RunOnUiThread(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }

    public class AlertDialog : Java.Lang.Object
    {
        private string title, message;
        private List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetMessage(string message)
        {
            this.message = message;
        }

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons.Insert(0, new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
        }

        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
        }

        public void Show()
        {
            Phone.Current.dialog = this;
            var text = new StringBuilder();
            describe(text);
            Phone.Current.Out.Write(text);
        }

        public void Dismiss()
        {
            if (Phone.Current.dialog == this)
            {
                Phone.Current.dialog = null;
            }
        }

        internal void describe(StringBuilder text)
        {
            text.AppendLine("dialog: " + title + ": " + message + " " + string.Concat(buttons.Select(b => "[" + b.Key + "]")));
        }

        /* a button dismisses the dialog, then its handler runs */
        internal void press(string text)
        {
            int which = buttons.FindIndex(b => b.Key == text);
            if (which < 0)
            {
                throw new InvalidOperationException("the dialog has no button '" + text + "'");
            }
            Dismiss();
            buttons[which].Value?.Invoke(this, new DialogClickEventArgs());
        }

        public class Builder
        {
            private Context context;
            private AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetTitle(int titleId)
            {
                dialog.SetTitle(context.GetString(titleId));
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                dialog.SetMessage(context.GetString(messageId));
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton(context.GetString(textId), handler);
                return this;
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton2(context.GetString(textId), handler);
                return this;
            }

            public AlertDialog Create()
            {
                // In this stub, each call to Create returns the same dialog object. On Android,
                // every call to create() builds a new AlertDialog from the builder.
                return dialog;
            }
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string PrintService = "print";

        public abstract Resources Resources { get; }

        public AssetManager Assets { get; } = new AssetManager();

        public Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public void StartActivity(Intent intent)
        {
            Phone.Current.startActivity(this, intent, -1);
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case BluetoothService:
                    return new Android.Bluetooth.BluetoothManager();
                case PrintService:
                    return new Android.Print.PrintManager();
                // This stub returns only the Bluetooth and print services, and null for any other
                // name. Android returns a service object for many more names, such as the window
                // or connectivity services.
                default:
                    return null;
            }
        }

        /* what the app's manifest declares is granted */
        public Permission CheckSelfPermission(string permission)
        {
            return Phone.Current.permissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        public Context CreateConfigurationContext(Configuration overrideConfiguration)
        {
            var resources = new Resources(overrideConfiguration.Locale);
            return new ContextWrapper(new ConfiguredContext(resources));
        }

        private class ConfiguredContext : Context
        {
            private Resources resources;

            public ConfiguredContext(Resources resources)
            {
                this.resources = resources;
            }

            public override Resources Resources
            {
                get { return resources; }
            }
        }
    }

    public class ContextWrapper : Context
    {
        private Context baseContext;

        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            this.baseContext = baseContext;
        }

        protected virtual void AttachBaseContext(Context @base)
        {
            baseContext = @base;
        }

        public override Resources Resources
        {
            get { return baseContext.Resources; }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object
    {
        private Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; private set; }

        public Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            extras[name] = value;
            return this;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras.TryGetValue(name, out object value) ? (bool)value : defaultValue;
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        void Apply();
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Locale = 4
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public Configuration(Configuration original)
        {
            Locale = original.Locale;
        }

        internal Configuration(Java.Util.Locale locale)
        {
            Locale = locale;
        }

        public Java.Util.Locale Locale { get; set; }

        public LocaleList Locales
        {
            get { return new LocaleList(Locale); }
            set { Locale = value.Get(0); }
        }

        public void SetLocale(Java.Util.Locale locale)
        {
            Locale = locale;
        }
    }

    /* strings of the current configuration's language from Resources/values-<language>/Strings.xml,
       else from Resources/values/Strings.xml */
    public class Resources : Java.Lang.Object
    {
        private static Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

        internal Resources(Java.Util.Locale locale)
        {
            Configuration = new Configuration(locale);
        }

        public static Resources System
        {
            get { return Phone.Current.systemResources; }
        }

        public Configuration Configuration { get; private set; }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
        {
            // In this stub, the metrics argument is ignored and only the locale is copied. Android
            // also applies the given display metrics.
            Configuration = new Configuration(config);
        }

        public string GetString(int id)
        {
            return getString(Phone.Current.name("String", id));
        }

        internal string getString(string name)
        {
            // This stub looks only for a folder named after the language, with values as the
            // fallback. Android also matches region qualifiers such as values-en-rGB before
            // falling back to the language alone.
            if (table("values-" + Configuration.Locale.Language).TryGetValue(name, out string text) || table("values").TryGetValue(name, out text))
            {
                return text;
            }
            throw new NotFoundException("String resource " + name + " not found");
        }

        private static Dictionary<string, string> table(string folder)
        {
            lock (tables)
            {
                if (!tables.TryGetValue(folder, out Dictionary<string, string> strings))
                {
                    string file = Phone.file("Resources/" + folder + "/Strings.xml");
                    strings = global::System.IO.File.Exists(file) ? XElement.Load(file).Elements("string").ToDictionary(s => (string)s.Attribute("name"), s => s.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n")) : new Dictionary<string, string>();
                    tables[folder] = strings;
                }
                return strings;
            }
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }

    /* the app's Assets folder, as packed into the APK */
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            string file = Phone.file("Assets/" + fileName);
            if (!global::System.IO.File.Exists(file))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return global::System.IO.File.OpenRead(file);
        }
    }
}

namespace Android.Preferences
{
    /* the default shared preferences, kept as Android keeps them: PHONE_DIR/shared_prefs/<package>_preferences.xml */
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return new SharedPreferences(Phone.Current.path("shared_prefs/" + Phone.Current.package + "_preferences.xml"));
        }

        private class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
        {
            private static readonly object fileLock = new object();
            private string file;
            private Dictionary<string, XElement> edits = new Dictionary<string, XElement>();

            public SharedPreferences(string file)
            {
                this.file = file;
            }

            private XElement load()
            {
                return global::System.IO.File.Exists(file) ? XElement.Load(file) : new XElement("map");
            }

            private XElement find(string key)
            {
                lock (fileLock)
                {
                    return load().Elements().FirstOrDefault(e => (string)e.Attribute("name") == key);
                }
            }

            public string GetString(string key, string defValue)
            {
                XElement entry = find(key);
                return entry != null ? entry.Value : defValue;
            }

            public bool GetBoolean(string key, bool defValue)
            {
                XElement entry = find(key);
                return entry != null ? (bool)entry.Attribute("value") : defValue;
            }

            public ISharedPreferencesEditor Edit()
            {
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                edits[key] = new XElement("string", new XAttribute("name", key), value);
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                edits[key] = new XElement("boolean", new XAttribute("name", key), new XAttribute("value", value));
                return this;
            }

            public void Apply()
            {
                lock (fileLock)
                {
                    XElement map = load();
                    map.Elements().Where(e => edits.ContainsKey((string)e.Attribute("name"))).Remove();
                    map.Add(edits.Values);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    map.Save(file);
                    edits.Clear();
                }
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr1 = 17,
        Lollipop = 21,
        M = 23,
        N = 24,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                // This stub always reports API level 28, whatever device it imitates. On Android,
                // SdkInt is the running device's API level, so every version check in the app
                // takes the P-or-later path.
                get { return BuildVersionCodes.P; }
            }
        }
    }

    public class LocaleList : Java.Lang.Object
    {
        private Java.Util.Locale[] locales;

        internal LocaleList(params Java.Util.Locale[] locales)
        {
            this.locales = locales;
        }

        public static LocaleList ForLanguageTags(string list)
        {
            // This stub splits each tag on '-' and takes only the first two parts as language and
            // country. Android parses full BCP 47 tags, so a tag with a script part, such as
            // zh-Hans-CN, gives a different Locale here.
            return new LocaleList(list.Split(',').Select(tag => tag.Split('-')).Select(tag => new Java.Util.Locale(tag[0], tag.Length > 1 ? tag[1] : "")).ToArray());
        }

        public Java.Util.Locale Get(int index)
        {
            return locales[index];
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /* the app's folder on the phone's shared storage: PHONE_DIR/external */
        public static Java.IO.File[] GetExternalFilesDirs(Context context, string type)
        {
            // In this stub, the type argument is ignored. Android returns the matching subfolder
            // of each files directory when the type is not null.
            string dir = Phone.Current.path("external");
            Directory.CreateDirectory(dir);
            return new[] { new Java.IO.File(dir) };
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
    }

    /* logcat: not on the phone's screen */
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            global::System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
            // This stub always returns 0, while Android's Log.d returns the number of bytes
            // written.
            return 0;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private string text;

        public static Uri Parse(string uriString)
        {
            return new Uri { text = uriString };
        }

        public override string ToString()
        {
            return text;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
