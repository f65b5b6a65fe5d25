/*
 * Lists the 27 Brazilian federative units by their two-letter codes, and each member carries its
 * full name in EnumDescription.
 */
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Core.Domain
{
	/// <summary>
	/// No member has an explicit value, so they number from AC = 0 to TO = 26 in declaration order.
	/// Inserting or reordering members changes what any stored integer means.
	/// </summary>
	public enum enEstados
	{
        [EnumDescription("Acre")]
        AC,

        [EnumDescription("Alagoas")]
        AL,

        [EnumDescription("Amazonas")]
		AM,

        [EnumDescription("Amapá")]
		AP,

		[EnumDescription("Bahia")]
        BA,

		[EnumDescription("Ceará")]
        CE,

		[EnumDescription("Distrito Federal")]
        DF,

		[EnumDescription("Espírito Santo")]
        ES,

		[EnumDescription("Goiás")]
        GO,

		[EnumDescription("Maranhão")]
        MA,

		[EnumDescription("Minas Gerais")]
        MG,

		[EnumDescription("Mato Grosso do Sul")]
        MS,

		[EnumDescription("Mato Grosso")]
        MT,

		[EnumDescription("Pará")]
        PA,

        [EnumDescription("Paraíba")]
        PB,

		[EnumDescription("Pernambuco")]
        PE,

		[EnumDescription("Piauí")]
        PI,

		[EnumDescription("Paraná")]
        PR,

		[EnumDescription("Rio de Janeiro")]
        RJ,

		[EnumDescription("Rio Grande do Norte")]
        RN,

		[EnumDescription("Rondônia")]
        RO,

		[EnumDescription("Roraima")]
        RR,

		[EnumDescription("Rio Grande do Sul")]
        RS,

        [EnumDescription("Santa Catarina")]
        SC,

        [EnumDescription("Sergipe")]
        SE,

        [EnumDescription("São Paulo")]
        SP,

        [EnumDescription("Tocantins")]
        TO
    }
}
