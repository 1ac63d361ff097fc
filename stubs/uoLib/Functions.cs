/*
 * Stand-in for uoLib.Common.Functions of the outside library uoLib.dll (no registry serves it):
 * query-string building, a plain HTTP request and random digits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace uoLib.Common
{
    public static class Functions
    {
        private static readonly Random random = new Random();

        /// <summary>Returns "?query" with name=value added, replacing an earlier name; the value is not escaped.</summary>
        public static string BuildUrlString(string query, string name, string value)
        {
            var pairs = new List<string>();
            foreach (string pair in (query ?? string.Empty).TrimStart('?').Split('&'))
            {
                if (pair.Length > 0 && pair.Split('=')[0] != name)
                    pairs.Add(pair);
            }
            pairs.Add(name + "=" + value);
            return "?" + string.Join("&", pairs.ToArray());
        }

        /// <summary>Sends no body: the add-in's callers pass no data.</summary>
        public static string GetWebRequest(string url, string data, string method, Encoding encoding)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), encoding))
                return reader.ReadToEnd();
        }

        public static string GetRandomNum(int length)
        {
            var b = new StringBuilder(length);
            lock (random)
                for (int i = 0; i < length; i++)
                    b.Append(random.Next(10));
            return b.ToString();
        }
    }
}
