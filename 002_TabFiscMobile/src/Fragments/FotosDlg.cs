/*
 * Lets the user attach photos to the record whose id is held in RfId, show them in a grid, open
 * one in the system image viewer or delete one with a long press. CarregaDlg finds the record id
 * from the activity's "dlg_id" extra and sets the process number, so it must run before the photo
 * folder under Pictures is built. It then fills the grid with the record's attachments of origin
 * "D". A new photo comes either from the camera, handled in OnActivityResult, or from a tap on the
 * gallery grid that AbreGaleria fills from the DCIM camera folder. Both paths shrink the image,
 * copy its GPS, camera and date EXIF tags into a renamed JPEG and insert an AnexoTablet row, and
 * tipoAcao decides whether a grid tap opens an attachment or imports a gallery image.
 */
using System;
using System.IO;
using Android.App;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Content;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using SQLite;
using TELMETRO.Mobile.Core.Android.Extensions;
using System.Threading;
using System.Linq;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using Android.Database;
using Android.Runtime;
using Android.Support.V4.Widget;

namespace TabFisc.Mobile.Fragments
{
    public class FotosDlg : DlgBase
    {
        public static readonly int PickImageId = 1000;
        public const int TAB_NUMBER = 4;

        /// <summary>
        /// Grid mode: PEGA_GALERIA makes a tap import a gallery image, and any other value makes it
        /// open an attachment. RESULT_TIRA_FOTO doubles as the camera request code.
        /// </summary>
        public int tipoAcao;
        public const int RESULT_TIRA_FOTO = 1;
        public const int PEGA_GALERIA = 2;

        /// <summary>
        /// Adapter over the record's attachments. Tap and long-press positions index into it while
        /// the grid shows attachments.
        /// </summary>
        private AnexosRFAdapter listaDeAnexos;
        /// <summary>
        /// Adapter over the gallery listing built by AbreGaleria. Gallery taps index into it.
        /// </summary>
        private AnexosRFAdapter2 listaDeAnexos2;

        /// <summary>
        /// Pictures/&lt;process number&gt;, the attachments' folder. It is assigned only in
        /// OnCreateView, and only when RfId has a value.
        /// </summary>
        private Java.IO.File _diretorioFotos;
        /// <summary>
        /// Source folder for the gallery listing: DCIM/100ANDRO, or DCIM/Camera when the first does
        /// not exist.
        /// </summary>
        private Java.IO.File _diretorioFotos2;

        /// <summary>
        /// Diligence number with each "/" turned into "-", e.g. "45/7" becomes "45-7". It is used
        /// as the folder name and the file-name prefix, and is set by CarregaDlg.
        /// </summary>
        private string _numeroProcesso;
        /// <summary>
        /// Output file handed to the camera app, read back in OnActivityResult.
        /// </summary>
        private Java.IO.File _arquivoFoto;
        private string _legenda;

        private TextView lblInfo;
        private GridView grdFotos;

        public override void OnCreate(Bundle p0)
        {
            base.OnCreate(p0);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.dlgFotos, container, attachToRoot: false);
            // BindControls must come first, because CarregaDlg writes to lblInfo and grdFotos.
            // CarregaDlg must come before the folders, because it sets _numeroProcesso and RfId,
            // which the Pictures path below needs.
            BindControls(view);
            CarregaDlg();

            if (RfId.HasValue)
            {
                _diretorioFotos = new Java.IO.File(
                    Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures),
                    _numeroProcesso);
            }

