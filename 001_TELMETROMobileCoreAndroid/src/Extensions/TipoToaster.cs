/*
 * Kinds of toast message, numbered from 1, not 0.
 */
namespace TELMETRO.Mobile.Core.Android.Extensions
{
	public enum TipoToaster
	{
		Information = 1,
		Exclamation = 2
	}
}
