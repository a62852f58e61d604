// Stand-in for the framework's business layer (Welririx.Core.Business): components, collections, the component factory and the stand-in database (stubs/data.xml) with its query engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Welririx.Core.Data;
using Welririx.Core.User;

namespace Welririx.Core.Business
{
  public interface IComponent
  {
    object PrimaryKey { get; set; }
    Result Load();
    Result LoadByKey();
    object GetProperty(string path);
    Result SetProperty(string path, object value);
  }

  public interface IComponentCollection : IComponent, IEnumerable
  {
    int Count { get; }
    IComponent this[int index] { get; }
    IUser UserInfo { get; }
    void Add(IComponent item);
    void Clear();
    Result Load(DBOperativeCollection constraints);
    Result Load(DBOperativeCollection loadFields, DBOperativeCollection constraints, DBOperativeCollection joins, bool distinct, bool useCache, int firstRow, int maxRows);
    Result TryGetTotalCount(bool refresh, out int count);
  }

  public static class ComponentCollectionExtensions
  {
    public static Result TryGetTotalCount(this IComponentCollection c, bool refresh, ref int count)
    {
      count = c.Count;
      return Result.Success;
    }
  }

  public static class NullDefault
  {
    public static DateTime DateTimeDefault { get { return DateTime.MinValue; } }
  }

  /// <summary>A record of the stand-in database. Fields set through SetProperty stay in this instance.</summary>
  public class Component : IComponent
  {
    private string _en;
    private Dictionary<string, object> _rec;
    private readonly Dictionary<string, object> _set = new Dictionary<string, object>();
    private Dictionary<string, Component> _rel;

    internal Ent E { get { return Store.Ents[_en ?? (_en = Store.ByClass(GetType()).N)]; } }
    public IUser UserInfo { get; internal set; }

    internal void Bind(Ent e, Dictionary<string, object> rec, IUser user)
    {
      _en = e.N;
      _rec = rec;
      UserInfo = user;
    }

    public object PrimaryKey
    {
      get { return Raw(E.Key); }
      set { Set(E.Key, value); }
    }

    public virtual Result Load()
    {
      object k = Raw(E.Key);
      Dictionary<string, object> rec;
      if (k == null || !E.ByKey.TryGetValue((int)k, out rec))
        return Result.NoDataFound;
      _rec = rec;
      _set.Clear();
      _rel = null;
      return Result.Success;
    }

    public Result LoadByKey()
    {
      return Load();
    }

    public object GetProperty(string path)
    {
      object cur = this;
      foreach (string seg in path.Split('.'))
      {
        if (cur == null)
          return null;
        Component c = cur as Component;
        cur = c != null ? c.Get(seg) : cur is IComponent ? ((IComponent)cur).GetProperty(seg) : null;
      }
      return cur;
    }

    public Result SetProperty(string path, object value)
    {
      int dot = path.LastIndexOf('.');
      Component c = dot < 0 ? this : GetProperty(path.Substring(0, dot)) as Component;
      if (c == null)
        return new Result(1L, ResultSeverity.Failure, "No record on the path " + path);
      try
      {
        c.Set(path.Substring(dot + 1), value);
        return Result.Success;
      }
      catch (Exception ex)
      {
        return new Result(-1L, ResultSeverity.Error, ex);
      }
    }

    /// <summary>The display text of the record (the entity's fmt template).</summary>
    public string DisplayText { get { return ToString(); } }

    public override string ToString()
    {
      if (E.Fmt == null)
        return Convert.ToString(PrimaryKey);
      string s = Regex.Replace(E.Fmt, @"\{(\w+)\}", m => Convert.ToString(Get(m.Groups[1].Value), CultureInfo.InvariantCulture));
      return Regex.Replace(s, @"\s+", " ").Trim(' ', ',');
    }

