/*
 * Creates inspection records (RfTablet) from ART data and attaches one DocumentoTablet per ART
 * service. GeraRfImportandoDadosDaArt fills a new RfTablet and takes the lowest process number
 * still free in NumeracaoRfTablet. In one transaction it inserts the record, links that number to
 * it and inserts the documents numbered from 1, then returns the new Id. IncluiServicosNoRf
 * appends more documents to an existing record, continuing from the sequence that SQL_NOVA_SEQ
 * returns.
 */
using System.Collections.Generic;
using System.Linq;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Interfaces;
using TabFisc.Mobile.Core.QueryObjects;
using TabFisc.Mobile.Core.Repositories;

namespace TabFisc.Mobile.Core.Service
{
    public class RfTabletService
    {
        public int GeraRfImportandoDadosDaArt(IDadosArt art, IEnumerable<IServicoArt> servicos, int matriculaFiscal)
        {
            int rfId;
            int seq = 1;

            using (Database db = new Database())
            {
                // A digits-only CGC_CPF longer than 11 digits, such as a 14-digit CNPJ, marks the
                // owner as Juridica. A null or shorter value marks the owner as Fisica. A null
                // OBRA_QUADRA becomes "", and the value is cut to at most 6 characters.
                var rf = new RfTablet
                {
                    Funcionario = matriculaFiscal,
                    TipoProprietario = (art.CGC_CPF != null && art.CGC_CPF.SomenteNumeros().Length > 11 ? Rf.enTipoProprietario.Juridica : Rf.enTipoProprietario.Fisica),
                    Proprietario = art.PROPRIETARIO,
                    Telefone = art.PROPRIETARIO_FONE,
                    CnpjCpfProprietario = art.CGC_CPF != null ? art.CGC_CPF.SomenteNumeros() : null,
                    CepProprietario = art.PROPRIETARIO_CEP,
                    LogradouroProprietario = art.PROPRIETARIO_ENDERECO,
                    NumeroLogradouroProprietario = art.PROPRIETARIO_ENDERECO_NUMERO,
                    BairroProprietario = art.PROPRIETARIO_BAIRRO,
                    CepDaObra = art.OBRA_CEP,
                    LogradouroObra = art.OBRA_ENDERECO,
                    NumeroLogradouroObra = art.OBRA_ENDERECO_NUMERO,
                    BairroObra = art.OBRA_BAIRRO,
                    QuadraObra = (art.OBRA_QUADRA ?? "").Truncate(6),
                    UnidadeMedida = art.UNIDADE_MEDIDA
                };

                rf.DefineDataDaFiscalizacao();

                // The number reservation and all inserts commit together. If any step throws,
                // sqlite-net rolls back the whole transaction and rethrows.
                db.RunInTransaction(() =>
                {
                    // Takes the lowest NumeroProcesso not yet linked to any RF. If none is free,
                    // tbNumeracao is null and the next line throws, which rolls the transaction
                    // back.
                    var tbNumeracao = db.Table<NumeracaoRfTablet>().Where(x => x.IdRfTablet == null).OrderBy(x => x.NumeroProcesso).FirstOrDefault();
                    rf.NumeroProcesso = tbNumeracao.NumeroProcesso;

                    // The insert must come first, because the numbering row and every document
                    // need the Id it assigns to rf.
                    db.Insert(rf);

                    tbNumeracao.IdRfTablet = rf.Id;
                    db.Update(tbNumeracao);

                    foreach (var s in servicos)
                    {
                        int? camara = null;
                        // TITULO_ART from the ART takes precedence over the service's own title.
                        // If no Titulo row matches, Camara stays null.
                        int? titulo = (art.TITULO_ART ?? s.TITULO_ART);
                        if (titulo != null)
                        {
                            var t = db.Find<Titulo>(titulo);
                            if (t != null)
                                camara = t.RetornaCamara();
                        }

                        var di = new DocumentoTablet
                        {
                            IdRF = rf.Id,
                            Sequencia = seq++,
                            NumeroART = s.NUMERO_ART,
                            SequenciaART = s.SEQUENCIA_ART,
                            DataPagtoART = s.DATA_PAGTO,
                            PlacaNaObra = false,
                            ProjetoNaObra = false,
                            TipoResponsabilidade = (DocumentoTablet.enTipoResponsabilidade)s.PROJETO_OU_EXECUCAO,
                            TipoDeServicoART = s.CODIGO_SERVICO,
                            Camara = camara
                        };

                        db.Insert(di);
                    }
                });

                // Read only after the transaction has committed, so the Id returned belongs to a
                // stored record.
                rfId = rf.Id;

            }
            return rfId;
        }

        public void IncluiServicosNoRf(int idRf, IDadosArt art, IEnumerable<IServicoArt> servicos)
        {
            using (Database db = new Database())
            {
                // Read before the transaction starts, then incremented once per service. For
                // example, if it returns 4, two services get sequences 4 and 5.
                int proximaSeq = db.ExecuteScalar<int>(DocumentoTablet.SQL_NOVA_SEQ, idRf);

                db.RunInTransaction(() =>
                {
                    foreach (var s in servicos)
                    {
                        int? camara = null;
                        int? titulo = (art.TITULO_ART ?? s.TITULO_ART);
                        if (titulo != null)
                        {
                            var t = db.Find<Titulo>(titulo);
                            if (t != null)
                                camara = t.RetornaCamara();
                        }

                        var di = new DocumentoTablet
                        {
                            IdRF = idRf,
                            Sequencia = proximaSeq++,
                            NumeroART = s.NUMERO_ART,
                            SequenciaART = s.SEQUENCIA_ART,
                            DataPagtoART = s.DATA_PAGTO,
                            PlacaNaObra = false,
                            ProjetoNaObra = false,
                            TipoResponsabilidade = (DocumentoTablet.enTipoResponsabilidade)s.PROJETO_OU_EXECUCAO,
                            TipoDeServicoART = s.CODIGO_SERVICO,
                            Camara = camara
                        };

                        db.Insert(di);

                    };
                });

            }
        }
    }
}
