// Stand-in for the applet framework (Welririx.Core): applets, their state kept in the ASP.NET
// session between requests, child applets, CompList, and the calls between applets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Xml;
using Page = Welririx.UI.Web.Controls.Page;
using Welririx.Core.Business;
using Welririx.Core.User;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web.Events
{
  public delegate Welririx.Core.Result EventDelegate(params object[] args);
}

namespace Welririx.Core
{
  /// <summary>What the session keeps of one applet between requests.</summary>
  public class AppletRecord
  {
    public string Id, Moniker, ParentId, ReturnHandler, ContainerClientId, ViewUrl, Method;
    public bool Loaded, Window;
    public object[] Args;
    public readonly List<VisualDelegate> Children = new List<VisualDelegate>();
    public readonly Hashtable State = new Hashtable();
    /// <summary>CompList in its order: a moniker string (created anew each request) or the component.</summary>
    public readonly OrderedDictionary Comps = new OrderedDictionary();
    public readonly Dictionary<string, string> Views = new Dictionary<string, string>();
  }

  public class VisualDelegate
  {
    public VisualDelegate(string appletId, string moniker, string containerClientId)
    {
      AppletID = appletId;
      Moniker = moniker;
    }

    public string AppletID { get; private set; }
    public string Moniker { get; private set; }
  }

  public class VisualContext
  {
    public VisualContext(object a, Page page, object c, string appletId, string moniker, object data)
    {
      Page = page;
      AppletID = appletId;
      Data = data;
    }

    public Page Page { get; private set; }
    public string AppletID { get; private set; }
    public object Data { get; private set; }

    /// <summary>The values of the page's input controls, keyed by client id.</summary>
    public IDictionary ControlValues { get { return Page == null ? new Hashtable() : Page.ControlValues; } }
  }

  public static class Converter
  {
    public static int CastToInt(object value)
    {
      return Convert.ToInt32(value);
    }
  }

  /// <summary>The components an applet works on, by id.</summary>
  public class ComponentList : IEnumerable
  {
    private readonly OrderedDictionary _items = new OrderedDictionary();
    private readonly AppletRecord _record;

    public ComponentList() { }

    internal ComponentList(AppletRecord record)
    {
      _record = record;
      foreach (DictionaryEntry e in record.Comps)
        _items[e.Key] = e.Value is string ? ComponentFactory.Create((string)e.Value, StandInUser.Current) : e.Value;
    }

    public void Add(string moniker, string id)
    {
      _items[id] = ComponentFactory.Create(moniker, StandInUser.Current);
      if (_record != null)
        _record.Comps[id] = moniker;
    }

    public void Add(IComponent component, string id)
    {
      _items[id] = component;
      if (_record != null)
        _record.Comps[id] = component;
    }

    public IComponent GetByID(string id) { return _items[id] as IComponent; }
    public T GetById<T>(string id) { return _items[id] is T ? (T)_items[id] : default(T); }

    public void RemoveByID(string id)
    {
      _items.Remove(id);
      if (_record != null)
        _record.Comps.Remove(id);
    }

    public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
  }

  /// <summary>The applets of one request: the session's records, the live instances and the page.</summary>
  public class AppletHost
  {
    private readonly Dictionary<string, VisualApplet> _live = new Dictionary<string, VisualApplet>();
    public readonly List<VisualApplet> Opened = new List<VisualApplet>();
    public readonly List<string> Messages = new List<string>();
    public Page Page;

    public static AppletHost Current
    {
      get
      {
        HttpContext ctx = HttpContext.Current;
        AppletHost host = ctx.Items["Welririx.Host"] as AppletHost;
        if (host == null)
          ctx.Items["Welririx.Host"] = host = new AppletHost();
        return host;
      }
    }

    private static IDictionary Records
    {
      get
      {
        HttpContext ctx = HttpContext.Current;
        IDictionary records = ctx.Session["Welririx.Applets"] as IDictionary;
        if (records == null)
          ctx.Session["Welririx.Applets"] = records = new Hashtable();
        return records;
      }
    }

    public static AppletRecord GetRecord(string id)
    {
      return id == null ? null : Records[id] as AppletRecord;
    }

    public static Type FindType(string moniker)
    {
      if (string.IsNullOrEmpty(moniker))
        return null;
      foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
      {
        Type t = a.GetType(moniker, false);
        if (t != null)
          return t;
      }
      return null;
    }

    /// <summary>An applet of a moniker that is not here is the stand-in for other modules' applets.</summary>
    public static VisualApplet Instantiate(string moniker)
    {
      Type t = FindType(moniker);
      if (t == null || !typeof(VisualApplet).IsAssignableFrom(t))
        return new Welririx.Stubs.StandInApplet();
      return (VisualApplet)Activator.CreateInstance(t);
    }

