// Stand-in for Android.Views.IMenu, IMenuItem and MenuInflater (Mono.Android), with MenuBuilder and
// MenuItemImpl standing in for Android's hidden implementations: items keep id, title, icon,
// visible and checked. MenuInflater reads Resources/menu/<name>.xml (groups and submenus flattened).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Text;
using Java.Lang;

namespace Android.Views
{
    public partial interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public partial interface IMenuItem
    {
        int ItemId { get; }
        ICharSequence TitleFormatted { get; }
        Drawable Icon { get; }
        bool IsVisible { get; }
        bool IsChecked { get; }
        IMenuItem SetTitle(ICharSequence title);
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(Drawable icon);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetChecked(bool @checked);
    }

    public partial class MenuBuilder : Java.Lang.Object, IMenu
    {
        readonly List<IMenuItem> _items = new List<IMenuItem>();

        public int Size() => _items.Count;
        public IMenuItem GetItem(int index) => _items[index];
        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItemImpl(itemId);
            item.SetTitle(title);
            _items.Add(item);
            return item;
        }
    }

    public partial class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        public MenuItemImpl(int itemId)
        {
            ItemId = itemId;
        }

        public int ItemId { get; private set; }
        public ICharSequence TitleFormatted { get; private set; } = new SpannableString(string.Empty);
        public Drawable Icon { get; private set; }
        public int IconResource { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsChecked { get; private set; }

        public IMenuItem SetTitle(ICharSequence title) { TitleFormatted = title ?? new SpannableString(string.Empty); return this; }
        public IMenuItem SetTitle(string title) => SetTitle(new SpannableString(title ?? string.Empty));
        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
        public IMenuItem SetIcon(int iconRes) { IconResource = iconRes; Icon = null; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        const string AndroidNs = View.AndroidNamespace;

        public MenuInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        /// <summary>Adds the items of Resources/menu/&lt;name&gt;.xml to the menu.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            var name = ResourceTable.GetName(menuRes) ?? throw new Resources.NotFoundException(menuRes);
            var file = Path.Combine(ResourceTable.ResourcesFolder, "menu", name.Name + ".xml");
            if (!File.Exists(file)) throw new Resources.NotFoundException(menuRes);
            foreach (var element in XDocument.Load(file).Root.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                string Attr(string n) => (string)element.Attribute(XName.Get(n, AndroidNs));
                var title = Attr("title");
                if (title != null && title.StartsWith("@")) title = Context.Resources.GetString(ResourceTable.Resolve(title));
                var item = menu.Add(0, ResourceTable.Resolve(Attr("id")), 0, title);
                if (Attr("icon") != null) item.SetIcon(ResourceTable.Resolve(Attr("icon")));
                if (Attr("visible") == "false") item.SetVisible(false);
                if (Attr("checked") == "true") item.SetChecked(true);
            }
        }
    }
}
