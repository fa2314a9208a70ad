/*
 * End-to-end test of the grid page. The constructor starts the site on port 18480, and the test
 * polls until the site answers. It then drives the grid by posting each form back with the hidden
 * fields copied from the last page, as a browser would. Each step is checked in the returned HTML
 * and, through SampleEntitiesTests.Rows, in the copy's own database. Dispose stops the server and
 * deletes the copy.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace RequiredBoundFieldDemo.Tests
{
    // The page jobs through ./start, serving a copy of src/ with its own database.
    public class SiteTests : IDisposable
    {
        private const string Url = "http://127.0.0.1:18480/Default.aspx";
        /// <summary>
        /// The grid's unique name, used as __EVENTTARGET for its Edit and Cancel commands and as
        /// the prefix of its inputs' names.
        /// </summary>
        private const string Grid = "ctl00$MainContent$sampleGridView";
        /// <summary>
        /// The Guid gives every test instance its own site folder.
        /// </summary>
        private readonly string _site = Path.Combine(Path.GetTempPath(), "RequiredBoundFieldDemo" + Guid.NewGuid());
        private readonly Process _server;
        private readonly WebClient _client = new WebClient();

        public SiteTests()
        {
            // rm makes the copy start without a database; exec swaps bash for ./start, so
            // _server.Id is the process that Dispose kills.
            _server = Process.Start(new ProcessStartInfo("bash", "-c \"cp -r src '" + _site + "' && rm -f '" + _site + "/App_Data/Sample.db' && exec ./start\"")
            {
                WorkingDirectory = SampleEntitiesTests.Root,
                UseShellExecute = false,
                EnvironmentVariables = { { "PORT", "18480" }, { "SITE", _site } },
            });
        }

        public void Dispose()
        {
            // Waiting for both kill and the server to exit before deleting the folder the server
            // runs from.
            Process.Start("kill", _server.Id.ToString()).WaitForExit();
            _server.WaitForExit();
            Directory.Delete(_site, true);
        }

        private string Post(string page, string target, string argument, params string[] fields)
        {
            NameValueCollection form = new NameValueCollection();
            // Copies the hidden fields whose names start with two underscores, such as
            // __VIEWSTATE; attribute values are HTML-encoded, so they are decoded before being
            // posted back.
            foreach (Match input in Regex.Matches(page, "<input[^>]*name=\"(__[A-Z]+)\"[^>]*value=\"([^\"]*)\""))
            {
                form[input.Groups[1].Value] = WebUtility.HtmlDecode(input.Groups[2].Value);
            }
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            foreach (string field in fields)
            {
                // Each field is a name=value pair, for example the row prefix plus "Text=Changed".
                form[field.Split('=')[0]] = field.Split('=')[1];
            }
            return Encoding.UTF8.GetString(_client.UploadValues(Url, form));
        }

        private static string[] TextBoxes(string page)
        {
            // Reads every text input as "Name=value", keeping the part of the name after the last
            // $; value is optional because an empty box renders none, which gives "RequiredText=".
            return Regex.Matches(page, "<input type=\"text\" (?:value=\"([^\"]*)\" )?name=\"[^\"]*\\$(\\w+)\"").Cast<Match>()
                .Select(m => m.Groups[2].Value + "=" + m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void ListEditValidateUpdateAndCancel()
        {
            string page = null;
            // Retries once a second. When 120 seconds have passed or the server has exited, the
            // filter no longer catches, and the WebException fails the test.
            for (Stopwatch wait = Stopwatch.StartNew(); page == null; )
            {
                try
                {
                    page = _client.DownloadString(Url.Replace("Default.aspx", ""));
                }
                catch (WebException) when (wait.Elapsed.TotalSeconds < 120 && !_server.HasExited)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
            Assert.Contains("Home", page);
            Assert.Matches("(?s)<td>1</td><td>First</td><td>10</td><td>1.5</td><td>admin</td>.*<td>Second</td>.*<td>Third</td>", page);

            // "Edit$1" puts row index 1, Second, into edit mode.
            string edit = Post(page, Grid, "Edit$1");
            Assert.Equal(new[] { "RequiredText=Second", "RequiredInteger=20", "RequiredDecimal=2.25" }, TextBoxes(edit));
            // Reads the Update link's postback target from the edit page, where the quotes are
            // encoded as &#39;.
            string update = Regex.Match(edit, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">Update").Groups[1].Value;
            // The test treats ctl02 as the first data row and ctl03 as the second; the text box
            // names end in RequiredText, RequiredInteger and RequiredDecimal.
            string row = Grid + "$ctl03$Required";
            string database = SampleEntitiesTests.ConnectionString(_site + "/App_Data/Sample.db");

            // WebClient runs no script, so only server-side validation can stop this post: the
            // page shows both error texts, and the database row keeps its old values.
            string refused = Post(edit, update, "", row + "Text=", row + "Integer=abc");
            Assert.Contains(">*</span>", refused);
            Assert.Contains(">Must be numeric</span>", refused);
            Assert.StartsWith("2|Second|20|", SampleEntitiesTests.Rows(database)[1]);

            // Posts again from the same edit page with valid values; once saved, the grid leaves
            // edit mode and shows no text boxes.
            string saved = Post(edit, update, "", row + "Text=Changed", row + "Integer=42", row + "Decimal=7.5");
            Assert.Empty(TextBoxes(saved));
            Assert.Contains("<td>2</td><td>Changed</td><td>42</td><td>7.5</td>", saved);
            Assert.StartsWith("2|Changed|42|7.5|", SampleEntitiesTests.Rows(database)[1]);

            // Edits row 0, then cancels with "Lost" typed into its box, which must reach neither
            // the page nor the database.
            string canceled = Post(Post(saved, Grid, "Edit$0"), Grid, "Cancel$0", Grid + "$ctl02$RequiredText=Lost");
            Assert.Empty(TextBoxes(canceled));
            Assert.StartsWith("1|First|", SampleEntitiesTests.Rows(database)[0]);
        }
    }
}
