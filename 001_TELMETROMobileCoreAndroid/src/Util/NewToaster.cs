/*
 * Shows an animated banner message over an activity. The constructor inflates the banner into the
 * window's root view and wires the entry animation; Show sets the text and starts it, the end of
 * the entry schedules the exit after a hold chosen from the message length, and the exit hides the
 * banner and drops the layout reference, after which IsShowing reports false.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;

namespace TELMETRO.Mobile.Core.Android.Util
{
    public class NewToaster
    {
        private Handler _handlerFechar;

        private readonly Activity _context;
        private readonly TipoToaster _tipo;

        private View _view;
        private Animation _inAnimation;
        private RelativeLayout _rootLayout;
        private TextView _txtMsg;

        /// <summary>
        /// Hold time in milliseconds between the end of the entry animation and the start of the
        /// exit; Show may raise it.
        /// </summary>
        private int _tempoExibicao = 2500;

        public NewToaster(Activity context, TipoToaster tipo)
        {
            _context = context;
            _tipo = tipo;

            Init();
        }

        private void Init()
        {
            // Passing the decor root as parent attaches the inflated banner to the window right
            // away.
            _view = _context.LayoutInflater.Inflate(Resource.Layout.view_new_toaster, _context.Window.DecorView.RootView as ViewGroup);
            _rootLayout = _view.FindViewById<RelativeLayout>(Resource.Id.layoutToaster);
            _txtMsg = _view.FindViewById<TextView>(Resource.Id.txtMsg);

            // Only the exclamation type changes icon visibility; other types keep whatever the
            // layout sets.
            if (_tipo == TipoToaster.Exclamation)
            {
                _rootLayout.FindViewById<ImageView>(Resource.Id.imgInfo).Visibility = ViewStates.Gone;
                _rootLayout.FindViewById<ImageView>(Resource.Id.imgExclamation).Visibility = ViewStates.Visible;
            }


            // Bound to the looper of the thread that builds the toaster, so the delayed exit runs
            // on that thread.
            _handlerFechar = new Handler();

            _inAnimation = AnimationUtils.LoadAnimation(_context, Resource.Animation.push_top_in);

            _inAnimation.AnimationEnd += (o, args) =>
                {
                    FecharAnimacao();
                };
        }

        public void Show(string msg)
        {
            // A 250-character message holds 4500 ms, a 100-character one 3000 ms; 80 or fewer
            // keeps the current value, 2500 ms unless raised earlier.
            if (msg.Length > 200)
                _tempoExibicao = 4500;
            else if (msg.Length > 80)
                _tempoExibicao = 3000;

            //Visible
            _rootLayout.Visibility = ViewStates.Visible;
            _txtMsg.Text = msg;

            _rootLayout.StartAnimation(_inAnimation);
            _inAnimation.StartNow();
        }

        private void FecharAnimacao()
        {
            Log.Info("_AppToaster", " Tempo hold: " + _tempoExibicao);
            // Waits the hold time, then starts the exit animation.
            _handlerFechar.PostDelayed(StartOutAnimation, _tempoExibicao);
        }

        public void StartOutAnimation()
        {
            Animation outAnimation = AnimationUtils.LoadAnimation(_context, Resource.Animation.push_bottom_out);

            outAnimation.AnimationEnd += (o, args) =>
            {
                //Remove o layout quando termina a animação
                _rootLayout.Visibility = ViewStates.Gone;
                // Clearing the reference makes IsShowing return false from here on.
                _rootLayout = null;
            };

            _rootLayout.StartAnimation(outAnimation);
        }

        public bool IsShowing()
        {
            // IsShown also needs the view and all its ancestors visible and attached to a window.
            return _rootLayout != null && _rootLayout.IsShown;
        }
    }
}