            // The DCIM/Camera fallback is taken without checking that it exists. AbreGaleria copes
            // with an unreadable folder.
            _diretorioFotos2 = new Java.IO.File(
            Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim),
                "100ANDRO");

            if (!_diretorioFotos2.Exists())
            {
                _diretorioFotos2 = new Java.IO.File(
                Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim),
                    "Camera");
            }

            return view;
        }

        protected override void BindControls(Android.Views.View view)
        {
            grdFotos = view.FindViewById<GridView>(Resource.Id.grdFotos);
            lblInfo = view.FindViewById<TextView>(Resource.Id.lblInfo);
            // Both handlers are attached once here, and CarregaDlg only swaps the adapter behind
            // them.
            grdFotos.ItemClick += grdFotos_ItemClick;
            grdFotos.ItemLongClick += grdFotos_ItemLongClick;
            lblInfo.Click += (s, e) =>
            {
                // Back to the attachments: a tap on the grid opens one again.
                tipoAcao = RESULT_TIRA_FOTO;
                CarregaDlg();
            };
        }

        private void grdFotos_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (tipoAcao == PEGA_GALERIA)
            {
                // The copy is written into Pictures/<process>, the same folder as _diretorioFotos,
                // so that folder must exist first.
                CriaDiretorioRF();

                var nomeOriginal = listaDeAnexos2[e.Position].NomeDoArquivo;
                // The new name is process, time, date, then the original name. With process
                // "45-7", a tap on IMG_1.jpg at 9:05:07 gives "45-7_90507_" followed by day, month
                // and year and "_IMG_1.jpg". H has no leading zero.
                var novoNomeDoArquivo = _numeroProcesso + "_" + DateTime.Now.ToString("Hmmss_dd_MMyyyy") + "_" + listaDeAnexos2[e.Position].NomeDoArquivo;

                var caminhoOrigem = System.IO.Path.Combine(Convert.ToString(_diretorioFotos2), nomeOriginal);
                var caminhoDestino = System.IO.Path.Combine(Convert.ToString(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures)) + "/" + _numeroProcesso, novoNomeDoArquivo);

                // The bitmap re-encode below writes no EXIF, so the tags are read from the
                // original now and written back onto the copy afterwards.
                var exif = new ExifInterface(caminhoOrigem);

                var latitude = exif.GetAttribute(ExifInterface.TagGpsLatitude);
                var latRef = exif.GetAttribute(ExifInterface.TagGpsLatitudeRef);
                var longitude = exif.GetAttribute(ExifInterface.TagGpsLongitude);
                var longRef = exif.GetAttribute(ExifInterface.TagGpsLongitudeRef);
                var make = exif.GetAttribute(ExifInterface.TagMake);
                var model = exif.GetAttribute(ExifInterface.TagModel);
                var dateTime = exif.GetAttribute(ExifInterface.TagDatetime);
                var legenda = "";

                var file = new Java.IO.File(caminhoOrigem);
                double tamanhoArquivo = file.Length();

                // The scale is 2,200,000 divided by the file size, cut to its first three
                // characters, so one decimal is kept. A 7,000,000-byte file gives 0.314…, kept as
                // 0.3. A 1,000,000-byte file gives 2.2, capped to 1 below. The replace turns a
                // point separator into a comma before parsing.
                var percentual = Convert.ToDouble(Convert.ToString(2200000 / tamanhoArquivo).Substring(0, 3).Replace('.', ','));
                if (percentual >= 1)
                    percentual = 1;

                // Very large files truncate to 0. A 30,000,000-byte file gives 0.07…, which
                // becomes 0 and is then set to 0.5.
                if (percentual == 0)
                    percentual = 0.5;

                var bitmapImagem = TELMETRO.Mobile.Core.Android.Extensions. UtilBitmap.ResizeImageByPercent(file, (float)percentual);

                var thumbpath = new Java.IO.File(caminhoDestino);

                try
                {
                    // FileMode.Create overwrites any file of the same name. A write error is only
                    // logged, and the EXIF step still runs on the destination path.
                    using (FileStream fileStream = new FileStream(thumbpath.AbsolutePath, FileMode.Create))
                    {
                        bitmapImagem.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, fileStream);
                    }
                }
                catch (Exception exc)
                {
                    System.Console.Write(exc.Message);
                }

                ExifInterface exifNovo = new ExifInterface(caminhoDestino);
                // GPS tags are copied when either coordinate is present. The legend becomes the
                // two raw EXIF strings joined by a comma, or a fixed notice when both are missing.
                if (latitude != null || longitude != null)
                {
                    exifNovo.SetAttribute(ExifInterface.TagGpsLatitude, latitude);
                    exifNovo.SetAttribute(ExifInterface.TagGpsLongitude, longitude);
                    legenda = latitude + "," + longitude;

                    // The GPS warning label shows the success colour when coordinates were found
                    // and the warning colour when they were not.
                    var txtColorir = View.FindViewById<TextView>(Resource.Id.lblWarningGps);
                    txtColorir.SetBackgroundColor(View.Resources.GetColor(Resource.Color.sucesso));
                }
                else
                {
                    legenda = "Coordenadas não capturadas";

                    var txtColorir = View.FindViewById<TextView>(Resource.Id.lblWarningGps);
                    txtColorir.SetBackgroundColor(View.Resources.GetColor(Resource.Color.aviso));
                }

                if (make != null || model != null)
                {
                    exifNovo.SetAttribute(ExifInterface.TagMake, make);
                    exifNovo.SetAttribute(ExifInterface.TagModel, model);
                }

                if (dateTime != null)
                {
                    exifNovo.SetAttribute(ExifInterface.TagDatetime, dateTime);
                }

                // Nothing set above reaches the file until SaveAttributes rewrites it.
                exifNovo.SaveAttributes();

                using (var db = new Database())
                {
                    db.RunInTransaction(() =>
                    {
                        var anexo = new AnexoTablet()
                        {
                            IdRF = RfId.Value,
                            Legenda = legenda,
                            NomeDoArquivo = novoNomeDoArquivo,
                            Origem = "D"
                        };
                        // The next sequence number is read for this record inside the same
                        // transaction as the insert, so the read and the write are committed
                        // together.
                        anexo.Sequencia = db.ExecuteScalar<int>(AnexoTablet.SQL_NOVA_SEQ, anexo.IdRF);
                        db.Insert(anexo);
                    });
                }


                Activity.Toaster("Imagem Anexada a diligência");
                // Leaves gallery mode and reloads, so the grid shows attachments again, including
                // the new one.
                tipoAcao = RESULT_TIRA_FOTO;
                CarregaDlg();
            }
            else
            {
                var intent = new Android.Content.Intent();
                intent.SetAction(Android.Content.Intent.ActionView);
                var imgPath = new Java.IO.File(_diretorioFotos, listaDeAnexos[e.Position].NomeDoArquivo);
                var legendaImagem = listaDeAnexos[e.Position].Legenda;
                intent.SetDataAndType(Android.Net.Uri.Parse("file://" + imgPath), "image/*");
                StartActivity(intent);
            }
        }

        private void grdFotos_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Nothing is deleted unless the user confirms.
            Activity.MensagemDeConfirmacao("Excluir Foto", "Confirma exclusão da Foto?", () =>
            {
                // The message reports how far deletion got. It starts as a failure notice, changes
                // once the row is deleted, and changes again only if the file is deleted too.
                var frase = "Não foi possível remover a Foto da diligência.";

                // The file handle is built from the list entry before the row is deleted, and the
                // list is not reloaded until CarregaDlg at the end.
                var arquivo = new Java.IO.File(_diretorioFotos, listaDeAnexos[e.Position].NomeDoArquivo);

                using (var db = new Database())
                {
                    var id = listaDeAnexos[e.Position].Id;
                    db.Delete<AnexoTablet>(id);

                    frase = "Foto removida da Diligência.";

                    if (arquivo.Delete())
                    {
                        frase = "Foto excluída";
                    }
                }

                Activity.Toaster(frase);
                CarregaDlg();
            });

        }

        public override void CarregaDlg()
        {
            // The host activity's intent carries the diligence number. Without it the method
            // returns and the grid keeps whatever it showed.
            var num = Activity.Intent.GetStringExtra("dlg_id");

            if (num == null)
                return;

            int result;
            using (var db = new Database())
                result = db.ExecuteScalar<int>("SELECT Id FROM DlgRfTablet WHERE Diligencia=?", num);//Consultar Diligencia

            // 0 means no diligence has that number, which leaves the record id unset.
            if (result != 0)
                RfId = result;

            // Without a record id there is nothing to list, and label and grid stay unchanged.
            if (!RfId.HasValue)
                return;

            lblInfo.Text = "Imagens Anexadas:";
            using (var db3 = new Database())
            {
                var repo = new Repositorio<DlgRfTablet>(db3);
                var diligenciaCompleta = repo.Get(RfId.Value);

                // The process number is refreshed on every load, so later file names and paths
                // follow the current record.
                _numeroProcesso = diligenciaCompleta.Diligencia.Replace("/", "-");

                // Only attachments of origin "D" for this record are listed. Every insert in this
                // class uses that origin.
                var anexos = repo
                    .ListarEntityPorFiltro<AnexoTablet>(x => x.IdRF == RfId.Value && x.Origem == "D")
                    .ToList();

                // Replacing the adapter also returns the grid from the gallery listing to the
                // attachments.
                listaDeAnexos = new AnexosRFAdapter(
                    Activity,
                    anexos,
                    _numeroProcesso,
                    100, 100
                );
                grdFotos.Adapter = listaDeAnexos;
            }
        }

        public override void Save()
        {

        }

        public override void Save3()
        {

        }

        protected override void BindObjects(View view)
        {
        }

        public override void RetornaAnexos()
        {
            // Reloads the attachments only when a record id exists, and otherwise tells the user.
            if (!RfId.HasValue)
            {
                Activity.PopUp("Numeração do RF ainda não foi gerada!");
                return;
            }

            CarregaDlg();
        }

        public override void TirarFoto()
        {
            // Stops with a message when no app can handle the capture intent.
            if (!CameraDisponivel())
            {
                Activity.Toaster("Câmera não disponível.");
                return;
            }
            else
            {
                CriaDiretorioRF();
            }

            // The legend is reset before each capture, and AbreCamera receives it but does not use
            // it.
            _legenda = "";

            AbreCamera(_legenda);
        }

        public override void TirarFoto2()
        {
            // The gallery import needs a record id, because every row written there carries
            // RfId.Value.
            if (!RfId.HasValue)
            {
                Activity.PopUp("Numeração do RF ainda não foi gerada (Tirando foto 2)");
                return;
            }

            CriaDiretorioRF();

            _legenda = "";

            AbreGaleria(_legenda);
        }

        private void AbreGaleria(string msgPadrao)
        {
            // Gallery mode is set first, and the label tells the user a tap on it returns to the
            // attachments.
            tipoAcao = PEGA_GALERIA;
            lblInfo.Text = "Clique aqui e retorne para imagens anexadas.";

            using (var db1 = new Database())
            {
                var repo = new Repositorio<DlgRfTablet>(db1);
                var rf = repo.Get(RfId.Value);

                // ListFiles returns null when the folder is missing or cannot be read, which leads
                // to the branch below.
                var filelist = _diretorioFotos2.ListFiles();

                if (filelist != null)
                {
                    var theNamesOfFiles = new string[filelist.Length];

                    db1.RunInTransaction(() =>
                    {
                        // The table is emptied on each call, so it only ever holds the current
                        // folder listing.
                        db1.Execute("DELETE FROM imagensGaleria;");

                        for (int i = 0; i < theNamesOfFiles.Length; ++i)
                        {
                            // Only names ending in "jpg" or "JPG" are kept. Other cases, such as
                            // "Jpg", are skipped.
                            if (filelist[i].Name.EndsWith("jpg") || filelist[i].Name.EndsWith("JPG"))
                            {
                                theNamesOfFiles[i] = filelist[i].Name;
                                // Id and Sequencia take the index in the full folder listing, so
                                // skipped files leave gaps. With a.txt, b.jpg, the row for b.jpg
                                // gets 1.
                                db1.Insert(new imagensGaleria()
                                {
                                    Id = i,
                                    IdRF = RfId.Value,
                                    NomeDoArquivo = filelist[i].Name,
                                    Legenda = _legenda,
                                    Sequencia = i
                                });
                            }
                        }
                    });

                    // The rows are read back sorted by name in descending order. Tap positions in
                    // grdFotos_ItemClick refer to this order through listaDeAnexos2. This local
                    // hides the field of the same name.
                    var listaDeAnexos = repo
                        .ListarEntityPorFiltro<imagensGaleria>(x => x.IdRF == RfId.Value)
                        .OrderByDescending(x => x.NomeDoArquivo)
                        .ToList();

                    listaDeAnexos2 = new AnexosRFAdapter2(
                        Activity,
                        listaDeAnexos,
                        "",
                        100, 100
                    );
                    grdFotos.Adapter = listaDeAnexos2;
                }

                else
                {
                    // ListFiles returns null when the folder cannot be read. The grid still shows
                    // the attachments, so a tap opens one, and the label offers the way back.
                    tipoAcao = RESULT_TIRA_FOTO;
                    lblInfo.Text = "Galeria vazia, voltar para imagens anexadas";
                }
            }

        }

        private void AbreCamera(string msgPadrao)
        {
            var intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionImageCapture);
            // The capture target is Pictures/<process>/<process>__<guid>.jpg. The guid keeps
            // successive captures apart.
            _arquivoFoto = new Java.IO.File(_diretorioFotos, System.String.Format("{0}__{1}.jpg", _numeroProcesso, Guid.NewGuid()));
            intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_arquivoFoto));
            // The result comes back to OnActivityResult with request code RESULT_TIRA_FOTO.
            StartActivityForResult(intent, RESULT_TIRA_FOTO);
        }

        private bool CameraDisponivel()
        {
            var intent = new Android.Content.Intent(Android.Provider.MediaStore.ActionImageCapture);
            // The camera counts as available when any activity matches the capture intent as a
            // default handler.
            var availableActivities = Activity.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        private void CriaDiretorioRF()
        {
            // Mkdirs also creates any missing parent folders.
            if (!_diretorioFotos.Exists())
            {
                _diretorioFotos.Mkdirs();
            }
        }

        public static string geraAlfa(int tamanho)
        {
            string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            // Builds tamanho characters, each drawn from the 36 lowercase letters and digits.
            // geraAlfa(6) gives six of them.
            Random random = new Random();
            return new string(Enumerable.Repeat(chars, tamanho)
                    .Select(s => s[random.Next(s.Length)])
                    .ToArray());
        }

        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // A cancelled capture or pick changes nothing, not even the grid.
            if (resultCode == Result.Canceled)
                return;


            if (requestCode == RESULT_TIRA_FOTO)
            {
                // If the camera wrote no file, nothing is saved, but the grid is still reloaded
                // below.
                if (_arquivoFoto != null && _arquivoFoto.Exists())
                {
                    var nomeOriginal = _arquivoFoto.Name;
                    // The camera name is replaced by process, time, date and six random characters
                    // with ".JPG". The random part tells apart two photos taken in the same
                    // second.
                    var novoNomeDoArquivo = _numeroProcesso + "_" + DateTime.Now.ToString("Hmmss_dd_MMyyyy") + "_" + geraAlfa(6) + ".JPG";

                    // The source is _arquivoFoto's name inside Pictures/<process>, the folder the
                    // camera was told to write to.
                    var caminhoOrigem = System.IO.Path.Combine(Convert.ToString(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures)) + "/" + _numeroProcesso, nomeOriginal);
                    var caminhoDestino = System.IO.Path.Combine(Convert.ToString(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures)) + "/" + _numeroProcesso, novoNomeDoArquivo);

                    var exif = new ExifInterface(caminhoOrigem);

                    var latitude = exif.GetAttribute(ExifInterface.TagGpsLatitude);
                    var latRef = exif.GetAttribute(ExifInterface.TagGpsLatitudeRef);
                    var longitude = exif.GetAttribute(ExifInterface.TagGpsLongitude);
                    var longRef = exif.GetAttribute(ExifInterface.TagGpsLongitudeRef);
                    var make = exif.GetAttribute(ExifInterface.TagMake);
                    var model = exif.GetAttribute(ExifInterface.TagModel);
                    var dateTime = exif.GetAttribute(ExifInterface.TagDatetime);
                    var legenda = "";

                    var file = new Java.IO.File(caminhoOrigem);
                    double tamanhoArquivo = file.Length();

                    var percentual = Convert.ToDouble(Convert.ToString(2200000 / tamanhoArquivo).Substring(0, 3).Replace('.', ','));
                    if (percentual >= 1)
                        percentual = 1;

                    if (percentual == 0)
                        percentual = 0.5;

                    var bitmapImagem = TELMETRO.Mobile.Core.Android.Extensions.UtilBitmap.ResizeImageByPercent(file, (float)percentual);

                    var thumbpath = new Java.IO.File(caminhoDestino);

                    try
                    {
                        using (FileStream fileStream = new FileStream(thumbpath.AbsolutePath, FileMode.Create))
                        {
                            bitmapImagem.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 80, fileStream);
                        }
                    }
                    catch (Exception exc)
                    {
                        System.Console.Write(exc.Message);
                    }

                    // Pauses 250 ms between writing the resized JPEG and opening it for EXIF.
                    Thread.Sleep(250);

                    ExifInterface exifNovo = new ExifInterface(caminhoDestino);
                    if (latitude != null || longitude != null)
                    {
                        exifNovo.SetAttribute(ExifInterface.TagGpsLatitude, latitude);
                        exifNovo.SetAttribute(ExifInterface.TagGpsLongitude, longitude);
                        legenda = latitude + "," + longitude;
                    }
                    else
                        legenda = "Coordenadas não capturadas";

                    if (make != null || model != null)
                    {
                        exifNovo.SetAttribute(ExifInterface.TagMake, make);
                        exifNovo.SetAttribute(ExifInterface.TagModel, model);
                    }

                    if (dateTime != null)
                    {
                        exifNovo.SetAttribute(ExifInterface.TagDatetime, dateTime);
                    }

                    exifNovo.SaveAttributes();

                    // Deleting the camera's full-size file leaves only the resized copy. If the
                    // file is not found, the code waits 500 ms and checks once more.
                    var originalFile = new Java.IO.File(caminhoOrigem);

                    // Delete file
                    if (originalFile.Exists())
                    {
                        originalFile.Delete();
                    }
                    else
                    {
                        Thread.Sleep(500);
                        if (originalFile.Exists())
                        {
                            originalFile.Delete();
                        }
                    }

                    // Inserted the same way as a gallery import, with a per-record sequence and
                    // origin "D".
                    using (var db = new Database())
                    {
                        db.RunInTransaction(() =>
                        {
                            var anexo = new AnexoTablet()
                            {
                                IdRF = RfId.Value,
                                Legenda = legenda,
                                NomeDoArquivo = novoNomeDoArquivo,
                                Origem = "D"
                            };
                            anexo.Sequencia = db.ExecuteScalar<int>(AnexoTablet.SQL_NOVA_SEQ, anexo.IdRF);
                            db.Insert(anexo);
                        });
                    }
                }

                // Clears the legend and reloads, so the new photo shows in the grid.
                _legenda = "";
                CarregaDlg();
            }
            else if (requestCode == PEGA_GALERIA)
            {
                // This branch records _arquivoFoto's name as both legend and file name. The folder
                // scan before it only fills a local array.
                var filelist = _diretorioFotos2.ListFiles();
                var theNamesOfFiles = new string[filelist.Length];

                for (int i = 0; i < theNamesOfFiles.Length; ++i)
                {
                    if (filelist[i].Name.EndsWith("jpg") || filelist[i].Name.EndsWith("JPG"))
                    {
                        theNamesOfFiles[i] = filelist[i].Name;
                    }
                }

                using (var db = new Database())
                {
                    db.RunInTransaction(() =>
                    {
                        var anexo = new AnexoTablet()
                        {
                            IdRF = RfId.Value,
                            Legenda = _arquivoFoto.Name,
                            NomeDoArquivo = _arquivoFoto.Name,
                            Origem = "D"
                        };
                        anexo.Sequencia = db.ExecuteScalar<int>(AnexoTablet.SQL_NOVA_SEQ, anexo.IdRF);
                        db.Insert(anexo);
                    });


                }
            }
        }
    }
}
