// Stand-in for Android.Views.IMenu and IMenuItem (Mono.Android), with MenuBuilder and MenuItemImpl
// standing in for Android's hidden implementations: items keep id, title, icon, visible and checked.
using System.Collections.Generic;
using System.Linq;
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
        IMenuItem SetVisible(bool visible);
        IMenuItem SetChecked(bool @checked);
    }

    public partial class MenuBuilder : Java.Lang.Object, IMenu
    {
        readonly List<IMenuItem> _items = new List<IMenuItem>();

        public int Size() => _items.Count;
        public IMenuItem GetItem(int index) => _items[index];
        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

        /// <summary>
        /// groupId and order are ignored, so items stay in the order they were added, unlike
        /// Android, which sorts items by order and keeps their group.
        /// </summary>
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
        public bool IsVisible { get; private set; } = true;
        public bool IsChecked { get; private set; }

        /// <summary>
        /// A null title becomes empty text here, where Android keeps null.
        /// </summary>
        public IMenuItem SetTitle(ICharSequence title) { TitleFormatted = title ?? new SpannableString(string.Empty); return this; }
        public IMenuItem SetTitle(string title) => SetTitle(new SpannableString(title ?? string.Empty));
        public IMenuItem SetIcon(Drawable icon) { Icon = icon; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
    }
}
