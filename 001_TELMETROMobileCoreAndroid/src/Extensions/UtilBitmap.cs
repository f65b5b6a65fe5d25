/*
 * Loads image files into Bitmaps in two ways. The Resize methods decode the whole file, then
 * rotate it by the degrees read from its EXIF orientation and scale it through a single Matrix.
 * The Thumbnail methods decode twice, first reading only the dimensions and then decoding with a
 * power-of-two sample size from CalculateInSampleSize to keep memory use down.
 */
using Android.Graphics;
using Java.IO;
using System.Threading.Tasks;
using Android.Content.Res;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class UtilBitmap
    {
        /// <summary>
        /// The scale factor reduces to percentual itself (width * p / width), so 0.5 turns a
        /// 4000x3000 photo into 2000x1500, or 1500x2000 when EXIF asks for 90 or 270 degrees;
        /// PostScale applies the scale after the rotation.
        /// </summary>
        public static Bitmap ResizeImageByPercent(this File file, float percentual)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            Bitmap originalImage = BitmapFactory.DecodeFile(file.AbsolutePath, options);

            int width = originalImage.Width;
            int height = originalImage.Height;

            float scaleWidth = width * percentual / width;
            float scaleHeight = height * percentual / height;
            int cameraPhotoOrientation = file.CameraPhotoOrientation();
            // create a matrix for the manipulation
            Matrix matrix = new Matrix();

            // rotate the Bitmap
            matrix.PostRotate(cameraPhotoOrientation);
            // resize the bit map
            matrix.PostScale(scaleWidth, scaleHeight);

            // recreate the new Bitmap
            Bitmap resizedBitmap = Bitmap.CreateBitmap(originalImage, 0, 0,
                                                       width, height, matrix, true);
            return resizedBitmap;
        }

        /// <summary>
        /// Height comes before width in the parameters. PreScale applies the scale before the
        /// rotation, so newWidth and newHeight describe the unrotated image: a 4000x3000 file with
        /// EXIF 90, newHeight 300 and newWidth 400 gives a 300x400 bitmap.
        /// </summary>
        public static Bitmap ResizeImageBySize(this File file, int newHeight, int newWidth)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            Bitmap originalImage = BitmapFactory.DecodeFile(file.AbsolutePath, options);

            int width = originalImage.Width;
            int height = originalImage.Height;

            float scaleWidth = ((float)newWidth) / width;
            float scaleHeight = ((float)newHeight) / height;
            int cameraPhotoOrientation = file.CameraPhotoOrientation();
            // create a matrix for the manipulation
            Matrix matrix = new Matrix();

            // rotate the Bitmap
            matrix.PostRotate(cameraPhotoOrientation);
            // resize the bit map
            matrix.PreScale(scaleWidth, scaleHeight);

            // recreate the new Bitmap
            Bitmap resizedBitmap = Bitmap.CreateBitmap(originalImage, 0, 0,
                                                       width, height, matrix, true);
            return resizedBitmap;
        }

        /// <summary>
        /// Maps the EXIF orientation tag, read with Normal as the default when the tag is missing,
        /// to 90, 180 or 270 degrees; every other value, mirrored ones included, yields 0, so no
        /// rotation is applied.
        /// </summary>
        public static int CameraPhotoOrientation(this File imageFile)
        {
            int rotate = 0;
            var exif = new global::Android.Media.ExifInterface(imageFile.AbsolutePath);
            int orientation = exif.GetAttributeInt(global::Android.Media.ExifInterface.TagOrientation, (int)global::Android.Media.Orientation.Normal);
            if (orientation == ((int)global::Android.Media.Orientation.Rotate270))
            {
                rotate = 270;
            }
            else if (orientation == (int)global::Android.Media.Orientation.Rotate180)
            {
                rotate = 180;
            }
            else if (orientation == (int)global::Android.Media.Orientation.Rotate90)
            {
                rotate = 90;
            }
            return rotate;
        }

        /// <summary>
        /// The first decode, with InJustDecodeBounds set, only fills OutWidth and OutHeight without
        /// allocating pixels; the flag must be cleared before the second decode, otherwise no
        /// bitmap is returned.
        /// </summary>
        public static async Task<Bitmap> ThumbnailBitmapAsync(this string arquivo, int reqWidth, int reqHeight)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            await BitmapFactory.DecodeFileAsync(arquivo, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            options.InJustDecodeBounds = false;
            return await BitmapFactory.DecodeFileAsync(arquivo, options);
        }

        /// <summary>
        /// Synchronous twin of ThumbnailBitmapAsync, using the same two-pass decode.
        /// </summary>
        public static Bitmap ThumbnailBitmap(this string arquivo, int reqWidth, int reqHeight)
        {
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(arquivo, options);

            // Calculate inSampleSize
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);

            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeFile(arquivo, options);
        }


        /// <summary>
        /// Returns 1 when the image already fits the request; otherwise it doubles the sample size
        /// while both halved dimensions divided by it stay above the request. For a 4000x3000 image
        /// with 500x500 requested, the halves are 2000 and 1500; sizes 1 and 2 pass, at 4 the
        /// height test 375 &gt; 500 fails, so 4 is returned and the decode comes out at 1000x750.
        /// </summary>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            var height = options.OutHeight;
            var width = options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return (int)inSampleSize;
        }
    }
}
