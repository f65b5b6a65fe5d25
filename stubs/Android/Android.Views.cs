// Stand-in for the Android platform (Mono.Android): Android.Views, .Animations, .InputMethods.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
        Fill = 119
    }

    [Flags]
    public enum SoftInput
    {
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; private set; }
    }

    public class View : Java.Lang.Object
    {
        private bool _focused;
        private IOnClickListener _ouvinteClique;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, Android.Util.IAttributeSet attrs) : this(context)
        {
        }

        public Context Context { get; private set; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup Parent { get; internal set; }
        private Animations.Animation _animacao;

        /// <summary>Set on a view, an animation starts (at the next frame, as on a device) and so ends.</summary>
        public Animations.Animation Animation
        {
            get { return _animacao; }
            set
            {
                _animacao = value;
                if (value != null)
                    value.Start();
            }
        }
        public int BackgroundColor { get; private set; }
        /// <summary>
        /// Each view gets its own Binder here, while Android's getWindowToken gives null for a view
        /// not attached to a window.
        /// </summary>
        public Android.OS.IBinder WindowToken { get; } = new Android.OS.Binder();

        public View RootView
        {
            get { return Parent == null ? this : Parent.RootView; }
        }

        /// <summary>Shown when it and every parent are visible.</summary>
        public bool IsShown
        {
            // A visible view with no parent counts as shown here, while Android's isShown gives
            // false for a view that is not attached to a window.
            get { return Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown); }
        }

        public bool IsFocused { get { return _focused; } }
        public bool Clickable { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Content.Res.Resources Resources { get { return Context.Resources; } }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; private set; }
        }

        public virtual bool PerformClick()
        {
            // A disabled view gives false here without running its handlers, while Android's
            // performClick runs the click listener whatever Enabled is.
            if (!Enabled || (Click == null && _ouvinteClique == null))
                return false;
            if (_ouvinteClique != null)
                _ouvinteClique.OnClick(this);
            if (Click != null)
                Click(this, EventArgs.Empty);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            if (!Enabled || LongClick == null)
                return false;
            var e = new LongClickEventArgs(true);
            LongClick(this, e);
            return e.Handled;
        }

        public void SetOnClickListener(IOnClickListener l)
        {
            _ouvinteClique = l;
        }

        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }

        public void ScrollTo(int x, int y)
        {
            int antesX = ScrollX, antesY = ScrollY;
            if (x == antesX && y == antesY)
                return;
            ScrollX = x;
            ScrollY = y;
            OnScrollChanged(x, y, antesX, antesY);
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }

        /// <summary>
        /// Padding is not stored in this stub, unlike Android, where getPaddingLeft and the other
        /// getters return the values set.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// The minimum height is dropped here, while Android keeps it and uses it when measuring
        /// the view.
        /// </summary>
        public void SetMinimumHeight(int minHeight)
        {
        }

        /// <summary>
        /// Focus is always taken and true returned, while Android's requestFocus gives false and
        /// leaves focus alone for a view that is not focusable or is hidden.
        /// </summary>
        public bool RequestFocus()
        {
            var raiz = RootView;
            foreach (var v in raiz.Descendants().Where(x => x._focused && x != this).ToList())
                v.ChangeFocus(false);
            if (!_focused)
                ChangeFocus(true);
            return true;
        }

        public void ClearFocus()
        {
            if (_focused)
                ChangeFocus(false);
        }

        private void ChangeFocus(bool foco)
        {
            _focused = foco;
            if (FocusChange != null)
                FocusChange(this, new FocusChangeEventArgs(foco));
        }

        /// <summary>
        /// No check for id -1 here, so a search for -1 can match any view without an id, the
        /// searching view itself first; Android's findViewById gives null for that id.
        /// </summary>
        public virtual T FindViewById<T>(int id) where T : View
        {
            return Descendants().FirstOrDefault(x => x.Id == id) as T;
        }

        public View FindViewById(int id)
        {
            return FindViewById<View>(id);
        }

        /// <summary>This view and everything under it, in layout order.</summary>
        public virtual IEnumerable<View> Descendants()
        {
            yield return this;
        }

        public void SetBackgroundColor(Graphics.Color color)
        {
            BackgroundColor = color.ToArgb();
        }

        public void StartAnimation(Animations.Animation animation)
        {
            Animation = animation;
        }

        public bool Post(Java.Lang.IRunnable action)
        {
            Runtime.Device.Post(action.Run, 0);
            return true;
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _filhos = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount { get { return _filhos.Count; } }

        public View GetChildAt(int index)
        {
            return _filhos[index];
        }

        /// <summary>
        /// A child that already has a parent is moved here, while Android's addView throws
        /// IllegalStateException until the child is removed from its old parent.
        /// </summary>
        public virtual void AddView(View child)
        {
            if (child.Parent != null)
                child.Parent.RemoveView(child);
            child.Parent = this;
            _filhos.Add(child);
        }

        public virtual void RemoveView(View child)
        {
            if (_filhos.Remove(child))
                child.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var f in _filhos)
                f.Parent = null;
            _filhos.Clear();
        }

        public override IEnumerable<View> Descendants()
        {
            yield return this;
            foreach (var filho in _filhos.ToList())
                foreach (var v in filho.Descendants())
                    yield return v;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
        {
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
        IMenuItem GetItem(int index);
        int Size();
    }

    /// <summary>The options menu an activity builds; the device lists its items.</summary>
    public class OptionsMenu : Java.Lang.Object, IMenu
    {
        private class Item : Java.Lang.Object, IMenuItem
        {
            public int ItemId { get; set; }
            public Java.Lang.ICharSequence TitleFormatted { get; set; }
        }

        private readonly List<IMenuItem> _itens = new List<IMenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title)
        {
            var item = new Item { ItemId = itemId, TitleFormatted = title };
            _itens.Add(item);
            return item;
        }

        public IMenuItem GetItem(int index)
        {
            return _itens[index];
        }

        public int Size()
        {
            return _itens.Count;
        }

        public override string ToString()
        {
            return string.Join(" | ", _itens.Select(i => i.ItemId + " " + i.TitleFormatted));
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            Runtime.Device.InflateMenu(menuRes, menu);
        }
    }

    /// <summary>Builds a view tree from a layout of the app (see Runtime.Device.Inflate).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context _context;

        public LayoutInflater(Context context)
        {
            _context = context;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Runtime.Device.Inflate(_context, resource);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }

    /// <summary>An activity's or dialog's window: its decor view holds the content.</summary>
    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            DecorView = new ViewGroup(context);
        }

        public View DecorView { get; private set; }
        public int Width { get; private set; } = ViewGroup.LayoutParams.MatchParent;
        public int Height { get; private set; } = ViewGroup.LayoutParams.MatchParent;

        public void SetLayout(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public bool RequestFeature(WindowFeatures featureId)
        {
            return true;
        }
    }
}

namespace Android.Views.Animations
{
    /// <summary>Animations have no duration on the device: they end at once, on the UI queue.</summary>
    public class Animation : Java.Lang.Object
    {
        public int ResourceId { get; set; }

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; private set; }
        }

        internal void Start()
        {
            Runtime.Device.Post(() => { if (AnimationEnd != null) AnimationEnd(this, new AnimationEndEventArgs(this)); }, 0);
        }

        public void StartNow()
        {
        }
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id)
        {
            return new Animation { ResourceId = id };
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    public enum ImeAction
    {
        Unspecified = 0,
        Search = 3,
        Done = 6
    }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            return true;
        }
    }
}
