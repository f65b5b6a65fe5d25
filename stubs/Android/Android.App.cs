// Stand-in for the Android platform (Mono.Android): Android.App.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : ContextWrapper
    {
        private View _conteudo;

        public Activity()
        {
        }

        public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }

        public Window Window { get { return new Window(_conteudo); } }

        public View CurrentFocus
        {
            get { return _conteudo == null ? null : System.Linq.Enumerable.FirstOrDefault(_conteudo.Descendants(), v => v.IsFocused); }
        }

        public Content.PM.ScreenOrientation RequestedOrientation { get; set; }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            _conteudo = view;
        }

        public virtual T FindViewById<T>(int id) where T : View
        {
            return _conteudo == null ? null : _conteudo.FindViewById<T>(id);
        }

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
    }

    public class Dialog : Java.Lang.Object
    {
        public Context Context { get; protected set; }
        public bool IsShowing { get; protected set; }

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

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;

            public Builder(Context context)
            {
                _context = context;
            }

            public AlertDialog Create()
            {
                return new AlertDialog(_context);
            }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }

    public class DatePickerDialog : AlertDialog
    {
        private readonly EventHandler<DateSetEventArgs> _callback;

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
