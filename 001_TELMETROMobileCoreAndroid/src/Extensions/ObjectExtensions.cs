using System;
using TELMETRO.Mobile.Core.Android.Util;
using Java.Lang;
using Object = Java.Lang.Object;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Converts a previously-converted Java object back into the .NET object it came from.
        /// </summary>
        /// <typeparam name="TObject">The type of the .NET object to pull out of the Java object</typeparam>
        /// <param name="value">The Java object with the inner .NET object</param>
        /// <returns>The .NET object</returns>
        public static TObject ToNetObject<TObject>(this Object value)
        {
            if (value == null)
            {
                return default(TObject);
            }

            // Only a JavaHolder carries a .NET instance, so any other Java object is rejected.
            if (!(value is JavaHolder))
            {
                throw new InvalidOperationException("Unable to convert to .NET object. Only Java.Lang.Object created with .ToJavaObject() can be converted.");
            }

            try
            {
                return (TObject)((JavaHolder)value).Instance;
            }
            finally
            {
                // The holder is disposed even when the cast throws, so each holder should be
                // converted back at most once.
                value.Dispose();
            }
        }

        /// <summary>
        /// Converts any .NET object into a Java Lang Object. In order to convert back to .NET, use the paired .ToNetObject() operation.
        /// </summary>
        /// <typeparam name="TObject">The type of the .NET object to convert.</typeparam>
        /// <param name="value">The .NET object value to convert into a Java object.</param>
        /// <returns>A Java object holding the .NET reference.</returns>
        public static Object ToJavaObject<TObject>(this TObject value)
        {
            // A null reference maps to null, and ToNetObject turns that back into default. Value
            // types, including zero, are always wrapped.
            if (Equals(value, default(TObject)) && !typeof(TObject).IsValueType)
            {
                return null;
            }

            return new JavaHolder(value);
        }
    }
}
