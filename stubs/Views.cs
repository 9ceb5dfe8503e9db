/* Stand-in for Mono.Android's views and widgets (Android.Views, Android.Widget, Android.Graphics):
   layouts are read from the app's Resources/layout/*.axml; only the members the app calls. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Widget;
using PhoneHost;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View : Java.Lang.Object
    {
        internal string idName;
        internal View parent;

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public event EventHandler Click;

        internal void performClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        /* visible, and so is each view around it */
        internal bool shown
        {
            get { return Visibility == ViewStates.Visible && (parent == null || parent.shown); }
        }

        public View FindViewById(int id)
        {
            if (Id == id)
            {
                return this;
            }
            return (this as ViewGroup)?.children.Select(child => child.FindViewById(id)).FirstOrDefault(found => found != null);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        internal virtual string text()
        {
            return null;
        }

        /* one line for each visible view that has an id or shows a text */
        internal virtual void describe(StringBuilder screen)
        {
            if (Visibility != ViewStates.Visible)
            {
                return;
            }
            string shows = text();
            if (idName != null || shows != null)
            {
                screen.AppendLine((idName ?? "-") + (shows != null ? ": " + shows : ""));
            }
            foreach (View child in (this as ViewGroup)?.children ?? new List<View>())
            {
                child.describe(screen);
            }
        }

        /* what a list row shows, on one line */
        internal IEnumerable<string> texts()
        {
            if (Visibility != ViewStates.Visible)
            {
                return Enumerable.Empty<string>();
            }
            IEnumerable<string> own = text() != null ? new[] { text() } : Enumerable.Empty<string>();
            return own.Concat(((this as ViewGroup)?.children ?? new List<View>()).SelectMany(child => child.texts()));
        }
    }

    public class ViewGroup : View
    {
        internal List<View> children = new List<View>();
    }

    public class LayoutInflater
    {
        private Context context;

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater { context = context };
        }

        /// <summary>
        /// Only the id, text and visibility attributes of the layout are read, and root and
        /// attachToRoot are ignored: the new view is never added to root, and it is returned even
        /// when Android would return root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string name = Phone.Current.name("Layout", resource);
            return build(XElement.Load(Phone.file("Resources/layout/" + name + ".axml")), null);
        }

        /* a view for each element, named by its class: LinearLayout, TextView, ..., Xamarin.Controls.SignaturePadView */
        private View build(XElement element, View parent)
        {
            string className = element.Name.LocalName.Split('.').Last();
            Type type = typeof(View).Assembly.GetTypes().First(t => t.Name == className && typeof(View).IsAssignableFrom(t));
            var view = (View)Activator.CreateInstance(type);
            view.parent = parent;
            string id = (string)element.Attribute(Phone.android + "id");
            if (id != null)
            {
                view.idName = id.Substring(id.IndexOf('/') + 1);
                view.Id = Phone.Current.id("Id", view.idName);
            }
            string text = (string)element.Attribute(Phone.android + "text");
            if (text != null && view is TextView textView)
            {
                textView.Text = text.StartsWith("@string/") ? context.Resources.getString(text.Substring(8)) : text;
            }
            string visibility = (string)element.Attribute(Phone.android + "visibility");
            if (visibility != null)
            {
                view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            }
            foreach (XElement child in element.Elements())
            {
                ((ViewGroup)view).children.Add(build(child, view));
            }
            return view;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup
    {
    }

    public class TextView : View
    {
        public string Text { get; set; }

        /// <summary>
        /// This stub keeps no font or style. Android's TextView.SetTypeface changes the font the
        /// text is drawn in.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
        }

        internal override string text()
        {
            return Text;
        }
    }

    public class Button : TextView
    {
    }

    public class EditText : TextView
    {
    }

    public class CheckBox : Button
    {
        public bool Checked { get; set; }

        internal override string text()
        {
            return (Checked ? "[x]" : "[ ]") + (string.IsNullOrEmpty(Text) ? "" : " " + Text);
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        object GetItem(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(int position) : base(position)
            {
            }
        }
    }

    /* its rows are what the adapter's GetView makes for each position */
    public class ListView : AdapterView
    {
        public IListAdapter Adapter { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        internal void performItemClick(int position, bool longClick)
        {
            if (Adapter == null || position < 0 || position >= Adapter.Count)
            {
                throw new InvalidOperationException("the list has no row " + position);
            }
            if (longClick)
            {
                ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(position));
            }
            else
            {
                ItemClick?.Invoke(this, new ItemClickEventArgs(position));
            }
        }

        internal override void describe(StringBuilder screen)
        {
            base.describe(screen);
            for (int i = 0; Visibility == ViewStates.Visible && Adapter != null && i < Adapter.Count; i++)
            {
                screen.AppendLine(idName + " " + i + ": " + string.Join(" | ", Adapter.GetView(i, null, this).texts()));
            }
        }
    }

    /* keeps a copy of the list it is given, as Xamarin's ArrayAdapter<T> does */
    public class ArrayAdapter<T> : IListAdapter
    {
        private List<T> objects;
        private Context context;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            this.objects = new List<T>(objects);
        }

        public int Count
        {
            get { return objects.Count; }
        }

        public T GetItem(int position)
        {
            return objects[position];
        }

        object IListAdapter.GetItem(int position)
        {
            return GetItem(position);
        }

        public void Remove(T item)
        {
            objects.Remove(item);
        }

        /// <summary>
        /// In this stub the method does nothing, unlike Android, where it tells the attached views
        /// to refresh. The list here is read from the adapter again on each describe.
        /// </summary>
        public void NotifyDataSetChanged()
        {
        }

        /// <summary>
        /// The layout resource given to the constructor and convertView are both ignored here, and
        /// each call builds a new plain TextView. Android's ArrayAdapter inflates that layout and
        /// can reuse convertView.
        /// </summary>
        public virtual View GetView(int position, View convertView, ViewGroup parent)
        {
            return new TextView { Text = objects[position].ToString() };
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        private string text;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { text = text };
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return MakeText(context, context.GetString(resId), duration);
        }

        /// <summary>
        /// Instead of showing a popup, the text is written as one line to the phone's output, and
        /// the duration is ignored.
        /// </summary>
        public void Show()
        {
            Phone.Current.Out.WriteLine("toast: " + text);
        }
    }
}

namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class Typeface : Java.Lang.Object
    {
        /* fails as Android does when the asset is missing */
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            try
            {
                mgr.Open(path).Dispose();
            }
            catch (Java.IO.FileNotFoundException)
            {
                throw new Java.Lang.RuntimeException("Font asset not found " + path);
            }
            return new Typeface();
        }
    }

    public struct Color
    {
        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color Black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255); }
        }
    }
}
