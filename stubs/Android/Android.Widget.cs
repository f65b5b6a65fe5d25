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
                // Setting the same text raises no TextChanged here, while Android's setText
                // notifies the text watchers on every call, even when the text is unchanged.
                if (antes != _text && TextChanged != null)
                    TextChanged(this, new Android.Text.TextChangedEventArgs(_text, 0, antes.Length, _text.Length));
            }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return new Android.Text.SpannedString(Text); }
            set { Text = value == null ? null : value.ToString(); }
        }

        public Android.Text.Method.IKeyListener KeyListener { get; set; }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public string Hint { get; set; }
        /// <summary>The validation message shown on the field; null when cleared.</summary>
        public string Error { get; set; }
        public float TextSize { get; set; } = 14;
        public int CurrentTextColor { get; private set; } = Graphics.Color.Black.ToArgb();
        public Android.Content.Res.ColorStateList TextColors { get { return new Android.Content.Res.ColorStateList(CurrentTextColor); } }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId)
            {
                Handled = handled;
                ActionId = actionId;
            }

            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; private set; }
        }

        /// <summary>The keyboard's action key (e.g. Search) pressed in this field.</summary>
        public void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            if (EditorAction != null)
                EditorAction(this, new EditorActionEventArgs(true, actionCode));
        }

        public void SetText(string text)
        {
            Text = text;
        }

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            TextFormatted = text;
        }

        public int Length()
        {
            return _text.Length;
        }

        public void SetTextColor(Graphics.Color color)
        {
            CurrentTextColor = color.ToArgb();
        }

        public void SetTextColor(Android.Content.Res.ColorStateList colors)
        {
            CurrentTextColor = colors.DefaultColor;
        }

        public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
            // The unit is ignored and the size stored as given, while Android converts it by the
            // unit and TextSize then reads back pixels.
            TextSize = size;
        }

        /// <summary>
        /// Minimum width and height are not stored in this stub, while Android keeps them for
        /// measuring.
        /// </summary>
        public void SetMinWidth(int minPixels)
        {
        }

        public void SetMinHeight(int minPixels)
        {
        }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionEnd = _text.Length;
        }

        /// <summary>
        /// No range check here, unlike Android's EditText.setSelection, which throws
        /// IndexOutOfBoundsException for an index past the text length.
        /// </summary>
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

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    /// <summary>A click toggles the checked state; a change raises CheckedChange.</summary>
    public abstract class CompoundButton : Button
    {
        private bool _checked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; private set; }
        }

        public virtual bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                if (CheckedChange != null)
                    CheckedChange(this, new CheckedChangeEventArgs(value));
            }
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>
        /// A disabled button neither toggles nor clicks here, while Android's CompoundButton
        /// toggles and clicks whatever Enabled is. This stub also always gives true, while Android
        /// gives the result of the base performClick, which is false when no click listener is set.
        /// </summary>
        public override bool PerformClick()
        {
            if (!Enabled)
                return false;
            Toggle();
            base.PerformClick();
            return true;
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context)
        {
        }
    }

    /// <summary>Once checked it stays checked on click; checking it unchecks the others of its RadioGroup.</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public override bool Checked
        {
            get { return base.Checked; }
            set
            {
                base.Checked = value;
                var grupo = Parent as RadioGroup;
                if (value && grupo != null)
                    grupo.Check(Id);
            }
        }

        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Graphics.Bitmap Bitmap { get; private set; }

        public sealed class ScaleType : Java.Lang.Object
        {
            private readonly string _nome;

            private ScaleType(string nome)
            {
                _nome = nome;
            }

            public static readonly ScaleType CenterCrop = new ScaleType("CENTER_CROP");

            public override string ToString()
            {
                return _nome;
            }
        }

        /// <summary>
        /// The scale type is dropped here, while Android stores it and getScaleType returns it.
        /// </summary>
        public void SetScaleType(ScaleType scaleType)
        {
        }

        public int ImageResource { get; private set; }

        public void SetImageBitmap(Graphics.Bitmap bm)
        {
            Bitmap = bm;
        }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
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

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class TabWidget : LinearLayout
    {
        public TabWidget(Context context) : base(context)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; private set; }
        }

        public void Check(int id)
        {
            if (id == CheckedRadioButtonId)
                return;
            CheckedRadioButtonId = id;
            foreach (var r in Descendants().OfType<RadioButton>().Where(r => r.Id != id))
                r.Checked = false;
            var escolhido = FindViewById<RadioButton>(id);
            if (escolhido != null)
                escolhido.Checked = true;
            if (CheckedChange != null)
                CheckedChange(this, new CheckedChangeEventArgs(id));
        }
    }

    /// <summary>Tabs by tag; changing the current tab tells the listener the new tag.</summary>
    public class TabHost : FrameLayout
    {
        private readonly List<TabSpec> _abas = new List<TabSpec>();
        private IOnTabChangeListener _ouvinte;
        private int _atual = -1;

        public TabHost(Context context) : base(context)
        {
        }

        public interface IOnTabChangeListener
        {
            void OnTabChanged(string tabId);
        }

        public class TabSpec : Java.Lang.Object
        {
            internal TabSpec(string tag)
            {
                Tag = tag;
            }

            public string Tag { get; private set; }
            public View Indicator { get; private set; }

            public TabSpec SetIndicator(View view)
            {
                Indicator = view;
                return this;
            }
        }

        /// <summary>
        /// Setup does nothing here, while Android looks up the tab widget and content views by
        /// their ids and throws if they are missing.
        /// </summary>
        public void Setup()
        {
        }

        public TabSpec NewTabSpec(string tag)
        {
            return new TabSpec(tag);
        }

        public void AddTab(TabSpec tabSpec)
        {
            _abas.Add(tabSpec);
            // Any spec is accepted here, while Android's addTab throws IllegalArgumentException
            // for a spec with no indicator. Making the first tab current also skips the listener
            // here, while Android's setCurrentTab(0) calls it.
            if (_atual < 0)
                _atual = 0;
        }

        public string CurrentTabTag { get { return _atual < 0 ? null : _abas[_atual].Tag; } }

        public int CurrentTab
        {
            get { return _atual; }
            set
            {
                if (value == _atual || value < 0 || value >= _abas.Count)
                    return;
                _atual = value;
                if (_ouvinte != null)
                    _ouvinte.OnTabChanged(CurrentTabTag);
            }
        }

        public void SetOnTabChangedListener(IOnTabChangeListener l)
        {
            _ouvinte = l;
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

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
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
            // The items are copied here, so later changes to the caller's list do not show;
            // Android's ArrayAdapter keeps the list it was given.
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

        /// <summary>
        /// The resource is dropped here, so drop-down rows come from GetView, while Android
        /// inflates them from this layout.
        /// </summary>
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

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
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

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        /// <summary>Spinners select their first row when an adapter is bound; lists do not.</summary>
        protected virtual bool SelectsFirstRow { get { return true; } }

        public IAdapter RawAdapter
        {
            get { return _adapter; }
            set
            {
                _adapter = value;
                _posicao = -1;
                if (SelectsFirstRow && _adapter != null && _adapter.Count > 0)
                    SetSelection(0);
            }
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
                return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        /// <summary>A long press on a row, as the device's finger does it.</summary>
        public bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null)
                return false;
            var e = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick(this, e);
            return e.Handled;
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

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        protected override bool SelectsFirstRow { get { return false; } }

        public IListAdapter Adapter
        {
            get { return (IListAdapter)RawAdapter; }
            set { RawAdapter = value; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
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
        private string _texto;

        public Toast(Context context)
        {
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { _texto = text, Duration = duration };
        }

        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        public void Show()
        {
            var texto = View == null ? _texto ?? "" : string.Join(" ", View.Descendants().OfType<TextView>().Select(t => t.Text.Trim()));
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

        /// <summary>
        /// Showing again while already shown prints the popup a second time here, while Android's
        /// showAtLocation returns at once when the popup is showing.
        /// </summary>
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
