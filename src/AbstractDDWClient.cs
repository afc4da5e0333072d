/*
 * Downloads documents from a web API with basic credentials and saves each as CSV under the
 * working directory. A subclass passes a name that sets both the URL segment and the folder, and
 * must fill _documents before getData runs, since getData walks that array. For each document,
 * callAPI fetches the body and writeToCSV writes it twice: once whole and once without its first
 * line. The static callAPI and getHerds take credentials directly, so configuration code can call
 * the API before any client exists.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;

namespace Loadwebapi
{
    abstract class AbstractDDWClient
    {
        /// <summary>
        /// Read once when the type is first used. Every URL is built by plain concatenation onto
        /// it, so it must end in a slash.
        /// </summary>
        protected static readonly string _baseURL = Environment.GetEnvironmentVariable("DDW_API_URL") ?? "https://www.dairydatawarehouse.com/api/";
        protected string _directory;
        public string _relativeURL { get; protected set; }
        public string[] _documents { get; protected set; }
        public AbstractDDWClientConfig _config { get; protected set; }
        protected AbstractDDWClient(string name, AbstractDDWClientConfig config)
        {
            // Example: name "herds" gives {base}herds/ and the folder "<cwd>\herds"; the backslash
            // separator is hard-coded.
            _relativeURL = $"{_baseURL}{name}/";
            _config = config;
            _directory = $"{Directory.GetCurrentDirectory()}\\{name}";
        }

        public virtual void getData()
        {
            Console.WriteLine(_directory);
            if (!Directory.Exists(_directory))
            {
                Directory.CreateDirectory(_directory);
            }
            foreach (string document in _documents)
            {
                getData(document, _directory, _relativeURL);
            }
        }

        protected void getData(string document, string directory, string url)
        {
            // callAPI returns null after an exception or a non-success status; nothing is written then,
            // so a file saved earlier is kept.
            string content = callAPI(document, url).Result;
            if (content == null)
            {
                return;
            }
            Console.WriteLine(content.Split(new[] { '\r', '\n' }).FirstOrDefault());
            AbstractDDWClient.writeToCSV(directory, $"{document}-with-header", content);
            // Splits on Environment.NewLine, which is "\r\n" on Windows. There "a,b\r\n1,2" leaves
            // "1,2" for the headerless file, and a body without that separator gets only the
            // with-header file.
            int i = content.IndexOf(Environment.NewLine);
            if (i != -1)
            {
                string noheader = content.Substring(i + Environment.NewLine.Length);
                AbstractDDWClient.writeToCSV(directory, document, noheader);
            }
        }

        public static async Task<dynamic> getHerds(string username, string password)
        {
            string content = await callAPI("herds.json", _baseURL, username, password);
            return JsonConvert.DeserializeObject(content);
        }

        private async Task<string> callAPI(string document, string url)
        { 
            return await callAPI(document, url, this._config._username, this._config._password);
        }

        /// <summary>
        /// Catches every exception and returns null, as it does for a non-success status, so callers
        /// tell a failure from a body only by checking for null.
        /// </summary>
        public static async Task<string> callAPI(string document, string url, string username, string password)
        {
            try
            {
                string r = null;
                (url + document).WriteToConsoleWithColor(ConsoleColor.Blue);
                var cred = new NetworkCredential
                {
                    UserName = username,
                    Password = password
                };
                var handler = new HttpClientHandler
                {
                    Credentials = cred,
                    PreAuthenticate = true
                };
                // Disposing the client disposes its handler too.
                using (var client = new HttpClient(handler))
                {
                    // Scales the default timeout twenty-fold; with HttpClient's usual 100-second
                    // default, that is 2000 seconds.
                    client.Timeout = new TimeSpan(client.Timeout.Ticks * 20);
                    // The whole address is the base address, so GetAsync("") requests exactly url
                    // + document.
                    client.BaseAddress = new Uri(url + document);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("text/plain"));
                    using (HttpResponseMessage response = client.GetAsync("").Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            r = await response.Content.ReadAsStringAsync();
                        }
                        else
                        {
                            Console.WriteLine($"{(int)response.StatusCode} ({response.ReasonPhrase})");
                        }
                    }
                }
                return r;

            }catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        private static string writeToCSV(string directory, string document, string content)
        {
            
            // Example: document "animals.csv" yields "animals.csv.csv", and its header copy is
            // "animals.csv-with-header.csv".
            string fullfilename = directory + "\\" + document + ".csv";
            Console.WriteLine(fullfilename);
            // Removes every character outside U+0000–U+007F before writing, so "é" disappears;
            // WriteAllText replaces any existing file.
            content = Regex.Replace(content, @"[^\u0000-\u007F]", string.Empty);
            File.WriteAllText(fullfilename, content);

            return fullfilename;

        }
    }
}
