/*
 * Lists Brazil's 26 states and the Federal District by two-letter abbreviation, with the full name
 * attached as an EnumDescription.
 */
using TELMETRO.Mobile.Core.Extensions;

namespace TELMETRO.Mobile.Core.Android.Entities.Correios
{
	/// <summary>
	/// Values run without gaps from 0 to 26 in alphabetical order of abbreviation, so AC is 0.
	/// </summary>
	public enum enEstados
	{
		/// <summary>
		/// The attribute holds the accented full name, because member names are limited to the bare
		/// abbreviation.
		/// </summary>
		[EnumDescription("Acre")]
		AC = 0,
		[EnumDescription("Alagoas")]
		AL = 1,
		[EnumDescription("Amazonas")]
		AM = 2,
		[EnumDescription("Amapá")]
		AP = 3,
		[EnumDescription("Bahia")]
		BA = 4,
		[EnumDescription("Ceará")]
		CE = 5,
		[EnumDescription("Distrito Federal")]
		DF = 6,
		[EnumDescription("Espírito Santo")]
		ES = 7,
		[EnumDescription("Goiás")]
		GO = 8,
		[EnumDescription("Maranhão")]
		MA = 9,
		[EnumDescription("Minas Gerais")]
		MG = 10,
		[EnumDescription("Mato Grosso do Sul")]
		MS = 11,
		[EnumDescription("Mato Grosso")]
		MT = 12,
		[EnumDescription("Pará")]
		PA = 13,
		[EnumDescription("Paraíba")]
		PB = 14,
		[EnumDescription("Pernambuco")]
		PE = 15,
		[EnumDescription("Piauí")]
		PI = 16,
		[EnumDescription("Paraná")]
		PR = 17,
		[EnumDescription("Rio de Janeiro")]
		RJ = 18,
		[EnumDescription("Rio Grande do Norte")]
		RN = 19,
		[EnumDescription("Rondônia")]
		RO = 20,
		[EnumDescription("Roraima")]
		RR = 21,
		[EnumDescription("Rio Grande do Sul")]
		RS = 22,
		[EnumDescription("Santa Catarina")]
		SC = 23,
		[EnumDescription("Sergipe")]
		SE = 24,
		[EnumDescription("São Paulo")]
		SP = 25,
		[EnumDescription("Tocantins")]
		TO = 26
	}
}
