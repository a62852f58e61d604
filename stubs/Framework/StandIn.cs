// Stand-ins for what the framework serves around the applets: the applet launcher (start page)
// and one plain applet that stands in for every applet of the other modules (viewers, the CDR
// "create" applets, the GIS map, asset group, group project, work order, bank account add/update).
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;

namespace Welririx.Stubs
{
  /// <summary>Shows which applet was opened, by which method and with what, and returns to its parent.</summary>
  public class StandInApplet : VisualApplet
  {
    public override Result Launch(object[] args)
    {
      args = args ?? new object[0];
      Record.Method = args.Length > 0 && args[0] is string && (string)args[0] != "" ? (string)args[0] : "InitView";
      Record.Args = args.Length > 0 && args[0] is string ? args.Skip(1).ToArray() : args;
      return Result.Success;
    }

    internal string Describe()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("<div class=\"standin\" data-moniker=\"{0}\" data-method=\"{1}\"><b>{2}</b> opened by {3}(", Html.A(Moniker), Html.A(Record.Method), Html.E(Moniker), Html.E(Record.Method));
      sb.Append(string.Join(", ", Record.Args.Select(a => "<span class=\"arg\">" + Html.E(Describe(a)) + "</span>")));
      sb.AppendFormat(") <button type=\"button\" onclick=\"return wx('__return','','{0}')\">Return</button></div>", Html.Js(AppletID));
      return sb.ToString();
    }

    private static string Describe(object value)
    {
      if (value == null)
        return "null";
      if (value is string)
        return "\"" + value + "\"";
      if (value is DictionaryEntry)
        return Describe(((DictionaryEntry)value).Value);
      if (value is IEnumerable)
        return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Describe)) + "]";
      IComponent comp = value as IComponent;
      if (comp != null)
      {
        string text = comp.ToString();
        return comp.GetType().Name + " #" + comp.PrimaryKey + (string.IsNullOrEmpty(text) || text == comp.GetType().ToString() ? "" : " " + text);
      }
      return value.ToString();
    }
  }

  /// <summary>
  /// The start page: lists the applications of the appSettings entry "AppList"
  /// ("title|moniker|key|extra argument;...") and launches one: creates the applet by moniker,
  /// calls InitView and follows the page the applet asked for.
  /// </summary>
  public class Launcher : IHttpHandler, IRequiresSessionState
  {
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
      string[][] apps = (ConfigurationManager.AppSettings["AppList"] ?? "").Split(';')
        .Where(s => s.Trim() != "").Select(s => s.Trim().Split('|')).ToArray();
      string app = context.Request["app"];
      if (app != null)
      {
        string[] a = apps[int.Parse(app)];
        ArrayList args = new ArrayList();
        if (a.Length > 2 && a[2] == "key")
          args.Add(int.Parse(context.Request["key"]));
        if (a.Length > 3 && a[3] != "")
          args.Add(bool.Parse(a[3]));
        AppletHost host = AppletHost.Current;
        VisualApplet applet = host.Create(a[1], null, null);
        Result result = applet.Launch(args.ToArray());
        host.SaveAll();
        AppletRecord rec = AppletHost.GetRecord(applet.AppletID);
        if (result.IsSuccess && rec.ViewUrl != null)
        {
          context.Response.Redirect(VirtualPathUtility.ToAbsolute(rec.ViewUrl) + "?applet=" + applet.AppletID, false);
          return;
        }
        context.Response.Write("<p class=\"message\">" + Html.E(a[0] + ": nothing to show. " + result.Message) + "</p>");
      }
      StringBuilder sb = new StringBuilder("<html><head><title>Applications</title></head><body><h1>Applications</h1><ul>");
      for (int i = 0; i < apps.Length; i++)
        sb.AppendFormat("<li><form method=\"get\"><input type=\"hidden\" name=\"app\" value=\"{0}\"/>{1} {2}<button type=\"submit\">Open</button></form></li>",
          i, Html.E(apps[i][0]), apps[i].Length > 2 && apps[i][2] == "key" ? "<input type=\"text\" name=\"key\"/>" : "");
      context.Response.Write(sb.Append("</ul></body></html>").ToString());
    }
  }
}
