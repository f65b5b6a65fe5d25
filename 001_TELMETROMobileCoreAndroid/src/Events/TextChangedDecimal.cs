/*
 * Text-change handler for an EditText that allows at most one '.': when a second dot appears, the
 * last one is removed and the cursor moves to the end, so "1.2.3" becomes "1.23".
 */
using System;
using System.Linq;

using Android.Text;
using Android.Widget;


namespace TELMETRO.Mobile.Core.Android.Events
{
    public class TextChangedDecimal
    {
        public void TextChanged(Object sender, TextChangedEventArgs args)
        {
            var t = (EditText)sender;
            var value = t.Text;

            if (value.Count(x => x == '.') > 1)
            {
                int i = t.Text.LastIndexOf('.');
                if (i >= 0)
                {
                    t.Text = t.Text.Remove(i, 1);
                    t.SetSelection(t.Text.Length);
                }
            }
        }
    }
}
