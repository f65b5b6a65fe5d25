/*
 * Extension methods for reading and checking text typed on the device: numbers, day-first dates,
 * CPF and CNPJ check digits, masks and accent removal. The parsing helpers throw on bad input,
 * while IsNumeric, IsDate and the OuNulo variants return false or null instead. All three date
 * helpers share TentaData, so the texts IsDate accepts are exactly the ones that ToDateTime and
 * ValorDateOuNulo accept.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TELMETRO.Mobile.Core.Extensions
{
    /// <summary>
    /// Conversões e validações de texto; datas e números no formato brasileiro.
    /// </summary>
    public static class UtilText
    {
        private static readonly CultureInfo ptBR = new CultureInfo("pt-BR");

        /// <summary>
        /// Tried with the invariant culture, so "tt" means AM/PM; the d/M variants accept days and
        /// months without leading zeros.
        /// </summary>
        private static readonly string[] formatosData =
        {
            "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss", "d/M/yyyy HH:mm:ss", "dd/MM/yyyy HH:mm",
            "dd/MM/yyyy hh:mm:ss tt", "d/M/yyyy h:mm:ss tt", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss"
        };

        public static bool IsNumeric(this string texto)
        {
            // One optional sign and at most one '.' or ',' separator: "-12,5" and "+3.0" pass,
            // while "1.234,5" and "" do not.
            return texto != null && Regex.IsMatch(texto.Trim(), @"^[-+]?\d+([.,]\d+)?$");
        }

        public static int ToInt(this string texto)
        {
            // Surrounding spaces are ignored; null or non-integer text throws.
            return int.Parse(texto.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static decimal ToDecimal(this string texto)
        {
            // pt-BR with NumberStyles.Number reads '.' as thousands and ',' as decimal, so
            // "1.234,56" gives 1234.56.
            return decimal.Parse(texto.Trim(), NumberStyles.Number, ptBR);
        }

        /// <summary>
        /// Aceita vírgula ou ponto como separador decimal.
        /// </summary>
        public static double ToDouble(this string texto)
        {
            // The comma is turned into a dot before an invariant parse, so "3,5" and "3.5" both
            // give 3.5.
            return double.Parse(texto.Trim().Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static bool TentaData(string texto, out DateTime data)
        {
            data = DateTime.MinValue;
            if (string.IsNullOrWhiteSpace(texto))
                return false;
            texto = texto.Trim();
            // Exact formats are tried first, then a general pt-BR parse, which still reads the day
            // before the month; when both fail, data is DateTime.MinValue.
            return DateTime.TryParseExact(texto, formatosData, CultureInfo.InvariantCulture, DateTimeStyles.None, out data)
                || DateTime.TryParse(texto, ptBR, DateTimeStyles.None, out data);
        }

        public static bool IsDate(this string texto)
        {
            DateTime data;
            return TentaData(texto, out data);
        }

        public static DateTime ToDateTime(this string texto)
        {
            DateTime data;
            if (!TentaData(texto, out data))
                throw new FormatException("Data inválida: " + texto);
            return data;
        }

        public static string Truncate(this string texto, int tamanho)
        {
            // Null passes through, and text no longer than tamanho is returned unchanged.
            if (texto == null || texto.Length <= tamanho)
                return texto;
            return texto.Substring(0, tamanho);
        }

        public static string SomenteNumeros(this string texto)
        {
            return texto == null ? "" : new string(texto.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Troca as letras acentuadas por '_', o curinga de um caractere do LIKE.
        /// </summary>
        public static string ReplaceAccentUnderscore(this string texto)
        {
            if (texto == null)
                return null;
            // Each character is tested on its own, and if stripping accents changes it, it becomes
            // '_'. So "José" gives "Jos_", which in a LIKE pattern matches the name with or
            // without the accent.
            return new string(texto.Select(c => RemoveAcentos(c.ToString()) != c.ToString() ? '_' : c).ToArray());
        }

        public static string RemoveAcentos(this string texto)
        {
            if (texto == null)
                return null;
            var sb = new StringBuilder();
            // FormD splits each letter from its combining accents, the NonSpacingMark characters
            // are dropped, and FormC recombines what is left, so "ação" becomes "acao".
            foreach (var c in texto.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        public static string RemoveAcentuação(this string texto)
        {
            return RemoveAcentos(texto);
        }

        public static bool EhNuloOuVazio(this string texto)
        {
            return string.IsNullOrEmpty(texto);
        }

        public static bool ValidaCPF(this string texto)
        {
            var cpf = texto.SomenteNumeros();
            // Eleven equal digits are rejected up front because they pass the check-digit test;
            // 11111111111, for example, yields check digits 1 and 1.
            if (cpf.Length != 11 || cpf.Distinct().Count() == 1)
                return false;
            // The first check digit comes from the first 9 digits with weights 10 down to 2, the
            // second from the first 10 digits with weights 11 down to 2.
            return DigitoVerificador(cpf.Substring(0, 9), new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == cpf[9] - '0'
                && DigitoVerificador(cpf.Substring(0, 10), new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == cpf[10] - '0';
        }

        public static bool ValidaCNPJ(this string texto)
        {
            var cnpj = texto.SomenteNumeros();
            if (cnpj.Length != 14 || cnpj.Distinct().Count() == 1)
                return false;
            // The first digit weighs 12 digits with 5..2 then 9..2; the second weighs 13 digits
            // with 6..2 then 9..2.
            return DigitoVerificador(cnpj.Substring(0, 12), new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == cnpj[12] - '0'
                && DigitoVerificador(cnpj.Substring(0, 13), new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == cnpj[13] - '0';
        }

        private static int DigitoVerificador(string digitos, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
                soma += (digitos[i] - '0') * pesos[i];
            // Example: digits 111444777 with weights 10..2 sum to 162, 162 % 11 = 8, so the digit
            // is 11 - 8 = 3; a remainder of 0 or 1 gives 0.
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }

        public static string FormataCPF(this string texto)
        {
            var cpf = texto.SomenteNumeros();
            // Converting to a number and formatting with the zero-padded pattern keeps leading
            // zeros: "01234567890" becomes "012.345.678-90". The backslashes make '.', '-' and '/'
            // literal characters. Any other digit count returns the input unchanged.
            return cpf.Length == 11 ? Convert.ToUInt64(cpf).ToString(@"000\.000\.000\-00") : texto;
        }

        public static string FormataCNPJ(this string texto)
        {
            var cnpj = texto.SomenteNumeros();
            return cnpj.Length == 14 ? Convert.ToUInt64(cnpj).ToString(@"00\.000\.000\/0000\-00") : texto;
        }

        public static string FormataCpfOuCnpj(this string texto)
        {
            // Fourteen digits are formatted as a CNPJ; anything else goes to FormataCPF, which
            // leaves text that does not have 11 digits as it was.
            return texto.SomenteNumeros().Length == 14 ? texto.FormataCNPJ() : texto.FormataCPF();
        }

        public static string FormataCEP(this string texto)
        {
            var cep = texto.SomenteNumeros();
            // "12345678" becomes "12345-678"; other lengths return the original text.
            return cep.Length == 8 ? cep.Substring(0, 5) + "-" + cep.Substring(5) : texto;
        }

        public static int? ValorIntOuNulo(this string texto)
        {
            int valor;
            // Parses with the current culture and returns null for null, blank or non-integer text
            // instead of throwing.
            return texto != null && int.TryParse(texto.Trim(), out valor) ? valor : (int?)null;
        }

        public static DateTime? ValorDateOuNulo(this string texto)
        {
            DateTime data;
            return TentaData(texto, out data) ? data : (DateTime?)null;
        }
    }
}
