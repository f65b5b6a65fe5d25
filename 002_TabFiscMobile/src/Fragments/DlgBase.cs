using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using TELMETRO.Mobile.Core.Android.Extensions;
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Fragments
{
	/// <summary>
	/// Base for inspection dialogs; subclasses bind views and objects, load, and save.
	/// </summary>
	public abstract class DlgBase : Android.Support.V4.App.Fragment
	{
		private int? _dlgid;
        protected abstract void BindControls(View view);
        protected abstract void BindObjects(View view);        
        public abstract void Save();
        public abstract void Save3();
        public abstract void CarregaDlg();

        public virtual void TirarFoto() { }

        public virtual void TirarFoto2() { }

        public virtual void RetornaAnexos() { }

    
        /// <summary>
        /// Propriedade que intercepta o get e set da propriedade para identificar se a dialog é criada como um novo documento (registro)
        /// ou se é uma edição de um documento (registro) existente. Quando informado seta no intent da class.
        /// </summary>
        protected int? DlgId
        {
            //Intercepta o get da propriedade
            get
            {
                // A nonzero id in the activity intent overrides the cached field; zero means no
                // id, so the field is kept.
                var dlgid = Activity.Intent.GetIntExtra("dlg_id", 0);
                if (dlgid != 0)
                    _dlgid = dlgid;
                return _dlgid;
            }
            //Intercepta o set da propriedade
            set
            {
                //No caso do fragment não tem como passar a variável pelo onCreate, dessa forma adicionei na mesma propriedade que é
                //usado pela class para pegar o id para identificar no fragment que se faz necessário passar a informação para o banco de dados
                //por parametro.
                Activity.Intent.PutExtra("dlg_id", value.Value);
                // Setting null throws, because the value is read with Value before it is stored.
                _dlgid = value;
            }
        }

        public override void OnCreate(Bundle p0)
        {
            base.OnCreate(p0);
            // Keeps this fragment instance, and its cached ids, across configuration changes.
            RetainInstance = true;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        /// <summary>
        /// Returns null on every path. With no report id it only warns; otherwise it saves and
        /// reloads the report.
        /// </summary>
        public virtual IList<string> Validate()
        {
            if (!RfId.HasValue)
            {
                Activity.Toaster("Só é possível validar depois de informar algum campo!", TipoToaster.Exclamation);
                return null;
            }
            using (var db = new Database())
            {
                // Saves first so the repository reads the latest values.
                Save3();
                var repo = new Repositorio<DlgRfTablet>(db);
                repo.Get(RfId.Value);
            }
            Activity.Toaster("Campos validados!", TipoToaster.Information);
            return null;
        }

        private int? _rfId;
        protected int? RfId
        {
            //Intercepta o get da propriedade
            get
            {
                // The report id also lives in the activity intent so it outlives the fragment;
                // zero is treated as not set.
                var rfId = Activity.Intent.GetIntExtra("rf_id", 0);
                if (rfId != 0)
                    _rfId = rfId;
                return _rfId;
            }
            //Intercepta o set da propriedade
            set
            {
                Activity.Intent.PutExtra("rf_id", value.Value);
                _rfId = value;
            }
        }
    }
}