    /// <summary>Creates a new applet, with its defaults set.</summary>
    public VisualApplet Create(string moniker, string parentId, string returnHandler)
    {
      AppletRecord rec = new AppletRecord { Moniker = moniker, ParentId = parentId, ReturnHandler = returnHandler };
      IDictionary records = Records;
      lock (records)
      {
        int n = (records["#next"] as int? ?? 0) + 1;
        records["#next"] = n;
        rec.Id = n.ToString();
        records[rec.Id] = rec;
      }
      VisualApplet applet = Attach(rec);
      applet.CallSetDefaultValues();
      return applet;
    }

    private VisualApplet Attach(AppletRecord rec)
    {
      VisualApplet applet = Instantiate(rec.Moniker);
      applet.Record = rec;
      applet.Host = this;
      applet.CompListInternal = new ComponentList(rec);
      _live[rec.Id] = applet;
      return applet;
    }

    /// <summary>The live instance of an applet, restored from the session on first use in a request.</summary>
    public VisualApplet Get(string id)
    {
      VisualApplet applet;
      if (_live.TryGetValue(id ?? "", out applet))
        return applet;
      AppletRecord rec = GetRecord(id);
      if (rec == null)
        return null;
      applet = Attach(rec);
      applet.CallRetrieveStateSettings();
      return applet;
    }

    public void Remove(string id)
    {
      AppletRecord rec = GetRecord(id);
      if (rec == null)
        return;
      foreach (VisualDelegate child in rec.Children.ToArray())
        Remove(child.AppletID);
      VisualApplet applet = Get(id);
      applet.CallCleanUpStateSettings();
      _live.Remove(id);
      Records.Remove(id);
    }

    /// <summary>Saves the state of every live applet at the end of the request.</summary>
    public void SaveAll()
    {
      foreach (VisualApplet applet in _live.Values.ToArray())
        if (GetRecord(applet.Record.Id) != null)
          applet.CallSaveStateSettings();
    }

    /// <summary>Calls a public method by name, converting the arguments to its parameter types.</summary>
    public static object Invoke(object target, string method, object[] args)
    {
      args = args ?? new object[0];
      foreach (MethodInfo m in target.GetType().GetMethods().Where(x => x.Name == method).OrderBy(x => Rank(x, args)))
      {
        object[] bound;
        if (TryBind(m.GetParameters(), args, out bound))
          return m.Invoke(target, bound);
      }
      throw new MissingMethodException(target.GetType().FullName, method);
    }

    private static int Rank(MethodInfo m, object[] args)
    {
      ParameterInfo[] ps = m.GetParameters();
      int rank = 0;
      for (int i = 0; i < ps.Length && i < args.Length; i++)
        if (args[i] == null || !ps[i].ParameterType.IsInstanceOfType(args[i]))
          rank++;
      return rank + (ps.Length == 1 && ps[0].ParameterType == typeof(object) ? 1 : 0);
    }

    private static bool TryBind(ParameterInfo[] ps, object[] args, out object[] bound)
    {
      bound = null;
      bool paramsArray = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
      if (paramsArray && !(args.Length == ps.Length && args[args.Length - 1] is object[]))
      {
        object[] head = args.Take(ps.Length - 1).ToArray();
        if (head.Length < ps.Length - 1)
          return false;
        args = head.Concat(new object[] { args.Skip(ps.Length - 1).ToArray() }).ToArray();
      }
      if (ps.Length != args.Length)
        return false;
      bound = new object[args.Length];
      for (int i = 0; i < args.Length; i++)
      {
        object converted;
        if (!TryConvert(args[i], ps[i].ParameterType, out converted))
          return false;
        bound[i] = converted;
      }
      return true;
    }

    public static bool TryConvert(object value, Type type, out object converted)
    {
      converted = value;
      if (value == null)
        return !type.IsValueType;
      if (type.IsInstanceOfType(value))
        return true;
      try
      {
        if (type == typeof(int) || type == typeof(bool) || type == typeof(long) || type == typeof(string))
        {
          converted = Convert.ChangeType(value, type);
          return true;
        }
      }
      catch (FormatException)
      {
      }
      return false;
    }

    /// <summary>Reads a resource string of the site (Strings.resx at the application root).</summary>
    public static string LoadString(string id)
    {
      string path = HttpContext.Current.Server.MapPath("~/Strings.resx");
      if (!File.Exists(path))
        return id;
      XmlDocument doc = new XmlDocument();
      doc.Load(path);
      XmlNode node = doc.SelectSingleNode("/root/data[@name='" + id + "']/value");
      return node == null ? id : node.InnerText;
    }
  }

  /// <summary>Base of all applets.</summary>
  public abstract class VisualApplet
  {
    internal AppletRecord Record;
    internal AppletHost Host;
    internal ComponentList CompListInternal;

