/* Stand-in for the Android phone that hosts the app (no Android can be had here): it runs the app's UI
   thread, keeps its activity stack, its storage in PHONE_DIR and its system language from LANG, prints
   toasts, dialogs, system screens and print jobs, and takes the typed commands of the README. */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Xamarin.Controls;

namespace PhoneHost
{
    public class Phone
    {
        internal static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        internal readonly List<Activity> stack = new List<Activity>();
        internal AlertDialog dialog;
        internal Resources resources;
        internal Resources systemResources;
        internal string package;
        internal HashSet<string> permissions;
        private Looper looper;

        public static Phone Current { get; private set; }

        public string Dir { get; }

        public Assembly App { get; }

        public TextWriter Out { get; }

        public Activity Top
        {
            get { return stack.LastOrDefault(); }
        }

        private Phone(Assembly app, string dir, TextWriter output)
        {
            App = app;
            Dir = Path.GetFullPath(dir);
            Out = output;
            Directory.CreateDirectory(Dir);
            /* System.Environment.SpecialFolder.Personal is the app's internal files folder, as on Android */
            Directory.CreateDirectory(Path.Combine(Dir, "files"));
            Environment.SetEnvironmentVariable("HOME", Path.Combine(Dir, "files"));
            Match lang = Regex.Match(Environment.GetEnvironmentVariable("LANG") ?? "", "^([a-z]{2})(?:[_-]([A-Z]{2}))?");
            Java.Util.Locale system = lang.Success ? new Java.Util.Locale(lang.Groups[1].Value, lang.Groups[2].Value) : new Java.Util.Locale("en");
            Java.Util.Locale.Default = system;
            systemResources = new Resources(system);
            resources = new Resources(system);
            XElement manifest = XElement.Load(file("Properties/AndroidManifest.xml"));
            package = (string)manifest.Attribute("package");
            permissions = manifest.Elements("uses-permission").Select(p => (string)p.Attribute(android + "name")).ToHashSet();
        }

        /* starts the app as the launcher does: its MainLauncher activity, on a UI thread of its own */
        public static Phone Start(Assembly app, string dir = null, TextWriter output = null)
        {
            Current?.looper.Stop();
            var phone = new Phone(app, dir ?? Environment.GetEnvironmentVariable("PHONE_DIR") ?? "phone", output ?? Console.Out);
            Current = phone;
            phone.looper = new Looper(phone);
            phone.Ui(() =>
            {
                Type launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                phone.startActivity(null, new Intent(Application.Context, launcher), -1);
            });
            return phone;
        }

        internal static string file(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, name);
        }

        internal string path(string name)
        {
            return Path.Combine(Dir, name);
        }

        /* the app's generated Resource class: ids by name and names by id */
        internal int id(string kind, string name)
        {
            FieldInfo field = resourceTable(kind).GetField(name);
            if (field == null)
            {
                throw new Resources.NotFoundException("Resource " + kind + "/" + name + " not found");
            }
            return (int)field.GetValue(null);
        }

        internal string name(string kind, int id)
        {
            FieldInfo field = resourceTable(kind).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id);
            if (field == null)
            {
                throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            return field.Name;
        }

        private Type resourceTable(string kind)
        {
            return App.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource");
        }

        public void Post(Action action)
        {
            looper.Post(_ => action(), null);
        }

        public void Ui(Action action)
        {
            looper.Send(_ => action(), null);
        }

        public T Ui<T>(Func<T> function)
        {
            T result = default(T);
            Ui(() => { result = function(); });
            return result;
        }

