/*
 * Paints a bitmap with rounded corners: a clamped BitmapShader on an anti-aliased paint fills a
 * round rectangle matching the current bounds. With no shader matrix, the bitmap is drawn at its
 * own pixel size from the canvas origin, and its size is reported as the intrinsic width and
 * height.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace TELMETRO.Mobile.Core.Android.Widgets
{
    public class DrawableCorner : Drawable
    {
        private readonly float _cornerRadius;

        private readonly BitmapShader _bitmapShader;

        private readonly Paint _paint;

        private readonly int _bmpWidth, _bmpHeight;

        /// <summary>
        /// Starts empty, so Draw paints nothing until bounds are assigned.
        /// </summary>
        private readonly RectF _rectF = new RectF();

        public DrawableCorner(Bitmap bitmap, float cornerRadius)
        {
            // Clamp repeats edge pixels when the bounds exceed the bitmap instead of tiling it.
            _bitmapShader = new BitmapShader(bitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            _cornerRadius = cornerRadius;

            _bmpWidth = bitmap.Width;
            _bmpHeight = bitmap.Height;

            _paint = new Paint
            {
                AntiAlias = true,
                Dither = true
            };

            _paint.SetShader(_bitmapShader);
        }

        public override void Draw(Canvas canvas)
        {
            canvas.DrawRoundRect(_rectF, _cornerRadius, _cornerRadius, _paint);
        }

        protected override void OnBoundsChange(Rect bounds)
        {
            base.OnBoundsChange(bounds);
            // Draw reads only this rectangle, so every bounds change must be copied here.
            _rectF.Set(bounds);
        }

        public override void SetAlpha(int alpha)
        {
            // Skips the redraw when the alpha is unchanged.
            if (_paint.Alpha != alpha)
            {
                _paint.Alpha = alpha;
                InvalidateSelf();
            }
        }

        public override void SetColorFilter(ColorFilter cf)
        {
            _paint.SetColorFilter(cf);
        }

        /// <summary>
        /// Reported as translucent because the area outside the rounded corners is left unpainted.
        /// </summary>
        public override int Opacity { get { return Extensions.UtilEnum.ToInt(Format.Translucent); } }

        public override int IntrinsicWidth { get { return _bmpWidth; } }
        public override int IntrinsicHeight { get { return _bmpHeight; } }

        public override void SetFilterBitmap(bool filter)
        {
            _paint.FilterBitmap = filter;
            InvalidateSelf();
        }

        public override void SetDither(bool dither)
        {
            _paint.Dither = dither;
            InvalidateSelf();
        }
    }
}
