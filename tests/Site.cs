/*
 * Starts and stops the web site for the tests and plays a user against it. SiteFixture runs
 * site.sh with start or stop, passing the HTTP port, an FCGI port 1000 above it and, optionally,
 * the granted access ids through the environment. xUnit creates it once for the "site" collection,
 * and WithSite starts extra sites for tests that need other grants. Client keeps cookies, the
 * current URL and the last HTML; Get and Post replace that HTML, and the readers parse it with
 * regular expressions. Post rebuilds the form from the last page's inputs, so each call depends on
 * the one before it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Welririx.Browser.Tests
{
  /// <summary>The site started by the README's script on ports of its own, stopped by pid.</summary>
  public sealed class SiteFixture : IDisposable
  {
    /// <summary>
    /// The shared site's port; by Run's +1000 rule its FCGI port is 19181.
    /// </summary>
    public const int HttpPort = 18181;

    /// <summary>
    /// xUnit creates this once for the "site" collection and disposes it after that collection's
    /// tests, which stops the site.
    /// </summary>
    public SiteFixture() { Run("start"); }

    public void Dispose() { Run("stop"); }

    public static string Root
    {
      get
      {
        // Walks up from the test binary's directory to the first one holding site.sh. TrimEnd
        // drops a trailing '/', so GetDirectoryName gives the parent rather than the same
        // directory.
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "site.sh")))
          dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        return dir;
      }
    }

    public static void Run(string command, int port = HttpPort, string grantedIds = null)
    {
      // UseShellExecute must be false for EnvironmentVariables to be passed to the started
      // process.
      ProcessStartInfo psi = new ProcessStartInfo("bash", "site.sh " + command) { WorkingDirectory = Root, UseShellExecute = false };
      psi.EnvironmentVariables["HTTP_PORT"] = port.ToString();
      // The FCGI port is the HTTP port plus 1000, e.g. 18281 gives 19281.
      psi.EnvironmentVariables["FCGI_PORT"] = (port + 1000).ToString();
      // Null keeps the inherited value; an empty string sets the variable to empty.
      if (grantedIds != null)
        psi.EnvironmentVariables["WELRIRIX_GRANTED_ACCESS_IDS"] = grantedIds;
      using (Process p = Process.Start(psi))
      {
        // Waits for the script to end; a non-zero exit throws only for start, so a failing stop
        // goes unreported.
        p.WaitForExit();
        if (p.ExitCode != 0 && command == "start")
          throw new InvalidOperationException("site.sh start failed");
      }
    }

    /// <summary>Runs a try on a site of its own, started with only these access ids, and stops it.</summary>
    public static void WithSite(int port, string grantedIds, Action<Client> test)
    {
      // The stop in finally runs even when the test throws, so a failed assertion does not leave
      // the site on this port running.
      Run("start", port, grantedIds);
      try
      {
        test(new Client(port));
      }
      finally
      {
        Run("stop", port);
      }
    }
  }

  /// <summary>
  /// Classes that name "site" in their Collection attribute share this one fixture, and xUnit does
  /// not run them in parallel with each other.
  /// </summary>
  [CollectionDefinition("site")]
  public class SiteCollection : ICollectionFixture<SiteFixture> { }

  /// <summary>A user at a web browser: opens pages, fills the form and clicks what the page offers.</summary>
  public class Client
  {
    /// <summary>
    /// Each Client has its own HttpClient and cookie container, so session cookies stay with this
    /// one user.
    /// </summary>
    private readonly HttpClient _http;
    private readonly string _base;
    public string Url { get; private set; }
    public string Html { get; private set; }

    public Client(int port = SiteFixture.HttpPort)
    {
      _base = "http://127.0.0.1:" + port + "/";
      _http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
    }

    /// <summary>Launches application n of the start page, with a key where it takes one.</summary>
    public Client Launch(int app, int? key = null)
    {
      // Launch(1, 2) requests Launcher.axd?app=1&key=2; the handler follows redirects, so Url ends
      // up as the final page, such as MainBrowser.aspx.
      return Get("Launcher.axd?app=" + app + (key == null ? "" : "&key=" + key));
    }

    public Client Get(string relative)
    {
      // Absolute addresses, such as Opened links, are used as given, and others are joined to the
      // base; .Result blocks until the reply arrives.
      HttpResponseMessage r = _http.GetAsync(relative.StartsWith("http") ? relative : _base + relative.TrimStart('/')).Result;
      Url = r.RequestMessage.RequestUri.ToString();
      Html = r.Content.ReadAsStringAsync().Result;
      return this;
    }

    /// <summary>
    /// Read from the applet query parameter of the current URL; Post uses it as the default
    /// __applet.
    /// </summary>
    public string Applet { get { return HttpUtility.ParseQueryString(new Uri(Url).Query)["applet"]; } }
    /// <summary>
    /// The id of the first element with class "tree", or empty when the page has none.
    /// </summary>
    public string TreeId { get { return Regex.Match(Html, "id=\"([^\"]+)\" class=\"tree\"").Groups[1].Value; } }

    /// <summary>Posts the form as it stands, with the given fields changed, and a server rule.</summary>
    public Client Post(string rule, string param = "", string applet = null, string node = null, params string[] fields)
    {
      // Starts from every text input, checked box and selected option of the last page.
      Dictionary<string, List<string>> form = Inputs();
      HashSet<string> set = new HashSet<string>();
      for (int i = 0; i + 1 < fields.Length; i += 2)
      {
        // The first pair for a name replaces that name's values and later pairs append to them, so
        // ("x","a","x","b") posts both a and b.
        if (set.Add(fields[i]) || !form.ContainsKey(fields[i]))
          form[fields[i]] = new List<string>();
        // A null value only clears the field, which is how a checkbox is posted unchecked.
        if (fields[i + 1] != null)
          form[fields[i]].Add(fields[i + 1]);
      }
      // The control fields overwrite any page field of the same name.
      form["__rule"] = new List<string> { rule };
      form["__param"] = new List<string> { param };
      form["__applet"] = new List<string> { applet ?? Applet };
      // Tree and node fields are sent only when a node is given.
      if (node != null)
      {
        form["__tree"] = new List<string> { TreeId };
        form["__node"] = new List<string> { node };
      }
      // Each value becomes its own pair, so a repeated name is posted repeatedly.
      FormUrlEncodedContent body = new FormUrlEncodedContent(form.SelectMany(f => f.Value.Select(v => new KeyValuePair<string, string>(f.Key, v))));
      // Posts to the current Url and does not change Url afterwards.
      HttpResponseMessage r = _http.PostAsync(Url, body).Result;
      Html = r.Content.ReadAsStringAsync().Result;
      return this;
    }

    /// <summary>Clicks the link that posts a rule with a parameter (on a node, when given).</summary>
    public Client Click(string rule, string param = "", string node = null, params string[] fields)
    {
      // Uses the first matching link, and the applet id taken from its onclick goes into the post.
      Match m = Links(rule, param, node).FirstOrDefault();
      Assert.True(m != null, "no link " + rule + "(" + param + ") " + node);
      return Post(rule, param, m.Groups[1].Value, node, fields);
    }

    public IEnumerable<Match> Links(string rule, string param = "", string node = null)
    {
      // Encodes a value the way it appears inside the onclick attribute: JavaScript string
      // escaping, then HTML attribute encoding, then regex escaping.
      Func<string, string> js = v => Regex.Escape(HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(v)));
      // Matches wx('rule','param','applet' and, when a node is given, skips one argument before
      // the node; group 1 is the applet.
      string pattern = "onclick=\"return wx\\('" + js(rule) + "','" + js(param) + "','([^']*)'" + (node == null ? "" : ",'[^']*','" + js(node) + "'");
      return Regex.Matches(Html, pattern).Cast<Match>();
    }

    /// <summary>The text of every node of the tree, by node id.</summary>
    public Dictionary<string, string> Nodes
    {
      get
      {
        // A node is its data-node id, an optional checkbox, an optional '+' link and then the
        // OnTreeSelect link whose text is the label; ToDictionary throws if an id repeats.
        return Regex.Matches(Html, "data-node=\"([^\"]+)\">(?:<input[^>]*>)?(?:<a[^>]*>\\+</a>)?<a[^>]*data-rule=\"OnTreeSelect\"[^>]*>([^<]*)</a>")
          .Cast<Match>().ToDictionary(m => HttpUtility.HtmlDecode(m.Groups[1].Value), m => HttpUtility.HtmlDecode(m.Groups[2].Value));
      }
    }

    /// <summary>The rows of the grid with this id: each a map of column id to cell text.</summary>
    public List<Dictionary<string, string>> Grid(string idPart)
    {
      // idPart is matched as the end of the table id, and only the first such table is read.
      Match table = Regex.Match(Html, "<table id=\"[^\"]*" + Regex.Escape(idPart) + "\" class=\"grid\">(.*?)</table>", RegexOptions.Singleline);
      Assert.True(table.Success, "no grid " + idPart);
      // Each row maps data-col to the cell text, with inner tags stripped and entities decoded; a
      // column repeated within one row throws.
      return Regex.Matches(table.Groups[1].Value, "<tr class=\"row\">(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
        .Select(r => Regex.Matches(r.Groups[1].Value, "<td data-col=\"([^\"]*)\">(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
          .ToDictionary(c => c.Groups[1].Value, c => HttpUtility.HtmlDecode(Regex.Replace(c.Groups[2].Value, "<[^>]+>", ""))))
        .ToList();
    }

    /// <summary>The pages of the applets that asked for a window, by moniker.</summary>
    public Dictionary<string, string> Opened
    {
      // The moniker is the text up to the colon; the href is decoded so it can be passed straight
      // to Get.
      get { return Regex.Matches(Html, "<div class=\"opened\">Opened ([^:]+): <a href=\"([^\"]+)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value)); }
    }

    public IEnumerable<string> Messages
    {
      // Reads both message and validation elements, each only up to its first inner tag.
      get { return Regex.Matches(Html, "class=\"(?:message|validation)\">([^<]*)<").Cast<Match>().Select(m => HttpUtility.HtmlDecode(m.Groups[1].Value)); }
    }

    /// <summary>The stand-in applets shown: moniker, method and the description of their arguments.</summary>
    public List<string> StandIns
    {
      // Takes the text before each standin div's button, with tags removed; callers Trim it.
      get { return Regex.Matches(Html, "<div class=\"standin\"[^>]*>(.*?)<button", RegexOptions.Singleline).Cast<Match>().Select(m => HttpUtility.HtmlDecode(Regex.Replace(m.Groups[1].Value, "<[^>]+>", ""))).ToList(); }
    }

    private Dictionary<string, List<string>> Inputs()
    {
      Dictionary<string, List<string>> form = new Dictionary<string, List<string>>();
      // Values are HTML-decoded because the page encodes them in attributes.
      Action<string, string> add = (k, v) => { if (!form.ContainsKey(k)) form[k] = new List<string>(); form[k].Add(HttpUtility.HtmlDecode(v)); };
      // Only text inputs whose name, id and value attributes come in exactly this order are found.
      foreach (Match m in Regex.Matches(Html, "<input type=\"text\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
        add(m.Groups[1].Value, m.Groups[2].Value);
      // Unchecked boxes are left out, as a browser would leave them.
      foreach (Match m in Regex.Matches(Html, "<input type=\"checkbox\" name=\"([^\"]+)\"(?: id=\"[^\"]*\")? value=\"([^\"]*)\" checked"))
        add(m.Groups[1].Value, m.Groups[2].Value);
      foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]+)\".*?</select>", RegexOptions.Singleline))
      {
        // A select with no selected option contributes nothing to the form.
        Match sel = Regex.Match(m.Value, "<option value=\"([^\"]*)\" selected");
        if (sel.Success)
          add(m.Groups[1].Value, sel.Groups[1].Value);
      }
      return form;
    }
  }
}
