namespace TELMETRO.Mobile.Core.Android.Extensions
{
	/// <summary>
	/// Values start at 1, so a default of 0 matches no member.
	/// </summary>
	public enum TipoToaster
	{
		Information = 1,
		Exclamation = 2,

		// Outros nomes usados pelas telas
		Informacao = Information, Informativo = Information, Sucesso = Information, Success = Information, success = Information,
		Normal = Information, Light = Information, LONGA = Information,
		Alerta = Exclamation, Erro = Exclamation, Error = Exclamation, Warning = Exclamation, Aviso = Exclamation, AVISO = Exclamation, CURTA = Exclamation
	}
}