    internal object Raw(string n)
    {
      object v;
      if (_set.TryGetValue(n, out v) || (_rec != null && _rec.TryGetValue(n, out v)))
        return v;
      Fld f;
      return E.F.TryGetValue(n, out f) ? f.Def : null;
    }

    internal object Get(string n)
    {
      Fld f;
      if (!E.F.TryGetValue(n, out f))
      {
        PropertyInfo p = GetType().GetProperty(n, BindingFlags.Public | BindingFlags.Instance);
        if (p == null || p.GetIndexParameters().Length > 0)
          throw new ArgumentException("Unknown property " + n + " of " + E.N);
        return p.GetValue(this, null);
      }
      if (f.T == 'l')
      {
        ComponentCollection l = Store.NewCollection(f.To, UserInfo);
        List<Dictionary<string, object>> kids;
        object k = Raw(E.Key);
        if (k != null && f.Kids.TryGetValue((int)k, out kids))
          foreach (Dictionary<string, object> r in kids)
            l.Add(Store.New(f.To, r, UserInfo));
        return l;
      }
      if (f.T != 'r')
        return Raw(n);
      object key = Raw(n);
      Dictionary<string, object> rec;
      if (key == null || !f.To.ByKey.TryGetValue((int)key, out rec))
        return null;
      Component c;
      if (_rel == null)
        _rel = new Dictionary<string, Component>();
      if (!_rel.TryGetValue(n, out c))
        _rel[n] = c = Store.New(f.To, rec, UserInfo);
      return c;
    }

    internal void Set(string n, object v)
    {
      Fld f;
      if (!E.F.TryGetValue(n, out f) || f.T == 'l')
        throw new ArgumentException("Cannot set " + n + " of " + E.N);
      _set[n] = Store.Conv(f.T, f.En, v);
      _rel = null;
    }

    protected object G(string n) { return Get(n); }
    protected string Str(string n) { return Convert.ToString(Get(n), CultureInfo.InvariantCulture); }
    protected int Int(string n) { object v = Get(n); return v == null ? 0 : (int)v; }
    protected bool Bool(string n) { return (Get(n) as bool?) ?? false; }
    protected DateTime? Date(string n) { return (DateTime?)Get(n); }
    protected void Put(string n, object v) { Set(n, v); }
  }

  /// <summary>A list of records. Load() filters on the filter properties that were set; Load(constraints) runs a query.</summary>
  public class ComponentCollection : IComponentCollection
  {
    private string _en;
    private readonly List<IComponent> _items = new List<IComponent>();
    private readonly Dictionary<string, object> _filter = new Dictionary<string, object>();

    internal Ent E { get { return Store.Ents[_en ?? (_en = Store.ByCollection(GetType()).N)]; } }
    public IUser UserInfo { get; internal set; }
    public object PrimaryKey { get; set; }
    public int Count { get { return _items.Count; } }
    public IComponent this[int index] { get { return _items[index]; } }

    internal void Bind(Ent e, IUser user)
    {
      _en = e.N;
      UserInfo = user;
    }

    public void Add(IComponent item) { _items.Add(item); }
    public void Clear() { _items.Clear(); }
    public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }

    public object GetProperty(string path)
    {
      object v;
      return _filter.TryGetValue(path, out v) ? v : null;
    }

    public Result SetProperty(string path, object value)
    {
      Fld f;
      if (!E.F.TryGetValue(path, out f) || f.T == 'l')
        return new Result(1L, ResultSeverity.Failure, "No filter " + path + " on " + E.N);
      _filter[path] = Store.Conv(f.T, f.En, value);
      return Result.Success;
    }

    protected void Filter(string n, object v) { SetProperty(n, v).Assert(); }

    public virtual Result Load()
    {
      DBOperativeCollection ops = new DBOperativeCollection();
      foreach (KeyValuePair<string, object> kv in _filter)
        ops.Add(new IDOperativeByCommonID(null, E.N + "." + kv.Key, kv.Value));
      return Load(ops);
    }

