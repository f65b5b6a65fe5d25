// Stand-in for the Android platform (Mono.Android): Android.App.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public class Activity : ContextWrapper
    {
        private Window _janela;

        public Activity()
        {
        }

        /// <summary>The intent that started the activity; the same object for its whole life.</summary>
        public virtual Intent Intent { get; set; }

        /// <summary>What SetResult gave, handed to the caller's OnActivityResult when this activity finishes.</summary>
        public Result ResultCode { get; private set; }
        public Intent ResultData { get; private set; }
        public bool IsFinishing { get; private set; }

        public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }

        public MenuInflater MenuInflater { get { return new MenuInflater(this); } }

        public Window Window { get { return _janela ?? (_janela = new Window(this)); } }

        public View CurrentFocus
        {
            get { return System.Linq.Enumerable.FirstOrDefault(Window.DecorView.Descendants(), v => v.IsFocused); }
        }

        public Content.PM.ScreenOrientation RequestedOrientation { get; set; }

        /// <summary>
        /// The base lifecycle callbacks here do nothing, so an override that skips calling the base
        /// goes unnoticed. Android throws SuperNotCalledException when OnCreate, OnStart, OnResume,
        /// OnPause or OnDestroy is overridden without calling through.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnPrepareOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        /// <summary>Builds the options menu and shows it on the device.</summary>
        public virtual void OpenOptionsMenu()
        {
            var menu = new OptionsMenu();
            if (OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu))
                Runtime.Device.Show("menu", menu.ToString());
        }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            decor.AddView(view);
        }

        public virtual T FindViewById<T>(int id) where T : View
        {
            return Window.DecorView.FindViewById<T>(id);
        }

        /// <summary>
        /// Both animation ids are ignored and no transition is played, unlike Android, which
        /// applies the given enter and exit animations.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public virtual void StartActivity(Intent intent)
        {
            Runtime.Device.StartActivity(this, intent, null);
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            Runtime.Device.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            Runtime.Device.FinishActivity(this, false);
        }

        /// <summary>Closes this activity and every one below it in the task.</summary>
        public virtual void FinishAffinity()
        {
            IsFinishing = true;
            Runtime.Device.FinishActivity(this, true);
        }

        /// <summary>
        /// The nonRoot argument is ignored and the call always succeeds. On Android, with nonRoot
        /// false, the call does nothing and returns false unless this activity is the root of its
        /// task.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            Runtime.Device.InBackground = true;
            return true;
        }

        /// <summary>Runs at once when called on the UI thread; otherwise queued to it.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Runtime.Device.OnUiThread)
                action();
            else
                Runtime.Device.Post(action, 0);
        }

        /// <summary>The media store: a content or file uri answers one row whose data column is the file's path.</summary>
        public Database.ICursor ManagedQuery(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Projection, selection, selection arguments and sort order are all ignored, unlike a
            // real content query.
            var cursor = new Database.MatrixCursor(new[] { Provider.MediaStore.Images.Media.InterfaceConsts.Data });
            cursor.AddRow(new object[] { uri.Path });
            return cursor;
        }
    }

    public class Dialog : Java.Lang.Object
    {
        private Window _janela;

        public Context Context { get; protected set; }
        public bool IsShowing { get; protected set; }

        public Window Window { get { return _janela ?? (_janela = new Window(Context)); } }

        public virtual void Show()
        {
            IsShowing = true;
            Runtime.Device.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            IsShowing = false;
            Runtime.Device.DismissDialog(this);
        }
    }

    public class AlertDialog : Dialog
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public View View { get; private set; }
        public int IconId { get; private set; }
        public string[] ButtonTexts { get; } = new string[3];
        private readonly EventHandler<DialogClickEventArgs>[] _botoes = new EventHandler<DialogClickEventArgs>[3];

        protected AlertDialog(Context context)
        {
            Context = context;
        }

        public void SetTitle(string title) { Title = title; }
        public void SetMessage(string message) { Message = message; }
        public void SetView(View view) { View = view; }
        public void SetIcon(int iconId) { IconId = iconId; }

        /// <summary>Positive button.</summary>
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { DefineBotao(0, text, handler); }
        /// <summary>Negative button.</summary>
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { DefineBotao(1, text, handler); }
        /// <summary>Neutral button.</summary>
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) { DefineBotao(2, text, handler); }

        private void DefineBotao(int qual, string text, EventHandler<DialogClickEventArgs> handler)
        {
            ButtonTexts[qual] = text;
            _botoes[qual] = handler;
        }

        /// <summary>0 positive, 1 negative, 2 neutral: runs the button's handler and closes the dialog.</summary>
        public void ClickButton(int qual)
        {
            Dismiss();
            if (_botoes[qual] != null)
                _botoes[qual](this, new DialogClickEventArgs(qual == 0 ? -1 : qual == 1 ? -2 : -3));
        }

        /// <summary>Single-choice rows; a click runs the handler with the dialog as sender and leaves it open.</summary>
        public string[] Items { get; private set; }
        public int CheckedItem { get; private set; } = -1;
        private EventHandler<DialogClickEventArgs> _itens;

        public void ClickItem(int which)
        {
            CheckedItem = which;
            if (_itens != null)
                _itens(this, new DialogClickEventArgs(which));
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private string _titulo;
            private int _icone;
            private string[] _itens;
            private int _marcado = -1;
            private EventHandler<DialogClickEventArgs> _aoEscolher;

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder SetTitle(string title)
            {
                _titulo = title;
                return this;
            }

            public Builder SetIcon(int iconId)
            {
                _icone = iconId;
                return this;
            }

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                _itens = items;
                _marcado = checkedItem;
                _aoEscolher = handler;
                return this;
            }

            public Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                var itens = new string[adapter.Count];
                for (int i = 0; i < itens.Length; i++)
                    itens[i] = Convert.ToString(adapter.GetItem(i));
                return SetSingleChoiceItems(itens, checkedItem, handler);
            }

            public AlertDialog Create()
            {
                var dialogo = new AlertDialog(_context);
                dialogo.Title = _titulo;
                dialogo.IconId = _icone;
                dialogo.Items = _itens;
                dialogo.CheckedItem = _marcado;
                dialogo._itens = _aoEscolher;
                return dialogo;
            }

            public AlertDialog Show()
            {
                var dialogo = Create();
                dialogo.Show();
                return dialogo;
            }
        }
    }

    /// <summary>The framework's dialog fragment: only its style constants are named (the app's fragments are Support ones).</summary>
    public class DialogFragment : Java.Lang.Object
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }

        public ProgressDialogStyle ProgressStyle { get; private set; }
        public bool Indeterminate { get; set; }

        public void SetProgressStyle(ProgressDialogStyle style)
        {
            ProgressStyle = style;
        }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var dialogo = new ProgressDialog(context) { Indeterminate = indeterminate };
            dialogo.SetTitle(title);
            dialogo.SetMessage(message);
            dialogo.Show();
            return dialogo;
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        private readonly EventHandler<DateSetEventArgs> _callback;

        /// <summary>
        /// The theme argument is ignored here, where Android styles the dialog with it.
        /// </summary>
        public DatePickerDialog(Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            _callback = callBack;
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            SetTitle(Date.ToString("dd/MM/yyyy"));
            SetButton("OK", (s, e) => _callback(this, new DateSetEventArgs(Date)));
        }

        public DateTime Date { get; set; }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; private set; }
        }
    }
}
