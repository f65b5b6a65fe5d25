/*
 * Appends timestamped error and event entries to text files on external storage, creating the log
 * folder first when it is missing. The two exception overloads share one flow: build a daily file
 * path, put optional auxiliary info ahead of a formatted block of type, message, inner exception
 * and stack trace, append that block after a date-time line, and return it so callers can show or
 * reuse the text. The third overload writes free-form event text to a file named by the caller, in
 * a separate folder.
 */
using System;
using System.IO;
using System.Text;
using Android.Content;
using Android.OS;
using TELMETRO.Mobile.Core.DTO;

namespace TELMETRO.Mobile.Core.Android.Util
{
    public static class LogMobileControl
    {
        /// <summary>
        /// The type line comes from the DTO's Tipo property rather than the runtime type, and no
        /// Source is recorded.
        /// </summary>
        public static string GerarLog(MobileException ex, string infoAuxiliar = "")
        {
            string pastaLog = Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Logs");
            // One file per calendar day, named Log- plus the current date as yyyy-MM-dd, so a
            // day's entries accumulate together.
            string nomeArquivoLog = "Log-" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            string logFilePath = Path.Combine(pastaLog, nomeArquivoLog);

            if (!Directory.Exists(pastaLog))
                Directory.CreateDirectory(pastaLog);

            var sb = new StringBuilder();

            // Only the empty default skips this section; a null argument is not equal to "" and
            // still adds the heading with nothing after it.
            if (infoAuxiliar != "")
            {
                sb.AppendLine("Inf. Aux:" + "\n" + "\n" + infoAuxiliar);
            }

            sb.AppendLine(String.Format("Tipo:" + "\n" + "{0}\nMensagem:" + "\n" + "{1}\nInnerException:" + "\n" + "{2}\nStackTrace:" + "\n" + "{3}", ex.Tipo, ex.Message, ex.InnerException, ex.StackTrace));

            // The true flag appends to an existing file instead of overwriting it, and the using
            // block closes the writer even if a write throws.
            using (StreamWriter writer = new StreamWriter(logFilePath, true))
            {
                writer.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
                writer.WriteLine(sb);
                writer.WriteLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extension form for any Exception; nomeArquivo goes into the daily name, so "Sync" gives
        /// Log-Sync-&lt;date&gt;.txt, and Source is added to the block.
        /// </summary>
        public static string GerarLog(this Exception ex, string nomeArquivo, string infoAuxiliar = "")
        {
            string pastaLog = Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Logs");
            string nomeArquivoLog = "Log-" + nomeArquivo + "-" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            string logFilePath = Path.Combine(pastaLog, nomeArquivoLog);

            if (!Directory.Exists(pastaLog))
                Directory.CreateDirectory(pastaLog);

            var sb = new StringBuilder();

            if (infoAuxiliar != "")
            {
                sb.AppendLine("Inf. Aux:" + "\n" + "\n" + infoAuxiliar);
            }

            sb.AppendLine(String.Format("Tipo:" + "\n" + "{0}\nMensagem:" + "\n" + "{1}\nSource:" + "\n" + "{2}\nInnerException:" + "\n" + "{3}\nStackTrace:" + "\n" + "{4}", ex.GetType(), ex.Message, ex.Source, ex.InnerException, ex.StackTrace));

            using (StreamWriter writer = new StreamWriter(logFilePath, true))
            {
                writer.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
                writer.WriteLine(sb);
                writer.WriteLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes the event text as given, with no date in the file name, so entries go wherever
        /// the caller's file name points and are never rotated by day.
        /// </summary>
        public static void GerarLog(string nomeArquivo, string eventoLog)
        {
            string pastaLog = Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "LogsLORLELIO");
            string logFilePath = Path.Combine(pastaLog, nomeArquivo);

            if (!Directory.Exists(pastaLog))
                Directory.CreateDirectory(pastaLog);

            using (StreamWriter writer = new StreamWriter(logFilePath, true))
            {
                writer.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
                writer.WriteLine(eventoLog);
                writer.WriteLine();
            }
        }
    }
}
