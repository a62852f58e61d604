namespace Welririx.Core.ConfigurationNew
{
  /// <summary>
  /// Keeps this namespace, which MainBrowserApplet imports, in the assembly.
  /// </summary>
  internal static class ConfigurationNewNamespace
  {
  }
}

namespace Welririx.Core.ConfigurationNew.Derived.AppList
{
  /// <summary>
  /// Keeps this namespace, which MainBrowserApplet imports, in the assembly.
  /// </summary>
  internal static class AppListNamespace
  {
  }
}

namespace Welririx.Core.ConfigurationNew.Derived.Browser
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Configuration;

  /// <summary>
  /// The "Browser2" section: &lt;Browser2&gt;&lt;Config MaxSearchRecords=".."&gt;&lt;Type Id=".."&gt;...
  /// A type holds Menus, ComponentMenus, Actions, Subnodes (nested "add" items),
  /// DisplayTemplates and VersionDisplay. Absent strings read as null.
  /// </summary>
  public class BrowserConfig : ConfigurationSection
  {
    [ConfigurationProperty("Config")]
    public BrowserConfigElement Config
    {
      get { return (BrowserConfigElement)this["Config"]; }
    }

    /// <summary>
    /// Null for an unknown id.
    /// </summary>
    public BrowserTypeConfigElement GetBrowserTypeConfig(string typeId)
    {
      return Config.Types.Get(typeId);
    }
  }

  public class BrowserConfigElement : ConfigurationElement
  {
    [ConfigurationProperty("MaxSearchRecords", DefaultValue = 100)]
    public int MaxSearchRecords
    {
      get { return (int)this["MaxSearchRecords"]; }
    }

    /// <summary>
    /// The &lt;Type&gt; elements in file order.
    /// </summary>
    [ConfigurationProperty("", IsDefaultCollection = true)]
    public BrowserTypeConfigCollection Types
    {
      get { return (BrowserTypeConfigCollection)this[""]; }
    }
  }

  public interface ISubnodeConfigElement
  {
    int AccessId { get; }
    string License { get; }
    string DetailAppletMoniker { get; }
    string DetailAppletParameter { get; }
    BrowserMenuConfigCollection Menus { get; }
    BrowserSubnodeConfigCollection Subnodes { get; }
  }

  public abstract class BrowserElement : ConfigurationElement
  {
    internal abstract string Key { get; }

    protected string Text(string name)
    {
      string s = (string)this[name];
      return s == string.Empty ? null : s;
    }
  }

  /// <summary>
  /// An element with an Id, gated by access id and licence (0 / null: no check). A DisplayText
  /// left out reads as the Id.
  /// </summary>
  public abstract class BrowserItemElement : BrowserElement
  {
    internal override string Key
    {
      get { return Id; }
    }

    [ConfigurationProperty("Id", IsRequired = true, IsKey = true)]
    public string Id
    {
      get { return (string)this["Id"]; }
    }

    [ConfigurationProperty("AccessId", DefaultValue = 0)]
    public int AccessId
    {
      get { return (int)this["AccessId"]; }
    }

    [ConfigurationProperty("License")]
    public string License
    {
      get { return Text("License"); }
    }
  }

  /// <summary>
  /// Elements keyed by BrowserElement.Key, enumerated in file order.
  /// </summary>
  public abstract class BrowserElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
    where T : BrowserElement
  {
    protected override object GetElementKey(ConfigurationElement element)
    {
      return ((T)element).Key;
    }

    internal T Get(string key)
    {
      return key == null ? null : (T)BaseGet(key);
    }

    public new IEnumerator<T> GetEnumerator()
    {
      List<T> items = new List<T>();
      IEnumerator e = base.GetEnumerator();
      while (e.MoveNext())
        items.Add((T)e.Current);
      return items.GetEnumerator();
    }
  }

  public class BrowserTypeConfigCollection : BrowserElementCollection<BrowserTypeConfigElement>
  {
    public BrowserTypeConfigCollection()
    {
      AddElementName = "Type";
    }

    protected override ConfigurationElement CreateNewElement()
    {
      return new BrowserTypeConfigElement();
    }
  }

  public class BrowserMenuConfigCollection : BrowserElementCollection<BrowserMenuConfigElement>
  {
    protected override ConfigurationElement CreateNewElement()
    {
      return new BrowserMenuConfigElement();
    }

    public BrowserMenuConfigElement GetMenu(string id)
    {
      return Get(id);
    }
  }

  public class BrowserActionConfigCollection : BrowserElementCollection<BrowserActionConfigElement>
  {
    protected override ConfigurationElement CreateNewElement()
    {
      return new BrowserActionConfigElement();
    }

    /// <summary>
    /// Named like the menus' lookup: MainBrowserApplet calls Actions.GetMenu.
    /// </summary>
    public BrowserActionConfigElement GetMenu(string id)
    {
      return Get(id);
    }
  }

  public class BrowserSubnodeConfigCollection : BrowserElementCollection<BrowserSubnodeConfigElement>
  {
    protected override ConfigurationElement CreateNewElement()
    {
      return new BrowserSubnodeConfigElement();
    }

    public BrowserSubnodeConfigElement GetSubnode(string id)
    {
      return Get(id);
    }
  }

  public class BrowserTypeConfigElement : BrowserItemElement, ISubnodeConfigElement
  {
    [ConfigurationProperty("DisplayTextSingular")]
    public string DisplayTextSingular
    {
      get { return Text("DisplayTextSingular"); }
    }

    [ConfigurationProperty("DisplayTextPlural")]
    public string DisplayTextPlural
    {
      get { return Text("DisplayTextPlural"); }
    }

    [ConfigurationProperty("RootIconUrl")]
    public string RootIconUrl
    {
      get { return Text("RootIconUrl"); }
    }

    [ConfigurationProperty("SearchAppletMoniker", IsRequired = true)]
    public string SearchAppletMoniker
    {
      get { return Text("SearchAppletMoniker"); }
    }

    [ConfigurationProperty("ComponentMoniker", IsRequired = true)]
    public string ComponentMoniker
    {
      get { return Text("ComponentMoniker"); }
    }

    [ConfigurationProperty("ComponentSelectKey", IsRequired = true)]
    public string ComponentSelectKey
    {
      get { return Text("ComponentSelectKey"); }
    }

    [ConfigurationProperty("ShowMapDrawer", DefaultValue = false)]
    public bool ShowMapDrawer
    {
      get { return (bool)this["ShowMapDrawer"]; }
    }

    [ConfigurationProperty("MapDrawerId")]
    public string MapDrawerId
    {
      get { return Text("MapDrawerId"); }
    }

    /// <summary>
    /// Shown when a record node is selected; null shows the blank pane.
    /// </summary>
    [ConfigurationProperty("DetailAppletMoniker")]
    public string DetailAppletMoniker
    {
      get { return Text("DetailAppletMoniker"); }
    }

    [ConfigurationProperty("DetailAppletParameter")]
    public string DetailAppletParameter
    {
      get { return Text("DetailAppletParameter"); }
    }

    /// <summary>
    /// Root node menus; empty, never null, when absent (also below).
    /// </summary>
    [ConfigurationProperty("Menus")]
    public BrowserMenuConfigCollection Menus
    {
      get { return (BrowserMenuConfigCollection)this["Menus"]; }
    }

    /// <summary>
    /// Record node menus.
    /// </summary>
    [ConfigurationProperty("ComponentMenus")]
    public BrowserMenuConfigCollection ComponentMenus
    {
      get { return (BrowserMenuConfigCollection)this["ComponentMenus"]; }
    }

    [ConfigurationProperty("Actions")]
    public BrowserActionConfigCollection Actions
    {
      get { return (BrowserActionConfigCollection)this["Actions"]; }
    }

    [ConfigurationProperty("Subnodes")]
    public BrowserSubnodeConfigCollection Subnodes
    {
      get { return (BrowserSubnodeConfigCollection)this["Subnodes"]; }
    }

    [ConfigurationProperty("DisplayTemplates", IsRequired = true)]
    public DisplayTemplateCollection DisplayTemplates
    {
      get { return (DisplayTemplateCollection)this["DisplayTemplates"]; }
    }

    /// <summary>
    /// Null when the type is not versioned.
    /// </summary>
    [ConfigurationProperty("VersionDisplay")]
    public VersionDisplayElement VersionDisplay
    {
      get
      {
        VersionDisplayElement v = (VersionDisplayElement)this["VersionDisplay"];
        return string.IsNullOrEmpty(v.VersionProperty) ? null : v;
      }
    }
  }

  public class BrowserSubnodeConfigElement : BrowserItemElement, ISubnodeConfigElement
  {
    [ConfigurationProperty("DisplayText")]
    public string DisplayText
    {
      get { return Text("DisplayText") ?? Id; }
    }

    [ConfigurationProperty("IconUrl", DefaultValue = "images/folder.gif")]
    public string IconUrl
    {
      get { return Text("IconUrl"); }
    }

    /// <summary>
    /// Shown when the user lacks the access id or licence.
    /// </summary>
    [ConfigurationProperty("DisabledIconUrl", DefaultValue = "images/folder_disabled.gif")]
    public string DisabledIconUrl
    {
      get { return Text("DisabledIconUrl"); }
    }

    /// <summary>
    /// The child applet: counts the records and shows them when selected.
    /// </summary>
    [ConfigurationProperty("DetailAppletMoniker", IsRequired = true)]
    public string DetailAppletMoniker
    {
      get { return Text("DetailAppletMoniker"); }
    }

    [ConfigurationProperty("DetailAppletParameter")]
    public string DetailAppletParameter
    {
      get { return Text("DetailAppletParameter"); }
    }

    /// <summary>
    /// Null when absent or empty.
    /// </summary>
    [ConfigurationProperty("Menus")]
    public BrowserMenuConfigCollection Menus
    {
      get { return NullIfEmpty((BrowserMenuConfigCollection)this["Menus"]); }
    }

    /// <summary>
    /// Nested subnodes; null when absent or empty.
    /// </summary>
    [ConfigurationProperty("Subnodes")]
    public BrowserSubnodeConfigCollection Subnodes
    {
      get { return NullIfEmpty((BrowserSubnodeConfigCollection)this["Subnodes"]); }
    }

    private static T NullIfEmpty<T>(T c) where T : ConfigurationElementCollection
    {
      return c.Count > 0 ? c : null;
    }
  }

  /// <summary>
  /// Called as AppletMoniker.MethodName("1") from the root, (record key) otherwise.
  /// </summary>
  public class BrowserMenuConfigElement : BrowserItemElement
  {
    [ConfigurationProperty("DisplayText")]
    public string DisplayText
    {
      get { return Text("DisplayText") ?? Id; }
    }

    [ConfigurationProperty("AppletMoniker", IsRequired = true)]
    public string AppletMoniker
    {
      get { return Text("AppletMoniker"); }
    }

    [ConfigurationProperty("MethodName")]
    public string MethodName
    {
      get { return Text("MethodName"); }
    }
  }

  /// <summary>
  /// Action button item: *0 gets "1" (nothing checked), *1 the checked record's component, *N the
  /// collection of checked records.
  /// </summary>
  public class BrowserActionConfigElement : BrowserItemElement
  {
    [ConfigurationProperty("DisplayText")]
    public string DisplayText
    {
      get { return Text("DisplayText") ?? Id; }
    }

    [ConfigurationProperty("AppletMoniker0")]
    public string AppletMoniker0
    {
      get { return Text("AppletMoniker0"); }
    }

    [ConfigurationProperty("MethodName0")]
    public string MethodName0
    {
      get { return Text("MethodName0"); }
    }

    [ConfigurationProperty("AppletMoniker1")]
    public string AppletMoniker1
    {
      get { return Text("AppletMoniker1"); }
    }

    [ConfigurationProperty("MethodName1")]
    public string MethodName1
    {
      get { return Text("MethodName1"); }
    }

    [ConfigurationProperty("AppletMonikerN")]
    public string AppletMonikerN
    {
      get { return Text("AppletMonikerN"); }
    }

    [ConfigurationProperty("MethodNameN")]
    public string MethodNameN
    {
      get { return Text("MethodNameN"); }
    }
  }

  /// <summary>
  /// DisplayTemplate is a string.Format pattern over the display properties. The template is
  /// picked when the test property's value equals TestValue (search row, e.g. "Y") or
  /// ComponentTestValue (loaded component, e.g. "True"); one without a value is the default.
  /// </summary>
  public class DisplayTemplateElement : BrowserElement
  {
    internal override string Key
    {
      get { return TestValue + "|" + ComponentTestValue; }
    }

    [ConfigurationProperty("DisplayTemplate", DefaultValue = "{0}")]
    public string DisplayTemplate
    {
      get { return Text("DisplayTemplate"); }
    }

    [ConfigurationProperty("IconUrl")]
    public string IconUrl
    {
      get { return Text("IconUrl"); }
    }

    [ConfigurationProperty("TestValue")]
    public string TestValue
    {
      get { return Text("TestValue"); }
    }

    [ConfigurationProperty("ComponentTestValue")]
    public string ComponentTestValue
    {
      get { return Text("ComponentTestValue"); }
    }
  }

  public class DisplayTemplateCollection : BrowserElementCollection<DisplayTemplateElement>
  {
    protected override ConfigurationElement CreateNewElement()
    {
      return new DisplayTemplateElement();
    }

    /// <summary>
    /// Property paths separated by '|'; part i fills {i} of the templates.
    /// </summary>
    [ConfigurationProperty("AllDisplayProperties", IsRequired = true)]
    public string AllDisplayProperties
    {
      get { return (string)this["AllDisplayProperties"]; }
    }

    /// <summary>
    /// Null when the templates do not depend on a property.
    /// </summary>
    [ConfigurationProperty("TestPropertyName")]
    public string TestPropertyName
    {
      get
      {
        string s = (string)this["TestPropertyName"];
        return s == string.Empty ? null : s;
      }
    }

    /// <summary>
    /// Never null: the template whose test value matches, else the default one, else the first,
    /// else "{0}".
    /// </summary>
    public DisplayTemplateElement GetTemplate(string testValue, bool isComponent)
    {
      DisplayTemplateElement fallback = null, first = null;
      foreach (DisplayTemplateElement t in this)
      {
        string value = isComponent ? t.ComponentTestValue : t.TestValue;
        if (value == null)
          fallback = fallback ?? t;
        else if (string.Equals(value, testValue, StringComparison.OrdinalIgnoreCase))
          return t;
        first = first ?? t;
      }
      return fallback ?? first ?? new DisplayTemplateElement();
    }
  }

  /// <summary>
  /// VersionDisplayTemplate: {0} = display text, {1} = version; used for non-current records.
  /// </summary>
  public class VersionDisplayElement : ConfigurationElement
  {
    [ConfigurationProperty("VersionDisplayTemplate", DefaultValue = "{0} (version {1})")]
    public string VersionDisplayTemplate
    {
      get { return (string)this["VersionDisplayTemplate"]; }
    }

    [ConfigurationProperty("VersionProperty")]
    public string VersionProperty
    {
      get { return (string)this["VersionProperty"]; }
    }

    [ConfigurationProperty("IsCurrentProperty")]
    public string IsCurrentProperty
    {
      get { return (string)this["IsCurrentProperty"]; }
    }
  }
}
