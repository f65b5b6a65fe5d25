/*
 * Lists the kinds of lookup search, numbered explicitly from 1 to 16. EnumDescription gives most
 * of them a display label, and labels repeat across members. There is no zero member, so
 * default(enTipoDeConsulta) matches no named value.
 */
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Util
{
    /// <summary>
    /// Enumerador com as possíveis consultas de busca
    /// </summary>
    public enum enTipoDeConsulta
    {
        [EnumDescription("Empresas")]
        Empresa = 1,

        [EnumDescription("Profissionais")]
        Profissional = 2,

        [EnumDescription("Cidades")]
        Cidades=3,

        [EnumDescription("Infringências")]
        TipoServico =4,

        [EnumDescription("CEPs")]
        CepObra = 5,

        /// <summary>
        /// Has the same label as CepObra, so the label alone cannot tell the two lookups apart.
        /// </summary>
        [EnumDescription("CEPs")]
        CepProprietario = 6,

        /// <summary>
        /// ART and ARTServicoImport have no EnumDescription attribute, unlike the other members.
        /// </summary>
        ART = 7,

        ARTServicoImport = 8,

        [EnumDescription("Profissionais")]
        ProfSecagem = 9,

        [EnumDescription("Profissionais")]
        ProfBeneficiamento = 10,

        [EnumDescription("Profissionais")]
        ProfClassificacao = 11,

        [EnumDescription("Profissionais")]
        ProfOrganico = 12,

        [EnumDescription("Profissionais")]
        ProfPPCI = 13,

        [EnumDescription("Profissionais")]
        ProfPPRA = 14,

        [EnumDescription("Profissionais")]
        ProfSPDA = 15,

        [EnumDescription("Constatação")]
        Constatacao = 16
    }

}
