// Stand-in for Android's views, menus and toasts: just the members the app calls. Not Android code.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Views
{
    public class View
    {
        // The stand-in's own: the id's name in the layout
        public string Name;

        public int Id { get; set; }

        public event EventHandler Click;

        // A tap on the view
        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, int titleRes);
    }

    public class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        public string Title;
    }

    public class Menu : IMenu
    {
        private Context _context;
        public List<MenuItem> Items = new List<MenuItem>();

        public Menu(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// groupId and order are ignored: items stay in the order added, while Android sorts them.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, int titleRes)
        {
            MenuItem item = new MenuItem { ItemId = itemId, Title = Device.StringResource(Device.ResourceName(_context, "String", titleRes)) };
            Items.Add(item);
            return item;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public string Text { get; set; }
    }

    public class Button : TextView
    {
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        private string _text;

        /// <summary>
        /// The duration is ignored here; Android uses it for how long the toast shows.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };

        public void Show() => Device.Toasts.Add(_text);
    }
}
