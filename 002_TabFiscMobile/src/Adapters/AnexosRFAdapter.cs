/*
 * Adapter that shows attachments from a caller-owned list by position. GetView reuses recycled
 * rows, shows the caption and sequence number, flags large files, and fills the thumbnail from a
 * bitmap decoded by AnexosRFAdapter2.DecodeSampledBitmap at the sample size given to the
 * constructor.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// Thumbnail grid of the attachments of a report or diligence; the files are read by name from
	/// Pictures/&lt;numeroProcesso&gt;, where RfFotos and FotosDlg save them.
	/// </summary>
	public class AnexosRFAdapter : BaseAdapter<AnexoTablet>
	{
		protected List<AnexoTablet> items;
		protected Activity context;

		protected Java.IO.File diretorio;
		private readonly int sampleWidth;
		private readonly int sampleHeight;

		public AnexosRFAdapter (Activity context, List<AnexoTablet> items, string numeroProcesso, int sampleWidth, int sampleHeight)
		{
			this.context = context;
			// The list is kept by reference, so changes the caller makes to it appear after
			// NotifyDataSetChanged.
			this.items = items;
			// The folder is resolved once per adapter, and each row only adds its file name.
			this.diretorio = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), numeroProcesso);
			this.sampleWidth = sampleWidth;
			this.sampleHeight = sampleHeight;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override AnexoTablet this [int position]
		{
			get 
			{
				return this.items [position];
			}
		}

		public override int Count
		{
			get 
			{
				return this.items.Count;
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent) 
		{
			var item = this.items[position];

			// For a missing file, Length() returns 0, so such a file is never flagged as large.
			var path = new Java.IO.File (diretorio, item.NomeDoArquivo);

			if (convertView == null) {
				// A row is inflated only when the list has none to recycle.
				convertView = this.context.LayoutInflater.Inflate (Resource.Layout.AnexosRFRow, null);
			}

			convertView.FindViewById<TextView> (Resource.Id.txtLegenda).Text = item.Legenda + " ";

			var lblPicture = convertView.FindViewById<TextView> (Resource.Id.txtNumSequencia);
			lblPicture.Text = item.Sequencia.ToString ();

			// Files over 500 KB are marked in red, as in the gallery grid.
			if (path.Length () > 500 * 1024) {
				lblPicture.SetTextColor (context.Resources.GetColor (Resource.Color.Red));
			}

			var imageView = convertView.FindViewById<TabFisc.Mobile.Util.AnexoLegendaImageView> (Resource.Id.imageView);
			imageView.SetScaleType (ImageView.ScaleType.CenterCrop);
			imageView.SetPadding (0, 0, 0, 0);
			// Decoding at the sample size keeps a grid of photos from loading each full-size image
			// into memory.
			using (var bitmap = AnexosRFAdapter2.DecodeSampledBitmap (path, sampleWidth, sampleHeight)) {
				imageView.SetImageBitmap (bitmap);
			}

			return convertView;
		}
	}
}
