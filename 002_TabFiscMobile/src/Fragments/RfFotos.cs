/*
 * Manages the photo attachments of one RF record, identified by RfId, in a single grid: it lists
 * the attachment rows stored in the local database, lets the user take a photo with a camera app
 * or pick one from the device's DCIM camera folder, and deletes an attachment on long press. Both
 * ways of adding a photo finish the same way: the image is scaled down, re-encoded as JPEG into
 * Pictures/<process number>, its GPS, make, model and date EXIF tags are copied onto the new file,
 * and an AnexoTablet row is inserted with a caption built from the coordinates. The tipoAcao field
 * switches the shared grid between attachment mode and gallery mode and decides what a tap does.
 * CarregaRF has to run first because it sets _numeroProcesso, which names the photo folder and
 * prefixes every new file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Adapters;
using Android.Media;
using TabFisc.Mobile.Core.Infra;
using TELMETRO.Mobile.Core.Android.Extensions;

using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using System.IO;

namespace TabFisc.Mobile.Fragments
{
    public class RfFotos : RfBase
    {
        public static readonly int PickImageId = 1000;
        public const int TAB_NUMBER = 4;

        /// <summary>
        /// Grid mode: RESULT_TIRA_FOTO while attachments are shown, PEGA_GALERIA while gallery
        /// files are shown; the same two constants also serve as activity request codes.
        /// </summary>
        public int tipoAcao = 0;

        public const int RESULT_TIRA_FOTO = 1;
        public const int PEGA_GALERIA = 2;

        /// <summary>
        /// Adapter over the RF's attachment rows; item positions in grid events index into it while
        /// in attachment mode.
        /// </summary>
        AnexosRFAdapter listaDeAnexos;
        /// <summary>
        /// Adapter over the gallery listing built by AbreGaleria; used only while tipoAcao is
        /// PEGA_GALERIA.
        /// </summary>
        AnexosRFAdapter2 listaDeAnexos2;
        /// <summary>
        /// Pictures/&lt;process number&gt;: where attachments are stored and read back. It is only
        /// built when an RF id exists, and the actions that touch it check RfId first.
        /// </summary>
        private Java.IO.File _diretorioFotos;
        /// <summary>
        /// Source folder listed for gallery import: DCIM/100ANDRO when it exists, otherwise
        /// DCIM/Camera.
        /// </summary>
        private Java.IO.File _diretorioFotos2;
        private string _numeroProcesso;
        /// <summary>
        /// Target file handed to the camera app in AbreCamera and read back in OnActivityResult.
        /// </summary>
        private Java.IO.File _arquivoFoto;
        private string _legenda;

        TextView lblInfo;
        GridView grdFotos;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.RFFotos, container, false);

            BindControls(view);
            // CarregaRF runs before the folder is built because it fills _numeroProcesso, which is
            // the folder name.
            CarregaRF();

            if (RfId.HasValue)
            {
                _diretorioFotos = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), _numeroProcesso);
            }
            // The first candidate folder is probed, and only when it is missing does DCIM/Camera
            // replace it; whether that fallback exists is not checked.
            _diretorioFotos2 = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim), "100ANDRO");
            if (!_diretorioFotos2.Exists())
            {
                _diretorioFotos2 = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim), "Camera");
            }

            return view;
        }

        protected override void BindControls(View view)
        {

            grdFotos = view.FindViewById<GridView>(Resource.Id.grdFotos);
            lblInfo = view.FindViewById<TextView>(Resource.Id.lblInfoFotos);

            grdFotos.ItemClick += grdFotos_ItemClick;
            grdFotos.ItemLongClick += grdFotos_ItemLongClick;

            // Tapping the info label reloads the attachments, which is also the way back out of
            // gallery mode.
            lblInfo.Click += (s, e) => CarregaRF();
        }

        void grdFotos_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // tipoAcao PEGA_GALERIA means the grid is showing gallery images from AbreGaleria. A tap
            // then copies the image into the report instead of opening it.
            if (tipoAcao == PEGA_GALERIA)
            {
                CriaDiretorioRF();
                // The gallery file keeps its original name as the suffix of the new name, e.g.
                // prefix_93015_dd_MMyyyy_IMG1.jpg for a 9:30:15 import.
                var filename = listaDeAnexos2[e.Position].NomeDoArquivo;
                string novoNomeDoArquivo = _numeroProcesso + "_" + DateTime.Now.ToString("Hmmss_dd_MMyyyy") + "_" + listaDeAnexos2[e.Position].NomeDoArquivo;


                // Source path is the chosen file inside the gallery folder; target is
                // Pictures/<process number>/<new name>.
                var path = System.IO.Path.Combine(System.Convert.ToString(_diretorioFotos2), filename);
                var novoPath = System.IO.Path.Combine(System.Convert.ToString(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures))+"/"+ _numeroProcesso, novoNomeDoArquivo);

                // Tags are read from the original before re-encoding, because Bitmap.Compress
                // writes a JPEG without the source's EXIF data.
                ExifInterface nExif = new ExifInterface(path);
                string Latitude = nExif.GetAttribute(ExifInterface.TagGpsLatitude);
                string LatitudeRef = nExif.GetAttribute(ExifInterface.TagGpsLatitudeRef);
                string Longitude = nExif.GetAttribute(ExifInterface.TagGpsLongitude);
                string LongitudeRef = nExif.GetAttribute(ExifInterface.TagGpsLongitudeRef);
                string Make = nExif.GetAttribute(ExifInterface.TagMake);
                string Model = nExif.GetAttribute(ExifInterface.TagModel);
                string DateTimeExif = nExif.GetAttribute(ExifInterface.TagDatetime);
                string legenda = "";
                var file2 = new Java.IO.File(path);
                double tam = file2.Length(); //in bytes
                // Scale factor aims at about 2,200,000 bytes: the ratio is cut to its first three
                // characters and its decimal point swapped for a comma before parsing back. For a
                // 4,400,000-byte file the ratio 0.5 becomes "0,5", which reads as 0.5 under a
                // comma-decimal culture.
                double resize = Convert.ToDouble(Convert.ToString((double)2200000 / tam).Substring(0, 3).Replace('.', ','));

                // Files already at or below the target size are not enlarged; the factor is capped
                // at 1.
                if (resize >= 1)
                {
                    resize = 1;
                }
                // A ratio below 0.1 turns into "0,0" and parses as 0, so very large files fall
                // back to half size instead.
                if (resize == 0)
                {
                    resize = 0.5F;
                }
                Bitmap bmp = file2.ResizeImageByPercent((float)resize);
                var savedPhoto = new Java.IO.File(novoPath);
                try
                {
                    // JPEG quality 80; a failed write is only printed to the console and the
                    // import carries on.
                    using (var fileOutputStream = new FileStream(savedPhoto.AbsolutePath, FileMode.Create))
                    {
                        bmp.Compress(Bitmap.CompressFormat.Jpeg, 80, fileOutputStream);
                    }
                }
                catch (Exception ex)
                {
                    Console.Write(ex.Message);
                }

                ExifInterface nExif2 = new ExifInterface(novoPath);

                // All four GPS tags are copied when either coordinate exists, and the caption
                // becomes "latitude,longitude" in the EXIF text form.
                if (Latitude != null || Longitude != null)
                {
                    nExif2.SetAttribute(ExifInterface.TagGpsLatitude, Latitude);
                    nExif2.SetAttribute(ExifInterface.TagGpsLatitudeRef, LatitudeRef);
                    nExif2.SetAttribute(ExifInterface.TagGpsLongitude, Longitude);
                    nExif2.SetAttribute(ExifInterface.TagGpsLongitudeRef, LongitudeRef);
                    legenda = Latitude + "," + Longitude;
                    // The lblLagFoto label turns green when coordinates were found and red
                    // otherwise, giving quick feedback on the import.
                    this.View.FindViewById<TextView>(Resource.Id.lblLagFoto).SetBackgroundColor(this.View.Resources.GetColor(Resource.Color.corVerde));
                }
                else
                {
                    legenda = "Coordenadas não capturadas";
                    this.View.FindViewById<TextView>(Resource.Id.lblLagFoto).SetBackgroundColor(this.View.Resources.GetColor(Resource.Color.corVermelho));
                }
                if (Make != null || Model != null)
                {
                    nExif2.SetAttribute(ExifInterface.TagMake, Make);
                    nExif2.SetAttribute(ExifInterface.TagModel, Model);
                }
                if (DateTimeExif != null)
                {
                    nExif2.SetAttribute(ExifInterface.TagDatetime, DateTimeExif);
                }

                // Writes the copied tags into the new file; nothing is written to it before this
                // call.
                nExif2.SaveAttributes();
                using (var db = new Database())
                {
                    // The sequence comes from the AnexoTablet.SQL_NOVA_SEQ query for this RF and
                    // is read in the same transaction as the insert.
                    db.RunInTransaction(() =>
                    {
                        var anexo = new AnexoTablet { IdRF = RfId.Value, Legenda = legenda, NomeDoArquivo = novoNomeDoArquivo, Origem = "R" };

                        anexo.Sequencia = db.ExecuteScalar<int>(AnexoTablet.SQL_NOVA_SEQ, anexo.IdRF);

                        db.Insert(anexo);
                    }
                    );
                }

                Activity.Toaster("Imagem Anexada ao RF");
                // Import is done, so the grid goes back to attachment mode and is reloaded; the
                // original gallery file is left in place.
                tipoAcao = RESULT_TIRA_FOTO;
                CarregaRF();
            }
            else
            {
                Intent intent = new Intent();
                intent.SetAction(Android.Content.Intent.ActionView);
                var file = new Java.IO.File(_diretorioFotos, listaDeAnexos[e.Position].NomeDoArquivo);
                var legenda = listaDeAnexos[e.Position].Legenda;
                intent.SetDataAndType(Android.Net.Uri.Parse("file://" + file), "image/*");
                StartActivity(intent);
            }
        }

        void grdFotos_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // In gallery mode the grid shows gallery images, not the attachments deleted here.
            if (tipoAcao == PEGA_GALERIA)
                return;

            // Deletion runs only after the user confirms; null is passed for the cancel action.
            Activity.MensagemDeConfirmacao("Excluir Foto", "Confirma exclusão da Foto?",
                () =>
                {
                    // The database row is removed first, then the file; the message reports how
                    // far it got: "Foto removida do RF" if only the row went, "Foto excluída" if
                    // the file was deleted as well.
                    var msg = "Não foi possível remover a Foto do RF";
                    var file = new Java.IO.File(_diretorioFotos, listaDeAnexos[e.Position].NomeDoArquivo);

                    using (var db = new Database())
                    {
                        var id = listaDeAnexos[e.Position].Id;

                        db.Delete<AnexoTablet>(id);
                        msg = "Foto removida do RF";

                        if (file.Delete())
                        {
                            msg = "Foto excluída";
                        }

                    }
                    Activity.Toaster(msg);
                    CarregaRF();
                },
                null);


        }

        public override void CarregaRF()
        {

            // Without an RF id there is nothing to list, and _numeroProcesso stays unset.
            if (!RfId.HasValue)
            {
                return;
            }

            lblInfo.Text = "Imagens Anexadas:";
            // The grid shows the attachments again, so a tap opens one instead of importing.
            tipoAcao = RESULT_TIRA_FOTO;
            using (var db = new Database())
            {
                var repo = new Repositorio<RfTablet>(db);

                RfTablet rf = repo.Get(RfId.Value);
                // Slashes would create subfolders, so they become hyphens, e.g. "12/34" gives
                // "12-34", which is then used as both folder name and file prefix.
                _numeroProcesso = rf.NumeroProcesso.Replace("/", "-");

                // Only attachments with Origem "R" belong to this grid.
                var anexos = repo.ListarEntityPorFiltro<AnexoTablet>(
                    x => x.IdRF == RfId.Value
                        && x.Origem == "R").ToList();

                // The process number is passed to the adapter together with 100 by 100 as
                // thumbnail dimensions.
                listaDeAnexos = new AnexosRFAdapter(Activity, anexos, _numeroProcesso, 100, 100);
                grdFotos.Adapter = listaDeAnexos;
            }
        }

        /// <summary>
        /// Empty: attachments are written to the database as soon as they are added or removed, so
        /// there is nothing to save here.
        /// </summary>
        public override void Save()
        {
        }
        public override void Save3()
        {
        }

        protected override void BindObjects(View view)
        {
        }

        public override void RetornaAnexos() {
            
            // Attachments can only be listed once the RF has an id; the user is told otherwise.
            if (!RfId.HasValue) {
                this.Activity.PopUp("Numeração do RF ainda não foi gerada!");
                return;
            }
            CarregaRF();
        }

        public override void TirarFoto()
        {
            if (!RfId.HasValue) {
                this.Activity.PopUp("Numeração do RF ainda não foi gerada!");
                return;
            }

			// The camera path checks for a capture app before creating the folder; the gallery
			// path below skips that check.
			if (!CameraDisponivel())
            {
                Activity.Toaster("Câmera não disponível.", TipoToaster.Exclamation);
                return;
            }else{
                CriaDiretorioRF();
            }

            _legenda = "";
            AbreCamera(_legenda);
        }
       
        public override void TirarFoto2()
        {
            if (!RfId.HasValue) {
                this.Activity.PopUp("Numeração do RF ainda não foi gerada!");
                return;
            }
            CriaDiretorioRF();
            _legenda = "";
            AbreGaleria(_legenda);
        }



        private void AbreGaleria(string msgPadrao)
        {
            // Setting tipoAcao to PEGA_GALERIA makes the next grid tap import the image instead of
            // viewing it.
            tipoAcao = PEGA_GALERIA;
            // The label now doubles as the way back, since tapping it calls CarregaRF.
            lblInfo.Text = "Voltar para imagens anexadas, clique aqui";
            using (var db = new Database())
            {
                var repo = new Repositorio<RfTablet>(db);

                RfTablet rf = repo.Get(RfId.Value);

                // ListFiles returns null when the folder is missing or unreadable, which leads to
                // the empty-gallery branch.
                Java.IO.File[] filelist = _diretorioFotos2.ListFiles();
                if (filelist != null)
                {
                    var theNamesOfFiles = new string[filelist.Length];
                    db.RunInTransaction(() =>
                    {
                        // The imagensGaleria table is rebuilt from scratch on every opening,
                        // inside one transaction with the inserts.
                        db.Execute("DELETE FROM imagensGaleria;");

                        for (int i = 0; i < theNamesOfFiles.Length; i++)
                        {
                            // Only names ending in "jpg" or "JPG" are listed; the match is
                            // case-sensitive. Id and Sequencia take the file's index in the folder
                            // listing, so skipped files leave gaps.
                            if (filelist[i].Name.EndsWith("jpg") || filelist[i].Name.EndsWith("JPG"))
                            {
                                var novoNomeDoArquivo = filelist[i].Name;
                                db.Insert(new imagensGaleria { Id = i, IdRF = RfId.Value, NomeDoArquivo = filelist[i].Name, Legenda = _legenda, Sequencia = i });
                            }
                        }
                    }
                    );

                    // Rows are shown sorted by file name, newest-looking names first when names
                    // grow over time.
                    var anexos = repo.ListarEntityPorFiltro<imagensGaleria>(
                           x => x.IdRF == RfId.Value).
                           OrderByDescending(x => x.NomeDoArquivo).ToList();
                    listaDeAnexos2 = new AnexosRFAdapter2(Activity, anexos, "", 100, 100);
                    grdFotos.Adapter = listaDeAnexos2;
                }
                else
                {
                    lblInfo.Text = "Galeria vazia, voltar para imagens anexadas";
                    // The grid still shows the attachments.
                    tipoAcao = RESULT_TIRA_FOTO;
                }
            }
        }
        private void AbreCamera(string msgPadrao)
        {
            var intent = new Intent(MediaStore.ActionImageCapture);
            // The captured file is named "<process number>__<guid>.jpg" inside the RF folder, so
            // each capture gets a unique name.
            _arquivoFoto = new Java.IO.File(_diretorioFotos, String.Format(
                                     "{0}__{1}.jpg", _numeroProcesso, Guid.NewGuid()));
            
            // ExtraOutput makes the camera app write the full image to that file; the result
            // intent itself is not read.
            intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(_arquivoFoto));
            StartActivityForResult(intent, RESULT_TIRA_FOTO);            
        }

        private bool CameraDisponivel()
        {
			var intent = new Intent(MediaStore.ActionImageCapture);
            IList<Android.Content.PM.ResolveInfo> availableActivities =
                Activity.PackageManager.QueryIntentActivities(intent,Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            // True when at least one activity can handle image capture as a default-category
            // intent.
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

        /// <summary>
        /// Builds a random string of tamanho characters drawn from lowercase letters and digits; a
        /// new Random is created on each call.
        /// </summary>
        public static string geraAlfa(int tamanho)
        {
            string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
            Random random = new Random();
            return new string((from s in Enumerable.Repeat(chars, tamanho)
                               select s[random.Next(s.Length)]).ToArray());
        }
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {

            // A cancelled capture leaves the grid as it was; the empty file, if one was created,
            // is not touched here.
            if (resultCode == (int)Result.Canceled)
            {
                return;
            }

            if (requestCode == RESULT_TIRA_FOTO)
            {

                // Without the expected output file nothing is stored, but the caption is still
                // reset and the grid reloaded.
                if (_arquivoFoto != null && _arquivoFoto.Exists())
                {
                    var filename = _arquivoFoto.Name;
                    // The six random characters keep two captures in the same second from
                    // colliding, e.g. prefix_93015_dd_MMyyyy_k3x9q2.JPG.
                    string novoNomeDoArquivo = _numeroProcesso + "_" + DateTime.Now.ToString("Hmmss_dd_MMyyyy")+"_"+geraAlfa(6)+".JPG";

                    var path = System.IO.Path.Combine(System.Convert.ToString(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures)) + "/" + _numeroProcesso, filename);
                    var novoPath = System.IO.Path.Combine(System.Convert.ToString(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures)) + "/" + _numeroProcesso, novoNomeDoArquivo);


                    ExifInterface nExif = new ExifInterface(path);
                    string Latitude = nExif.GetAttribute(ExifInterface.TagGpsLatitude);
                    string LatitudeRef = nExif.GetAttribute(ExifInterface.TagGpsLatitudeRef);
                    string Longitude = nExif.GetAttribute(ExifInterface.TagGpsLongitude);
                    string LongitudeRef = nExif.GetAttribute(ExifInterface.TagGpsLongitudeRef);
                    string Make = nExif.GetAttribute(ExifInterface.TagMake);
                    string Model = nExif.GetAttribute(ExifInterface.TagModel);
                    string DateTimeExif = nExif.GetAttribute(ExifInterface.TagDatetime);
                    string legenda = "";
                    var file2 = new Java.IO.File(path);
                    double tam = file2.Length(); //in bytes
                    // Same scale factor rule as the gallery import: roughly 2,200,000 bytes
                    // divided by the file size, capped at 1, with 0 replaced by 0.5.
                    double resize = Convert.ToDouble(Convert.ToString((double)2200000 / tam).Substring(0, 3).Replace('.', ','));

                    if (resize >= 1)
                    {
                        resize = 1;
                    }
                    if (resize == 0)
                    {
                        resize = 0.5F;
                    }
                    Bitmap bmp = file2.ResizeImageByPercent((float)resize);
                    var savedPhoto = new Java.IO.File(novoPath);
                    try
                    {
                        using (var fileOutputStream = new FileStream(savedPhoto.AbsolutePath, FileMode.Create))
                        {
                            bmp.Compress(Bitmap.CompressFormat.Jpeg, 80, fileOutputStream);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.Message);
                    }
                    System.Threading.Thread.Sleep(250);

                    // Tags taken from the camera's file are copied onto the re-encoded file, which
                    // carries none of its own.
                    ExifInterface nExif2 = new ExifInterface(novoPath);

                    if (Latitude != null || Longitude != null)
                    {
                        nExif2.SetAttribute(ExifInterface.TagGpsLatitude, Latitude);
                        nExif2.SetAttribute(ExifInterface.TagGpsLatitudeRef, LatitudeRef);
                        nExif2.SetAttribute(ExifInterface.TagGpsLongitude, Longitude);
                        nExif2.SetAttribute(ExifInterface.TagGpsLongitudeRef, LongitudeRef);
                        legenda = Latitude + "," + Longitude;
                    }
                    else
                    {
                        legenda = "Coordenadas não capturadas";
                    }
                    if (Make != null || Model != null)
                    {
                        nExif2.SetAttribute(ExifInterface.TagMake, Make);
                        nExif2.SetAttribute(ExifInterface.TagModel, Model);
                    }
                    if (DateTimeExif != null)
                    {
                        nExif2.SetAttribute(ExifInterface.TagDatetime, DateTimeExif);
                    }

                    nExif2.SaveAttributes();


                    // The camera's full-size original is removed once the scaled copy exists; if
                    // it is not visible yet, one more try follows after half a second.
                    var file = new Java.IO.File(path);
                    if (file.Exists())
                    {
                        file.Delete();
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(500);
                        if (file.Exists())
                        {
                            file.Delete();
                        }
                    }

                    // Recorded as an "R" attachment with the next sequence, read in the same
                    // transaction as the insert, like the gallery import.
                    using (var db = new Database())
                    {
                        db.RunInTransaction(() =>
                        {
                            var anexo = new AnexoTablet { IdRF = RfId.Value, Legenda = legenda, NomeDoArquivo = novoNomeDoArquivo, Origem = "R" };

                            anexo.Sequencia = db.ExecuteScalar<int>(AnexoTablet.SQL_NOVA_SEQ, anexo.IdRF);

                            db.Insert(anexo);
                        }
                        );
                    }
                }
                _legenda = "";
                CarregaRF();
            }
            else if (requestCode == PEGA_GALERIA)
            {


                Java.IO.File[] filelist = _diretorioFotos2.ListFiles();
                var theNamesOfFiles = new string[filelist.Length];
                for (int i = 0; i < theNamesOfFiles.Length; i++)
                {
                    if (filelist[i].Name.EndsWith("jpg") || filelist[i].Name.EndsWith("JPG"))
                    {
                        theNamesOfFiles[i] = filelist[i].Name;
                    }
                }
                // Records the file held in _arquivoFoto as an attachment, using its name as both
                // caption and file name.
                using (var db = new Database())
                {
                    db.RunInTransaction(() =>
                    {
                        var anexo = new AnexoTablet { IdRF = RfId.Value, Legenda = _arquivoFoto.Name, NomeDoArquivo = _arquivoFoto.Name, Origem = "R" };

                        anexo.Sequencia = db.ExecuteScalar<int>(AnexoTablet.SQL_NOVA_SEQ, anexo.IdRF);

                        db.Insert(anexo);
                    }
                    );
                }
            }
        }
    }
}
