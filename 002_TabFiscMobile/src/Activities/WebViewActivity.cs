/*
 * Shows a web page inside the app and reports unexpected errors. WebViewer reads a URL, title and
 * return target from its Intent, checks that a fiscal is logged in, then loads the page in a
 * WebView under a toolbar with back and reload buttons. The back button chooses the next screen
 * from the return target. WebClientOBTELIO keeps followed links inside the WebView it serves.
 * TrataErros rebuilds an exception from Intent extras, asks the user for extra details, then logs
 * both and closes.
 */
using System;
using System.Runtime;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Support.V4.View;
using Android.Util;
using Android.Webkit;
using Android.Widget;

using LegacyBar.Library.Bar;
using LegacyBar.Library.BarActions;

using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;

using TabFisc.Mobile;
using TabFisc.Mobile.Util;

namespace TabFisc.Mobile.Activities
{
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, NoHistory = true)]
    public class WebViewer : OBTELIOBarActivity
    {
        private WebView web_view;
        private string url;
        private string titulo;
        private string retorno;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            this.SetContentView (Resource.Layout.WebViewer);
            this.AnimacaoDeslizaParaEsquerda ();

            // Controls are bound before validation so LegacyBar and the extras exist even when the
            // user is sent away; without a fiscal, BindObjects is skipped and no page is loaded.
            BindControls ();
            if (!ValidaUsuario ())
                return;
            
            BindObjects ();
        }

        private bool ValidaUsuario()
        {
            if (!AppControl.Fiscal.HasValue)
            {
                // The dialog's callback runs later, when it is dismissed, so ValidaUsuario returns
                // before the redirect to Configuracoes happens.
                this.MensagemDeInformacao ("Erro", "Usuário não autenticado...", () => 
                    this.AbreActivityParaEsquerda<Configuracoes> ()
                );
            }
                        
            return AppControl.Fiscal.HasValue;
        }

        private void BindControls()
        {
            this.LegacyBar	= FindViewById<LegacyBar.Library.Bar.LegacyBar> (Resource.Id.toolbar);

            web_view 		= FindViewById<WebView> (Resource.Id.webViewer);
            // GetStringExtra returns null for any extra the caller did not put.
            url				= Intent.GetStringExtra ("webviewer_url");
            titulo			= Intent.GetStringExtra ("webviewer_titulo");
            retorno			= Intent.GetStringExtra ("webviewer_retorno");
        }

        private void BindObjects()
        {
            // Botao padrao HOME
            this.AddHomeAction (() => retorna (), Resource.Drawable.back, true);

            // Botao atualizar
         	this.LegacyBar.AddAction (new CustomActionBar (this, Resource.Drawable.atualizar, a => mnuRecarregar()));

            this.LegacyBar.Title = titulo;

            web_view.Settings.JavaScriptEnabled = true;
            web_view.Settings.UseWideViewPort = true;
            web_view.Clickable = true;
            web_view.Enabled = true;

            web_view.LoadUrl (url);
            // Loads again whatever web_view.Url reports right after LoadUrl, through the same path
            // as the reload button.
            mnuRecarregar ();

        }

        private void retorna()
        {
            // Each check is independent: null goes to MainActivity, "RfGps" only closes this
            // screen, and any other value leaves the user here.
            if (retorno == null) { this.AbreActivityParaDireita<MainActivity> (); }
            if (retorno == "ARTSincronizacao") { this.AbreActivityParaDireita<ARTSincronizacao> (); }
            if (retorno == "RfGps") { this.Finish(); }
        }

        private void mnuRecarregar()
        {
            // Reloads by calling LoadUrl again with the current address.
            web_view.LoadUrl (web_view.Url);
        }

        private void webView_Touch(object sender, View.TouchEventArgs e)
        {
            // Consumes only finger-lift events; down and move events still reach the WebView.
            e.Handled = (e.Event.Action == MotionEventActions.Up);
        }
    }


    public class WebClientOBTELIO : WebViewClient
	{
        public override bool ShouldOverrideUrlLoading (WebView view, string url)
        {
            // Formatting with "{0}" passes the URL through as it is; returning true tells the
            // WebView the link was handled here.
            view.LoadUrl (string.Format ("{0}", url));
            return true;
        }
    }


    /// classe que trata todos os erros do mobile
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, NoHistory = true)]
    public class TrataErros : Activity
    {
        /// <summary>
        /// executa a criação da pagina
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (Intent.GetStringExtra("erro_tipo") !="")
            {
                TELMETRO.Mobile.Core.DTO.MobileException erro = new TELMETRO.Mobile.Core.DTO.MobileException(){ Tipo = Intent.GetStringExtra("erro_tipo"), Message = Intent.GetStringExtra("erro_message"), StackTrace = Intent.GetStringExtra("erro_stack")};

                // The inner exception is built only when its type extra was sent.
                if (Intent.GetStringExtra("erro_inner_tipo")!=null)
                    erro.InnerException = new TELMETRO.Mobile.Core.DTO.MobileException(){ Tipo = Intent.GetStringExtra("erro_inner_tipo"), Message = Intent.GetStringExtra("erro_inner_message"), StackTrace = Intent.GetStringExtra("erro_inner_stack")};

                string informacao = "";
                string mensagem = "Ocorreu um erro na aplicação. Coloque as informações que julgue necessário para nos ajudar a corrigir o problema.";
                // Example: a message of 250 characters is cut to 100 in the summary shown to the
                // user.
                mensagem += "\n\nResumo do erro: " + erro.Tipo + " - " + erro.Message.Truncate(100);

                // Logging and Finish wait for this callback, so the screen stays open until the
                // user answers.
                TELMETRO.Mobile.Core.Android.Extensions.UtilActivity.SolicitaInformacao(this, "Ops.. Erro inesperado", mensagem, "", retorno => { 
                    informacao = retorno;
                    
                    // The log note holds the fiscal from the Intent, then the user's text after a
                    // line break.
                    TELMETRO.Mobile.Core.Android.Util.LogMobileControl.GerarLog(erro, string.Format ("Fiscal: {0} \nDados usuário:\n{1}", Intent.GetStringExtra("erro_usuario"), informacao));
                    Finish();
                });
            }
        }
    }
}
