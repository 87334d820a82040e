using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public static class JsonHelper
    {

        /// <summary>
        /// Metodo auxiliar para serializar objetos a JSON
        /// </summary>
        /// <typeparam name="T">Tipo generico del objeto</typeparam>
        /// <param name="instance">Instancia del objeto a serializar</param>
        /// <returns>Texto JSON</returns>
        public static string Serialize<T>(this T instance)
        {
            return JsonConvert.SerializeObject(instance);
        }

        /// <summary>
        /// Deserializa un objeto JSON a una instancia especifica
        /// </summary>
        /// <param name="jsonText">JSON a ser deserializado</param>
        /// <typeparam name="T">Tipo del objeto que darpa la instancia</typeparam>
        /// <returns>Nueva instancia del objeto del tipo T a partir del JSON</returns>
        public static T Deserialize<T>(string jsonText)
        {
            // regular expression for .NET Date yyyy-mm-dd (00:00:00)
            string incomingDatePatern = @"\d{4}-\d{2}-\d{2}\s\d{2}:\d{2}:\d{2}";
            var evaluator = new MatchEvaluator(ConvertDateStringToJsonDate);

            // Matching dates are rewritten to the /Date(ms+0800)/ form before Json.NET parses
            // them.
            jsonText = new Regex(incomingDatePatern).Replace(jsonText, evaluator);

            T obj = default(T);
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonText)))
            {
                // The stream is not read; the text is parsed directly.
                obj = JsonConvert.DeserializeObject<T>(jsonText);
            }
            return obj;
        }

        /// <summary>
        /// Método que toma un string con formato DateTime e intenta convertirlo a un JSON valido String (referenciado con \ s).
        /// </summary>
        private static string ConvertDateStringToJsonDate(Match match)
        {
            string result = String.Empty;
            DateTime dt = DateTime.Parse(match.Groups[0].Value, CultureInfo.InvariantCulture);
            // The parsed time is taken as local and converted to UTC before counting milliseconds.
            dt = dt.ToUniversalTime();
            TimeSpan ts = dt - DateTime.Parse("1970-01-01", CultureInfo.InvariantCulture);
            // The result is the milliseconds since 1970-01-01 UTC plus a fixed +0800 suffix; the
            // escaped slashes keep it valid inside a JSON string.
            result = string.Format(CultureInfo.InvariantCulture, @"\/Date({0}+0800)\/", ts.TotalMilliseconds);
            return result;
        }
    }
}
