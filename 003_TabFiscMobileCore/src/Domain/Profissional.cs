/*
 * Maps a professional record with contact phones, city, registration card, situation code, titles
 * and CPF. It adds two helpers that split the Carteira card value.
 */
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Profissional</see>	
    /// </summary>
    public class Profissional
    {
        public enum enSituacao
        {
            Regular = 1,
            Isento = 2,
            Debito = 3,
            Cancelado = 4,
            Formando = 5,
            Aposentado = 6,
            Falecido = 7,
            Suspenso = 8,
            [EnumDescription("Em Cadastramento")]
            Em_Cadastramento = 9,
            [EnumDescription("Cancelado CAU")]
            Cancelado_CAU = 10
        }

        public string DDDCelular { get; set; }

        public string FoneCelular { get; set; }

        public string DDDComercial { get; set; }

        public string FoneComercial { get; set; }

        public string Cidade { get; set; }

        public string Uf { get; set; }

        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(100), Indexed]
        public string Nome { get; set; }

        [MaxLength(20), Indexed]
        public string Carteira { get; set; }

        /// <summary>
        /// Stored as an int; cast it to enSituacao to read it, since nothing here checks that it
        /// falls within 1 to 10.
        /// </summary>
        public int Situacao { get; set; }

        [MaxLength(200), Indexed]
        public string Titulos { get; set; }

        public string CPF { get; set; }

        public string UltimaAtualizacao { get; set; }

        /// <summary>
        /// Takes the first two characters, so "PR12345" gives "PR". A null Carteira, or one shorter
        /// than two characters, throws.
        /// </summary>
        public virtual string CarteiraUF() => Carteira.Substring(0, 2);

        /// <summary>
        /// Passes the whole card string to the SomenteNumeros extension.
        /// </summary>
        public virtual string CarteiraNumero() => Carteira.SomenteNumeros();
    }
}
