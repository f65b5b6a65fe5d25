/*
 * Groups the code sets for a field report (Rf) and related rows as nested enums with fixed
 * numbers; the class declares no properties. DocumentoTablet and IrregularidadeTablet store
 * enTipoArrolado, so changing those numbers changes the meaning of saved rows.
 */
using TELMETRO.Mobile.Core;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Rf</see>	
    /// </summary>
    public class Rf
    {
        public enum enOrigemFiscalizacao
        {
            Externa = 1,
            Interna = 2,
        }

        public enum enTipoDoc
        {
            Memorando = 1,
            Denúncia = 2,
            Protocolo = 3,
            Ofício = 4,
            Art = 5,
            Referência = 6,
            Outros = 7,
            NotaFiscal = 8,
            OrdemDeServiço = 9,
            Contrato = 10
        }

        public enum enTipoGeracao
        {
            Fisico = 1,
            Virtual = 2,
        }

        /// <summary>
        /// enTipoObra and enTipoProprietario use the same 1 and 2 as
        /// IrregularidadeTablet.enTipoPessoa. They are still distinct types, so converting between
        /// them needs a cast.
        /// </summary>
        public enum enTipoObra
        {
            Fisica = 1,
            Juridica = 2
        }

        public enum enTipoProprietario
        {
            Fisica = 1,
            Juridica = 2
        }

        public enum enSituacao
        {
            Arquivado = 1,
            EmAndamento = 2,
            EmTramite = 3,
            Incinerado = 4,
            NaoLocalizado = 5,
            Suspenso = 6,
            AnaliseJulgamento = 7,
            AN = 8,
        }

        public enum enSituacaoTratamento
        {
            TransmitidoPda = 1,
            Tratado = 2
        }

        /// <summary>
        /// This set starts at 0 with RfTodos, unlike the others that start at 1, so an unset field
        /// of this type reads as RfTodos.
        /// </summary>
        public enum enRegular
        {
            RfTodos = 0,
            RfRegular = 1,
            RfNotif = 2,
            RfGerPro = 3,
            RfEmpReg = 4,
            RfAnePro = 5,
            RfTrdp = 6,
            RfObrPar = 7,
            RfAnaCom = 8, 
            RfAnaSup = 9, 
            RfGerDil = 10, 
            RfProArq = 11, 
            RfGerAi = 12, 
            RfEmCons = 13,
        }

        public enum enOrigem
        {
            Corporativo = 1,
            SoftFisc = 2,
            WebFisc = 3,
            ARTsRenovaveis = 4,
            Tablet = 5,
        }

        /// <summary>
        /// EmpresaComVisto (4) is a separate value from Empresa (2), so a test for Empresa alone
        /// does not match it.
        /// </summary>
        public enum enTipoArrolado
        {
            Profissional = 1,
            Empresa = 2,
            Leigo = 3,
            EmpresaComVisto = 4
        }
    }
}
