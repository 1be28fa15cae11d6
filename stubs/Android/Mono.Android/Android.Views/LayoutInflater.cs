// Stand-in for Android.Views.LayoutInflater (Mono.Android): Inflate reads Resources/layout/<name>.xml
// and creates each element's view through its (Context, IAttributeSet) constructor. Names without a
// dot are Android widgets (Android.Widget, Android.Views); dotted names are matched to a .NET type
// without regard to case (androidx.cardview.widget.CardView → AndroidX.CardView.Widget.CardView,
// com.google.android.material.* → Google.Android.Material.*, the app's own views by full name).
// <include layout=…/> and <merge> are expanded. A <fragment> element goes to Factory2 (the activity,
// or the one the fragment host sets on a fragment's inflater), which adds the fragment and returns
// its view, as Android's activities and fragment managers do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = View.AndroidNamespace;
        static readonly Dictionary<string, Type> ViewTypes = new Dictionary<string, Type>();
        static int _indexedAssemblies;

        protected LayoutInflater(Context context)
        {
            Context = context;
        }

        protected LayoutInflater(LayoutInflater original, Context newContext) : this(newContext)
        {
            Factory2 = original.Factory2;
        }

        public Context Context { get; private set; }

        /// <summary>Asked first for every element (the only way to a &lt;fragment&gt;); a null answer lets the inflater create the view.</summary>
        public IFactory2 Factory2 { get; set; }

        /// <summary>An inflater for the context; an activity (an IFactory2) becomes its factory, so its layouts can hold fragments.</summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context) { Factory2 = context as IFactory2 };

        public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(this, newContext);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>Inflates the layout; attached to root, root is returned, else the layout's top view (given root's layout parameters).</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = Load(resource);
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                InflateChildren(element, root, false);
                return root;
            }
            var attrs = new XmlAttributeSet(element);
            var view = CreateView(root, element, attrs);
            var layoutParams = root?.GenerateLayoutParams(attrs);
            if (layoutParams != null && !attachToRoot) view.LayoutParameters = layoutParams;
            InflateChildren(element, view, true);
            if (attachToRoot && root != null)
            {
                root.AddView(view, layoutParams);
                return root;
            }
            return view;
        }

        static XElement Load(int resource)
        {
            var path = ResourceTable.GetLayoutPath(resource) ?? throw new Resources.NotFoundException(resource);
            return XDocument.Load(path, LoadOptions.SetLineInfo).Root;
        }

        // Each view's children are made and added before the view itself is added to its parent;
        // OnFinishInflate follows, except for a <merge>'s parent.
        void InflateChildren(XElement element, View parent, bool finishInflate)
        {
            foreach (var child in element.Elements())
            {
                var name = child.Name.LocalName;
                if (name == "requestFocus")
                {
                    parent.RequestFocus();
                    continue;
                }
                var group = parent as ViewGroup ?? throw new InflateException(Where(child) + ": <" + name + "> is inside " + parent.GetType().Name + ", which is not a ViewGroup");
                if (name == "include")
                {
                    Include(child, group);
                    continue;
                }
                if (name == "merge") throw new InflateException(Where(child) + ": <merge /> must be the root element");
                var attrs = new XmlAttributeSet(child);
                var view = CreateView(group, child, attrs);
                var layoutParams = group.GenerateLayoutParams(attrs);
                InflateChildren(child, view, true);
                if (view.Parent == null) group.AddView(view, layoutParams);
            }
            if (finishInflate) parent.FinishInflate();
        }

        // <include layout="@layout/x"/>: x's views go into the parent; the include's id, visibility
        // and (when it gives both sizes) layout attributes replace those of x's top view.
        void Include(XElement include, ViewGroup parent)
        {
            int layout = ResourceTable.Resolve((string)include.Attribute("layout"));
            if (layout == 0) throw new InflateException(Where(include) + ": <include /> names no known layout");
            var element = Load(layout);
            if (element.Name.LocalName == "merge")
            {
                InflateChildren(element, parent, false);
                return;
            }
            var includeAttrs = new XmlAttributeSet(include);
            var attrs = new XmlAttributeSet(element);
            var view = CreateView(parent, element, attrs);
            bool sized = include.Attribute(AndroidNs + "layout_width") != null && include.Attribute(AndroidNs + "layout_height") != null;
            var layoutParams = parent.GenerateLayoutParams(sized ? includeAttrs : attrs);
            InflateChildren(element, view, true);
            int id = ResourceTable.Resolve(includeAttrs.GetAttributeValue(View.AndroidNamespace, "id"));
            if (id != 0) view.Id = id;
            switch (includeAttrs.GetAttributeValue(View.AndroidNamespace, "visibility"))
            {
                case "visible": view.Visibility = ViewStates.Visible; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "gone": view.Visibility = ViewStates.Gone; break;
            }
            parent.AddView(view, layoutParams);
        }

        View CreateView(ViewGroup parent, XElement element, IAttributeSet attrs)
        {
            var name = element.Name.LocalName;
            if (name == "view") name = (string)element.Attribute("class") ?? name;
            var made = Factory2?.OnCreateView(parent, name, Context, attrs);
            if (made != null) return made;
            if (name == "fragment")
                throw new InflateException(Where(element) + ": <fragment> needs a Factory2 (the activity or the fragment host) to create " +
                    (attrs.GetAttributeValue(View.AndroidNamespace, "name") ?? (string)element.Attribute("class")));
            var type = FindViewType(name) ?? throw new InflateException(Where(element) + ": Error inflating class " + name);
            try
            {
                var constructor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                if (constructor != null) return (View)constructor.Invoke(new object[] { Context, attrs });
                constructor = type.GetConstructor(new[] { typeof(Context) }) ?? throw new InflateException(Where(element) + ": " + type.FullName + " has no (Context, IAttributeSet) constructor");
                return (View)constructor.Invoke(new object[] { Context });
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException(Where(element) + ": Error inflating class " + name, e.InnerException);
            }
        }

        /// <summary>The view type an XML element name stands for, or null.</summary>
        public static Type FindViewType(string name)
        {
            var keys = name.Contains('.')
                ? new[] { name.StartsWith("com.google.android.material.") ? name.Substring(4) : name, name }
                : new[] { "Android.Widget." + name, "Android.Views." + name };
            lock (ViewTypes)
            {
                for (int pass = 0; pass < 2; pass++)
                {
                    foreach (var key in keys)
                        if (ViewTypes.TryGetValue(key.ToLowerInvariant(), out var type)) return type;
                    var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    if (assemblies.Length == _indexedAssemblies) break;
                    _indexedAssemblies = assemblies.Length;
                    ViewTypes.Clear();
                    foreach (var assembly in assemblies)
                    {
                        Type[] types;
                        try { types = assembly.GetTypes(); }
                        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var t in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.FullName != null))
                            ViewTypes.TryAdd(t.FullName.Replace('+', '$').ToLowerInvariant(), t);
                    }
                }
            }
            return null;
        }

        static string Where(XElement element) =>
            ((IXmlLineInfo)element).HasLineInfo() ? "Binary XML file line #" + ((IXmlLineInfo)element).LineNumber : "<" + element.Name.LocalName + ">";

        /// <summary>Creates views for the inflater; an activity implements it to make the views of &lt;fragment&gt; elements.</summary>
        public partial interface IFactory2
        {
            View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
        }
    }

    public partial class InflateException : Exception
    {
        public InflateException(string message) : base(message)
        {
        }

        public InflateException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
