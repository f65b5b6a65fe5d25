/*
 * Extension methods that let an Activity or Context run screen transitions and view animations,
 * show alert dialogs, toasts and popups, hide the keyboard, lock orientation, subscribe to
 * location updates and open a date picker bound to an EditText. The only shared state is the
 * static counter behind AnimacaoAleatoria, which steps through a fixed sequence of transition
 * pairs across every activity. The list overloads of Toaster and PopUp join their messages with
 * newlines and hand off to the string versions. SelecionaData hides the keyboard before showing
 * its picker. Location updates started by IniciarCapturaPontoGPS keep arriving until
 * PararCapturaPontoGPS is called with the same listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Content.Res;
using TELMETRO.Mobile.Core.Extensions;
using Android.Views.Animations;
using Android.Locations;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class UtilActivity
    {
        #region Animacao

        /// <summary>
        /// Position in the RandomAnimation cycle; it is static, so every activity shares it for the
        /// life of the process.
        /// </summary>
        private static int _contador;

        /// <summary>
        /// Applies the next pair from RandomAnimation as the pending transition, which only affects
        /// a transition when it is called right after StartActivity or Finish.
        /// </summary>
        public static void AnimacaoAleatoria(this Activity activity)
        {
            int[] animacao = RandomAnimation();
            activity.OverridePendingTransition(animacao[0], animacao[1]);
        }

        /// <summary>
        /// Each fixed transition passes an enter animation for the incoming activity and an exit
        /// animation for the outgoing one.
        /// </summary>
        public static void AnimacaoDeslizaParaEsquerda(this Activity activity)
        {
            activity.OverridePendingTransition(Resource.Animation.push_left_in, Resource.Animation.push_left_out);
        }

        public static void AnimacaoDeslizaParaDireita(this Activity activity)
        {
            activity.OverridePendingTransition(Resource.Animation.push_right_in, Resource.Animation.push_right_out);
        }

        public static void AnimacaoDesaparecer(this Activity activity)
        {
            activity.OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.fade_out);
        }

        /// <summary>
        /// Cycles through the pairs in a fixed order rather than choosing at random: starting from
        /// 0, the first call falls to default (scale from corner) and moves the counter to 1, then
        /// later calls give fade, left, right, top and bottom, and at 6 the default scale pair
        /// comes again.
        /// </summary>
        private static int[] RandomAnimation()
        {
            int[] AnimIds;
            switch (_contador)
            {
                case 1:
                    AnimIds = new[] { Resource.Animation.fade_in, Resource.Animation.fade_out };
                    break;
                case 2:
                    AnimIds = new[] { Resource.Animation.push_left_in, Resource.Animation.push_left_out };
                    break;
                case 3:
                    AnimIds = new[] { Resource.Animation.push_right_in, Resource.Animation.push_right_out };
                    break;
                case 4:
                    AnimIds = new[] { Resource.Animation.push_top_in, Resource.Animation.push_top_out };
                    break;
                case 5:
                    AnimIds = new[] { Resource.Animation.push_bottom_in, Resource.Animation.push_bottom_out };
                    break;

                default:
                    AnimIds = new[] { Resource.Animation.scale_from_corner_in, Resource.Animation.scale_from_corner_out };
                    break;
            }
            // The reset comes after the switch, so a value of 6 still selects the default pair;
            // the increment then makes the next value 1, which means case 0 is only reached on the
            // very first call.
            if (_contador == 6) _contador = 0;
            _contador++;

            return AnimIds;
        }

        #endregion

        /// <summary>
        /// Looks up the view of type T by id in the activity's current layout and starts the
        /// animation loaded from the resource id at once.
        /// </summary>
        public static void AnimaObjeto<T>(this Activity activ, int idObjeto, int idAnimacao) where T : View
        {
            var objeto = activ.FindViewById<T>(idObjeto);
            var animacao = AnimationUtils.LoadAnimation(activ, idAnimacao);
            objeto.StartAnimation(animacao);
        }

        /// <summary>
        /// Only assigns the loaded animation to view.Animation and makes no StartAnimation call;
        /// when onEndAnimation is given, it is subscribed to that animation's AnimationEnd and
        /// receives the same sender and args.
        /// </summary>
        public static void AnimaObjeto(this Activity activ, View view, int idAnimacao, Action<object, Animation.AnimationEndEventArgs> onEndAnimation = null)
        {
            view.Animation = AnimationUtils.LoadAnimation(activ, idAnimacao);
            if (onEndAnimation != null)
            {
                view.Animation.AnimationEnd += (a, e) => onEndAnimation(a, e);
            }
        }

        /// <summary>
        /// Builds an explicit Intent for activity type T only when none is passed, so a
        /// caller-supplied intent carrying extras takes precedence and T is then ignored; a
        /// requestCode switches to StartActivityForResult, so the result comes back to the calling
        /// activity.
        /// </summary>
        public static void AbreActivityParaEsquerda2<T>(this Activity act, Intent intent = null, string obj = null, int? requestCode = null)
        {
            if (intent == null)
            {
                intent = new Intent(act, typeof(T));
            }

            if (requestCode == null) act.StartActivity(intent);
            else act.StartActivityForResult(intent, requestCode.Value);
        }

        /// <summary>
        /// Same intent and request-code handling as the method above; these methods apply no
        /// transition animation themselves.
        /// </summary>
        public static void AbreActivityParaEsquerda<T>(this Activity act, Intent intent = null, int? requestCode = null)
        {
            if (intent == null)
            {
                intent = new Intent(act, typeof(T));
            }

            if (requestCode == null) act.StartActivity(intent);
            else act.StartActivityForResult(intent, requestCode.Value);
        }

        public static void AbreActivityParaDireita<T>(this Activity act, Intent intent = null, int? requestCode = null)
        {
            if (intent == null)
            {
                intent = new Intent(act, typeof(T));
            }

            if (requestCode == null) act.StartActivity(intent);
            else act.StartActivityForResult(intent, requestCode.Value);
        }

        public static void RecuperaAnimacaoViaIntent(this Activity act)
        {
        }

        /// <summary>
        /// Creates an AlertDialog with the platform info icon and a single positive OK button;
        /// callback, when given, runs from that button's click handler.
        /// </summary>
        public static void MensagemDeInformacao(this Activity activ, string titulo, string msg, Action callback = null)
        {
            var builder = new AlertDialog.Builder(activ).Create();
            builder.SetTitle(titulo);
            builder.SetMessage(msg);
            builder.SetIcon(global::Android.Resource.Drawable.IcDialogInfo);

            if (callback == null)
            {
                builder.SetButton("OK", (s, e) => { });
            }
            else
            {
                builder.SetButton("OK", (s, e) => { callback(); });
            }

            builder.Show();
        }

        /// <summary>
        /// Confirmar is the positive button and always invokes callbackConfirma, so that argument
        /// must not be null; Cancelar is the negative button and does nothing beyond closing the
        /// dialog unless callbackCancela is supplied.
        /// </summary>
        public static void MensagemDeConfirmacao(this Activity activ, string titulo, string msg, Action callbackConfirma, Action callbackCancela = null)
        {
            var builder = new AlertDialog.Builder(activ).Create();
            builder.SetTitle(titulo);
            builder.SetMessage(msg);
            builder.SetIcon(global::Android.Resource.Drawable.IcDialogInfo);
            builder.SetButton("Confirmar", (s, e) => { callbackConfirma(); });

            if (callbackCancela == null)
            {
                builder.SetButton2("Cancelar", (s, e) => { });
            }
            else
            {
                builder.SetButton2("Cancelar", (s, e) => { callbackCancela(); });
            }

            builder.Show();
        }

        /// <summary>
        /// Option 1 goes in the positive slot, option 2 in the neutral slot (SetButton3) and
        /// Cancelar in the negative slot, so their order on screen follows the platform's button
        /// layout, not the argument order.
        /// </summary>
        public static void MensagemComDuasOpcoes(this Activity activ, string titulo, string msg, string opcao1Titulo,
            Action opcao1Callback, string opcao2Titulo, Action opcao2Callback, Action callbackCancela = null)
        {
            var builder = new AlertDialog.Builder(activ).Create();
            builder.SetTitle(titulo);
            builder.SetMessage(msg);
            builder.SetIcon(global::Android.Resource.Drawable.IcDialogInfo);
            builder.SetButton(opcao1Titulo, (s, e) => { opcao1Callback(); });
            builder.SetButton3(opcao2Titulo, (s, e) => { opcao2Callback(); });

            if (callbackCancela == null)
            {
                builder.SetButton2("Cancelar", (s, e) => { });
            }
            else
            {
                builder.SetButton2("Cancelar", (s, e) => { callbackCancela(); });
            }

            builder.Show();
        }

        /// <summary>
        /// The EditText is created in code and set as the dialog's view; OK reads its text at click
        /// time, so the user's edits are included, and valorPadrao pre-fills it only when it is
        /// non-null and non-empty. Unlike the other dialogs, this one uses the app's own icon.
        /// </summary>
        public static void SolicitaInformacao(this Activity activ, string titulo, string msg, string valorPadrao, Action<string> callbackConfirma, Action callbackCancela = null)
        {
            var builder = new AlertDialog.Builder(activ).Create();
            builder.SetTitle(titulo);
            builder.SetMessage(msg);
            builder.SetIcon(Resource.Drawable.img_obtelio_icon);
            var valor = new EditText(activ);
            builder.SetView(valor);

            if (!string.IsNullOrEmpty(valorPadrao))
            {
                valor.Text = valorPadrao;
            }

            builder.SetButton("OK", (s, e) => { callbackConfirma(valor.Text); });

            if (callbackCancela == null)
            {
                builder.SetButton2("Cancelar", (s, e) => { });
            }
            else
            {
                builder.SetButton2("Cancelar", (s, e) => { callbackCancela(); });
            }

            builder.Show();
        }

        /// <summary>
        /// Inflates the shared toaster layout, swaps the info icon for the exclamation icon when
        /// tipo is Exclamation, and shows the result as a long toast stretched across the bottom
        /// edge.
        /// </summary>
        public static void Toaster(this Activity activ, string msg, TipoToaster tipo = TipoToaster.Information)
        {
            var layout = activ.LayoutInflater.Inflate(Resource.Layout.view_toaster, activ.FindViewById<ViewGroup>(Resource.Id.layoutToaster));

            if (tipo == TipoToaster.Exclamation)
            {
                layout.FindViewById<ImageView>(Resource.Id.imgInfo).Visibility = ViewStates.Gone;
                layout.FindViewById<ImageView>(Resource.Id.imgExclamation).Visibility = ViewStates.Visible;
            }

            layout.FindViewById<TextView>(Resource.Id.txtMsg).Text = msg + " ";
            var toast = new Toast(activ.ApplicationContext);
            toast.SetGravity(GravityFlags.FillHorizontal | GravityFlags.Bottom, 0, 0);
            toast.Duration = ToastLength.Long;
            toast.View = layout;
            toast.Show();
            // Longer messages get extra reading time by showing the same toast again: over 200
            // characters it reappears after 6 s, over 100 after 3 s, and at 100 or fewer it shows
            // once. For example, a 150-character message is shown a second time at 3 s.
            if (msg.Length > 200)
            {
                new Handler().PostDelayed(() => { toast.Show(); }, 6*1000);
            }
            else if (msg.Length > 100)
            {
                new Handler().PostDelayed(() => { toast.Show(); }, 3*1000);
            }
        }

        /// <summary>
        /// Joins the messages one per line, so ["A","B"] becomes "A\nB", and shows them as a single
        /// toast.
        /// </summary>
        public static void Toaster(this Activity activ, IList<string> msgs, TipoToaster tipo = TipoToaster.Information)
        {
            string msg = string.Join("\n", msgs);
            Toaster(activ, msg, tipo);
        }

        /// <summary>
        /// Shows the same toaster layout in a focusable, full-width PopupWindow anchored to the
        /// bottom instead of a toast, so its lifetime can be controlled by a tap or a timer.
        /// </summary>
        public static void PopUp(this Activity activ, string msg, bool exibeAteClique = false, TipoToaster tipo = TipoToaster.Information)
        {
            LayoutInflater layoutInflater = (LayoutInflater)activ.GetSystemService("layout_inflater");
            var inflate = layoutInflater.Inflate(Resource.Layout.view_toaster, activ.FindViewById<ViewGroup>(Resource.Id.layoutToaster));
            var txtMsg = inflate.FindViewById<TextView>(Resource.Id.txtMsg);
            txtMsg.Text = msg;

            if (tipo == TipoToaster.Exclamation)
            {
                inflate.FindViewById<ImageView>(Resource.Id.imgInfo).Visibility = ViewStates.Gone;
                inflate.FindViewById<ImageView>(Resource.Id.imgExclamation).Visibility = ViewStates.Visible;
            }

            var popUp = new PopupWindow(inflate, ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent, true);
            popUp.SoftInputMode = SoftInput.AdjustPan;
            popUp.AnimationStyle = global::Android.Resource.Style.AnimationTranslucent;

            popUp.ShowAtLocation(inflate, GravityFlags.Bottom | GravityFlags.FillHorizontal, 0, 0);

            // click current layout to close popup
            inflate.FindViewById<ViewGroup>(Resource.Id.layoutToaster).Click += (a, e) => { popUp.Dismiss(); };

            // With exibeAteClique set, the popup stays until its layout is tapped. Otherwise it is
            // dismissed after 3 s for up to 50 characters, 6 s for up to 100 and 9 s beyond that,
            // so an 80-character message closes after 6 s. A tap still closes it early.
            if (exibeAteClique) return;
            if (msg.Length <= 50)
                new Handler().PostDelayed(() => { popUp.Dismiss(); }, 3000);
            else if (msg.Length <= 100)
                new Handler().PostDelayed(() => { popUp.Dismiss(); }, 6000);
            else
                new Handler().PostDelayed(() => { popUp.Dismiss(); }, 9000);
        }

        /// <summary>
        /// Joins the lines with newlines; no tipo is forwarded, so these popups always use the
        /// information icon.
        /// </summary>
        public static void PopUp(this Activity activ, IList<string> msgs, bool exibeAteClique = false)
        {
            string msg = string.Join("\n", msgs);
            activ.PopUp(msg, exibeAteClique);
        }

        /// <summary>
        /// Hides the soft keyboard for the focused view's window; the empty catch swallows the
        /// exception thrown when no view has focus (CurrentFocus is null), which makes the call a
        /// no-op in that case.
        /// </summary>
        public static void EscondeTeclado(this Activity activ)
        {
            var imm = (InputMethodManager)activ.GetSystemService(Context.InputMethodService);
            try
            {
                imm.HideSoftInputFromWindow(activ.CurrentFocus.WindowToken, 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Locks the requested orientation to whichever of portrait or landscape the configuration
        /// currently reports; any other configuration value leaves RequestedOrientation unchanged.
        /// </summary>
        public static void TravaOrientacao(this Activity activ)
        {
            global::Android.Content.Res.Orientation orientation = activ.Resources.Configuration.Orientation;

            if (orientation == global::Android.Content.Res.Orientation.Portrait)
            {
                activ.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
            }

            if (orientation == global::Android.Content.Res.Orientation.Landscape)
            {
                activ.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Landscape;
            }
        }

        #region GPS

        /// <summary>
        /// Registers the listener with every enabled provider returned by RetornaProviderGPS, with
        /// zero minimum time and distance, so it gets every update each provider delivers.
        /// </summary>
        public static void IniciarCapturaPontoGPS(this Context context, ILocationListener locationListener)
        {
            var listProviders = RetornaProviderGPS(context);
            LocationManager locationManager = (LocationManager)context.GetSystemService("location");
            foreach (var provider in listProviders)
            {
                locationManager.RequestLocationUpdates(provider, 0, 0, locationListener);
            }
        }

        /// <summary>
        /// A single RemoveUpdates call detaches the listener from every provider it was registered
        /// with.
        /// </summary>
        public static void PararCapturaPontoGPS(this Context context, ILocationListener locationListener)
        {
            LocationManager locationManager = (LocationManager)context.GetSystemService("location");
            locationManager.RemoveUpdates(locationListener);
        }

        /// <summary>
        /// Returns true when any of the GPS, network or passive providers is enabled, so a device
        /// with only network location still counts as on.
        /// </summary>
        public static bool GPSLigado(this Context context)
        {
            LocationManager locationManager = (LocationManager)context.GetSystemService("location");
            bool providerGps = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            bool providerNetwork = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
            bool providerPassive = locationManager.IsProviderEnabled(LocationManager.PassiveProvider);

            return providerGps || providerNetwork || providerPassive;
        }

        /// <summary>
        /// Requests enabled providers only (second argument true) with no accuracy or power
        /// requirement, drops null or empty names and materializes the list so the caller iterates
        /// a fixed snapshot.
        /// </summary>
        private static IEnumerable<string> RetornaProviderGPS(Context context)
        {
            var locationManager = (LocationManager)context.GetSystemService("location");
            var _locationCriteria = new Criteria
            {
                Accuracy = Accuracy.NoRequirement,
                PowerRequirement = Power.NoRequirement
            };
            var listProviders = locationManager.GetProviders(_locationCriteria, true);
            return listProviders.Where(x => !string.IsNullOrEmpty(x)).ToList();
        }

        #endregion

        /// <summary>
        /// Picks the picker's initial date: today when the text is not a date, the current time
        /// when the text is empty, and otherwise the parsed text. The three-part slash branch
        /// rebuilds the same string, so it yields the same date as the first parse.
        /// </summary>
        public static void SelecionaData(this Activity act, EditText txt)
        {
            DateTime data = txt.Text.IsDate() ? txt.Text.ToDateTime() : DateTime.Today;

            if (txt.Text == "")
            {
                data = DateTime.Now;
            }
            else
            {
                var dia = txt.Text.Split('/');
                if (dia.Length == 3 && txt.Text.IsDate())
                    data = (dia[0] + "/" + dia[1] + "/" + dia[2]).ToDateTime();
            }

            int calendarioSkin = Resource.Style.Theme_PadraoNovo;
            act.EscondeTeclado();
            // DatePickerDialog months are zero-based, hence Month - 1 (March is passed as 2); the
            // chosen date is written back with a zero-padded day and month and a four-digit year.
            var datePicker = new DatePickerDialog(act, calendarioSkin, (s, e) => { txt.Text = e.Date.ToString("dd/MM/yyyy"); }, data.Year, data.Month - 1, data.Day);
            datePicker.Show();
        }

        /// <summary>
        /// Takes FocusChange args so it can be called from a FocusChange handler; it opens the
        /// picker only when the field gains focus while still empty, so entering a filled field
        /// does not reopen it.
        /// </summary>
        public static void AbreSelecaoDeDataQuandoVazio(this Activity act, EditText txt, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                if (txt.Text == "") SelecionaData(act, txt);
            }
        }
    }
}
