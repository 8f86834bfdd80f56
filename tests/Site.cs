/*
 * Runs the web site as a child process and drives it over HTTP for the tests. Site picks a free
 * port and starts the server. It waits until Default.aspx answers and keeps cookies across
 * requests. Sql reaches the same database file through the sqlite3 command-line tool. Each Get or
 * Post parses the response into a Form, which collects the fields a browser would submit. Tests
 * change those fields with Set and pass the Form back to Post. Parallel runs are turned off
 * because every test shares the one server and database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TuanStu.Tests
{
    /// <summary>
    /// Starts the site with ./start.sh on a fresh database (App_Data/TuanStu.db is replaced) and talks to it as a browser does.
    /// </summary>
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// Walks up from the test binary folder until it finds the folder holding start.sh.
        /// </summary>
        static readonly string Root = FindRoot(AppContext.BaseDirectory);
        static readonly string Database = Path.Combine(Root, "src/Web/App_Data/TuanStu.db");
        readonly Process server;
        readonly HttpClient client;

        static string FindRoot(string dir) => File.Exists(Path.Combine(dir, "start.sh")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));

        public Site()
        {
            File.Delete(Database);
            // Port 0 makes the OS pick a free port; the listener is stopped at once so the server
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // setsid starts the script as leader of its own process group, so Dispose can signal
            // the script and everything it started.
            server = Process.Start("setsid", $"{Root}/start.sh {port}");
            // The cookie container carries the session between requests. The base address ends in
            // a slash, so relative page names resolve under /Manage/.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
            {
                BaseAddress = new Uri($"http://127.0.0.1:{port}/Manage/"),
                Timeout = TimeSpan.FromMinutes(3),
            };
            // The site is polled once a second. A refused connection surfaces as
            // AggregateException from .Result, and the loop gives up after about 120 tries.
            for (int i = 0; ; i++)
            {
                try
                {
                    if (client.GetAsync("Default.aspx").Result.IsSuccessStatusCode) break;
                }
                catch (AggregateException) { }
                Assert.True(i < 120, "the site did not start");
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// A negative id after -- makes kill signal the whole process group.
        /// </summary>
        public void Dispose() => Process.Start("kill", $"-- -{server.Id}").WaitForExit();

        public string Sql(string sql)
        {
            // The busy timeout lets sqlite3 wait up to 5 seconds while the server holds a lock.
            // The trimmed output is returned, and a nonzero exit fails the test.
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", new[] { "-cmd", ".timeout 5000", Database, sql }) { RedirectStandardOutput = true });
            string output = sqlite.StandardOutput.ReadToEnd().Trim();
            sqlite.WaitForExit();
            Assert.Equal(0, sqlite.ExitCode);
            return output;
        }

        public async Task<Form> Get(string path) => await Read(await client.GetAsync(path));

        /// <summary>A postback: every field of the form, the clicked button or the event target, and files for a multipart form.</summary>
        public async Task<Form> Post(Form form, string button = null, string target = "", string argument = "", Dictionary<string, string> files = null)
        {
            // Works on a copy, so the passed Form keeps its fields. The hidden event fields are
            // replaced instead of posted twice.
            var fields = form.Fields.ToList();
            fields.RemoveAll(f => f.Key == "__EVENTTARGET" || f.Key == "__EVENTARGUMENT");
            fields.Add(new("__EVENTTARGET", target));
            fields.Add(new("__EVENTARGUMENT", argument));
            // Like a browser, only the clicked submit button sends its name and value.
            if (button != null) fields.Add(new(button, form.Attribute(button, "value")));
            HttpContent content = new FormUrlEncodedContent(fields);
            // A multipart page gets every field as a string part, plus one part per file input. An
            // input missing from files gets an empty part with an empty file name. An input in
            // files gets four fixed bytes under the given name.
            if (form.Html.Contains("multipart/form-data"))
            {
                var multipart = new MultipartFormDataContent();
                foreach (var field in fields) multipart.Add(new StringContent(field.Value), field.Key);
                foreach (Match file in Regex.Matches(form.Html, "<input type=\"file\" name=\"([^\"]*)\""))
                {
                    string name = file.Groups[1].Value, fileName = files?.GetValueOrDefault(name) ?? "";
                    var part = new ByteArrayContent(fileName == "" ? new byte[0] : new byte[] { 0x89, 0x50, 0x4E, 0x47 });
                    part.Headers.ContentDisposition = new("form-data") { Name = $"\"{name}\"", FileName = $"\"{fileName}\"" };
                    multipart.Add(part);
                }
                content = multipart;
            }
            return await Read(await client.PostAsync(form.Url, content));
        }

        static async Task<Form> Read(HttpResponseMessage response)
        {
            string html = await response.Content.ReadAsStringAsync();
            // A failing status fails the test, with the page title as the message.
            Assert.True(response.IsSuccessStatusCode, Regex.Match(html, "<title>(.*?)</title>", RegexOptions.Singleline).Value);
            // The request URI after redirects becomes the form's Url, so later posts go to the
            // page actually shown.
            return new Form(html, response.RequestMessage.RequestUri);
        }
    }

    /// <summary>The fields a browser would post from a page, and what the page shows.</summary>
    public sealed class Form
    {
        public readonly string Html;
        public readonly Uri Url;
        public readonly List<KeyValuePair<string, string>> Fields = new();

        public Form(string html, Uri url)
        {
            Html = html;
            Url = url;
            // && binds tighter than ||. So unchecked checkboxes and radios are skipped, and so are
            // all submit, button and file inputs. A checked checkbox without a value posts "on"; a
            // text or hidden input without one posts "".
            foreach (Match input in Regex.Matches(html, "<input ([^>]*)>"))
            {
                var a = Attributes(input.Groups[1].Value);
                string type = a.GetValueOrDefault("type", "text");
                if ((type == "checkbox" || type == "radio") && !a.ContainsKey("checked") || type == "submit" || type == "button" || type == "file") continue;
                Fields.Add(new(a["name"], a.GetValueOrDefault("value", type == "text" || type == "hidden" ? "" : "on")));
            }
            foreach (Match select in Regex.Matches(html, "<select ([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                var a = Attributes(select.Groups[1].Value);
                var options = Regex.Matches(select.Groups[2].Value, "<option ([^>]*)>").Select(o => Attributes(o.Groups[1].Value)).ToList();
                var chosen = options.Where(o => o.ContainsKey("selected")).ToList();
                // A drop-down with nothing selected posts its first option, as browsers do. A list
                // box, which has a size attribute, posts nothing, and posts one field per selected
                // option.
                if (chosen.Count == 0 && !a.ContainsKey("size")) chosen = options.Take(1).ToList();
                Fields.AddRange(chosen.Select(o => new KeyValuePair<string, string>(a["name"], o["value"])));
            }
            // The optional newline right after the opening tag is dropped, as HTML parsing does.
            foreach (Match textarea in Regex.Matches(html, "<textarea ([^>]*)>\r?\n?(.*?)</textarea>", RegexOptions.Singleline))
                Fields.Add(new(Attributes(textarea.Groups[1].Value)["name"], WebUtility.HtmlDecode(textarea.Groups[2].Value)));
        }

        /// <summary>
        /// Matches name="value" pairs and bare names such as checked or selected, which map to "".
        /// A name repeated in one tag makes ToDictionary throw.
        /// </summary>
        static Dictionary<string, string> Attributes(string tag) =>
            Regex.Matches(tag, "([\\w-]+)=\"([^\"]*)\"|([\\w-]+)").ToDictionary(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value,
                m => WebUtility.HtmlDecode(m.Groups[2].Value));

        /// <summary>
        /// Replaces every value of the field, with several values for a multi-select. It returns
        /// the same instance, so the change stays on the Form.
        /// </summary>
        public Form Set(string name, params string[] values)
        {
            Fields.RemoveAll(f => f.Key == name);
            Fields.AddRange(values.Select(v => new KeyValuePair<string, string>(name, v)));
            return this;
        }

        /// <summary>
        /// Reads from the first tag with this name; an absent attribute throws
        /// KeyNotFoundException.
        /// </summary>
        public string Attribute(string name, string attribute) =>
            Attributes(Regex.Match(Html, $"<\\w+ [^>]*name=\"{Regex.Escape(name)}\"[^>]*>").Value)[attribute];

        /// <summary>The text of the element with this id.</summary>
        public string Text(string id) => WebUtility.HtmlDecode(Regex.Match(Html, $"id=\"{id}\"[^>]*>([^<]*)<").Groups[1].Value);

        /// <summary>The name of the button with this id on the row that shows the text.</summary>
        public string ButtonOnRow(string text, string id) =>
            Regex.Match(Html, Regex.Escape(text) + "(?:(?!</p>).)*?name=\"([^\"]*\\$" + id + ")\"", RegexOptions.Singleline).Groups[1].Value;

        /// <summary>
        /// Returns every option value of the named select, in page order.
        /// </summary>
        public string[] Options(string name) =>
            Regex.Matches(Regex.Match(Html, $"<select name=\"{name}\".*?</select>", RegexOptions.Singleline).Value, "value=\"([^\"]*)\"")
                .Select(m => m.Groups[1].Value).ToArray();
    }
}
