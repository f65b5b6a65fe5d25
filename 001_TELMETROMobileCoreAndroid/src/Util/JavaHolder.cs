/*
 * Wraps any managed object in a Java.Lang.Object, exposed unchanged through Instance.
 */
using Java.Lang;

namespace TELMETRO.Mobile.Core.Android.Util
{
    public class JavaHolder : Object
    {
        public readonly object Instance;

        public JavaHolder(object instance)
        {
            Instance = instance;
        }
    }
}
