// Stand-in for the Android platform (Mono.Android): Android.Graphics and .Drawables, over System.Drawing.
using System;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public byte A { get { return (byte)(_argb >> 24); } }
        public byte R { get { return (byte)(_argb >> 16); } }
        public byte G { get { return (byte)(_argb >> 8); } }
        public byte B { get { return (byte)_argb; } }

        public static Color Transparent { get { return new Color(0); } }
        public static Color Black { get { return De(System.Drawing.Color.Black); } }
        public static Color Blue { get { return De(System.Drawing.Color.Blue); } }
        public static Color DarkGray { get { return De(System.Drawing.Color.DarkGray); } }
        public static Color DarkGreen { get { return De(System.Drawing.Color.DarkGreen); } }
        public static Color DarkRed { get { return De(System.Drawing.Color.DarkRed); } }
        public static Color Gray { get { return De(System.Drawing.Color.Gray); } }
        public static Color LightGray { get { return De(System.Drawing.Color.LightGray); } }
        public static Color LimeGreen { get { return De(System.Drawing.Color.LimeGreen); } }
        public static Color Red { get { return De(System.Drawing.Color.Red); } }
        public static Color Wheat { get { return De(System.Drawing.Color.Wheat); } }

        private static Color De(System.Drawing.Color cor)
        {
            return new Color(cor.ToArgb());
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color((alpha << 24) | (red << 16) | (green << 8) | blue);
        }

        public int ToArgb()
        {
            return _argb;
        }
    }

    public enum Format
    {
        Opaque = -1,
        Translucent = -3,
        Transparent = -2
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public void Set(Rect r)
        {
            Left = r.Left;
            Top = r.Top;
            Right = r.Right;
            Bottom = r.Bottom;
        }
    }

    public class Matrix : Java.Lang.Object
    {
        public float Rotacao { get; private set; }
        public float EscalaX { get; private set; } = 1;
        public float EscalaY { get; private set; } = 1;

        public bool PostRotate(float degrees)
        {
            Rotacao = (Rotacao + degrees) % 360;
            return true;
        }

        public bool PostScale(float sx, float sy)
        {
            EscalaX *= sx;
            EscalaY *= sy;
            return true;
        }

        /// <summary>Scales before the rotation: a quarter turn swaps the axes the factors end on.</summary>
        public bool PreScale(float sx, float sy)
        {
            bool girado = Rotacao % 180 != 0;
            EscalaX *= girado ? sy : sx;
            EscalaY *= girado ? sx : sy;
            return true;
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp = 0,
            Repeat = 1,
            Mirror = 2
        }
    }

    public class BitmapShader : Shader
    {
        /// <summary>
        /// The bitmap and tile modes are ignored and Paint.SetShader stores nothing, so nothing is
        /// drawn with this shader, unlike Android.
        /// </summary>
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
        }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public bool Dither { get; set; }
        public bool FilterBitmap { get; set; }
        public int Alpha { get; set; } = 255;

        public Shader SetShader(Shader shader)
        {
            return shader;
        }

        public ColorFilter SetColorFilter(ColorFilter filter)
        {
            return filter;
        }
    }

    public class Canvas : Java.Lang.Object
    {
        /// <summary>
        /// Draws nothing, unlike Android's canvas.
        /// </summary>
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
        {
        }
    }

    /// <summary>An image in memory, held by System.Drawing.</summary>
    public class Bitmap : Java.Lang.Object
    {
        internal System.Drawing.Bitmap Imagem;

        internal Bitmap(System.Drawing.Bitmap imagem)
        {
            Imagem = imagem;
        }

        public int Width { get { return Imagem.Width; } }
        public int Height { get { return Imagem.Height; } }

        public sealed class CompressFormat : Java.Lang.Object
        {
            internal readonly System.Drawing.Imaging.ImageFormat Formato;

            private CompressFormat(System.Drawing.Imaging.ImageFormat formato)
            {
                Formato = formato;
            }

            public static readonly CompressFormat Jpeg = new CompressFormat(System.Drawing.Imaging.ImageFormat.Jpeg);
            public static readonly CompressFormat Png = new CompressFormat(System.Drawing.Imaging.ImageFormat.Png);
        }

        /// <summary>Writes the image to the stream in the format; quality (0-100) counts for JPEG.</summary>
        public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
        {
            var codec = Array.Find(System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders(), c => c.FormatID == format.Formato.Guid);
            using (var parametros = new System.Drawing.Imaging.EncoderParameters(1))
            {
                parametros.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                Imagem.Save(stream, codec, parametros);
            }
            return true;
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var recorte = source.Imagem.Clone(new System.Drawing.Rectangle(x, y, width, height), source.Imagem.PixelFormat);
            // Only whole quarter turns are applied; any other angle leaves the crop unrotated, and
            // the filter flag is ignored. Android applies any rotation in the matrix.
            switch ((int)m.Rotacao)
            {
                case 90: recorte.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone); break;
                case 180: recorte.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone); break;
                case 270: recorte.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone); break;
            }
            int w = Math.Max(1, (int)Math.Round(recorte.Width * m.EscalaX));
            int h = Math.Max(1, (int)Math.Round(recorte.Height * m.EscalaY));
            var final = new System.Drawing.Bitmap(recorte, w, h);
            recorte.Dispose();
            return new Bitmap(final);
        }

        public override void Dispose()
        {
            Imagem.Dispose();
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; } = 1;
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>
        /// A missing or undecodable file throws from System.Drawing.Image.FromFile, where Android
        /// returns null.
        /// </summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            using (var original = System.Drawing.Image.FromFile(pathName))
            {
                opts = opts ?? new Options();
                opts.OutWidth = original.Width;
                opts.OutHeight = original.Height;
                if (opts.InJustDecodeBounds)
                    return null;
                // Any sample size is used as given, so 3 gives a third of each side. Android
                // rounds it down to a power of two, which would give half.
                int amostra = Math.Max(1, opts.InSampleSize);
                return new Bitmap(new System.Drawing.Bitmap(original, Math.Max(1, original.Width / amostra), Math.Max(1, original.Height / amostra)));
            }
        }

        public static Bitmap DecodeFile(string pathName)
        {
            return DecodeFile(pathName, null);
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts)
        {
            return Task.Run(() => DecodeFile(pathName, opts));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; private set; } = new Rect();

        public abstract void Draw(Canvas canvas);
        public abstract void SetAlpha(int alpha);
        public abstract void SetColorFilter(ColorFilter colorFilter);
        public abstract int Opacity { get; }
        public virtual int IntrinsicWidth { get { return -1; } }
        public virtual int IntrinsicHeight { get { return -1; } }

        public virtual void SetFilterBitmap(bool filter)
        {
        }

        public virtual void SetDither(bool dither)
        {
        }

        protected virtual void OnBoundsChange(Rect bounds)
        {
        }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = new Rect { Left = left, Top = top, Right = right, Bottom = bottom };
            OnBoundsChange(Bounds);
        }

        /// <summary>
        /// Does nothing, where Android asks the drawable's callback to redraw it.
        /// </summary>
        public void InvalidateSelf()
        {
        }
    }
}
