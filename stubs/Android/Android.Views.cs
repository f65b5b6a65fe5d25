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

    public class View : Java.Lang.Object
    {
        private bool _focused;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup Parent { get; internal set; }
        public Animations.Animation Animation { get; set; }
        public int BackgroundColor { get; private set; }
        public IBinder WindowToken { get; } = new IBinder();

        public View RootView
        {
            get { return Parent == null ? this : Parent.RootView; }
        }

        /// <summary>Shown when it and every parent are visible.</summary>
        public bool IsShown
        {
            get { return Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown); }
        }

        public bool IsFocused { get { return _focused; } }

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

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
            if (!Enabled || Click == null)
                return false;
            Click(this, EventArgs.Empty);
            return true;
        }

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

        public virtual T FindViewById<T>(int id) where T : View
        {
            return Descendants().FirstOrDefault(x => x.Id == id) as T;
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
            animation.Start();
        }

        public bool Post(Java.Lang.IRunnable action)
        {
            Runtime.Device.Post(action.Run, 0);
            return true;
        }
    }

    public class IBinder : Java.Lang.Object
    {
    }

    public class ViewGroup : View
    {
        private readonly List<View> _filhos = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount { get { return _filhos.Count; } }

        public View GetChildAt(int index)
        {
            return _filhos[index];
        }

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

    public class Window : Java.Lang.Object
    {
        public Window(View decorView)
        {
            DecorView = decorView;
        }

        public View DecorView { get; private set; }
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
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, int flags)
        {
            return true;
        }
    }
}
