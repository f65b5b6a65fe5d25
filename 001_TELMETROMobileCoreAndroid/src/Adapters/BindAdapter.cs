/*
 * Spinner adapter that hides the first entry only in the opened drop-down list, while the closed
 * spinner can still show it; every other position uses the base drop-down view.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Widget;
using Android.Views;

namespace TELMETRO.Mobile.Core.Android.Adapters
{
    public class BindAdapter<T> : ArrayAdapter<T>
    {
        public BindAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context,textViewResourceId, objects)
        {
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var view = default(View);

            if (position == 0)
            {
                // escondendo o primeiro item, que é o valor '-- Selecione --'
                var item0 = new TextView(Context);
                // Gone takes up no space, so the first row is not drawn at all.
                item0.Visibility = ViewStates.Gone;
                view = item0;
            }
            else
            {
                // Passing null instead of convertView means a recycled view, possibly the
                // collapsed TextView from position 0, is never reused for a visible item.
                view = base.GetDropDownView(position, null, parent);
            }

            return view;
        }        
    }
}
