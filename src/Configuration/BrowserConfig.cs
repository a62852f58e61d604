namespace Welririx.Core.ConfigurationNew
{
    /// <summary>Keeps this namespace, which MainBrowserApplet imports, in the assembly.</summary>
    internal static class ConfigurationNewNamespace { }
}

namespace Welririx.Core.ConfigurationNew.Derived.AppList
{
    /// <summary>Keeps this namespace, which MainBrowserApplet imports, in the assembly.</summary>
    internal static class AppListNamespace { }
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
        public BrowserConfigElement Config => (BrowserConfigElement)this["Config"];

        /// <summary>Null for an unknown id.</summary>
        public BrowserTypeConfigElement GetBrowserTypeConfig(string typeId) => Config.Types.Get(typeId);
    }

    public class BrowserConfigElement : ConfigurationElement
    {
        [ConfigurationProperty("MaxSearchRecords", DefaultValue = 100)]
        public int MaxSearchRecords => (int)this["MaxSearchRecords"];

        /// <summary>The &lt;Type&gt; elements in file order.</summary>
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public BrowserTypeConfigCollection Types => (BrowserTypeConfigCollection)this[""];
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
        internal override string Key => Id;

        [ConfigurationProperty("Id", IsRequired = true, IsKey = true)]
        public string Id => (string)this["Id"];

        [ConfigurationProperty("AccessId", DefaultValue = 0)]
        public int AccessId => (int)this["AccessId"];

        [ConfigurationProperty("License")]
        public string License => Text("License");
    }

    /// <summary>Elements keyed by BrowserElement.Key, enumerated in file order.</summary>
    public abstract class BrowserElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
        where T : BrowserElement, new()
    {
        protected override ConfigurationElement CreateNewElement() => new T();

        protected override object GetElementKey(ConfigurationElement element) => ((T)element).Key;

        internal T Get(string key) => key == null ? null : (T)BaseGet(key);

        public new IEnumerator<T> GetEnumerator()
        {
            IEnumerator e = base.GetEnumerator();
            while (e.MoveNext())
                yield return (T)e.Current;
        }
    }

    public class BrowserTypeConfigCollection : BrowserElementCollection<BrowserTypeConfigElement>
    {
        public BrowserTypeConfigCollection()
        {
            AddElementName = "Type";
        }
    }

    public class BrowserMenuConfigCollection : BrowserElementCollection<BrowserMenuConfigElement>
    {
        public BrowserMenuConfigElement GetMenu(string id) => Get(id);
    }

    public class BrowserActionConfigCollection : BrowserElementCollection<BrowserActionConfigElement>
    {
        /// <summary>Named like the menus' lookup: MainBrowserApplet calls Actions.GetMenu.</summary>
        public BrowserActionConfigElement GetMenu(string id) => Get(id);
    }

    public class BrowserSubnodeConfigCollection : BrowserElementCollection<BrowserSubnodeConfigElement>
    {
        public BrowserSubnodeConfigElement GetSubnode(string id) => Get(id);
    }

    public class BrowserTypeConfigElement : BrowserItemElement, ISubnodeConfigElement
    {
        [ConfigurationProperty("DisplayTextSingular")]
        public string DisplayTextSingular => Text("DisplayTextSingular");

        [ConfigurationProperty("DisplayTextPlural")]
        public string DisplayTextPlural => Text("DisplayTextPlural");

        [ConfigurationProperty("RootIconUrl")]
        public string RootIconUrl => Text("RootIconUrl");

        [ConfigurationProperty("SearchAppletMoniker", IsRequired = true)]
        public string SearchAppletMoniker => Text("SearchAppletMoniker");

        [ConfigurationProperty("ComponentMoniker", IsRequired = true)]
        public string ComponentMoniker => Text("ComponentMoniker");

        [ConfigurationProperty("ComponentSelectKey", IsRequired = true)]
        public string ComponentSelectKey => Text("ComponentSelectKey");

        [ConfigurationProperty("ShowMapDrawer", DefaultValue = false)]
        public bool ShowMapDrawer => (bool)this["ShowMapDrawer"];

        [ConfigurationProperty("MapDrawerId")]
        public string MapDrawerId => Text("MapDrawerId");

        /// <summary>Shown when a record node is selected; null shows the blank pane.</summary>
        [ConfigurationProperty("DetailAppletMoniker")]
        public string DetailAppletMoniker => Text("DetailAppletMoniker");

        [ConfigurationProperty("DetailAppletParameter")]
        public string DetailAppletParameter => Text("DetailAppletParameter");

        /// <summary>Root node menus; empty, never null, when absent (also below).</summary>
        [ConfigurationProperty("Menus")]
        public BrowserMenuConfigCollection Menus => (BrowserMenuConfigCollection)this["Menus"];

        /// <summary>Record node menus.</summary>
        [ConfigurationProperty("ComponentMenus")]
        public BrowserMenuConfigCollection ComponentMenus => (BrowserMenuConfigCollection)this["ComponentMenus"];

        [ConfigurationProperty("Actions")]
        public BrowserActionConfigCollection Actions => (BrowserActionConfigCollection)this["Actions"];

        [ConfigurationProperty("Subnodes")]
        public BrowserSubnodeConfigCollection Subnodes => (BrowserSubnodeConfigCollection)this["Subnodes"];

        [ConfigurationProperty("DisplayTemplates", IsRequired = true)]
        public DisplayTemplateCollection DisplayTemplates => (DisplayTemplateCollection)this["DisplayTemplates"];

        /// <summary>Null when the type is not versioned.</summary>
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
        public string DisplayText => Text("DisplayText") ?? Id;

        [ConfigurationProperty("IconUrl", DefaultValue = "images/folder.gif")]
        public string IconUrl => Text("IconUrl");

        /// <summary>Shown when the user lacks the access id or licence.</summary>
        [ConfigurationProperty("DisabledIconUrl", DefaultValue = "images/folder_disabled.gif")]
        public string DisabledIconUrl => Text("DisabledIconUrl");

        /// <summary>The child applet: counts the records and shows them when selected.</summary>
        [ConfigurationProperty("DetailAppletMoniker", IsRequired = true)]
        public string DetailAppletMoniker => Text("DetailAppletMoniker");

        [ConfigurationProperty("DetailAppletParameter")]
        public string DetailAppletParameter => Text("DetailAppletParameter");

        /// <summary>Null when absent or empty.</summary>
        [ConfigurationProperty("Menus")]
        public BrowserMenuConfigCollection Menus => NullIfEmpty((BrowserMenuConfigCollection)this["Menus"]);

        /// <summary>Nested subnodes; null when absent or empty.</summary>
        [ConfigurationProperty("Subnodes")]
        public BrowserSubnodeConfigCollection Subnodes => NullIfEmpty((BrowserSubnodeConfigCollection)this["Subnodes"]);

        private static T NullIfEmpty<T>(T c) where T : ConfigurationElementCollection => c.Count > 0 ? c : null;
    }

    /// <summary>Called as AppletMoniker.MethodName("1") from the root, (record key) otherwise.</summary>
    public class BrowserMenuConfigElement : BrowserItemElement
    {
        [ConfigurationProperty("DisplayText")]
        public string DisplayText => Text("DisplayText") ?? Id;

        [ConfigurationProperty("AppletMoniker", IsRequired = true)]
        public string AppletMoniker => Text("AppletMoniker");

        [ConfigurationProperty("MethodName")]
        public string MethodName => Text("MethodName");
    }

    /// <summary>
    /// Action button item: *0 gets "1" (nothing checked), *1 the checked record's component, *N the
    /// collection of checked records.
    /// </summary>
    public class BrowserActionConfigElement : BrowserItemElement
    {
        [ConfigurationProperty("DisplayText")]
        public string DisplayText => Text("DisplayText") ?? Id;

        [ConfigurationProperty("AppletMoniker0")]
        public string AppletMoniker0 => Text("AppletMoniker0");

        [ConfigurationProperty("MethodName0")]
        public string MethodName0 => Text("MethodName0");

        [ConfigurationProperty("AppletMoniker1")]
        public string AppletMoniker1 => Text("AppletMoniker1");

        [ConfigurationProperty("MethodName1")]
        public string MethodName1 => Text("MethodName1");

        [ConfigurationProperty("AppletMonikerN")]
        public string AppletMonikerN => Text("AppletMonikerN");

        [ConfigurationProperty("MethodNameN")]
        public string MethodNameN => Text("MethodNameN");
    }

    /// <summary>
    /// DisplayTemplate is a string.Format pattern over the display properties. The template is
    /// picked when the test property's value equals TestValue (search row, e.g. "Y") or
    /// ComponentTestValue (loaded component, e.g. "True"); one without a value is the default.
    /// </summary>
    public class DisplayTemplateElement : BrowserElement
    {
        internal override string Key => TestValue + "|" + ComponentTestValue;

        [ConfigurationProperty("DisplayTemplate", DefaultValue = "{0}")]
        public string DisplayTemplate => Text("DisplayTemplate");

        [ConfigurationProperty("IconUrl")]
        public string IconUrl => Text("IconUrl");

        [ConfigurationProperty("TestValue")]
        public string TestValue => Text("TestValue");

        [ConfigurationProperty("ComponentTestValue")]
        public string ComponentTestValue => Text("ComponentTestValue");
    }

    public class DisplayTemplateCollection : BrowserElementCollection<DisplayTemplateElement>
    {
        /// <summary>Property paths separated by '|'; part i fills {i} of the templates.</summary>
        [ConfigurationProperty("AllDisplayProperties", IsRequired = true)]
        public string AllDisplayProperties => (string)this["AllDisplayProperties"];

        /// <summary>Null when the templates do not depend on a property.</summary>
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

    /// <summary>VersionDisplayTemplate: {0} = display text, {1} = version; used for non-current records.</summary>
    public class VersionDisplayElement : ConfigurationElement
    {
        [ConfigurationProperty("VersionDisplayTemplate", DefaultValue = "{0} (version {1})")]
        public string VersionDisplayTemplate => (string)this["VersionDisplayTemplate"];

        [ConfigurationProperty("VersionProperty")]
        public string VersionProperty => (string)this["VersionProperty"];

        [ConfigurationProperty("IsCurrentProperty")]
        public string IsCurrentProperty => (string)this["IsCurrentProperty"];
    }
}
