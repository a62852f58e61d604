// Stand-in for the framework's web layer (Welririx.UI.Web.Controls): the page that runs an
// applet's request cycle, the controls (plain HTML) and the client commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.User;

namespace Welririx.UI.Web
{
  internal static class Html
  {
    public static string E(object s) { return HttpUtility.HtmlEncode(Convert.ToString(s)); }
    public static string A(object s) { return HttpUtility.HtmlAttributeEncode(Convert.ToString(s)); }
    public static string Js(string s) { return HttpUtility.JavaScriptStringEncode(s ?? ""); }

    /// <summary>A link that posts a server rule to an applet.</summary>
    public static string Post(string text, string rule, string param, string applet, string extra)
    {
      return string.Format("<a href=\"#\" class=\"rule\" data-rule=\"{1}\" data-param=\"{2}\" onclick=\"return wx('{3}','{4}','{5}'{6})\">{0}</a>",
        E(text), A(rule), A(param), Js(rule), Js(param), Js(applet), extra ?? "");
    }
  }
}

namespace Welririx.UI.Web.Controls
{
  /// <summary>Runs one request of the applet named in the query string.</summary>
  public class Page : System.Web.UI.Page
  {
    private readonly List<ClientCommand> _commands = new List<ClientCommand>();
    private readonly Dictionary<string, Control> _views = new Dictionary<string, Control>();
    private VisualApplet _applet;
    internal readonly Hashtable ControlValues = new Hashtable();
    internal AppletHost Host;

    public string HeaderTitle { get; set; }
    internal AppletRecord Record { get { return _applet.Record; } }
    internal string AppletID { get { return _applet.AppletID; } }

    public Result AddCommand(ClientCommand cmd)
    {
      _commands.Add(cmd);
      return Result.Success;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      Host = AppletHost.Current;
      Host.Page = this;
      _applet = Host.Get(Request.QueryString["applet"]);
      if (_applet == null)
      {
        Response.Redirect("~/Launcher.axd");
        return;
      }
      if (HeaderTitle != null)
        Title = HeaderTitle;
      foreach (KeyValuePair<string, string> v in Record.Views.Where(v => v.Key.StartsWith("tab:")).ToList())
        ((TabPage)FindByClientId(v.Key.Substring(4))).LoadContent(v.Value);
      for (int pass = 0; pass < 3; pass++)
        foreach (KeyValuePair<string, string> v in Record.Views.Where(v => v.Key.StartsWith("cc:")).ToList())
          if (FindByClientId(v.Key.Substring(3)) is UserControlContainer c && c.Controls.Count == 0)
            Fill(c, v.Value);
      CollectValues(this);
      try
      {
        Result result;
        if (!Record.Loaded)
          result = _applet.CallInitialLoad();
        else
          result = Dispatch(Request.Form["__rule"], Request.Form["__param"], Request.Form["__applet"]);
        if (result != null && result.HasFailed)
          Host.Messages.Add(result.Message);
      }
      catch (Exception ex)
      {
        Host.Messages.Add((ex.InnerException ?? ex).Message);
      }
    }

    private Result Dispatch(string rule, string param, string appletId)
    {
      if (string.IsNullOrEmpty(rule))
        return Result.Success;
      VisualApplet target = Host.Get(string.IsNullOrEmpty(appletId) ? AppletID : appletId);
      if (rule == "__return")
        return target.Return();
      System.Reflection.MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == rule && x.GetParameters().Length == 1);
      Type p = m == null ? null : m.GetParameters()[0].ParameterType;
      object[] args = string.IsNullOrEmpty(param) ? new object[0] : new object[] { param };
      if (p == typeof(ComponentList))
        args = new object[] { MapDrawer.Selection(this) };
      else if (p == typeof(IComponent))
        args = new object[] { MapDrawer.Selection(this).Cast<DictionaryEntry>().Select(d => d.Value).FirstOrDefault() };
      return AppletHost.Invoke(target, rule, args) as Result;
    }

    private void CollectValues(Control root)
    {
      if (root is IValueControl v)
        ControlValues[root.ClientID] = v.ReadValue(Request.HttpMethod == "POST" ? Request.Form : null);
      foreach (Control c in root.Controls)
        CollectValues(c);
    }

    internal Result SetControlValue(string clientId, object value)
    {
      ControlValues[clientId] = value;
      if (FindByClientId(clientId) is IValueControl v)
        v.WriteValue(value);
      return Result.Success;
    }

