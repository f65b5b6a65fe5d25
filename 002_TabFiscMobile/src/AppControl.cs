/*
 * Keeps app-wide state in static properties: set-up flags, the database version text, a stored
 * exception and an optional session number; nothing synchronizes access.
 */
using System;

namespace TabFisc.Mobile
{
	public static class AppControl
	{
		#region Publica

		public static bool NovaVersaoVerificada { get; set; }

		public static bool DbCriado { get; set; }

		/// <summary>
		/// Null until some code assigns it.
		/// </summary>
		public static string DbVersao { get; set; }

		public static bool FiscaisSincronizados { get; set; }

		public static Exception Erro { get; set; }

		/// <summary>
		/// Fiscal associado à sessão
		/// <see cref="Fiscal"/>
		/// </summary>
		public static int? Fiscal { get; set; }
		#endregion
	}
}
