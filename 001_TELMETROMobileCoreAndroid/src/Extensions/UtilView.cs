/*
 * Hides a view, either removed from the layout or only invisible, when the condition is true;
 * false leaves its current visibility untouched.
 */
using Android.Views;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class UtilView
    {
        public static void Gone(this View view, bool condiction)
        {
            if (condiction)
            {
                view.Visibility = ViewStates.Gone;
            }
        }

        public static void Invisible(this View view, bool condiction)
        {
            if (condiction)
            {
                view.Visibility = ViewStates.Invisible;
            }
        }
    }
}