    public Result LoadByKey() { return Load(); }

    public Result Load(DBOperativeCollection constraints)
    {
      _items.Clear();
      foreach (KeyValuePair<Component, Dictionary<string, Component>> m in DataStore.Find(E, constraints, null, UserInfo))
        _items.Add(m.Key);
      return Result.Success;
    }

    public Result Load(DBOperativeCollection loadFields, DBOperativeCollection constraints, DBOperativeCollection joins, bool distinct, bool useCache, int firstRow, int maxRows)
    {
      return Load(constraints);
    }

    public Result TryGetTotalCount(bool refresh, out int count)
    {
      count = Count;
      return Result.Success;
    }
  }

  public static class ComponentFactory
  {
    private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

    public static IComponent Create(string moniker, IUser user)
    {
      Type t;
      lock (_types)
      {
        if (!_types.TryGetValue(moniker, out t))
        {
          t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(moniker, false)).FirstOrDefault(x => x != null);
          _types[moniker] = t = t != null && typeof(IComponent).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface ? t : null;
        }
      }
      return t == null ? null : (IComponent)Init(Activator.CreateInstance(t), user);
    }

    /// <summary>For an interface, the concrete stand-in class implementing it (the one named like it, without the I, first).</summary>
    public static T Create<T>(IUser user)
    {
      Type t = typeof(T);
      if (t.IsInterface || t.IsAbstract)
      {
        Type[] all = typeof(ComponentFactory).Assembly.GetTypes().Where(x => t.IsAssignableFrom(x) && !x.IsAbstract && !x.IsInterface).ToArray();
        t = all.FirstOrDefault(x => "I" + x.Name == typeof(T).Name) ?? all.FirstOrDefault();
        if (t == null)
          throw new ArgumentException("No stand-in class implements " + typeof(T).FullName);
      }
      return (T)Init(Activator.CreateInstance(t), user);
    }

    private static object Init(object o, IUser user)
    {
      if (o is Component)
        ((Component)o).UserInfo = user;
      if (o is ComponentCollection)
        ((ComponentCollection)o).UserInfo = user;
      return o;
    }
  }

  /// <summary>Queries over the stand-in database, for the framework's search applets.</summary>
  public static class DataStore
  {
    /// <summary>One row per matching record; a column per select path (bool as "Y"/"N", relation as its key, null as DBNull).</summary>
    public static DataTable Select(string entity, DBOperativeCollection select, DBOperativeCollection constraints)
    {
      Ent e = Store.Ents[entity];
      List<IDOperativeByCommonID> cols = select == null ? new List<IDOperativeByCommonID>() : Flatten(select).ToList();
      DataTable t = new DataTable(entity);
      foreach (IDOperativeByCommonID c in cols)
      {
        string name = c.PropertyPath;
        for (int i = 2; t.Columns.Contains(name); i++)
          name = c.PropertyPath + "#" + i;
        t.Columns.Add(name, typeof(object));
      }
      foreach (KeyValuePair<Component, Dictionary<string, Component>> m in Find(e, constraints, cols.Select(c => c.PropertyPath), null))
      {
        object[] row = new object[cols.Count];
        for (int i = 0; i < row.Length; i++)
        {
          object v = Walk(m.Key, Rel(e, cols[i].PropertyPath), m.Value, false);
          row[i] = v == null ? DBNull.Value : v is bool ? ((bool)v ? "Y" : "N") : v is IComponent ? ((IComponent)v).PrimaryKey : v;
        }
        t.Rows.Add(row);
      }
      return t;
    }

    internal static IEnumerable<IDOperativeByCommonID> Flatten(DBOperativeCollection ops)
    {
      foreach (DBOperative o in ops)
      {
        IDOpNestCollection n = o as IDOpNestCollection;
        foreach (IDOperativeByCommonID x in n != null ? Flatten(n.Operatives) : new[] { (IDOperativeByCommonID)o })
          yield return x;
      }
    }

    /// <summary>
    /// Records of e that satisfy the constraints, each with the to-many bindings that satisfied them: conditions
    /// through the same to-many relation must hold for one related record, as in one SQL join.
    /// </summary>
    internal static IEnumerable<KeyValuePair<Component, Dictionary<string, Component>>> Find(Ent e, DBOperativeCollection where, IEnumerable<string> extra, IUser user)
    {
      IEnumerable<string> paths = (where == null ? Enumerable.Empty<string>() : Flatten(where).Select(o => o.PropertyPath)).Concat(extra ?? Enumerable.Empty<string>());
      List<string> pre = paths.SelectMany(p => ListPrefixes(e, Rel(e, p))).Distinct().OrderBy(p => p.Count(ch => ch == '.')).ToList();
      foreach (Dictionary<string, object> rec in e.Rows)
      {
        Component c = Store.New(e, rec, user);
        Dictionary<string, Component> b = new Dictionary<string, Component>();
        if (Bind(c, pre, 0, b, where))
          yield return new KeyValuePair<Component, Dictionary<string, Component>>(c, b);
      }
    }

    private static string[] Rel(Ent e, string path)
    {
      string[] s = path.Split('.');
      return s[0] == e.N ? s.Skip(1).ToArray() : s;
    }

    private static IEnumerable<string> ListPrefixes(Ent e, string[] segs)
    {
      for (int i = 0; i < segs.Length && e != null; i++)
      {
        Fld f;
        if (!e.F.TryGetValue(segs[i], out f))
          yield break;
        if (f.T == 'l')
          yield return string.Join(".", segs, 0, i + 1);
        e = f.To;
      }
    }

    private static bool Bind(Component root, List<string> pre, int i, Dictionary<string, Component> b, DBOperativeCollection where)
    {
      if (i == pre.Count)
        return where == null || Eval(root, where, Concatinator.AND, b);
      string[] segs = pre[i].Split('.');
      Component parent = segs.Length == 1 ? root : Walk(root, segs.Take(segs.Length - 1).ToArray(), b, true) as Component;
      IComponentCollection kids = parent == null ? null : parent.Get(segs[segs.Length - 1]) as IComponentCollection;
      if (kids == null || kids.Count == 0)
      {
        b[pre[i]] = null;
        return Bind(root, pre, i + 1, b, where);
      }
      foreach (Component k in kids)
      {
        b[pre[i]] = k;
        if (Bind(root, pre, i + 1, b, where))
          return true;
      }
      return false;
    }

    /// <summary>The value at the path; a path ending on a relation gives the related key (or the record when asComponent).</summary>
    private static object Walk(Component cur, string[] segs, Dictionary<string, Component> b, bool asComponent)
    {
      if (segs.Length == 0)
        return asComponent ? cur : cur.PrimaryKey;
      for (int i = 0; i < segs.Length; i++)
      {
        if (cur == null)
          return null;
        Fld f;
        cur.E.F.TryGetValue(segs[i], out f);
        bool last = i == segs.Length - 1;
        if (f != null && f.T == 'l')
        {
          Component k;
          b.TryGetValue(string.Join(".", segs, 0, i + 1), out k);
          cur = k;
          if (last)
            return cur == null ? null : asComponent ? cur : cur.PrimaryKey;
        }
        else if (last)
          return f != null && f.T == 'r' && !asComponent ? cur.Raw(segs[i]) : cur.Get(segs[i]);
        else
          cur = cur.Get(segs[i]) as Component;
      }
      return null;
    }

    /// <summary>Left to right: a nest's first Concatinator joins its operatives, its second joins it to what follows (None: AND).</summary>
    private static bool Eval(Component root, DBOperativeCollection ops, Concatinator dflt, Dictionary<string, Component> b)
    {
      bool? acc = null;
      Concatinator join = dflt;
      foreach (DBOperative o in ops)
      {
        IDOpNestCollection n = o as IDOpNestCollection;
        IDOperativeByCommonID p = o as IDOperativeByCommonID;
        bool v = n != null
          ? Eval(root, n.Operatives, n.Inner == Concatinator.None ? Concatinator.AND : n.Inner, b)
          : !p.IsCondition || Test(Walk(root, Rel(root.E, p.PropertyPath), b, false), p.Operator, p.Value);
        acc = acc == null ? v : join == Concatinator.OR ? acc.Value || v : acc.Value && v;
        join = n != null && n.Outer != Concatinator.None ? n.Outer : dflt;
      }
      return acc ?? true;
    }

    private static bool Test(object v, ComparisonOperator op, object x)
    {
      if (v is IComponent)
        v = ((IComponent)v).PrimaryKey;
      bool isNull = v == null || (v is string && ((string)v).Length == 0);
      if (op == ComparisonOperator.Null)
        return isNull;
      if (v == null || x == null || x is DBNull)
        return false;
      if (op == ComparisonOperator.Like)
        return Text(v).IndexOf(Text(x).Trim('%', '*'), StringComparison.OrdinalIgnoreCase) >= 0;
      int cmp;
      try
      {
        object y = Store.Conv(v is int ? 'i' : v is bool ? 'b' : v is DateTime ? 'd' : v is Enum ? 'e' : 's', v.GetType(), x);
        cmp = v is string ? string.CompareOrdinal((string)v, (string)y) : ((IComparable)v).CompareTo(y);
      }
      catch (Exception)
      {
        return op == ComparisonOperator.NE;
      }
      switch (op)
      {
        case ComparisonOperator.Equal: return cmp == 0;
        case ComparisonOperator.NE: return cmp != 0;
        case ComparisonOperator.GreaterThan: return cmp > 0;
      }
      throw new NotSupportedException(op.ToString());
    }

    private static string Text(object v)
    {
      return v is bool ? ((bool)v ? "Y" : "N") : v is DateTime ? ((DateTime)v).ToString("s") : Convert.ToString(v, CultureInfo.InvariantCulture);
    }
  }

  /// <summary>A field of an entity. T: k key, s string, i int, b bool, d date, e enum, r to-one relation, l to-many relation.</summary>
  internal sealed class Fld
  {
    public string N;
    public char T;
    public Type En;
    public Ent To;
    public string Back;
    public object Def;
    public Dictionary<int, List<Dictionary<string, object>>> Kids;
  }

  internal sealed class Ent
  {
    public string N, Key, Fmt;
    public Type Cls, Coll;
    public readonly Dictionary<string, Fld> F = new Dictionary<string, Fld>();
    public readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
    public readonly Dictionary<int, Dictionary<string, object>> ByKey = new Dictionary<int, Dictionary<string, object>>();
  }

  /// <summary>The stand-in database: the schema and records of the embedded data.xml, read once and shared read-only.</summary>
  internal static class Store
  {
    public static readonly Dictionary<string, Ent> Ents = Read();

    public static Ent ByClass(Type t)
    {
      return Ents.Values.First(e => e.Cls == t);
    }

    public static Ent ByCollection(Type t)
    {
      return Ents.Values.First(e => e.Coll == t);
    }

    public static Component New(Ent e, Dictionary<string, object> rec, IUser user)
    {
      Component c = e.Cls == null ? new Component() : (Component)Activator.CreateInstance(e.Cls);
      c.Bind(e, rec, user);
      return c;
    }

    public static ComponentCollection NewCollection(Ent e, IUser user)
    {
      ComponentCollection c = e.Coll == null ? new ComponentCollection() : (ComponentCollection)Activator.CreateInstance(e.Coll);
      c.Bind(e, user);
      return c;
    }

    public static object Conv(char t, Type en, object v)
    {
      if (v == null || v is DBNull)
        return null;
      string s = v as string;
      if (s != null && t != 's' && (s = s.Trim()).Length == 0)
        return null;
      switch (t)
      {
        case 'k':
        case 'r':
        case 'i':
          return v is IComponent ? ((IComponent)v).PrimaryKey : s != null ? int.Parse(s, CultureInfo.InvariantCulture) : Convert.ToInt32(v, CultureInfo.InvariantCulture);
        case 'b':
          if (s == null)
            return Convert.ToBoolean(v, CultureInfo.InvariantCulture);
          s = s.ToUpperInvariant();
          if (s == "Y" || s == "YES" || s == "TRUE" || s == "1")
            return true;
          if (s == "N" || s == "NO" || s == "FALSE" || s == "0")
            return false;
          throw new FormatException("Not a flag: " + v);
        case 'd':
          return s != null ? DateTime.Parse(s, CultureInfo.InvariantCulture) : Convert.ToDateTime(v, CultureInfo.InvariantCulture);
        case 'e':
          try
          {
            return s != null ? Enum.Parse(en, s, true) : Enum.ToObject(en, v);
          }
          catch (ArgumentException ex)
          {
            throw new FormatException(ex.Message);
          }
      }
      return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    private static Dictionary<string, Ent> Read()
    {
      XDocument doc;
      Assembly asm = typeof(Store).Assembly;
      using (System.IO.Stream s = asm.GetManifestResourceStream("Welririx.Stubs.data.xml"))
        doc = XDocument.Load(s);
      Dictionary<string, Ent> ents = new Dictionary<string, Ent>();
      XElement schema = doc.Root.Element("schema");
      foreach (XElement x in schema.Elements("e"))
      {
        Ent e = new Ent { N = (string)x.Attribute("n"), Key = (string)x.Attribute("k"), Fmt = (string)x.Attribute("fmt") };
        string cls = (string)x.Attribute("c");
        e.Cls = asm.GetType(cls);
        e.Coll = asm.GetType(cls + "Collection");
        e.F[e.Key] = new Fld { N = e.Key, T = 'k' };
        ents.Add(e.N, e);
      }
      foreach (XElement x in schema.Elements("e"))
      {
        Ent e = ents[(string)x.Attribute("n")];
        foreach (XElement fx in x.Elements("f"))
        {
          string t = (string)fx.Attribute("t") ?? "s";
          Fld f = new Fld { N = (string)fx.Attribute("n"), T = t[0] };
          if (f.T == 'e')
            f.En = asm.GetType(t.Substring(2), true);
          else if (f.T == 'r')
            f.To = ents[t.Substring(2)];
          else if (f.T == 'l')
          {
            string[] p = t.Substring(2).Split('.');
            f.To = ents[p[0]];
            f.Back = p[1];
          }
          f.Def = fx.Attribute("def") == null ? null : Conv(f.T, f.En, (string)fx.Attribute("def"));
          e.F.Add(f.N, f);
        }
      }
      foreach (XElement x in doc.Root.Element("rows").Elements())
      {
        Ent e = ents[x.Name.LocalName];
        Dictionary<string, object> rec = new Dictionary<string, object>();
        foreach (XAttribute a in x.Attributes())
        {
          Fld f;
          if (!e.F.TryGetValue(a.Name.LocalName, out f) || f.T == 'l')
            throw new FormatException("data.xml: unknown field " + e.N + "." + a.Name.LocalName);
          rec[f.N] = Conv(f.T, f.En, a.Value);
        }
        e.Rows.Add(rec);
        e.ByKey.Add((int)rec[e.Key], rec);
      }
      foreach (Ent e in ents.Values)
        foreach (Fld f in e.F.Values.Where(f => f.T == 'l'))
          f.Kids = f.To.Rows.Where(r => r.ContainsKey(f.Back)).GroupBy(r => (int)r[f.Back]).ToDictionary(g => g.Key, g => g.ToList());
      return ents;
    }
  }
}
