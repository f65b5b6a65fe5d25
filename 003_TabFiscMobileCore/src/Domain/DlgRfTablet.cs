/*
 * Maps a diligence record created on the tablet. It holds its number, the staff codes that created
 * and run it, GPS readings kept as text, the origin address, request and transmission times, and
 * an in-memory selection flag. HorarioLiberadoParaFinalizar uses the device clock to decide
 * whether finishing is allowed right now.
 */
using System;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.DlgRfTablet</see>	
    /// </summary>
    public class DlgRfTablet
    {
        /// <summary>
        /// The values are set explicitly from 1 to 5, so reordering the members does not change
        /// what is stored or compared.
        /// </summary>
        public enum enSituacaoTransmissaoDlg
        {
            Finalizado = 1,
            ComprovanteImpresso = 2,
            Incorporado = 3,
            DisponivelParaIncorporacao = 4,
            DlgPendenteNoTablet = 5
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [MaxLength(15), Indexed]
        public string Diligencia { get; set; }

        public int? CepOrigem { get; set; }

        [Indexed]
        public int FunInc { get; set; }
        public int FunExe { get; set; }

        [MaxLength(10)]
        public string DlgLatitute { get; set; }

        [MaxLength(10)]
        public string DlgLongitude { get; set; }

        [MaxLength(10)]
        public string DlgAccuracyGPS { get; set; }

        [MaxLength(100), Indexed]
        public string NomeOrigem { get; set; }

        public string CidadeOrigem { get; set; }

        [MaxLength(60)]
        public string LogradouroOrigem { get; set; }

        public string ComplementoOrigem { get; set; }

        [MaxLength(6)]
        public string NumeroOrigem { get; set; }

        public string MeioFisico { get; set; }

        [MaxLength(100)]
        public string BairroOrigem { get; set; }

        public DateTime? DataSolicitacao { get; set; }

        public DateTime? DataTransmicao { get; set; }

        [MaxLength(2000)]
        public string ObservacaoOrigem { get; set; }

        /// <summary>
        /// Marked [Ignore], so sqlite-net creates no column for it and the value is lost when the
        /// row is reloaded.
        /// </summary>
        [Ignore]
        public bool Marcado { get; set; }        

        public virtual bool HorarioLiberadoParaFinalizar()
        {
            var now = DateTime.Now;
            // The window runs from 08:00:00 to 19:00:00 of the current day with both ends
            // included: 19:00:00 passes, 19:00:01 does not.
            var startTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 08, 0, 0);
            var endTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 0, 0);

            var horarioLiberado = now >= startTime && now <= endTime;

            // "dddd" yields the day name in the current culture, hence the English and several
            // Portuguese spellings of Saturday and Sunday. A day name in any other spelling gets
            // only the time check.
            string diaSemana = DateTime.Now.ToString("dddd");

            if (diaSemana == "Sunday"
                || diaSemana == "Sabado" || diaSemana == "sábado" 
                || diaSemana == "sabado" || diaSemana == "Sábado" 
                || diaSemana == "Saturday"
                || diaSemana == "Domingo" || diaSemana == "domingo")
            {
                horarioLiberado = false;
            }

            return horarioLiberado;
        }
    }
}
