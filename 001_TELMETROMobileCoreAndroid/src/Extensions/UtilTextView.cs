/*
 * Turns a TextView into a decimal entry field whose text switches between a plain dot form for
 * editing and a formatted comma form on focus changes.
 */
using System;
using System.Text.RegularExpressions;
using TELMETRO.Mobile.Core.Extensions;
using Android.Text.Method;
using Android.Widget;
using Android.Views;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class UtilTextView
    {
        public static void FormatoDecimal(this TextView txt)
        {
            txt.KeyListener = new DigitsKeyListener(false, true);

            txt.FocusChange += DecimalFocusChange;
        }

        public static void DecimalFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            EditText txt = (EditText)sender;

            if (e.HasFocus)
            {
                // On focus, keeps only digits and commas, then turns the comma into a dot, so
                // "1.234,50" becomes "1234.50" for editing.
                var regex = new Regex(@"([^\d,])");
                var value = regex.Replace(txt.Text, "");
                txt.Text = value.Replace(",", ".");
                txt.SelectAll();
            }
            else
            {
                // On blur, switches back to comma decimals and formats to two places, removing any
                // dots the format inserts.
                var valor = txt.Text.Replace(".", ",");
                if (valor.IsNumeric())
                {
                    txt.Text = string.Format("{0:n2}", valor.ToDecimal()).Replace(".", "");
                }
            }
        }
    }
}
