using System;

using Android.Util;


namespace TELMETRO.Mobile.Core.Android.Extensions
{
	public static class UtilMobileObject
	{
		/// <summary>
		/// Utiliza Reflection para fazer a validação de sub Class com Instance
		/// </summary>
		/// <returns>Tipo da sub Class </returns>
		public static T Cast<T>(this Java.Lang.Object obj) where T : class
		{
			var propInfo = obj.GetType().GetProperty("Instance");
			return propInfo == null ? null : propInfo.GetValue(obj, null) as T;
		}
	}
}
