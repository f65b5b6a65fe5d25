// Stand-in for the Android device: loads the app, runs its activities and layouts, and takes the device's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Dev = Android.Runtime.Device;

namespace Android.Device
{
    /// <summary>A device command that does not fit the screen (not an error of the app).</summary>
    public class ComandoInvalido : Exception
    {
        public ComandoInvalido(string mensagem) : base(mensagem)
        {
        }
    }

    /// <summary>
    /// The tablet: an activity stack, layouts and values read from the app's Resources folder, and the operations
    /// a person (or a test) does on the screen. Everything runs on the thread that created it (the UI thread).
    /// </summary>
    public class Tablet
    {
        private static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        private static readonly Assembly[] Bibliotecas = { typeof(View).Assembly, typeof(LegacyBar.Library.Bar.LegacyBar).Assembly };

        private class Registro
        {
            public Activity Atividade;
            public Activity Chamador;
            public int? Codigo;
            public bool SemHistorico;
        }

        private class Titulo : Java.Lang.Object, Java.Lang.ICharSequence
        {
            private readonly string _texto;

            public Titulo(string texto)
            {
                _texto = texto;
            }

            public override string ToString()
            {
                return _texto;
            }
        }

        private readonly List<Registro> _pilha = new List<Registro>();
        private readonly Dictionary<string, Dictionary<int, string>> _nomes = new Dictionary<string, Dictionary<int, string>>();
        private readonly Dictionary<string, Dictionary<string, int>> _ids = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<string, XElement> _valores = new Dictionary<string, XElement>();
        private readonly Dictionary<View, string> _descricoes = new Dictionary<View, string>();
        private readonly string _pastaRes;
        private int _logLido;

        public Assembly App { get; private set; }
        public bool Encerrado { get; private set; }
        /// <summary>The JPEG the camera "takes" next, and the one the gallery offers.</summary>
        public string Foto { get; set; }

        public Tablet(string pastaApp = null)
        {
            pastaApp = pastaApp ?? Path.GetDirectoryName(typeof(Tablet).Assembly.Location);
            _pastaRes = Path.Combine(pastaApp, "Resources");
            var cultura = new CultureInfo("pt-BR");
            // The culture is always pt-BR here, on this thread and as the default for new threads,
            // where a device follows the user's locale settings.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultura;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = cultura;
            Dev.UiThread = Thread.CurrentThread;

            var manifesto = XDocument.Load(Path.Combine(pastaApp, "AndroidManifest.xml")).Root;
            Dev.PackageName = (string)manifesto.Attribute("package");
            Dev.VersionName = (string)manifesto.Attribute(A + "versionName");

            App = Assembly.Load("TabFiscMobile");
            var resource = App.GetTypes().First(t => t.Name == "Resource" && t.DeclaringType == null && t.GetNestedType("Layout") != null);
            foreach (var classe in resource.GetNestedTypes())
            {
                var campos = classe.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)).ToList();
                _ids[classe.Name] = campos.GroupBy(f => f.Name).ToDictionary(g => g.Key, g => (int)g.First().GetValue(null));
                _nomes[classe.Name] = campos.GroupBy(f => (int)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);
            }
            // Only the default values folder is read, so qualified folders such as values-en are
            // never chosen, unlike Android's selection of resources by configuration.
            foreach (var arquivo in Directory.GetFiles(Path.Combine(_pastaRes, "values"), "*.xml"))
                foreach (var e in XDocument.Load(arquivo).Root.Elements())
                    _valores[e.Name.LocalName + "/" + (string)e.Attribute("name")] = e;

