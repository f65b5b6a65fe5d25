/*
 * Abstract base for RF fragments. It keeps the current RF id in the hosting activity's intent and
 * declares the binding, loading and saving hooks that subclasses must implement. It also supplies
 * a Validate that first saves and then checks the stored RfTablet.
 */
namespace TabFisc.Mobile.Fragments
{
    using Android.OS;
    using Android.Views;
    using TELMETRO.Mobile.Core.Extensions;
    using Android.Content;
    using System.Collections.Generic;
    using System.Linq;
    using Android.Views.InputMethods;
    using TabFisc.Mobile.Core.Repositories;
    using TabFisc.Mobile.Core.Domain;
    using TELMETRO.Mobile.Core.Domain;
    using Android.Support.V4.App;
    using TELMETRO.Mobile.Core.Android.Extensions;
    using SQLite;
    using TELMETRO.Mobile.Core.Android.Util;
    using TabFisc.Mobile.Core.Infra;

    public abstract class RfBase : Fragment
    {
        private int? _rfId;

        /// <summary>
        /// A non-zero "rf_id" intent extra takes precedence and refreshes the cached field. Because
        /// 0 means the extra is absent, the getter then returns the cached value, which may be
        /// null. Setting null throws, because the setter reads value.Value.
        /// </summary>
        protected int? RfId
        {
            get
            {
                var rfId = Activity.Intent.GetIntExtra("rf_id", 0);

               if(rfId!= 0)
                    _rfId = rfId;

                return _rfId;
            }

            set
            {
                Activity.Intent.PutExtra("rf_id", value.Value);
                _rfId = value;
            }
        }

        protected abstract void BindControls(View view);
        protected abstract void BindObjects(View view);
        public abstract void CarregaRF();

        public abstract void Save();
        public abstract void Save3(); 

        public override void OnCreate(Bundle p0)
        {
            base.OnCreate(p0);
            //Configura para os eventos não serem perdidos em caso de mudança de orientação de tela.
            RetainInstance = true;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
        }

        /// <summary>
        /// Default no-ops; subclasses override only the ones they support.
        /// </summary>
        public virtual void TirarFoto()
        {
        }

        public virtual void TirarFoto2()
        {
        }

        public virtual void RetornaAnexos()
        {
        }

        /// <summary>
        /// Returns the list only when ValidaRF yields messages. Null means either that there is no
        /// RfId yet or that all checks passed.
        /// </summary>
        public virtual IList<string> Validate()
        {
            if (this.RfId == null)
            {
                Activity.Toaster("Só é possível validar depois de informar algum campo!", TipoToaster.Information);
                return null;
            }
            using (var db = new Database())
            {
                // Save3 runs first so that the RfTablet loaded next reflects the current field
                // values.
                Save3();
                var rf = new Repositorio<RfTablet>(db).Get(this.RfId.Value);
                var listaMsgValidacao = rf.ValidaRF().ToList();

                if (listaMsgValidacao.Count > 0)
                {
                    Activity.PopUp(listaMsgValidacao, false);
                    return listaMsgValidacao;
                }
            }

            Activity.Toaster("Campos validados!", TipoToaster.Information);
            return null;
        }
    }
}
