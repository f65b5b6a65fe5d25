using Android.App;
using Android.OS;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Tela de abertura: prepara o banco de dados e abre o menu principal. NoHistory tira a tela
    /// da pilha; a Restauração volta a ela depois de limpar tabelas.
    /// </summary>
    [Activity(MainLauncher = true, NoHistory = true, Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Landscape)]
    public class TelaDeAberturaAplicacao : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.TelaDeAberturaAplicacao);

            // Pasta do arquivo do banco: o SQLite não cria a pasta.
            var pastaDados = new Java.IO.File("/sdcard/.hidden Telmetro/");
            if (!pastaDados.Exists())
            {
                pastaDados.Mkdirs();
            }

            // Antes de qualquer outra conexão: cria as tabelas quando o arquivo não existe e
            // acrescenta os campos novos.
            Database.AtualizaDB();

            AppControl.DbCriado = Database.DbCriado();
            AppControl.DbVersao = Database.Versao();

            this.AbreActivityParaEsquerda<MainActivity>();
        }
    }
}