        internal void startActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.Component == null)
            {
                Out.WriteLine("system screen: " + intent.Action);
            }
            if ((intent.Flags & ActivityFlags.ClearTask) != 0)
            {
                foreach (Activity old in stack)
                {
                    old.IsFinishing = true;
                }
                // ClearTask empties the stack here on its own, whereas Android honors it only
                // together with NewTask.
                stack.Clear();
            }
            else if (Top != null && Top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
            {
                Top.IsFinishing = true;
                stack.Remove(Top);
            }
            // Any intent without a component opens a SystemScreen whatever its action, where
            // Android would resolve it to a matching app or throw ActivityNotFoundException.
            // Unlike Android, where startActivity returns at once and the activity is created
            // later from the main loop, this creates and resumes it before returning.
            var activity = (Activity)Activator.CreateInstance(intent.Component ?? typeof(SystemScreen));
            activity.Intent = intent;
            activity.caller = requestCode >= 0 ? from as Activity : null;
            activity.requestCode = requestCode;
            stack.Add(activity);
            activity.attach(Application.Context);
            activity.create();
            if (Top == activity)
            {
                activity.resume();
            }
        }

        /* as on Android, the activity goes once the code that finished it has returned to the UI loop */
        internal void finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() => destroy(activity));
        }

        private void destroy(Activity activity)
        {
            if (!stack.Contains(activity))
            {
                return;
            }
            bool wasTop = Top == activity;
            stack.Remove(activity);
            if (activity.caller != null && stack.Contains(activity.caller))
            {
                activity.caller.result(activity);
            }
            if (wasTop && Top != null)
            {
                Top.resume();
            }
            if (stack.Count == 0)
            {
                Out.WriteLine("app closed");
            }
        }

        /* runs one typed command; false once the phone is told to quit */
        public bool Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "quit":
                    looper.Stop();
                    return false;
                case "wait":
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                    return true;
                case "screen":
                    Out.Write(Ui(Screen));
                    return true;
                default:
                    Ui(() => run(words[0], rest));
                    return true;
            }
        }

        private void run(string verb, string rest)
        {
            if (verb == "press")
            {
                if (dialog == null)
                {
                    throw new InvalidOperationException("no dialog is open");
                }
                dialog.press(rest);
                return;
            }
            if (verb == "back")
            {
                if (dialog != null)
                {
                    dialog.Dismiss();
                }
                else
                {
                    Top?.Finish();
                }
                return;
            }
            string[] args = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            View view = args.Length > 0 && Top != null ? Top.FindViewById(id("Id", args[0])) : null;
            if (view == null || !view.shown || dialog != null)
            {
                throw new InvalidOperationException("no view '" + rest + "' can be touched on this screen");
            }
            switch (verb)
            {
                case "click":
                    view.performClick();
                    break;
                case "item":
                case "longitem":
                    ((ListView)view).performItemClick(int.Parse(args[1]), verb == "longitem");
                    break;
                case "type":
                    ((TextView)view).Text = args.Length > 1 ? args[1] : "";
                    break;
                case "draw":
                    ((SignaturePadView)view).addStroke(args[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray()));
                    break;
                default:
                    throw new InvalidOperationException("unknown command: " + verb);
            }
        }

        /* what the screen shows: the activity's label, each visible view, list rows, an open dialog */
        public string Screen()
        {
            var text = new StringBuilder();
            if (Top == null)
            {
                text.AppendLine("(the app is closed)");
            }
            else
            {
                text.AppendLine("== " + (Top is SystemScreen ? "system screen: " + Top.Intent.Action : Top.GetType().GetCustomAttribute<ActivityAttribute>()?.Label ?? Top.GetType().Name) + " ==");
                Top.content?.describe(text);
            }
            dialog?.describe(text);
            return text.ToString();
        }

        /* a screen of the system (the Bluetooth settings, the request to turn Bluetooth on): it stands over
           the app, shows no view of it, and back closes it, giving Canceled to a screen that asked for a result */
        private class SystemScreen : Activity
        {
        }

        /* the UI thread: one loop that runs what is posted to it, in order */
        private class Looper : SynchronizationContext
        {
            private BlockingCollection<Action> queue = new BlockingCollection<Action>();
            private Thread thread;

            public Looper(Phone phone)
            {
                thread = new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (Action action in queue.GetConsumingEnumerable())
                    {
                        try
                        {
                            action();
                        }
                        catch (Exception e)
                        {
                            // An exception on the UI thread is printed and the loop goes on with
                            // the next action, whereas on Android an uncaught exception there ends
                            // the app's process.
                            phone.Out.WriteLine("app crashed: " + e);
                        }
                    }
                }) { IsBackground = true };
                thread.Start();
            }

            public void Stop()
            {
                queue.CompleteAdding();
            }

            public override void Post(SendOrPostCallback callback, object state)
            {
                if (!queue.IsAddingCompleted)
                {
                    queue.Add(() => callback(state));
                }
            }

            public override void Send(SendOrPostCallback callback, object state)
            {
                if (Thread.CurrentThread == thread)
                {
                    callback(state);
                    return;
                }
                Exception error = null;
                var done = new ManualResetEventSlim();
                queue.Add(() =>
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
                if (error != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(error);
                }
            }
        }
    }
}