    public string AppletID { get { return Record.Id; } }
    public string Moniker { get { return Record.Moniker; } }

    protected virtual string PageUrl { get { return null; } }
    protected string PagePath { get { return "~"; } }
    protected Page Page { get { return Host.Page; } }
    protected VisualContext VContext { get { return new VisualContext(null, Page, null, AppletID, Moniker, null); } }
    protected ComponentList CompList { get { return CompListInternal ?? (CompListInternal = new ComponentList()); } }
    protected IList<VisualDelegate> ChildDelegates { get { return Record.Children; } }
    protected IUser CurrentUser { get { return StandInUser.Current; } }

    public virtual Result InitView() { return Result.Success; }
    protected virtual Result InitialLoad() { return Result.Success; }
    protected virtual Result SetDefaultValues() { return Result.Success; }
    protected virtual Result RetrieveStateSettings() { return Result.Success; }
    protected virtual void SaveStateSettings(bool final) { SaveStateSettings(); }
    protected virtual void SaveStateSettings() { }
    protected virtual void CleanUpStateSettings() { }

    internal Result CallInitialLoad() { Record.Loaded = true; return InitialLoad(); }
    internal void CallSetDefaultValues() { SetDefaultValues(); }
    internal void CallRetrieveStateSettings() { RetrieveStateSettings(); }
    internal void CallSaveStateSettings() { SaveStateSettings(false); }
    internal void CallCleanUpStateSettings() { CleanUpStateSettings(); }

    protected object GetStateValue(string id) { return Record.State[id]; }
    protected void SaveStateValue(string id, object value) { Record.State[id] = value; }
    protected void ClearStateValue(string id) { Record.State.Remove(id); }

    /// <summary>The root of this applet's controls: its own view, or the page.</summary>
    internal Control ViewRoot
    {
      get { return Page == null ? null : (Page.FindView(AppletID) ?? (Control)Page); }
    }

    protected Control FindControl(string id)
    {
      return Page == null ? null : (Page.FindControlDeep(ViewRoot, id) ?? Page.FindControlDeep(Page, id));
    }

    protected string GetDecoratedName(string id)
    {
      Control c = FindControl(id);
      return c == null ? null : c.ClientID;
    }

    protected object GetControlValue(string clientId)
    {
      return clientId == null ? null : Page.ControlValues[clientId];
    }

    protected object GetControlValueContaining(string idPart)
    {
      foreach (DictionaryEntry d in Page.ControlValues)
        if (((string)d.Key).Contains(idPart))
          return d.Value;
      return null;
    }

    protected T GetControlValContaining<T>(string idPart)
    {
      foreach (DictionaryEntry d in Page.ControlValues)
        if (((string)d.Key).Contains(idPart) && d.Value is T)
          return (T)d.Value;
      return default(T);
    }

    protected Result SetControlValue(string clientId, object value)
    {
      return Page.SetControlValue(clientId, value);
    }

    protected IComponent NewComponent(string moniker) { return ComponentFactory.Create(moniker, CurrentUser); }
    protected T NewComponent<T>() { return ComponentFactory.Create<T>(CurrentUser); }

    /// <summary>The applet asks to be shown as the current page.</summary>
    protected Result SetViewPage(string url)
    {
      Record.ViewUrl = url;
      return Result.Success;
    }

    protected Result OpenWindow(string url)
    {
      Record.ViewUrl = url;
      Record.Window = true;
      return Result.Success;
    }

    protected Result OpenModalWindow(string url, int width, int height, string title)
    {
      return OpenWindow(url);
    }

    protected Result SwapView(string containerClientId, string url)
    {
      Page.SetContainerContent(containerClientId, "url:" + url);
      return Result.Success;
    }

    protected Result OpenMessageBox(string message)
    {
      Host.Messages.Add(message);
      return Result.Success;
    }

    protected string LoadLocalString(string id, params object[] args)
    {
      string text = AppletHost.LoadString(id);
      return args == null || args.Length == 0 ? text : string.Format(text, args);
    }

    /// <summary>Opens an applet of its own; a target that asks for a window is shown by the page.</summary>
    protected Result OpenApplet(string moniker, params object[] args)
    {
      return Start(moniker, null, args);
    }

    protected Result CallChildApplet(string moniker, EventDelegate onReturn, params object[] args)
    {
      return Start(moniker, onReturn, args);
    }

    private Result Start(string moniker, EventDelegate onReturn, object[] args)
    {
      VisualApplet target = Host.Create(moniker, AppletID, onReturn == null ? null : onReturn.Method.Name);
      Result result = target.Launch(args);
      Host.Opened.Add(target);
      return result;
    }

