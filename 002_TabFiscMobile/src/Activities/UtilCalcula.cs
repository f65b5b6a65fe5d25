/*
 * Extension giving the seconds elapsed since inicio to three decimals; for example, 1.5 s gives
 * "1.500".
 */
using System;

namespace TabFisc.Mobile.Activities
{
    public static class UtilCalcula
    {
        public static string CalculaTempo(this DateTime inicio)
        {
            return DateTime.Now.Subtract(inicio).TotalSeconds.ToString("0.000");
        }
    }
}
