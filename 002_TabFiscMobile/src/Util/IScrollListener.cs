/*
 * A callback contract for scroll changes. The implementer receives the reporting object, typed as
 * this same interface, together with two pairs of coordinates.
 */
using System;
using Android.Views;
using Android.Widget;

using TELMETRO.Mobile.Core.Extensions;
using View = Android.Views.View;

using Android.OS;
using Android.Content;
using Android.Graphics;
using TabFisc.Mobile.Core.Domain;
using File = Java.IO.File;
using FileWriter = Java.IO.FileWriter;
using StringReader = Java.IO.StringReader;


using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using Bitmap = Android.Graphics.Bitmap;
using BitmapFactory = Android.Graphics.BitmapFactory;


namespace TabFisc.Mobile.Util
{
    public interface IScrollListener
    {
        /// <summary>
        /// The first argument is typed as IScrollListener rather than a view, so callers pass an
        /// object that implements this interface.
        /// </summary>
        void onScrollChanged(IScrollListener scrollView, int x, int y, int oldx, int oldy);
    }


}
