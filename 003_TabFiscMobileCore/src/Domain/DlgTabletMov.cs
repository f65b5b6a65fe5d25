/*
 * Maps one movement entry on a diligence, joined to it by the Diligencia number. It holds event
 * and document codes, GPS text, movement, deadline and transmission times, and a note.
 * ValidaDlgMov collects readable error messages, and HorarioLiberadoParaFinalizar applies the same
 * 08:00 to 19:00 weekday window as DlgRfTablet.
 */
using System;
using System.Collections.Generic;
using TELMETRO.Mobile.Core.Domain;
using SQLite;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.DlgTabletMov</see>	
    /// </summary>
    public class DlgTabletMov 
    {
        /// <summary>
        /// Generated by SQLite on insert, so several movements can share one Diligencia.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int DlgMovId { get; set; }

        [MaxLength(15), Indexed]
        public string Diligencia { get; set; }

        public string MarcaModelo { get; set; }

        public int NroMov { get; set; }

        public int Evento { get; set; }

        public int RelNro { get; set; }

        public int Protocolo { get; set; }

        public int Trdp { get; set; }

        public int Notificacao { get; set; }

        public int Supervisor { get; set; }

        public string latitude { get; set; }

        public string longitude { get; set; }

        public string AccuracyGPS { get; set; }

        public DateTime DataMovimento { get; set; }

        /// <summary>
        /// Not nullable, so an unset deadline stays DateTime.MinValue instead of being stored as
        /// null.
        /// </summary>
        public DateTime DatadoPrazo { get; set; }

        public DateTime? DataTransmicao { get; set; }

        [MaxLength(1500)]
        public string ObsMovimento { get; set; }
        

        public virtual bool HorarioLiberadoParaFinalizar()
        {
            var now = DateTime.Now;
            var startTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 08, 0, 0);
            var endTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 0, 0);

            var horarioLiberado = now >= startTime && now <= endTime;

            // The weekend test depends on the culture's day name and matches only the English and
            // Portuguese spellings listed.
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

        public virtual void DefineDataDaMovimento()
        {
        }

        /// <summary>
        /// Returns every failed check rather than stopping at the first, in the order GPS, note,
        /// event. An empty list means the movement passed.
        /// </summary>
        public virtual IEnumerable<string> ValidaDlgMov()
        {
            List<string> lstMsg = new List<string>();

            if ((longitude == null) || (latitude == null))
            {
                lstMsg.Add("Coordenadas de GPS não capturadas");
            }

            // Only an empty string is reported here; a null ObsMovimento passes this check.
            if (ObsMovimento == "")
            {
                lstMsg.Add("Observação não informada");
            }

            if (Evento == 0)
            {
                lstMsg.Add("Evento não informado");
            }

            return lstMsg;
        }
    }
}
