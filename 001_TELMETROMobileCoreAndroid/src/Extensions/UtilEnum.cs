/*
 * Extension helpers that turn enum values into int codes and display texts, and texts back into
 * values. A member's text is its EnumDescription when it has one and its name otherwise.
 * GetEnumValueFromDescription and ToList both go through GetDescription, so a list built by ToList
 * and a lookup by the chosen text use the same strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELMETRO.Mobile.Core.Extensions;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class UtilEnum
    {
        public static int ToInt(this Enum valor)
        {
            // Convert.ToInt32 throws OverflowException for an underlying value outside the int
            // range.
            return Convert.ToInt32(valor);
        }

        public static int? ToInt<T>(this T? valor) where T : struct
        {
            return valor.HasValue ? Convert.ToInt32(valor.Value) : (int?)null;
        }

        /// <summary>
        /// Texto do EnumDescription; sem o atributo, o nome do membro.
        /// </summary>
        public static string GetDescription(this Enum valor)
        {
            return GetDescriptionOrNull(valor) ?? valor.ToString();
        }

        /// <summary>
        /// Como GetDescription, mas null quando o valor não é membro do enum.
        /// </summary>
        public static string GetDescriptionOrNull(this Enum valor)
        {
            // A value that is not a named member, such as a cast of an unused number, has no name
            // and so no field, and null comes back.
            var campo = valor.GetType().GetField(Enum.GetName(valor.GetType(), valor) ?? "");
            if (campo == null)
                return null;
            var atributo = (EnumDescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(EnumDescriptionAttribute));
            return atributo != null ? atributo.Description : campo.Name;
        }

        public static T GetEnumValueFromDescription<T>(this string descricao)
        {
            // Members are tried in Enum.GetValues order and the first matching text wins; with no
            // match an ArgumentException is thrown.
            foreach (Enum valor in Enum.GetValues(typeof(T)))
            {
                if (valor.GetDescription() == descricao)
                    return (T)(object)valor;
            }
            throw new ArgumentException("Descrição não encontrada em " + typeof(T).Name + ": " + descricao);
        }

        public static IEnumerable<KeyValuePair<int, string>> ToList<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<Enum>().Select(x => new KeyValuePair<int, string>(x.ToInt(), x.GetDescription()));
        }
    }
}
