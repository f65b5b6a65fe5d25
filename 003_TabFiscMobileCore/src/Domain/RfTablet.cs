/*
 * Holds one report record as a sqlite-net row: owner, works site, up to five executant names,
 * older fields and grain-storage fields. It also has three methods. HorarioLiberadoParaFinalizar
 * tests the clock. DefineDataDaFiscalizacao fills an empty DataFiscalizacao with the current time.
 * ValidaRF gathers every failed rule as a list of messages and opens a Database only to read the
 * chosen AcaoEspecial's validity dates from the acoesEspeciais table. None of the three calls
 * another, so they can run in any order.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Collections;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Core.Domain
{
    public class RfTablet
    {
        /// <summary>
        /// sqlite-net stores these values as integers 1 to 5, so renumbering a member changes the
        /// meaning of rows already saved.
        /// </summary>
        public enum enSituacaoTransmissao
        {
            Finalizado = 1,
            ComprovanteImpresso = 2,
            Incorporado = 3,
            DisponivelParaIncorporacao = 4,
            RfPendenteNoTablet = 5
        }

        /// <summary>
        /// AutoIncrement makes sqlite-net fill Id on insert, and it stays 0 on an object that was
        /// never inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Indexed, MaxLength(15)]
        public string NumeroProcesso { get; set; }

        public int? EmpresaProprietario { get; set; }
        public int? CepProprietario { get; set; }
        [Indexed]
        public int Funcionario { get; set; }
        public int? Camara { get; set; }
        public int? AcaoEspecial { get; set; }
        public int? TipoDeFiscalizacao { get; set; }
        public Rf.enOrigemFiscalizacao? OrigemFiscalizacao { get; set; }        
        public int? TipoDeObra { get; set; }
        public int? FaseDaObra { get; set; }
        [MaxLength(100), Indexed]
        public string Proprietario { get; set; }

        public string Executante { get; set; }

        /// <summary>
        /// Slots 2 to 5 each repeat the same four fields Rel_NmeExe, Rel_TpoFisExe, Rel_CpfExe and
        /// Rel_CtrReg. Only slot 2 carries length limits, and ValidaRF checks none of these slots.
        /// </summary>
        [MaxLength(80)]
        public string Rel_NmeExe_2 { get; set; }
		[MaxLength(1)]
		public Rf.enTipoObra? Rel_TpoFisExe_2 { get; set; }        
		[MaxLength(14)]
		public string Rel_CpfExe_2 { get; set; }
		[MaxLength(15)]
		public string Rel_CtrReg_2 { get; set; }

        public string Rel_NmeExe_3 { get; set; }
        public Rf.enTipoObra? Rel_TpoFisExe_3 { get; set; }
        public string Rel_CpfExe_3 { get; set; }
        public string Rel_CtrReg_3 { get; set; }

        public string Rel_NmeExe_4 { get; set; }
        public Rf.enTipoObra? Rel_TpoFisExe_4 { get; set; }
        public string Rel_CpfExe_4 { get; set; }
        public string Rel_CtrReg_4 { get; set; }

        public string Rel_NmeExe_5 { get; set; }
        public Rf.enTipoObra? Rel_TpoFisExe_5 { get; set; }
        public string Rel_CpfExe_5 { get; set; }
        public string Rel_CtrReg_5 { get; set; }

        public string LoteObra { get; set; }

        public Rf.enTipoProprietario? TipoProprietario { get; set; }
        public Rf.enTipoObra? TipoObra { get; set; }
        [MaxLength(60)]
        public string LogradouroObra { get; set; }
        public string ComplementoObra { get; set; }
        [MaxLength(6)]
        public string NumeroLogradouroObra { get; set; }
        
        /// <summary>
        /// Areas are kept as free text, so no numeric parsing or unit check happens here, and
        /// UnidadeMedida is text as well.
        /// </summary>
        [MaxLength(40)]
        public string AreaExistente { get; set; }
        public string AreaAmpliada { get; set; }
        public string AreaReformada { get; set; }
        public string AreaTotal { get; set; }
        
        public string Incra { get; set; }
        public string UnidadeMedida { get; set; }

        [MaxLength(100)]
        public string BairroObra { get; set; }
        public string BairroProprietario { get; set; }
        public string CidadeObra { get; set; }
        public string CidadeProprietario { get; set; }
        [MaxLength(60)]
        public string LogradouroProprietario { get; set; }
        public string ComplementoProprietario { get; set; }
        [MaxLength(6)]
        public string NumeroLogradouroProprietario { get; set; }
        [MaxLength(40)]
        public DateTime? DataFiscalizacao { get; set; }
        #region Campos da edificação e sem vinculo                
        public int? CepDaObra { get; set; }
        [MaxLength(18)]
        public string CnpjCpfProprietario { get; set; }
        public string CnpjCpfObra { get; set; }
        [MaxLength(18)]
        public string NumeroART { get; set; }
        public string QuadraObra { get; set; }        
        public string RegistrProprietario { get; set; }
        /// <summary>
        /// Coordinates are text of up to 10 characters. ValidaRF only asks that Latitute and
        /// Longitude are non-null, so an empty string passes.
        /// </summary>
        [MaxLength(10)]
        public string Latitute { get; set; }
        [MaxLength(10)]
        public string Longitude { get; set; }
        [MaxLength(10)]
        public string AccuracyGPS { get; set; }
        [MaxLength(8000)]
        public string Observacoes { get; set; }
        [MaxLength(20)]
        public string Telefone { get; set; }
        [MaxLength(20)]
        public string NumeroDoAlvara { get; set; }
        public DateTime? DataDoAlvara { get; set; }
        public string ObservacaoDaFase { get; set; }
        public string NumeroDePavimentos { get; set; }
        public string NumeroDoCSV { get; set; }
        #endregion

        #region Campos Antigos sem vinculo e mapeados no WebService no método loadRFFromDataSet do dominio Rt
        [MaxLength(80)]
        public string NomeInformante { get; set; }
        [MaxLength(40)]
        public string QualificacaoInformante { get; set; }
        [MaxLength(30)]
        public DateTime? DataDigitacao { get; set; }
        public DateTime? DataTransmicao { get; set; }
        /// <summary>
        /// These nullable flags have three states, and ValidaRF treats a null
        /// ProfissionalPresenteNaObra the same as false.
        /// </summary>
        public bool? ProfissionalPresenteNaObra { get; set; }
        public bool? DiarioDeObraPresente { get; set; }
        /// <summary>
        /// Situacao do RF
        /// </summary>
        public Rf.enRegular? Regular { get; set; }
        /// <summary>
        /// Resultado do RF        
        /// </summary>
        public string IndicacaoFiscal { get; set; }
        public int? DeptoDestino { get; set; }
        [MaxLength(5000)]
        public string DocumentosFisicos { get; set; }
        public int? Rel_TpoInfCod { get; set; }
        public int? Rel_TpoInfCod2 { get; set; }
        public int? Rel_TpoInfCod3 { get; set; }
        public int? Rel_TpoInfCod4 { get; set; }
        public int? Rel_TpoInfCod5 { get; set; }
        #endregion

        /// <summary>
        /// A new object holds 0 here until it is assigned, which names no member of
        /// enSituacaoTransmissao.
        /// </summary>
        public enSituacaoTransmissao SituacaoTransmissao { get; set; }

        //Campos Graos
        [MaxLength(5000)]
        public string GraosProdutosArmazenados { get; set; }
        public string GraosCapacidadeSilo { get; set; }
        public string GraosCapacidadeArmazem { get; set; }
        [MaxLength(30)]
        public bool? GraostemSecagem { get; set; }
        public bool? GraostemBeneficiamento { get; set; }
        public bool? GraostemClassificacao { get; set; }
        public bool? GraostemOrganico { get; set; }
        /// <summary>
        /// Each grain activity (Secagem, Beneficiamento, Classificacao, Organico, PPCI, PPRA, SPDA)
        /// repeats a GraosART, GraosResponsavel and GraosResponsavelNome text trio.
        /// </summary>
        [MaxLength(10)]
        public string GraosARTSecagem { get; set; }
        public string GraosResponsavelSecagem { get; set; }
        public string GraosResponsavelNomeSecagem { get; set; }
        public string GraosARTBeneficiamento { get; set; }
        public string GraosResponsavelBeneficiamento { get; set; }
        public string GraosResponsavelNomeBeneficiamento { get; set; }
        public string GraosARTClassificacao { get; set; }
        public string GraosResponsavelClassificacao { get; set; }
        public string GraosResponsavelNomeClassificacao { get; set; }
        public string GraosARTOrganico { get; set; }
        public string GraosResponsavelOrganico { get; set; }
        public string GraosResponsavelNomeOrganico { get; set; }
        public string GraosARTPPCI { get; set; }
        public string GraosResponsavelPPCI { get; set; }
        public string GraosResponsavelNomePPCI { get; set; }
        public string GraosARTPPRA { get; set; }
        public string GraosResponsavelPPRA { get; set; }
        public string GraosResponsavelNomePPRA { get; set; }
        public string GraosARTSPDA { get; set; }
        public string GraosResponsavelSPDA { get; set; }
        public string GraosResponsavelNomeSPDA { get; set; }
        public string GraosCaldeira { get; set; }
        public string GraosBalanca { get; set; }
        public string GraosTransformador { get; set; }
        public string GraosDesratizacao { get; set; }
        public string GraosAmbiental { get; set; }
        public string GraosAgrotoxicos { get; set; }
        public string GraosNotaFiscal { get; set; }
        public string GraosAviacao { get; set; }
        public string retornaTipoART { get; set; }

        public string RivTemp { get; set; }

        /// <summary>
        /// Ignore keeps Marcado out of the table, so its value lives only in memory and reads false
        /// after every load.
        /// </summary>
        [Ignore]
        public bool Marcado { get; set; }

        /// <summary>
        /// Returns true only from 08:00:00 to 19:00:00 inclusive on a weekday. For example,
        /// 19:00:00 gives true and 19:00:01 gives false. Any hour on Saturday or Sunday gives false
        /// when the day name matches a listed spelling.
        /// </summary>
        public virtual bool HorarioLiberadoParaFinalizar()
        {
            var horaAtual   = DateTime.Now;

            // Both bounds are built from today's date, so the test looks only at the time of day.
            var horaMinima  = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 0, 0);
            var horaMaxima  = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 0, 0);

            bool retorno = (horaAtual >= horaMinima && horaAtual <= horaMaxima);
            // The "dddd" format yields the day name in the current culture, so only the English
            // and Portuguese spellings in the listed casings and accents are caught. Any other
            // name leaves the hour-based result unchanged.
            var diaSemana = DateTime.Now.ToString("dddd");
            if (diaSemana == "Sunday" ||
                diaSemana == "Sabado" || diaSemana == "sábado" || diaSemana == "sabado" || diaSemana == "Sábado" || diaSemana == "Saturday" ||
                diaSemana == "Domingo" || diaSemana == "domingo")
            {
                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Fills DataFiscalizacao only when it has no value, so calling this again, or after a date
        /// was set, never overwrites that date.
        /// </summary>
        public virtual void DefineDataDaFiscalizacao() 
        {
            // Informa a Dtafis atual do sistema para a validação no WebService para RFs que não tem a DtaFis informada
            if (!this.DataFiscalizacao.HasValue) 
            {
                this.DataFiscalizacao = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs every check and collects one message per failure instead of stopping at the first.
        /// An empty list means all rules passed, and the messages come in the same order as the
        /// checks.
        /// </summary>
        public virtual IEnumerable<string> ValidaRF()
        {
            var listaInconsistencias = new List<string>();
            
            // Only exactly 0 counts as not selected. A null AcaoEspecial is not equal to 0, so it
            // goes to the database lookup with a null parameter.
            if (AcaoEspecial == 0)
            {
                listaInconsistencias.Add("Tipo de Ação Especial não selecionado");                
            }
            else
            {
                // Two separate scalar queries read the bounds, and the connection is disposed when
                // the using block ends.
                using (var db= new Database())
                {
                    var DatInicio = db.ExecuteScalar<DateTime>("SELECT DataInicial FROM acoesEspeciais WHERE Id=?", AcaoEspecial);
                    var DatFinal = db.ExecuteScalar<DateTime>("SELECT DataFinal FROM acoesEspeciais WHERE Id=?", AcaoEspecial);

                    // Both bounds are inclusive: a current time equal to DataInicial or DataFinal
                    // passes. A start after now, or an end before now, adds the message; for
                    // example, an action that ended yesterday fails.
                    if (DatInicio > DateTime.Now || DatFinal < DateTime.Now)
                        listaInconsistencias.Add("Altere Ação Especial, fora da validade!");
                }
            }
                
            // Only null fails; an empty coordinate string passes.
            if (this.Longitude == null || this.Latitute == null)
                listaInconsistencias.Add("Coordenadas de GPS não capturadas");

            // Null, empty and whitespace-only names all fail, because the value is coalesced and
            // trimmed first.
            if ((this.Proprietario ?? "").Trim() == "") 
                listaInconsistencias.Add("Nome do Proprietário não informado");

            if (!TipoProprietario.HasValue)
                listaInconsistencias.Add("Tipo de Pessoa (Física/Jurídica) não informado");
            else
            {
                // A CPF or CNPJ is checked only when the person type matches and a number was
                // typed, so a missing number adds no message.
                if (TipoProprietario == Rf.enTipoProprietario.Fisica && !string.IsNullOrEmpty(CnpjCpfProprietario) && !CnpjCpfProprietario.ValidaCPF())
                    listaInconsistencias.Add("CPF do Proprietário inválido");

                if (TipoProprietario == Rf.enTipoProprietario.Juridica && !string.IsNullOrEmpty(CnpjCpfProprietario) && !CnpjCpfProprietario.ValidaCNPJ())
                    listaInconsistencias.Add("CNPJ do Proprietário inválido");
            }

            // Only an empty string fails; null passes, unlike the trimmed name checks.
            if (this.CidadeProprietario == "")
                listaInconsistencias.Add("Cidade do Proprietário não informado");

            if (this.LogradouroProprietario == "")
                listaInconsistencias.Add("Endereço do Proprietário não informado");
                    
            if ((this.Executante ?? "").Trim() == "")
                listaInconsistencias.Add("Nome do Executante não informado");
           
            // TipoObra holds the executant's person type here and is checked the same way as the
            // owner's.
            if (!TipoObra.HasValue)
                listaInconsistencias.Add("Tipo Executante (Físico/Jurídico) não informado ");
            else
            {
                if (TipoObra == Rf.enTipoObra.Fisica && !string.IsNullOrEmpty(CnpjCpfObra) && !CnpjCpfObra.ValidaCPF())
                    listaInconsistencias.Add("CPF do Executante inválido");

                if (TipoObra == Rf.enTipoObra.Juridica && !string.IsNullOrEmpty(CnpjCpfObra) && !CnpjCpfObra.ValidaCNPJ())
                    listaInconsistencias.Add("CNPJ do Executante inválido");
            }

            if (CidadeObra == "")
                listaInconsistencias.Add("Cidade da Obra não informado");

            if (LogradouroObra == "")
                listaInconsistencias.Add("Endereço da Obra não informado");

            // DataDoAlvara is required only when ProfissionalPresenteNaObra is true; false and
            // null skip the check.
            if (this.ProfissionalPresenteNaObra == true)
                if (!this.DataDoAlvara.HasValue)
                    listaInconsistencias.Add("Data Aprovação não informada");

            if (Camara == null)
                listaInconsistencias.Add("Tipo de Empreendimento não informado");

            // Only null fails, so an empty IndicacaoFiscal passes.
            if (IndicacaoFiscal == null)
                listaInconsistencias.Add("Resultado do Relatório não informado");
                
            return listaInconsistencias;
        }
    }
}