    /// <summary>
    /// If args[0] is a string naming a public method of this applet, that method gets the other
    /// args; otherwise InitView(args).
    /// </summary>
    public virtual Result Launch(object[] args)
    {
      args = args ?? new object[0];
      string method = "InitView";
      if (args.Length > 0 && args[0] is string && GetType().GetMethods().Any(m => m.Name == (string)args[0]))
      {
        method = (string)args[0];
        args = args.Skip(1).ToArray();
      }
      Record.Method = method;
      Record.Args = args;
      return (AppletHost.Invoke(this, method, args) as Result) ?? Result.Success;
    }

    /// <summary>Ends this applet and runs its parent's return handler.</summary>
    public Result Return(params object[] values)
    {
      Result result = Result.Success;
      VisualApplet parent = Host.Get(Record.ParentId);
      string handler = Record.ReturnHandler;
      Host.Remove(AppletID);
      if (parent != null && handler != null)
        result = (AppletHost.Invoke(parent, handler, new object[] { values ?? new object[0] }) as Result) ?? result;
      return result;
    }

    protected Result CallStatelessAppletMethod(string moniker, string methodName, params object[] args)
    {
      try
      {
        VisualApplet applet = AppletHost.Instantiate(moniker);
        applet.Host = Host;
        return (AppletHost.Invoke(applet, methodName, args) as Result) ?? Result.Success;
      }
      catch (Exception e)
      {
        return new Result(-1L, ResultSeverity.Exception, e);
      }
    }

    /// <summary>
    /// Adds a child applet shown in a container. Its key is read from this applet's CompList by
    /// the given path ("Item.AddressKey").
    /// </summary>
    protected Result AddChildAppletEx(object a, string moniker, string containerClientId, string compListKey, params object[] args)
    {
      object key = null;
      if (compListKey != null)
      {
        int dot = compListKey.IndexOf('.');
        IComponent comp = CompList.GetByID(dot < 0 ? compListKey : compListKey.Substring(0, dot));
        key = dot < 0 ? comp : comp.GetProperty(compListKey.Substring(dot + 1));
      }
      VisualApplet child = Host.Create(moniker, AppletID, null);
      child.Record.ContainerClientId = containerClientId;
      child.Record.Args = args;
      Record.Children.Add(new VisualDelegate(child.AppletID, moniker, containerClientId));
      ContainedVisualApplet contained = child as ContainedVisualApplet;
      Result result = contained == null ? child.InitView() : contained.InitViewEx(key, containerClientId);
      if (result.IsSuccess && Page != null)
      {
        Page.SetContainerContent(containerClientId, "applet:" + child.AppletID);
        result = child.CallInitialLoad();
      }
      return result;
    }

    protected void RemoveChild(string appletId)
    {
      Record.Children.RemoveAll(d => d.AppletID == appletId);
      if (Page != null)
        Page.DropApplet(appletId);
      Host.Remove(appletId);
    }

    protected VisualDelegate FindChild(string moniker)
    {
      return Record.Children.FirstOrDefault(d => d.Moniker == moniker);
    }

    protected Result GetAppletInstance(out VisualApplet instance, VisualContext ctx)
    {
      instance = Host.Get(ctx.AppletID);
      return instance == null ? Result.NoDataFound : Result.Success;
    }

    /// <summary>Builds the view shown in a container; by default the applet's PageUrl.</summary>
    protected internal virtual Control CreateView(System.Web.UI.Page page)
    {
      return PageUrl == null ? new Control() : page.LoadControl(PageUrl);
    }
  }

  /// <summary>An applet shown inside a container of its parent's page.</summary>
  public abstract class ContainedVisualApplet : VisualApplet
  {
    public virtual Result InitViewEx(object key, string uccid)
    {
      Record.ContainerClientId = uccid;
      return Result.Success;
    }
  }

  /// <summary>Base of the search applets: its form's fields become the query constraints.</summary>
  public abstract class BrowserSearchApplet : ContainedVisualApplet
  {
    public virtual bool OrderByDisplayText { get { return true; } }

    public abstract Result GetSearchParams(Data.DBOperativeCollection select, Data.DBOperativeCollection constraints, Data.DBOperativeCollection joins, bool b);

    /// <summary>Runs the select list with the constraints: one row per record, the values in select order.</summary>
    public virtual Result GetSearchResults(out Data.Paging.DataSetPager result, Data.DBOperativeCollection select, Data.DBOperativeCollection constraints, Data.DBOperativeCollection joins)
    {
      string entity = null;
      foreach (Data.IDOperativeByCommonID op in select)
      {
        entity = op.PropertyPath.Split('.')[0];
        break;
      }
      result = new Data.Paging.DataSetPager(DataStore.Select(entity, select, constraints));
      return Result.Success;
    }
  }
}
