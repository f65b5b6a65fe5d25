using System;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// Adapter for photo attachments; files are read by name from a camera folder under DCIM.
	/// </summary>
	public class AnexosRFAdapter2: BaseAdapter<imagensGaleria>
	{

		protected List<imagensGaleria> items;
		protected Activity context;

		protected Java.IO.File diretorio;
		private readonly int sampleWidth;
		private readonly int sampleHeight;

		public AnexosRFAdapter2 (Activity context, List<imagensGaleria> items, string diretorio, int sampleWidth, int sampleHeight)
		{
			this.context = context;
			this.items = items;

			// Uses the "100ANDRO" folder when it exists and otherwise falls back to "Camera"; the
			// directory argument is not used.
			this.diretorio = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim), "100ANDRO");

			if (!this.diretorio.Exists ()) {
				this.diretorio = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim), "Camera");
			}

			this.sampleWidth = sampleWidth;
			this.sampleHeight = sampleHeight;
		}

		/// <summary>
		/// Método que recupera a identificação do item
		/// </summary>
		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// Recupera o item da lista neste adapter
		/// </summary>
		public override imagensGaleria this [int position]
		{
			get 
			{
				return this.items [position];
			}
		}

		/// <summary>
		/// Totalizador de itens neste adapter
		/// </summary>
		public override int Count
		{
			get 
			{
				return this.items.Count;
			}
		}			
		/// <summary>
		/// Método que recupera a View a ser utilizada
		/// </summary>
		public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent) 
		{

			var item = this.items[position];

			var path = new Java.IO.File (diretorio, item.NomeDoArquivo);

			if (convertView == null) { // no view to re-use, create new
				convertView = this.context.LayoutInflater.Inflate (Resource.Layout.AnexosRFRow, null);
			}

			convertView.FindViewById<TextView> (Resource.Id.txtLegenda).Text = item.Legenda + " ";

			var lblPicture =  convertView.FindViewById<TextView> (Resource.Id.txtNumSequencia);
			lblPicture.Text = item.Sequencia.ToString ();

			// Sequence numbers of files over 500 KB (512000 bytes) turn red; other rows take the
			// caption's colour, so a recycled row that was red is reset.
			if (path.Length () > 500 * 1024) {
				lblPicture.SetTextColor (context.Resources.GetColor (Resource.Color.Red));
			} else {
				lblPicture.SetTextColor (convertView.FindViewById<TextView> (Resource.Id.txtLegenda).TextColors);
			}

			var imageView = convertView.FindViewById<TabFisc.Mobile.Util.AnexoLegendaImageView> (Resource.Id.imageView);
			imageView.SetScaleType (ImageView.ScaleType.CenterCrop);
			imageView.SetPadding (0, 0, 0, 0);
			// The bitmap is disposed right after being handed to the view, so the view must not
			// depend on the managed wrapper afterwards.
			using (var bitmap = DecodeSampledBitmap (path, sampleWidth, sampleHeight)) {
				imageView.SetImageBitmap (bitmap);
			}

			return convertView;

		}

		/// <summary>
		/// Método de manipulação da imagem
		/// </summary>
		public static Android.Graphics.Bitmap DecodeSampledBitmap(Java.IO.File arquivo, int reqWidth, int reqHeight)
		{
			// Primeiro decodifica com inJustDecodeBounds=true para checar o tamanho
				BitmapFactory.Options options = new BitmapFactory.Options{ InJustDecodeBounds = true };
				// This first pass only reads the image size and does not load any pixels.
				BitmapFactory.DecodeFile (arquivo.Path, options);

				// Calcula inSampleSize
				options.InSampleSize = CalculateInSampleSize (options, reqWidth, reqHeight);

				// Decodifica bitmap com inSampleSize setado
				options.InJustDecodeBounds = false;
				return BitmapFactory.DecodeFile (arquivo.Path, options);
		}

		/// <summary>
		/// Método que calcula a amostra das imagens
		/// </summary>
		public static int CalculateInSampleSize (BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			// Raw height and width of image
			float height = options.OutHeight;
			float width = options.OutWidth;
			double inSampleSize = 1D;

			if (height > reqHeight || width > reqWidth) {
				// The sample size is the shorter side divided by its requested size. Example:
				// 4000x3000 with 400x300 requested gives 3000/300 = 10.
				inSampleSize = (width > height) ? height / reqHeight : width / reqWidth;
			}

			// The cast truncates, so 2.9 becomes 2 and any ratio below 1 becomes 0, which the
			// decoder treats as 1.
			return (int)inSampleSize;
		}


	}
}
