// Stand-in for Google.Android.Material.Navigation.NavigationView (Material): the drawer's header
// (app:headerLayout) and menu (app:menu, read from Resources/menu/<name>.xml). Each menu item is
// shown as a row view whose id is the item's id, so the host taps it like any view; a tap goes
// to the navigation item selected listener. A row is shown while its item is visible.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Navigation
{
    public partial class NavigationView : FrameLayout
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        const string AppNs = "http://schemas.android.com/apk/res-auto";

        readonly MenuBuilder _menu = new MenuBuilder();
        readonly LinearLayout _headers, _items;
        IOnNavigationItemSelectedListener _listener;

        public NavigationView(Context context) : base(context)
        {
            _headers = new LinearLayout(context) { Orientation = Orientation.Vertical };
            _items = new LinearLayout(context) { Orientation = Orientation.Vertical };
            Init(null);
        }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _headers = new LinearLayout(context) { Orientation = Orientation.Vertical };
            _items = new LinearLayout(context) { Orientation = Orientation.Vertical };
            Init(attrs);
        }

        void Init(IAttributeSet attrs)
        {
            var column = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            column.AddView(_headers);
            column.AddView(_items);
            AddView(column);
            int header = ResourceTable.Resolve(attrs?.GetAttributeValue(AppNs, "headerLayout"));
            if (header != 0) _headers.AddView(LayoutInflater.From(Context).Inflate(header, _headers, false));
            var menu = attrs?.GetAttributeValue(AppNs, "menu");
            if (menu != null) InflateMenu(menu.Substring(menu.IndexOf('/') + 1));
        }

        public IMenu Menu => _menu;

        public View GetHeaderView(int index) => _headers.GetChildAt(index);


        public void SetNavigationItemSelectedListener(IOnNavigationItemSelectedListener listener) => _listener = listener;

        void InflateMenu(string name)
        {
            var file = Path.Combine(ResourceTable.ResourcesFolder, "menu", name + ".xml");
            // Items are flattened, so items inside a group or submenu become plain rows too, and
            // icons and checkable behaviour are ignored, unlike Material, which shows submenu
            // headings and icons.
            foreach (var element in XDocument.Load(file).Root.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                string Attr(string n) => (string)element.Attribute(XName.Get(n, AndroidNs));
                var title = Attr("title");
                if (title != null && title.StartsWith("@")) title = Context.Resources.GetString(ResourceTable.Resolve(title));
                var item = _menu.Add(0, ResourceTable.Resolve(Attr("id")), 0, title);
                if (Attr("visible") == "false") item.SetVisible(false);
                if (Attr("checked") == "true") item.SetChecked(true);
                _items.AddView(new ItemView(this, item));
            }
        }

        void Select(IMenuItem item)
        {
            if (_listener != null && _listener.OnNavigationItemSelected(item)) item.SetChecked(true);
        }

        public partial interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem menuItem);
        }

        // A menu row: id and text from its item, shown while the item is visible.
        sealed class ItemView : TextView
        {
            readonly IMenuItem _item;

            public ItemView(NavigationView navigation, IMenuItem item) : base(navigation.Context)
            {
                _item = item;
                Id = item.ItemId;
                // The text is taken once, so a later title change or checked state on the item is
                // not shown, unlike Material, which redraws its rows when the menu changes.
                Text = item.TitleFormatted?.ToString();
                Clickable = true;
                Click += (sender, e) => navigation.Select(_item);
            }

            public override ViewStates Visibility
            {
                get => _item.IsVisible ? base.Visibility : ViewStates.Gone;
                set => base.Visibility = value;
            }
        }
    }
}
