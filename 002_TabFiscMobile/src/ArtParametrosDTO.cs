using TabFisc.Mobile.Core.Interfaces;

namespace TabFisc.Mobile
{
    /// <summary>
    /// Critérios da pesquisa de ARTs; vai de ARTPesquisa para ARTPesquisaResult em JSON (extra "query").
    /// </summary>
    public class ArtParametrosDTO : IArtParametros
    {
        public string Bairro { get; set; }
        public string Carteira { get; set; }
        public string Cidade { get; set; }
        public string Contratante { get; set; }
        public string DataFim { get; set; }
        public string DataInicio { get; set; }
        public string EnderecoObra { get; set; }
        public string NumeroObra { get; set; }
        public string NumeroART { get; set; }
        public string Proprietario { get; set; }
        public int? RegistroVisto { get; set; }
        public int? TipoObra { get; set; }
    }
}
