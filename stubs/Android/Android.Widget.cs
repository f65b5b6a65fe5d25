// Stand-in for the Android platform (Mono.Android): Android.Widget.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string _text = "";

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get { return _text; }
            set
            {
                var antes = _text;
                _text = value ?? "";
                if (antes != _text && TextChanged != null)
                    TextChanged(this, new Android.Text.TextChangedEventArgs(_text, 0, antes.Length, _text.Length));
            }
        }

        public Android.Text.Method.IKeyListener KeyListener { get; set; }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public void SetText(string text)
        {
            Text = text;
        }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionEnd = _text.Length;
        }

        public void SetSelection(int index)
        {
            SelectionStart = SelectionEnd = index;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, ISpinnerAdapter
    {
        public event EventHandler DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public virtual void NotifyDataSetChanged()
        {
            if (DataSetChanged != null)
                DataSetChanged(this, EventArgs.Empty);
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return Java.Lang.ObjectHolder.Wrap(this[position]);
        }
    }

    /// <summary>Rows show each item's ToString() in a TextView.</summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        private readonly List<T> _itens;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            _itens = objects.ToList();
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : this(context, textViewResourceId, (IList<T>)objects)
        {
        }

        public Context Context { get; private set; }

        public override int Count { get { return _itens.Count; } }

        public override T this[int position] { get { return _itens[position]; } }

        public override long GetItemId(int position)
        {
            return position;
        }

        public void SetDropDownViewResource(int resource)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var txt = convertView as TextView ?? new TextView(Context);
            txt.Text = Convert.ToString(_itens[position]);
            return txt;
        }
    }

    public class AdapterView : ViewGroup
    {
        private IAdapter _adapter;
        private int _posicao = -1;

        public AdapterView(Context context) : base(context)
        {
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public IAdapter RawAdapter
        {
            get { return _adapter; }
            set
            {
                _adapter = value;
                _posicao = -1;
                if (_adapter != null && _adapter.Count > 0)
                    SetSelection(0);
            }
        }

        public int Count { get { return _adapter == null ? 0 : _adapter.Count; } }
        public int SelectedItemPosition { get { return _posicao; } }
        public long SelectedItemId { get { return _posicao < 0 ? long.MinValue : _adapter.GetItemId(_posicao); } }
        public Java.Lang.Object SelectedItem { get { return _posicao < 0 ? null : _adapter.GetItem(_posicao); } }

        public Java.Lang.Object GetItemAtPosition(int position)
        {
            return _adapter.GetItem(position);
        }

        /// <summary>The selection changes at once; ItemSelected is raised from the UI queue, as on a device.</summary>
        public virtual void SetSelection(int position)
        {
            if (position == _posicao)
                return;
            _posicao = position;
            Runtime.Device.Post(() =>
            {
                if (ItemSelected != null && _posicao == position)
                    ItemSelected(this, new ItemSelectedEventArgs(this, null, position, _adapter.GetItemId(position)));
            }, 0);
        }
    }

    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context)
        {
        }

        public ISpinnerAdapter Adapter
        {
            get { return (ISpinnerAdapter)RawAdapter; }
            set { RawAdapter = value; }
        }

        public string Prompt { get; set; }

        public void SetSelection(int position, bool animate)
        {
            SetSelection(position);
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>A toast is printed by the device.</summary>
    public class Toast : Java.Lang.Object
    {
        public Toast(Context context)
        {
        }

        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show()
        {
            var texto = View == null ? "" : string.Join(" ", View.Descendants().OfType<TextView>().Select(t => t.Text.Trim()));
            Runtime.Device.Show("toast", texto);
        }
    }

    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(View contentView, int width, int height, bool focusable)
        {
            ContentView = contentView;
        }

        public View ContentView { get; private set; }
        public SoftInput SoftInputMode { get; set; }
        public int AnimationStyle { get; set; }
        public bool IsShowing { get; private set; }

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
        {
            IsShowing = true;
            var texto = string.Join(" ", ContentView.Descendants().OfType<TextView>().Select(t => t.Text.Trim()));
            Runtime.Device.Show("popup", texto);
        }

        public void Dismiss()
        {
            IsShowing = false;
        }
    }
}