    /// <summary>Shows a view or an applet's view in a container, and remembers it for later requests.</summary>
    internal void SetContainerContent(string containerClientId, string content)
    {
      Record.Views["cc:" + containerClientId] = content;
      UserControlContainer c = FindByClientId(containerClientId) as UserControlContainer;
      if (c == null)
        return;
      c.Controls.Clear();
      Fill(c, content);
      CollectValues(c);
    }

    private void Fill(UserControlContainer c, string content)
    {
      Control view;
      if (content.StartsWith("applet:"))
      {
        string id = content.Substring(7);
        VisualApplet applet = Host.Get(id);
        if (applet == null)
          return;
        view = applet.CreateView(this);
        _views[id] = view;
        view.ID = "a" + id;
      }
      else
      {
        view = LoadControl(content.Substring(4));
        view.ID = "v" + c.ID;
      }
      c.Controls.Add(view);
    }

    internal void DropApplet(string appletId)
    {
      Control view;
      if (_views.TryGetValue(appletId, out view) && view.Parent != null)
        view.Parent.Controls.Remove(view);
      _views.Remove(appletId);
      foreach (string k in Record.Views.Where(v => v.Value == "applet:" + appletId).Select(v => v.Key).ToList())
        Record.Views.Remove(k);
    }

    internal Control FindView(string appletId)
    {
      Control view;
      return _views.TryGetValue(appletId, out view) ? view : null;
    }

    /// <summary>The applet whose view holds a control (the page's applet for the page's own controls).</summary>
    internal string OwnerOf(Control c)
    {
      for (; c != null; c = c.Parent)
        foreach (KeyValuePair<string, Control> v in _views)
          if (v.Value == c)
            return v.Key;
      return AppletID;
    }

    internal Hashtable Bag(Control c)
    {
      string key = "ctl:" + c.ClientID;
      Hashtable bag = Record.State[key] as Hashtable;
      if (bag == null)
        Record.State[key] = bag = new Hashtable();
      return bag;
    }

    internal Control FindByClientId(string clientId)
    {
      return FindControlDeep(this, clientId);
    }