            Dev.Inflater = Infla;
            Dev.ValueLoader = Valor;
            Dev.MenuLoader = Menu;
            Dev.ActivityStarter = (de, intent, codigo) => Dev.Post(() => Inicia(de, intent, codigo), 0);
            Dev.ActivityFinisher = (atividade, tudo) => Dev.Post(() => Termina(atividade, tudo), 0);
            Android.Runtime.ResourceIdManager.UpdateIdValues();
        }

        /// <summary>Starts the activity marked MainLauncher and lets it settle.</summary>
        public void Start()
        {
            var lancador = App.GetTypes().First(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            Dev.Post(() => Inicia(null, new Intent(null, lancador), null), 0);
            Wait();
        }

        public Activity Atual { get { return _pilha.Count == 0 ? null : _pilha.Last().Atividade; } }

        #region Activities

        private static object Chama(object alvo, string metodo, params object[] args)
        {
            for (var t = alvo.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == metodo && x.GetParameters().Length == args.Length
                        && x.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select((a, i) => a == null ? x.GetParameters()[i].ParameterType : a.GetType())));
                if (m != null)
                {
                    try
                    {
                        return m.Invoke(alvo, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            throw new MissingMethodException(alvo.GetType().Name, metodo);
        }

        private void Inicia(Activity de, Intent intent, int? codigo)
        {
            if (intent.ComponentType == null)
            {
                Externa(de, intent, codigo);
                return;
            }
            var atributo = intent.ComponentType.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().FirstOrDefault();
            var nova = (Activity)Activator.CreateInstance(intent.ComponentType);
            nova.Intent = intent;
            var anterior = _pilha.LastOrDefault();
            // The covered activity gets only OnPause; Android would then also call onStop once the
            // new one is shown.
            if (anterior != null)
                Chama(anterior.Atividade, "OnPause");
            _pilha.Add(new Registro { Atividade = nova, Chamador = de, Codigo = codigo, SemHistorico = atributo != null && atributo.NoHistory });
            Dev.InBackground = false;
            // OnCreate always gets a null saved state here, as on a first start on Android, and no
            // activity is ever recreated with one.
            Chama(nova, "OnCreate", new object[] { null });
            if (nova.IsFinishing)
                return;
            Chama(nova, "OnStart");
            Chama(nova, "OnResume");
            // An activity without history leaves the task as soon as another one covers it.
            if (anterior != null && anterior.SemHistorico && _pilha.Contains(anterior))
            {
                _pilha.Remove(anterior);
                Chama(anterior.Atividade, "OnDestroy");
                lock (Dev.Dialogs)
                    Dev.Dialogs.RemoveAll(d => d.Context == anterior.Atividade);
            }
        }

        /// <summary>Intents no activity of the app answers: the camera, the gallery, URLs and files.</summary>
        private void Externa(Activity de, Intent intent, int? codigo)
        {
            if (intent.Action == Intent.ActionChooser)
                intent = (Intent)intent.Extras[Intent.ExtraIntent];
            if (intent.Action == Provider.MediaStore.ActionImageCapture)
            {
                var destino = ((Net.Uri)intent.Extras[Provider.MediaStore.ExtraOutput]).Path;
                var ok = Foto != null && File.Exists(Foto);
                if (ok)
                    File.Copy(Foto, destino, true);
                Dev.Show("camera", ok ? "photo saved to " + destino : "no photo given");
                Resultado(de, codigo, ok ? Result.Ok : Result.Canceled, new Intent());
                return;
            }
            Dev.Show("opened", Convert.ToString(intent.Data ?? (object)intent.Action));
            if (codigo != null)
                Resultado(de, codigo, Result.Canceled, null);
        }

        private void Resultado(Activity para, int? codigo, Result resultado, Intent dados)
        {
            if (para != null && codigo != null && _pilha.Any(r => r.Atividade == para))
                Chama(para, "OnActivityResult", codigo.Value, resultado, dados);
        }

        private void Termina(Activity atividade, bool tarefa)
        {
            var registro = _pilha.FirstOrDefault(r => r.Atividade == atividade);
            if (registro == null)
                return;
            var saindo = tarefa ? _pilha.Take(_pilha.IndexOf(registro) + 1).Reverse().ToList() : new List<Registro> { registro };
            // Leaving activities get OnPause (only the top one) and OnDestroy but never OnStop,
            // which Android calls between the two.
            foreach (var r in saindo)
            {
                bool erTopo = r == _pilha.Last();
                _pilha.Remove(r);
                if (erTopo)
                    Chama(r.Atividade, "OnPause");
                Chama(r.Atividade, "OnDestroy");
                lock (Dev.Dialogs)
                    Dev.Dialogs.RemoveAll(d => d.Context == r.Atividade);
                if (erTopo && !tarefa && _pilha.Count > 0)
                {
                    Resultado(r.Chamador, r.Codigo, r.Atividade.ResultCode, r.Atividade.ResultData);
                    if (_pilha.Count > 0 && !_pilha.Last().Atividade.IsFinishing)
                        Chama(_pilha.Last().Atividade, "OnResume");
                }
            }
            // With the stack empty the app ends for good here; on a device the launcher could
            // start it again.
            if (_pilha.Count == 0 && !Encerrado)
            {
                Encerrado = true;
                Dev.Show("device", "the app has ended");
            }
        }

        #endregion

        #region Resources

        public string NomeDoId(int id)
        {
            string nome;
            return _nomes["Id"].TryGetValue(id, out nome) ? nome : id == Android.Resource.Id.TabHost ? "tabhost" : null;
        }

        private int Id(string referencia)
        {
            var partes = referencia.TrimStart('@', '+').Split('/');
            if (partes[0] == "android:id")
                return partes[1] == "tabhost" ? Android.Resource.Id.TabHost : partes[1] == "tabs" ? 16908307 : 16908305;
            return _ids["Id"][partes[1]];
        }

        private string Texto(string valor)
        {
            if (valor != null && valor.StartsWith("@string/"))
                return _valores["string/" + valor.Substring(8)].Value;
            return valor;
        }

        private object Valor(int id)
        {
            foreach (var tipo in new[] { "String", "Array", "Color" })
            {
                string nome;
                if (!_nomes.ContainsKey(tipo) || !_nomes[tipo].TryGetValue(id, out nome))
                    continue;
                if (tipo == "String")
                    return _valores["string/" + nome].Value;
                if (tipo == "Array")
                    return (_valores.ContainsKey("string-array/" + nome) ? _valores["string-array/" + nome] : _valores["array/" + nome]).Elements("item").Select(i => Texto(i.Value)).ToArray();
                return int.Parse(_valores["color/" + nome].Value.TrimStart('#').PadLeft(8, 'F'), NumberStyles.HexNumber);
            }
            throw new KeyNotFoundException("resource " + id);
        }

        private string Arquivo(string pasta, string nome)
        {
            return Directory.GetFiles(Path.Combine(_pastaRes, pasta)).First(f => string.Equals(Path.GetFileNameWithoutExtension(f), nome, StringComparison.OrdinalIgnoreCase));
        }

        private void Menu(int id, IMenu menu)
        {
            int ordem = 0;
            foreach (var item in XDocument.Load(Arquivo("menu", _nomes["Menu"][id])).Root.Elements("item"))
                menu.Add(0, Id((string)item.Attribute(A + "id")), ordem++, new Titulo(Texto((string)item.Attribute(A + "title"))));
        }

        private View Infla(Context contexto, int layout)
        {
            // Layouts are parsed from the source XML in the Resources folder at each inflation,
            // not from a compiled resource.
            return Cria(contexto, XDocument.Load(Arquivo("layout", _nomes["Layout"][layout])).Root);
        }

        private static Type TipoDaView(string nome)
        {
            if (!nome.Contains("."))
                return typeof(View).Assembly.GetType("Android.Widget." + nome) ?? typeof(View).Assembly.GetType("Android.Views." + nome)
                    ?? typeof(View).Assembly.GetType("Android.Webkit." + nome);
            return Bibliotecas.Concat(AppDomain.CurrentDomain.GetAssemblies()).SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => string.Equals(t.FullName, nome, StringComparison.OrdinalIgnoreCase));
        }

        private View Cria(Context contexto, XElement e)
        {
            var tipo = TipoDaView(e.Name.LocalName);
            // Elements such as include or merge find no view type and throw here, where Android
            // expands them.
            if (tipo == null)
                throw new TypeLoadException("no view type " + e.Name.LocalName);
            var ctor = tipo.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
            // The attribute set is always null, so a custom view sees none of its XML attributes;
            // only the attributes read below are applied, and layout sizes, styles and the rest
            // are ignored.
            var view = (View)(ctor != null ? ctor.Invoke(new object[] { contexto, null }) : Activator.CreateInstance(tipo, contexto));
            var id = (string)e.Attribute(A + "id");
            if (id != null)
                view.Id = Id(id);
            var texto = view as TextView;
            if (texto != null)
            {
                if (e.Attribute(A + "text") != null)
                    texto.Text = Texto((string)e.Attribute(A + "text"));
                if (e.Attribute(A + "hint") != null)
                    texto.Hint = Texto((string)e.Attribute(A + "hint"));
            }
            var descricao = (string)e.Attribute(A + "contentDescription");
            if (descricao != null)
                _descricoes[view] = Texto(descricao);
            var visibilidade = (string)e.Attribute(A + "visibility");
            if (visibilidade == "gone")
                view.Visibility = ViewStates.Gone;
            else if (visibilidade == "invisible")
                view.Visibility = ViewStates.Invisible;
            if ((string)e.Attribute(A + "enabled") == "false")
                view.Enabled = false;
            if ((string)e.Attribute(A + "checked") == "true" && view is CompoundButton)
                ((CompoundButton)view).Checked = true;
            foreach (var filho in e.Elements())
                ((ViewGroup)view).AddView(Cria(contexto, filho));
            return view;
        }

        #endregion

        #region Screen

        /// <summary>Views that are shown now: the open dialog's, else the current activity's (only the pager's current page).</summary>
        private IEnumerable<View> Visiveis(View raiz)
        {
            if (raiz.Visibility != ViewStates.Visible)
                yield break;
            yield return raiz;
            var pager = raiz as ViewPager;
            if (pager != null)
            {
                var pagina = PaginaAtual(pager);
                if (pagina != null)
                    foreach (var v in Visiveis(pagina))
                        yield return v;
                yield break;
            }
            var grupo = raiz as ViewGroup;
            if (grupo != null && !(raiz is AdapterView))
                for (int i = 0; i < grupo.ChildCount; i++)
                    foreach (var v in Visiveis(grupo.GetChildAt(i)))
                        yield return v;
        }

        private View PaginaAtual(ViewPager pager)
        {
            var atividade = Atual as FragmentActivity;
            if (atividade == null)
                return null;
            // The page is found by the tag FragmentPagerAdapter gives its fragments on Android;
            // pages added some other way show no content here.
            var fragmento = atividade.SupportFragmentManager.FindFragmentByTag("android:switcher:" + pager.Id + ":" + pager.CurrentItem);
            return fragmento == null ? null : fragmento.View;
        }

        private Dialog DialogoAberto
        {
            get { lock (Dev.Dialogs) return Dev.Dialogs.LastOrDefault(d => d.IsShowing && d.Context == Atual); }
        }

        private View RaizDoDialogo(Dialog d)
        {
            var alerta = d as AlertDialog;
            if (alerta != null && alerta.View != null)
                return alerta.View;
            var decor = d.Window.DecorView as ViewGroup;
            return decor != null && decor.ChildCount > 0 ? decor : null;
        }

        /// <summary>Where a touch lands: an open dialog is modal.</summary>
        private View Raiz
        {
            get
            {
                var d = DialogoAberto;
                if (d != null)
                    return RaizDoDialogo(d) ?? throw new ComandoInvalido("a dialog is open: answer it with 'dialog ...' or 'back'");
                return Atual == null ? null : Atual.Window.DecorView;
            }
        }

        /// <summary>Rows of a list or spinner as the adapter draws them.</summary>
        private static List<View> Linhas(AdapterView lista)
        {
            var linhas = new List<View>();
            var adapter = lista.RawAdapter;
            for (int i = 0; adapter != null && i < adapter.Count; i++)
                linhas.Add(adapter.GetView(i, null, lista));
            return linhas;
        }

        private string Descreve(View v)
        {
            var partes = new List<string> { v.GetType().Name };
            var nome = v.Id > 0 ? NomeDoId(v.Id) : null;
            if (nome != null)
                partes.Add("#" + nome);
            var texto = v as TextView;
            if (texto != null && texto.Text != "")
                partes.Add("\"" + texto.Text.Replace("\n", "\\n") + "\"");
            else if (texto != null && !string.IsNullOrEmpty(texto.Hint))
                partes.Add("(" + texto.Hint + ")");
            string descricao;
            if (_descricoes.TryGetValue(v, out descricao))
                partes.Add("(" + descricao + ")");
            var marcavel = v as CompoundButton;
            if (marcavel != null)
                partes.Add(marcavel.Checked ? "[x]" : "[ ]");
            if (!v.Enabled)
                partes.Add("disabled");
            var bar = v as LegacyBar.Library.Bar.LegacyBar;
            if (bar != null)
                partes.Add(bar.ActionCount + " actions");
            return string.Join(" ", partes);
        }

        private static string TextoDaLinha(View linha)
        {
            return string.Join(" | ", linha.Descendants().Where(x => x.Visibility == ViewStates.Visible)
                .Select(x => x is CompoundButton ? (((CompoundButton)x).Checked ? "[x]" : "[ ]") + ((TextView)x).Text : x is TextView ? ((TextView)x).Text
                    : x is ImageView && x.BackgroundColor != 0 ? "bg #" + x.BackgroundColor.ToString("X8") : null)
                .Where(t => !string.IsNullOrEmpty(t)));
        }

        private void Escreve(StringBuilder sb, View v, int nivel)
        {
            if (v.Visibility != ViewStates.Visible)
                return;
            sb.Append(new string(' ', nivel * 2)).AppendLine(Descreve(v));
            var lista = v as AdapterView;
            if (lista != null)
            {
                var linhas = Linhas(lista);
                for (int i = 0; i < linhas.Count; i++)
                    sb.Append(new string(' ', nivel * 2 + 2)).Append(lista is Spinner && i == lista.SelectedItemPosition ? "*" : "").Append("[" + i + "] ").AppendLine(TextoDaLinha(linhas[i]));
                return;
            }
            var pager = v as ViewPager;
            if (pager != null)
            {
                var pagina = PaginaAtual(pager);
                if (pagina != null)
                    Escreve(sb, pagina, nivel + 1);
                return;
            }
            var grupo = v as ViewGroup;
            if (grupo != null)
                for (int i = 0; i < grupo.ChildCount; i++)
                    Escreve(sb, grupo.GetChildAt(i), nivel + 1);
        }

        /// <summary>The current activity, its view tree, the open dialog and what the device showed since the last look.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            lock (Dev.Log)
            {
                foreach (var linha in Dev.Log.Skip(_logLido))
                    sb.Append("[").Append(linha.Substring(0, linha.IndexOf(':'))).Append("]").AppendLine(linha.Substring(linha.IndexOf(':') + 1));
                _logLido = Dev.Log.Count;
            }
            if (Encerrado)
                return sb.AppendLine("(the app has ended)").ToString();
            if (Dev.InBackground)
                sb.AppendLine("(the app is in the background)");
            if (Atual != null)
            {
                sb.AppendLine("== " + Atual.GetType().Name + " ==");
                Escreve(sb, Atual.Window.DecorView, 0);
            }
            List<Dialog> abertos;
            lock (Dev.Dialogs)
                abertos = Dev.Dialogs.Where(x => x.IsShowing && x.Context == Atual).ToList();
            foreach (var d in abertos)
            {
                var alerta = d as AlertDialog;
                sb.AppendLine(d == abertos.Last() ? "-- dialog --" : "-- dialog (under the next one) --");
                if (alerta != null)
                {
                    if (alerta.Title != null) sb.AppendLine("title: " + alerta.Title);
                    if (alerta.Message != null) sb.AppendLine("message: " + alerta.Message);
                    for (int i = 0; alerta.Items != null && i < alerta.Items.Length; i++)
                        sb.AppendLine((i == alerta.CheckedItem ? "*" : "") + "[" + i + "] " + alerta.Items[i]);
                    var nomes = new[] { "positive", "negative", "neutral" };
                    for (int i = 0; i < 3; i++)
                        if (alerta.ButtonTexts[i] != null)
                            sb.AppendLine(nomes[i] + ": " + alerta.ButtonTexts[i]);
                }
                var raiz = RaizDoDialogo(d);
                if (raiz != null)
                    Escreve(sb, raiz, 1);
            }
            return sb.ToString();
        }

        #endregion

        #region Operations

        /// <summary>A view by id name, shown now; "name:n" takes the n-th (from 0) of that name, rows of lists included.</summary>
        public View Find(string nome)
        {
            int n = 0;
            if (nome.Contains(":"))
            {
                n = int.Parse(nome.Substring(nome.IndexOf(':') + 1));
                nome = nome.Substring(0, nome.IndexOf(':'));
            }
            var raiz = Raiz;
            if (raiz == null)
                throw new ComandoInvalido("nothing is on the screen");
            var todas = Visiveis(raiz).SelectMany(v => v is AdapterView && !(v is Spinner) ? new[] { v }.Concat(Linhas((AdapterView)v).SelectMany(Visiveis)) : new[] { v });
            var achada = todas.Where(v => ((v.Id > 0 ? NomeDoId(v.Id) : null) ?? v.GetType().Name) == nome).Skip(n).FirstOrDefault(); // a view without an id name goes by its class name
            if (achada == null)
                throw new ComandoInvalido("no view '" + nome + "' on the screen");
            return achada;
        }

        public void Click(string id)
        {
            var v = Find(id);
            if (!v.PerformClick())
                throw new ComandoInvalido(id + " did not take the click");
            Wait();
        }

        public void LongClick(string id)
        {
            Find(id).PerformLongClick();
            Wait();
        }

        /// <summary>The keyboard's Search key pressed in the field.</summary>
        public void Search(string id)
        {
            ((TextView)Find(id)).OnEditorAction(Android.Views.InputMethods.ImeAction.Search);
            Wait();
        }

        public void Type(string id, string texto)
        {
            var v = (TextView)Find(id);
            v.RequestFocus();
            // The whole text is set in one assignment, so text watchers see one change, not one
            // per key as when typing on a device; the earlier text is replaced, not appended to.
            v.Text = texto;
            Wait();
        }

        public void Check(string id, bool marcado)
        {
            var v = (CompoundButton)Find(id);
            if (v.Checked != marcado)
                v.PerformClick();
            Wait();
        }

        public void Select(string id, int posicao)
        {
            ((Spinner)Find(id)).SetSelection(posicao);
            Wait();
        }

        public void Item(string id, int posicao, bool longo = false)
        {
            var lista = (AdapterView)Find(id);
            var linha = Linhas(lista)[posicao];
            if (longo)
                lista.PerformItemLongClick(linha, posicao, lista.RawAdapter.GetItemId(posicao));
            else
                lista.PerformItemClick(linha, posicao, lista.RawAdapter.GetItemId(posicao));
            Wait();
        }

        public void Tab(int n)
        {
            ((TabHost)Visiveis(Atual.Window.DecorView).First(v => v is TabHost)).CurrentTab = n;
            Wait();
        }

        /// <summary>Opens the options menu and picks the item with that id name, number or title.</summary>
        public void Menu(string item)
        {
            // The menu is built anew on every use, calling OnCreateOptionsMenu each time, where
            // Android builds it once and calls only onPrepareOptionsMenu again before each
            // showing.
            var menu = new OptionsMenu();
            Atual.OnCreateOptionsMenu(menu);
            Atual.OnPrepareOptionsMenu(menu);
            for (int i = 0; i < menu.Size(); i++)
            {
                var m = menu.GetItem(i);
                if (m.ItemId.ToString() == item || NomeDoId(m.ItemId) == item || Convert.ToString(m.TitleFormatted) == item)
                {
                    Atual.OnOptionsItemSelected(m);
                    Wait();
                    return;
                }
            }
            throw new ComandoInvalido("no menu item " + item + " in: " + menu);
        }

        /// <summary>positive|negative|neutral, item N, or type ID TEXT on the open dialog.</summary>
        public void Dialog(string acao, string argumento = null, string texto = null)
        {
            var d = DialogoAberto;
            if (d == null)
                throw new ComandoInvalido("no dialog is open");
            var alerta = d as AlertDialog;
            switch (acao)
            {
                case "positive": alerta.ClickButton(0); break;
                case "negative": alerta.ClickButton(1); break;
                case "neutral": alerta.ClickButton(2); break;
                case "item": alerta.ClickItem(int.Parse(argumento)); break;
                case "type": Type(argumento, texto); return;
                default: throw new ComandoInvalido("dialog " + acao + "?");
            }
            Wait();
        }

        public void Back()
        {
            var d = DialogoAberto;
            // Any open dialog is dismissed, even one set not cancelable, where Android's back key
            // calls cancel, and only on a cancelable dialog.
            if (d != null)
                d.Dismiss();
            else if (Atual != null)
                Atual.OnBackPressed();
            Wait();
        }

        public void Gps(double latitude, double longitude)
        {
            Locations.LocationManager.Fix(latitude, longitude, 5);
            Wait();
        }

        public void Net(bool ligada)
        {
            Android.Net.ConnectivityManager.Ligado = ligada;
        }

        /// <summary>Runs the UI queue until it and the app's background work have been quiet for a while.</summary>
        public void Wait()
        {
            var limite = DateTime.Now.AddSeconds(120);
            int quietos = 0;
            // A progress dialog means background work is under way: it gets up to 10 s of silence.
            while (quietos < (DialogoAberto is ProgressDialog ? 100 : 5) && DateTime.Now < limite)
            {
                if (Dev.RunPending(true))
                    quietos = 0;
                else
                {
                    quietos++;
                    Thread.Sleep(100);
                }
            }
        }

        #endregion
    }
}
