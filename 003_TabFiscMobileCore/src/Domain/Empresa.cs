/*
 * Maps a company record with registration and visa numbers, names, a situation code, dates and an
 * address. It turns its Tipo and Situacao codes into short display texts: RetornaTipo gives a
 * letter code, and RetornaResumo gives a one-line summary whose content depends on Tipo.
 */
using System;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.Domain;
using SQLite;
using TELMETRO.Mobile.Core.Android.Extensions;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Empresa</see>	
    /// </summary>
    public class Empresa
    {
        /// <summary>
        /// Codes 5 to 8 are all described as "Outros", the same word as the name of code 2, so
        /// different codes can read alike.
        /// </summary>
        public enum enSituacaoEmpresa
        {
            Normal = 1,
            Outros = 2,
            Debito = 3,
            Cancelada = 4,
            [EnumDescription("Outros")]
            Outros_5 = 5,
            [EnumDescription("Outros")]
            Outros_6 = 6,
            [EnumDescription("Outros")]
            Outros_7 = 7,
            [EnumDescription("Outros")]
            Outros_8 = 8,
            [EnumDescription("Em Cadastramento")]
            Em_Cadastramento = 9,
        }

        [PrimaryKey]
        public int Id { get; set; }

        [Indexed]
        public int NumRegistroVisto { get; set; }

        [Indexed]
        public int Tipo { get; set; }

        [MaxLength(100), Indexed]
        public string RazaoSocial { get; set; }

        [MaxLength(100), Indexed]
        public string NomeFantasia { get; set; }

        public DateTime? VencimentoVisto { get; set; }

        public DateTime? DataSituacao { get; set; }

        public DateTime? DataRegistro { get; set; }

        public int Situacao { get; set; }

        public int? Cep { get; set; }

        [MaxLength(100)]
        public string Endereco { get; set; }

        [MaxLength(100)]
        public string Bairro { get; set; }

        [MaxLength(14)]
        public string CNPJ { get; set; }

        [MaxLength(50)]
        public string AlteracaoContratual { get; set; }

        public string UltimaAtualizacao { get; set; }
        
        public override string ToString() 
        {
            return this.RazaoSocial;
        }

        public string RetornaTipo()
        {
            // Tipo 1 gives "R", 2 gives "V" and 3 gives "SR". Any other value, including the int
            // default 0, gives an empty string.
            switch (Tipo)
            {
                case 1:
                    return "R";
                case 2:
                    return "V";
                case 3:
                    return "SR";
                default:
                    return "";
            }
        }

        public string RetornaResumo()
        {
            if (Tipo == 1)
            {
                // Situacao is cast to enSituacaoEmpresa without a range check, and C# allows a
                // code outside 1 to 9 in that cast.
                return "Situação: " + ((enSituacaoEmpresa)this.Situacao).GetDescriptionOrNull();
            }
            else if (Tipo == 2)
            {
                // A null VencimentoVisto formats as an empty string, which leaves just "Vencimento
                // Visto: ". Tipo 3 and every other value fall through to the final empty return.
                return "Vencimento Visto: " + string.Format("{0:dd/MM/yyyy}", this.VencimentoVisto);
            }

            return "";
        }
    }
}