    internal Control FindControlDeep(Control root, string id)
    {
      if (root == null || id == null)
        return null;
      if (root.ID == id || (root.ID != null && root.ClientID == id))
        return root;
      foreach (Control c in root.Controls)
      {
        Control found = FindControlDeep(c, id);
        if (found != null)
          return found;
      }
      return null;
    }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      if (_applet == null)
        return;
      foreach (ClientCommand cmd in _commands)
        cmd.Apply(this);
      Host.SaveAll();
    }

    internal readonly StringBuilder Script = new StringBuilder();

    protected override void Render(HtmlTextWriter writer)
    {
      StringWriter sw = new StringWriter();
      base.Render(new HtmlTextWriter(sw));
      string html = sw.ToString();
      StringBuilder extra = new StringBuilder();
      extra.Append("<input type=\"hidden\" name=\"__rule\" id=\"__rule\"/><input type=\"hidden\" name=\"__param\" id=\"__param\"/>");
      extra.Append("<input type=\"hidden\" name=\"__applet\" id=\"__applet\"/><input type=\"hidden\" name=\"__tree\" id=\"__tree\"/><input type=\"hidden\" name=\"__node\" id=\"__node\"/>");
      foreach (string m in Host.Messages)
        extra.Append("<div class=\"message\">").Append(Html.E(m)).Append("</div>");
      foreach (VisualApplet a in Host.Opened.Where(a => AppletHost.GetRecord(a.AppletID) != null && a.Record.ViewUrl != null))
        extra.AppendFormat("<div class=\"opened\">Opened {0}: <a href=\"{1}\" target=\"_blank\">{2}</a></div>",
          Html.E(a.Moniker), Html.A(ResolveUrl(a.Record.ViewUrl) + "?applet=" + a.AppletID), Html.E(a.Record.ViewUrl.Substring(2)));
      foreach (Welririx.Stubs.StandInApplet s in Host.Opened.OfType<Welririx.Stubs.StandInApplet>().Concat(OpenStandIns()).Distinct())
        if (AppletHost.GetRecord(s.AppletID) != null)
          extra.Append(s.Describe());
      extra.Append("<script>function wx(r,p,a,t,n){var f=document.forms[0];f.__rule.value=r;f.__param.value=p;f.__applet.value=a;")
        .Append("if(t){f.__tree.value=t;f.__node.value=n;}f.submit();return false;}").Append(Script).Append("</script>");
      int at = html.LastIndexOf("</form>", StringComparison.OrdinalIgnoreCase);
      writer.Write(at < 0 ? html + extra : html.Insert(at, extra.ToString()));
    }

    /// <summary>The stand-in applets opened from this page that have not returned yet.</summary>
    private IEnumerable<Welririx.Stubs.StandInApplet> OpenStandIns()
    {
      foreach (VisualApplet a in Host.Opened)
        Record.Views["si:" + a.AppletID] = "";
      foreach (string k in Record.Views.Keys.Where(k => k.StartsWith("si:")).ToList())
      {
        Welririx.Stubs.StandInApplet s = Host.Get(k.Substring(3)) as Welririx.Stubs.StandInApplet;
        if (s == null)
          Record.Views.Remove(k);
        else
          yield return s;
      }
    }
  }

  internal interface IValueControl
  {
    object ReadValue(System.Collections.Specialized.NameValueCollection form);
    void WriteValue(object value);
  }

  /// <summary>Base of the stand-in controls: a stable client id and state kept for the page.</summary>
  public abstract class WebControlBase : Control
  {
    public override string ClientID
    {
      get
      {
        List<string> parts = new List<string> { ID };
        for (Control c = NamingContainer; c != null && !(c is System.Web.UI.Page); c = c.NamingContainer)
          parts.Insert(0, c.ID);
        return string.Join("_", parts);
      }
    }

    internal Page WPage { get { return base.Page as Page; } }
    internal Hashtable Bag { get { return WPage == null || WPage.Host == null ? new Hashtable() : WPage.Bag(this); } }
    internal string Owner { get { return WPage == null ? "" : WPage.OwnerOf(this); } }
    public string ServerRule { get; set; }
    public string Text { get; set; }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (Bag["removed"] != null)
        Visible = false;
    }

    /// <summary>A control removed from the page stays removed on later requests.</summary>
    protected override void RemovedControl(Control c)
    {
      if (c is WebControlBase && c.ID != null && WPage != null && WPage.Host != null)
        WPage.Record.State["ctl:" + ClientID.Substring(0, ClientID.Length - ID.Length) + c.ID] = new Hashtable { { "removed", true } };
      base.RemovedControl(c);
    }

    protected void Tag(HtmlTextWriter w, string tag, string cssClass)
    {
      w.Write("<{0} id=\"{1}\" class=\"{2}\">", tag, Html.A(ClientID), cssClass);
    }

    protected void Wrap(HtmlTextWriter w, string tag, string cssClass)
    {
      Tag(w, tag, cssClass);
      RenderChildren(w);
      w.Write("</{0}>", tag);
    }
  }

  public class Label : WebControlBase
  {
    protected override void Render(HtmlTextWriter w) { Tag(w, "span", "label"); w.Write(Html.E(Text)); w.Write("</span>"); }
  }

  public class EditBox : WebControlBase, IValueControl
  {
    public object ReadValue(System.Collections.Specialized.NameValueCollection form)
    {
      if (form != null && form[ClientID] != null)
        Text = form[ClientID];
      return Text ?? "";
    }

    public void WriteValue(object value) { Text = Convert.ToString(value); }

    /// <summary>Kept between requests, as view state is off.</summary>
    public override bool Visible { get { return base.Visible; } set { base.Visible = value; Bag["visible"] = value; } }

    protected override void Render(HtmlTextWriter w)
    {
      if (!(Bag["visible"] as bool? ?? true))
        return;
      w.Write("<label class=\"editbox\">{0} <input type=\"text\" name=\"{1}\" id=\"{1}\" value=\"{2}\"/></label>", Html.E(Caption ?? ID), Html.A(ClientID), Html.A(Text));
    }

    public string Caption { get; set; }
  }

  public class CheckBox : WebControlBase, IValueControl
  {
    private bool? _visible;
    public bool Checked { get; set; }
    public bool IsVisible { set { _visible = value; Bag["visible"] = value; } }

    public object ReadValue(System.Collections.Specialized.NameValueCollection form)
    {
      if (form != null)
        Checked = form[ClientID] != null;
      return Checked;
    }

    public void WriteValue(object value) { Checked = (bool)value; }

    protected override void Render(HtmlTextWriter w)
    {
      if (!(_visible ?? (Bag["visible"] as bool? ?? true)))
        return;
      w.Write("<label class=\"checkbox\"><input type=\"checkbox\" name=\"{0}\" id=\"{0}\" value=\"on\"{1}/> {2}</label>", Html.A(ClientID), Checked ? " checked" : "", Html.E(Text));
    }
  }

  public class DropDownItem
  {
    public DropDownItem(string text, string value, string iconUrl)
    {
      Text = text;
      Value = value;
    }

    public string Text { get; private set; }
    public string Value { get; private set; }
  }

  public class DropDownBox : WebControlBase, IValueControl
  {
    private List<DropDownItem> Items
    {
      get { return (Bag["items"] as List<DropDownItem>) ?? (List<DropDownItem>)(Bag["items"] = new List<DropDownItem>()); }
    }

    public void AddItem(DropDownItem item) { Items.Add(item); }
    public string SelectedItem { get { return Bag["selected"] as string; } set { Bag["selected"] = value; } }

    public object ReadValue(System.Collections.Specialized.NameValueCollection form)
    {
      if (form != null && form[ClientID] != null)
        SelectedItem = form[ClientID];
      return SelectedItem;
    }

    public void WriteValue(object value) { SelectedItem = (string)value; }

    protected override void Render(HtmlTextWriter w)
    {
      w.Write("<select name=\"{0}\" id=\"{0}\" onchange=\"return wx('{1}','','{2}')\">", Html.A(ClientID), Html.Js(ServerRule), Html.Js(Owner));
      foreach (DropDownItem i in Items)
        w.Write("<option value=\"{0}\"{1}>{2}</option>", Html.A(i.Value), i.Value == SelectedItem ? " selected" : "", Html.E(i.Text));
      w.Write("</select>");
    }
  }

  public class MenuCommand
  {
    public MenuCommand(string displayText, string serverRuleName)
    {
      DisplayText = displayText;
      ServerRuleName = serverRuleName;
    }

    public string DisplayText { get; private set; }
    public string ServerRuleName { get; private set; }
    public string ServerRuleParameter { get; set; }
  }

  public class TreeNodeWeb
  {
    public TreeNodeWeb() : this(null, null) { }

    public TreeNodeWeb(string nodeId, string displayText)
    {
      NodeId = nodeId;
      DisplayText = displayText;
      MightHaveChildren = true;
      ContextMenu = new List<MenuCommand>();
      Children = new List<TreeNodeWeb>();
    }

    public string NodeId { get; set; }
    public string DisplayText { get; set; }
    public string IconUrl { set { } }
    public bool MightHaveChildren { get; set; }
    public bool IsSortedByText { get; set; }
    public bool HasCheckBox { get; set; }
    public IList<MenuCommand> ContextMenu { get; private set; }
    public IList<TreeNodeWeb> Children { get; internal set; }
  }

  /// <summary>The value of a tree: the node acted on and the checked nodes.</summary>
  public class TreeSelectionState
  {
    public string ActionNodeId { get; internal set; }
    public IList<string> CheckedNodeIds { get; internal set; }
  }

  public class Tree : WebControlBase, IValueControl
  {
    internal TreeNodeWeb Top
    {
      get { return (Bag["top"] as TreeNodeWeb) ?? (TreeNodeWeb)(Bag["top"] = new TreeNodeWeb("Root", null)); }
    }

    internal static TreeNodeWeb Find(TreeNodeWeb node, string id, out TreeNodeWeb parent)
    {
      parent = null;
      foreach (TreeNodeWeb c in node.Children)
      {
        if (c.NodeId == id)
        {
          parent = node;
          return c;
        }
        TreeNodeWeb found = Find(c, id, out parent);
        if (found != null)
          return found;
      }
      return null;
    }

    internal TreeNodeWeb Find(string id)
    {
      TreeNodeWeb parent;
      return id == "Root" ? Top : Find(Top, id, out parent);
    }

    public object ReadValue(System.Collections.Specialized.NameValueCollection form)
    {
      TreeSelectionState state = new TreeSelectionState { CheckedNodeIds = new List<string>() };
      if (form != null)
      {
        if (form["__tree"] == ClientID)
          Bag["action"] = form["__node"];
        state.CheckedNodeIds = (form.GetValues(ClientID + "$c") ?? new string[0]).ToList();
      }
      state.ActionNodeId = Bag["action"] as string;
      return state;
    }

    public void WriteValue(object value) { }

    protected override void Render(HtmlTextWriter w)
    {
      Tag(w, "div", "tree");
      RenderNodes(w, Top, (IList<string>)((TreeSelectionState)WPage.ControlValues[ClientID] ?? new TreeSelectionState()).CheckedNodeIds ?? new List<string>());
      w.Write("</div>");
    }

    private void RenderNodes(HtmlTextWriter w, TreeNodeWeb parent, IList<string> check)
    {
      IEnumerable<TreeNodeWeb> nodes = parent.IsSortedByText ? parent.Children.OrderBy(n => n.DisplayText) : (IEnumerable<TreeNodeWeb>)parent.Children;
      if (!nodes.Any())
        return;
      string extra = ",'" + Html.Js(ClientID) + "','{0}'";
      w.Write("<ul>");
      foreach (TreeNodeWeb n in nodes)
      {
        string x = string.Format(extra, Html.Js(n.NodeId));
        w.Write("<li class=\"node\" data-node=\"{0}\">", Html.A(n.NodeId));
        if (n.HasCheckBox)
          w.Write("<input type=\"checkbox\" name=\"{0}$c\" value=\"{1}\"{2}/>", Html.A(ClientID), Html.A(n.NodeId), check.Contains(n.NodeId) ? " checked" : "");
        if (n.MightHaveChildren && n.Children.Count == 0)
          w.Write(Html.Post("+", "OnTreeNodeOpen", "", Owner, x));
        w.Write(Html.Post(n.DisplayText, "OnTreeSelect", "", Owner, x));
        foreach (MenuCommand m in n.ContextMenu)
          w.Write(" <span class=\"menu\">" + Html.Post(m.DisplayText, m.ServerRuleName, m.ServerRuleParameter, Owner, x) + "</span>");
        RenderNodes(w, n, check);
        w.Write("</li>");
      }
      w.Write("</ul>");
    }
  }

  /// <summary>The value of a grid: its data.</summary>
  public class GridState
  {
    public DataTable Table { get; internal set; }

    public Result AddData(DataTable table, bool b)
    {
      Table = table;
      return Result.Success;
    }

    internal bool Stale;

    public Result Refresh(bool b)
    {
      Stale = true;
      return Result.Success;
    }
  }

  public class GridColumn : WebControlBase
  {
    public string Field { get; set; }
    public string Header { get; set; }
  }

  /// <summary>
  /// A table whose columns are the GridColumns of its markup, bound to the DataTable given by
  /// State.AddData or to the CompList collection named by CompList.
  /// </summary>
  public class Grid : WebControlBase, IValueControl
  {
    public string CompList { get; set; }
    public GridState State { get { return (Bag["state"] as GridState) ?? (GridState)(Bag["state"] = new GridState()); } }
    public object ReadValue(System.Collections.Specialized.NameValueCollection form) { return State; }
    public void WriteValue(object value) { }

    private IEnumerable<GridColumn> Columns { get { return Controls.OfType<GridColumn>(); } }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      if (CompList == null)
        return;
      VisualApplet applet = WPage.Host.Get(Owner);
      IComponentCollection items = applet == null || applet.CompListInternal == null ? null : applet.CompListInternal.GetByID(CompList) as IComponentCollection;
      if (items == null || (items.Count == 0 && State.Table != null && !State.Stale))
        return;
      DataTable t = new DataTable();
      foreach (GridColumn c in Columns)
        t.Columns.Add(c.ID, typeof(object));
      foreach (IComponent item in items)
        t.Rows.Add(Columns.Select(c => Value(item, c.Field ?? c.ID)).ToArray());
      State.AddData(t, true);
      State.Stale = false;
    }

    private static object Value(IComponent item, string path)
    {
      try
      {
        object v = item.GetProperty(path);
        return v is IComponent comp ? comp.PrimaryKey : v;
      }
      catch (Exception)
      {
        return null;
      }
    }

    protected override void Render(HtmlTextWriter w)
    {
      Tag(w, "table", "grid");
      w.Write("<tr>");
      foreach (GridColumn c in Columns)
        w.Write("<th data-col=\"{0}\">{1}</th>", Html.A(c.ID), Html.E(c.Header ?? c.ID));
      w.Write("</tr>");
      DataTable t = State.Table;
      if (t != null)
        foreach (DataRow r in t.Rows)
        {
          w.Write("<tr class=\"row\">");
          foreach (GridColumn c in Columns)
          {
            object v = t.Columns.Contains(c.ID) ? r[c.ID] : null;
            string text = v is DateTime d ? (d == NullDefault.DateTimeDefault ? "" : d.ToShortDateString()) : Convert.ToString(v is DBNull ? null : v);
            w.Write("<td data-col=\"{0}\">{1}</td>", Html.A(c.ID), c.ServerRule != null && text != "" ? Html.Post(text, c.ServerRule, text, Owner, null) : Html.E(text));
          }
          w.Write("</tr>");
        }
      w.Write("</table>");
    }
  }

  public class GroupBox : WebControlBase
  {
    internal string Message { get { return Bag["msg"] as string; } set { Bag["msg"] = value; } }

    protected override void Render(HtmlTextWriter w)
    {
      Tag(w, "fieldset", "groupbox");
      if (Text != null)
        w.Write("<legend>{0}</legend>", Html.E(Text));
      if (Message != null)
        w.Write("<div class=\"validation\">{0}</div>", Html.E(Message));
      Message = null;
      RenderChildren(w);
      w.Write("</fieldset>");
    }
  }

  public class Splitter : WebControlBase
  {
    protected override void Render(HtmlTextWriter w) { Wrap(w, "div", "splitter"); }
  }

  public class NavigationBar : WebControlBase
  {
    protected override void Render(HtmlTextWriter w) { Wrap(w, "div", "navigationbar"); }
  }

  public class UserControlContainer : WebControlBase
  {
    protected override void Render(HtmlTextWriter w) { Wrap(w, "div", "container"); }
  }

  public class TabPage : WebControlBase
  {
    public void LoadContent(string url)
    {
      WPage.Record.Views["tab:" + ClientID] = url;
      Controls.Clear();
      Control view = Page.LoadControl(url);
      view.ID = "c" + ID;
      Controls.Add(view);
    }

    protected override void Render(HtmlTextWriter w)
    {
      TabPane pane = (TabPane)Parent;
      w.Write("<div id=\"{0}\" class=\"tabpage\"{1}>", Html.A(ClientID), pane.Current == this ? "" : " style=\"display:none\"");
      RenderChildren(w);
      w.Write("</div>");
    }
  }

  public class TabPane : WebControlBase
  {
    public TabPage Current
    {
      get
      {
        List<TabPage> pages = Controls.OfType<TabPage>().ToList();
        return pages.FirstOrDefault(p => p.ID == Bag["current"] as string) ?? pages.FirstOrDefault();
      }
      set { Bag["current"] = value.ID; }
    }

    protected override void Render(HtmlTextWriter w)
    {
      Tag(w, "div", "tabpane");
      w.Write("<div class=\"tabs\">");
      foreach (TabPage p in Controls.OfType<TabPage>())
        w.Write("<a href=\"#\" class=\"tab{2}\" onclick=\"var d=document.querySelectorAll('#{0}>.tabpage');for(var i=0;i<d.length;i++)d[i].style.display=d[i].id=='{1}'?'':'none';return false;\">{3}</a> ",
          Html.A(ClientID), Html.A(p.ClientID), p == Current ? " current" : "", Html.E(p.Text));
      w.Write("</div>");
      RenderChildren(w);
      w.Write("</div>");
    }
  }

  /// <summary>A toolbar button that posts its server rule; the action button also lists menu items.</summary>
  public class Button : WebControlBase
  {
    internal bool Disabled { get { return Bag["disabled"] as bool? ?? false; } set { Bag["disabled"] = value; } }
    internal List<MenuCommand> Items { get { return Bag["items"] as List<MenuCommand>; } set { Bag["items"] = value; } }

    protected override void Render(HtmlTextWriter w)
    {
      Tag(w, "span", Disabled ? "button disabled" : "button");
      if (Disabled)
        w.Write("<button type=\"button\" disabled>{0}</button>", Html.E(Text));
      else if (ServerRule != null)
        w.Write("<button type=\"button\" onclick=\"return wx('{1}','','{2}')\">{0}</button>", Html.E(Text), Html.Js(ServerRule), Html.Js(Owner));
      else
        w.Write("<b>{0}</b>", Html.E(Text));
      if (!Disabled && Items != null)
        foreach (MenuCommand m in Items)
          w.Write(" <span class=\"menu\">" + Html.Post(m.DisplayText, m.ServerRuleName, m.ServerRuleParameter, Owner, null) + "</span>");
      w.Write("</span>");
    }
  }

  /// <summary>
  /// Stand-in for the map drawer: its tools call the browser's handlers with the records checked
  /// in the tree, loaded, in a ComponentList.
  /// </summary>
  public class MapDrawer : WebControlBase
  {
    private static readonly string[] _tools =
    {
      "OnSelectFromMapDrawer", "OpenMapWindow", "OnCreateGroupProject", "OnCreateAssetGroup", "OnCreateWorkOrder",
      "OnCreateSingleBuildingApplication", "OnCreateMultipleBuildingApplications", "OnCreateSinglePlanningApplications",
      "OnCreateMultiplePlanningApplications", "OnCreateSingleProjectApplications", "OnCreateMultipleProjectApplications",
      "OnCreateSingleUseApplication", "OnCreateMultipleUseApplications", "OnCreateSingleCase", "OnCreateMultipleCases",
      "OnCreateSingleLicense", "OnCreateMultipleLicenses", "OnCreateSingleBuildingApplicationNewWindow",
      "OnCreateMultipleBuildingApplicationsNewWindow", "OnCreateSinglePlanningApplicationNewWindow",
      "OnCreateMultiplePlanningApplicationsNewWindow", "OnCreateSingleProjectApplicationNewWindow",
      "OnCreateMultipleProjectApplicationsNewWindow", "OnCreateSingleUseApplicationNewWindow",
      "OnCreateMultipleUseApplicationsNewWindow", "OnCreateSingleCaseNewWindow", "OnCreateMultipleCasesNewWindow",
      "OnCreateSingleLicenseNewWindow", "OnCreateMultipleLicensesNewWindow",
    };

    internal string DrawerId { get { return Bag["drawer"] as string; } set { Bag["drawer"] = value; } }
    internal string ButtonId { get { return Bag["button"] as string; } set { Bag["button"] = value; } }

    /// <summary>The drawer offers its tools while the browser has set its id and its button is enabled.</summary>
    private bool On
    {
      get
      {
        Button button = ButtonId == null ? null : WPage.FindByClientId(ButtonId) as Button;
        return DrawerId != null && (button == null || !button.Disabled);
      }
    }

    /// <summary>
    /// The records checked in the tree, loaded by the drawer's component moniker; the "__records"
    /// field ("moniker#key, ...") may name others.
    /// </summary>
    internal static ComponentList Selection(Page page)
    {
      ComponentList list = new ComponentList();
      MapDrawer drawer = FindAll<MapDrawer>(page).FirstOrDefault(d => d.On);
      string typed = page.Request.Form["__records"];
      IEnumerable<string> refs = !string.IsNullOrEmpty(typed)
        ? typed.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim())
        : FindAll<Tree>(page).SelectMany(t => ((TreeSelectionState)page.ControlValues[t.ClientID]).CheckedNodeIds)
            .Select(n => (drawer == null ? "" : drawer.DrawerId) + n);
      int i = 0;
      foreach (string r in refs)
      {
        string[] parts = r.Split('#');
        IComponent comp = ComponentFactory.Create(parts[0], StandInUser.Current);
        if (comp == null)
          continue;
        comp.PrimaryKey = int.Parse(parts[1]);
        comp.LoadByKey();
        list.Add(comp, (i++).ToString());
      }
      return list;
    }

    internal static IEnumerable<T> FindAll<T>(Control root) where T : Control
    {
      if (root is T t)
        yield return t;
      foreach (Control c in root.Controls)
        foreach (T found in FindAll<T>(c))
          yield return found;
    }

    protected override void Render(HtmlTextWriter w)
    {
      Tag(w, "div", "mapdrawer");
      if (On)
      {
        w.Write("<label>Other records <input type=\"text\" name=\"__records\" id=\"__records\"/></label>");
        foreach (string tool in _tools)
          w.Write(" <span class=\"tool\">" + Html.Post(tool, tool, tool == "OpenMapWindow" ? "ShowSelection" : "", Owner, null) + "</span>");
      }
      w.Write("</div>");
    }
  }

  /// <summary>Base of the client commands that Page.AddCommand applies before the page renders.</summary>
  public abstract class ClientCommand
  {
    internal abstract void Apply(Page page);

    internal static T Find<T>(Page page, string clientId) where T : Control
    {
      return page.FindByClientId(clientId) as T;
    }
  }

  public class CmdRenderScript : ClientCommand
  {
    private readonly string _script;
    public CmdRenderScript(string script) { _script = script; }
    internal override void Apply(Page page) { page.Script.Append(_script); }
  }

  public class CmdSetInternalButtonDisabled : ClientCommand
  {
    private readonly string _id;
    private readonly bool _disabled;
    public CmdSetInternalButtonDisabled(string buttonId, bool disabled) { _id = buttonId; _disabled = disabled; }
    internal override void Apply(Page page) { Button b = Find<Button>(page, _id); if (b != null) b.Disabled = _disabled; }
  }

  public class CmdSetActionButtonMenuItems : ClientCommand
  {
    private readonly string _id;
    private readonly List<MenuCommand> _items = new List<MenuCommand>();
    public CmdSetActionButtonMenuItems(string buttonId, bool a, bool b) { _id = buttonId; }
    public void AddMenuItem(MenuCommand item) { _items.Add(item); }
    internal override void Apply(Page page) { Button b = Find<Button>(page, _id); if (b != null) b.Items = _items; }
  }

  public class CmdSetMapDrawerID : ClientCommand
  {
    private readonly string _button, _drawer;
    public CmdSetMapDrawerID(string buttonId, string mapDrawerId, bool b, IUser user) { _button = buttonId; _drawer = mapDrawerId; }

    internal override void Apply(Page page)
    {
      foreach (MapDrawer d in MapDrawer.FindAll<MapDrawer>(page))
      {
        d.DrawerId = _drawer;
        d.ButtonId = _button;
      }
    }
  }

  /// <summary>A command on one node of a tree.</summary>
  public abstract class TreeNodeCommand : ClientCommand
  {
    private readonly string _tree, _node;
    protected TreeNodeCommand(string treeClientId, string nodeId) { _tree = treeClientId; _node = nodeId; }
    internal abstract void Apply(TreeNodeWeb node);

    internal override void Apply(Page page)
    {
      TreeNodeWeb n = Find<Tree>(page, _tree).Find(_node);
      if (n != null)
        Apply(n);
    }
  }

  public class CmdResetNode : TreeNodeCommand
  {
    public CmdResetNode(string treeClientId, string nodeId) : base(treeClientId, nodeId) { }
    internal override void Apply(TreeNodeWeb node) { node.Children.Clear(); }
  }

  public class CmdAddTreeNode : ClientCommand
  {
    private readonly string _tree, _parent;
    private readonly TreeNodeWeb _node;
    public CmdAddTreeNode(string treeClientId, string parentNodeId, TreeNodeWeb node) { _tree = treeClientId; _parent = parentNodeId; _node = node; }

    internal override void Apply(Page page)
    {
      TreeNodeWeb parent = Find<Tree>(page, _tree).Find(_parent);
      if (parent != null)
        parent.Children.Add(_node);
    }
  }

  public class CmdNoMoreTreeNodes : TreeNodeCommand
  {
    public CmdNoMoreTreeNodes(string treeClientId, string nodeId) : base(treeClientId, nodeId) { }
    internal override void Apply(TreeNodeWeb node) { node.MightHaveChildren = false; }
  }

  public class CmdTreeResetStateChangeList : ClientCommand
  {
    private readonly string _tree;
    public CmdTreeResetStateChangeList(string treeClientId) { _tree = treeClientId; }
    internal override void Apply(Page page) { Find<Tree>(page, _tree).Bag.Remove("action"); }
  }

  public class CmdTreeReplaceNode : ClientCommand
  {
    private readonly string _tree, _node;
    private readonly TreeNodeWeb _new;
    public CmdTreeReplaceNode(string treeClientId, string nodeId, TreeNodeWeb node) { _tree = treeClientId; _node = nodeId; _new = node; }

    internal override void Apply(Page page)
    {
      TreeNodeWeb parent;
      TreeNodeWeb old = Tree.Find(Find<Tree>(page, _tree).Top, _node, out parent);
      if (old == null)
        return;
      _new.Children = old.Children;
      parent.Children[parent.Children.IndexOf(old)] = _new;
    }
  }

  public class CmdSetControlAttribute : ClientCommand
  {
    private readonly string _id, _attribute;
    private readonly bool _value;
    public CmdSetControlAttribute(string clientId, string attribute, bool value) { _id = clientId; _attribute = attribute; _value = value; }

    internal override void Apply(Page page)
    {
      Control c = page.FindByClientId(_id);
      if (c != null && _attribute == "visible")
        c.Visible = _value;
    }
  }

  public class CmdSetFocus : ClientCommand
  {
    private readonly string _id;
    public CmdSetFocus(string clientId) { _id = clientId; }
    internal override void Apply(Page page) { page.Script.AppendFormat("var e=document.getElementById('{0}');if(e)e.focus();", Html.Js(_id)); }
  }

  public class CmdSetValidationMsg : ClientCommand
  {
    private readonly string _id, _msg;
    public CmdSetValidationMsg(string clientId, string message) { _id = clientId; _msg = message; }
    internal override void Apply(Page page) { GroupBox g = Find<GroupBox>(page, _id); if (g != null) g.Message = _msg; }
  }

  /// <summary>Shows the tab page of the pane whose text is tabId.</summary>
  public class CmdSetCurrentTab : ClientCommand
  {
    private readonly string _pane, _tab;
    public CmdSetCurrentTab(string tabPaneId, string tabId) { _pane = tabPaneId; _tab = tabId; }

    internal override void Apply(Page page)
    {
      TabPane pane = Find<TabPane>(page, _pane);
      TabPage tab = pane == null ? null : pane.Controls.OfType<TabPage>().FirstOrDefault(p => p.Text == _tab || p.ID == _tab);
      if (tab != null)
        pane.Current = tab;
    }
  }
}
