/*
 * Stores a Titulo row with Modalidade, Nivel, Descricao, DataReconhecimento and Ativo.
 * RetornaCamara maps Modalidade to one of six Organograma ids, or to null. Every member except Id
 * is virtual, so subclasses can override it.
 */
using SQLite;
using System;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Core.Domain
{
	public class Titulo
    {
        /// <summary>
        /// Values run from 1 to 9 and then jump to 20. Members without EnumDescription carry no
        /// separate display text here.
        /// </summary>
        public enum enModalidade
        {
            Civil = 1,
            [EnumDescription("Elétrica")]
            Eletrica = 2, 
            [EnumDescription("Mecânica")]
            Mecanica = 3,
            [EnumDescription("Química")]
            Quimica = 4,
            [EnumDescription("Geologia e Eng. Minas")]
            GeologiaMinas = 5,
            Agrimensura = 6,
            Arquitetura = 7,
            Agronomia = 8,
            [EnumDescription("Eng. de Segurança do Trabalho")]
            SegurancaTrabalho = 9,
            CodigoSemDescricaoIndustrial = 20
        }

        public enum enNivel
        {
            Superior = 1,
            Tecnólogo = 2,
            Técnico = 3,
            [EnumDescription("Extensão Universitária")]
            ExtensãoUniversitária = 4,
            [EnumDescription("Extensão Nível Médio")]
            ExtensãoNívelMédio = 5
        }

        [PrimaryKey]
        public int Id { get; set; }
        public virtual enModalidade? Modalidade { get; set; }
        /// <summary>
        /// Nivel is not nullable, so an unset value is 0, which names no enNivel member.
        /// </summary>
        public virtual enNivel Nivel { get; set; }
        public virtual string Descricao { get; set; }
        public virtual DateTime DataReconhecimento { get; set; }
        public virtual bool Ativo { get; set; }

        /// <summary>
        /// Some modalities share a result: Civil and Agrimensura both give
        /// IdOrganoCamaraCivilAgrimensura, and Quimica and GeologiaMinas both give
        /// IdOrganoCamaraQuimicaGeologiaMinas. Arquitetura, CodigoSemDescricaoIndustrial and a null
        /// Modalidade fall to default and return null.
        /// </summary>
        public virtual int? RetornaCamara()
        {
            switch (Modalidade)
            {
                case enModalidade.Civil:
                case enModalidade.Agrimensura:
                    return Organograma.IdOrganoCamaraCivilAgrimensura;
                case enModalidade.Quimica:
                case enModalidade.GeologiaMinas:
                    return Organograma.IdOrganoCamaraQuimicaGeologiaMinas;
                case enModalidade.Eletrica:
                    return Organograma.IdOrganoCamaraEletrica;
                case enModalidade.Mecanica:
                    return Organograma.IdOrganoCamaraMecanica;
                case enModalidade.Agronomia:
                    return Organograma.IdOrganoCamaraAgronomia;
                case enModalidade.SegurancaTrabalho:
                    return Organograma.IdOrganoCamaraSegurancaTrabalho;
                default:
                    return null;
            }
        }

    }
}
