/*
 * Drives a two-pane record browser: the user picks a browser type from configuration, a search
 * child applet builds query constraints, and the results become checkable record nodes in a tree.
 * That tree's subnodes, context menus and action button all come from the selected type's
 * configuration. Selecting a node loads the matching component and swaps a detail child applet
 * into the grid container, while menu and action handlers launch other applets with the chosen
 * keys or components. Field values carry over between requests only through the Save, Retrieve and
 * CleanUp state overrides, and client IDs captured by SaveClientIds during the initial load
 * address the controls in every later handler. SetBrowserType must run before any search, because
 * it sets the current type node and rebuilds the display-property list that both the query and the
 * node text rely on.
 */
namespace Welririx.Core {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Welririx.Core.Business;
  using Welririx.Core.ConfigurationNew;
  using Welririx.Core.ConfigurationNew.Derived.AppList;
  using Welririx.Core.ConfigurationNew.Derived.Browser;
  using Welririx.Core.Data;
  using Welririx.Core.Data.Paging;
  using Welririx.UI.Web;
  using Welririx.UI.Web.Controls;
  using Welririx.Utilities;

  /// <summary>
  /// Holds the browser's per-session state in private fields; each field declared here is persisted
  /// under its own string key, so a field keeps its value across requests only if it appears in all
  /// three of SaveStateSettings, RetrieveStateSettings and CleanUpStateSettings.
  /// </summary>
  public class MainBrowserApplet : VisualApplet {
    /// <summary>
    /// State keys, each paired with one field below; SaveStateValue and GetStateValue look values
    /// up by these strings, so two fields sharing a key would overwrite each other.
    /// </summary>
    private const string _CurrentTypeConfigNodeStateId = "CurrentType";
    /// <summary>
    /// Key under which LoadComponent stores the current record in CompList; LoadDetailView also
    /// builds the detail applet's data path from it, as this key, a dot, then the type's
    /// ComponentSelectKey.
    /// </summary>
    private const string _CurrentComponentComplistId = "Item";

    private const string _PreloadTypeStateId = "PreloadType";
    private const string _PreloadKeyStateId = "PreloadKey";
    private const string _CurrentTreeSelectionStateId = "CurrentSelection";
    private const string _CurrentTreeContextStateId = "CurrentContext";

    private const string _BrowserTypeDropDownClientIdStateId = "_BrowserTypeDropDownClientId";
    private const string _TreeClientIdStateId = "_TreeClientId";
    private const string _SearchContainerClientIdStateId = "_SearchContainerClientId";
    private const string _GridContainerClientIdStateId = "_GridContainerClientId";
    private const string _GroupBoxClientIdStateId = "_GroupBoxClientId";

    private const string _VersionIndexStateId = "_VersionIndex";
    private const string _IsCurrentIndexStateId = "_IsCurrentIndex";
    private const string _TestPropertyIndexStateId = "_TestPropertyIndex";
    private const string _DisplayPropertiesStateId = "_DisplayProperties";
    private const string _DisplayValuesScratchStateId = "_DisplayValuesScratch";
    private const string _ComponentNameStateId = "_ComponentName";
    private const string _ComponentFamilyNameStateId = "_ComponentFamilyName";
    private const string _IsVersionedStateId = "_IsVersioned";
    private const string _IgnoreConstraintsStateId = "_IgnoreConstraints";
    private const string _VersionTemplateStateId = "_VersionTemplate";
    private const string _TestPropertyNameStateId = "_TestPropertyName";

    /// <summary>
    /// Server-side control IDs passed to FindControl, as opposed to the client IDs kept in the
    /// fields below; GetDecoratedName and the key matching in OnClear also use some of them.
    /// </summary>
    private const string _BrowserTypeDropDownId = "_ddSearchType";
    private const string _TreeId = "_tree";
    private const string _GridContainerId = "_ucInfoContainer";
    private const string _SearchContainerId = "_ucSearchContainer";
    private const string _MapDrawerButtonId = "_btMapDrawer";
    private const string _SplitterId = "_splitter";
    private const string _GroupBoxId = "_gbLeft";
    private const string _GroupBoxTopId = "_gbUpper";
    private const string _ActionButtonId = "_btAction";
    private const string _TabId = "tpMain";
    private const string _ListTabId = "_tpList";
    private const string _SearchTabId = "_tpSearch";
    private const string _SearchButtonId = "load";
    private const string _NoPermissionLabelId = "_lbNoPermission";

    /// <summary>
    /// Tree node ID prefixes: a record node is '#' plus its key, and each subnode level appends
    /// '&gt;' plus a subnode config ID, so "#42&gt;Permits" is the Permits subnode of record 42.
    /// ExtractSubnodeInfo and GetTreeChecks parse this format.
    /// </summary>
    private const char _RecordTreeIdPrefix = '#';
    private const char _SubnodeTreeIdPrefix = '>';

    /// <summary>
    /// Codes carried by the error Results that OnSelectFromMapDrawer returns when a map selection
    /// cannot be shown.
    /// </summary>
    private const long Error_NonhomogenousComponentList = 1L;
    private const long Error_UnsupportedComponentType = 2L;

    /// <summary>
    /// Result code that SearchAndPopulate and DoSearch treat as a cancelled search: results are not
    /// fetched and the code is handed back without building the tree.
    /// </summary>
    private const long _UserCanceledResultCode = 30169L;

    /// <summary>
    /// Configuration of the browser type in use; SetBrowserType replaces it, and nearly every
    /// helper reads search, menu, subnode and display settings from it.
    /// </summary>
    private BrowserTypeConfigElement _CurrentTypeConfigNode;
    /// <summary>
    /// Preload type and key come from InitView; while the key is set, DoSearch filters on it
    /// directly instead of asking the search applet, and SetBrowserType leaves the user's type
    /// preference untouched.
    /// </summary>
    private string _PreloadType;
    private object _PreloadKey;
    /// <summary>
    /// ID of the node whose detail is shown and ID of the node a context menu was opened on; the
    /// return handlers compare them to decide whether the detail pane needs a refresh.
    /// </summary>
    private string _CurrentTreeSelection;
    private string _CurrentTreeContext;

    /// <summary>
    /// Client IDs captured by SaveClientIds during InitialLoad so later requests can read control
    /// values and queue page commands by client ID.
    /// </summary>
    private string _BrowserTypeDropDownClientId;
    private string _TreeClientId;
    private string _SearchContainerClientId;
    private string _GridContainerClientId;
    private string _GroupBoxClientId;

    /// <summary>
    /// Display cache rebuilt by InitializeDisplayValues for each type: the property list that fixes
    /// the query column order, indexes into it (-1 when unused), a scratch array of the same length
    /// for string.Format, and the version and test settings that shape node text.
    /// </summary>
    private int _VersionIndex;
    private int _IsCurrentIndex;
    private int _TestPropertyIndex;
    private IList<string> _DisplayProperties;
    private string[] _DisplayValuesScratch;
    private string _ComponentName;
    private string _ComponentFamilyName;
    private bool _IsVersioned;
    private bool _IgnoreConstraints;
    private string _VersionTemplate;
    private string _TestPropertyName;
    /// <summary>
    /// Browser configuration fetched from the config context on every access; the as-cast yields
    /// null if the stored section has another type.
    /// </summary>
    private static BrowserConfig BrowserConfig {
      get {
        return ServerApplication.ConfigContext.GetConfig("Browser2") as BrowserConfig;
      }
    }

    protected override string PageUrl {
      get {
        return base.PagePath + "/MainBrowser.aspx";
      }
    }

    #region StateObject override
    /// <summary>
    /// Resets the preload pair, tree node IDs, client IDs and the ignore-constraints flag after the
    /// base defaults; the display cache and the current type are left for SetBrowserType to set.
    /// </summary>
    protected override Result SetDefaultValues() {
      Result result = base.SetDefaultValues();
      _PreloadKey = null;
      _PreloadType = null;
      _CurrentTreeSelection = null;
      _CurrentTreeContext = null;

      _BrowserTypeDropDownClientId = null;
      _TreeClientId = null;
      _SearchContainerClientId = null;
      _GridContainerClientId = null;
      _GroupBoxClientId = null;

      _IgnoreConstraints = false;

      return result;
    }

    /// <summary>
    /// Restores every field from state, returning early if the base restore failed. The int and
    /// bool unboxing casts expect values that SaveStateSettings wrote earlier, since it saves each
    /// field.
    /// </summary>
    protected override Result RetrieveStateSettings()
    {
      Result result = base.RetrieveStateSettings();
      if (!result.IsSuccess)
        return result;

      _CurrentTypeConfigNode = (BrowserTypeConfigElement)GetStateValue(_CurrentTypeConfigNodeStateId);
      _PreloadType = (string)GetStateValue(_PreloadTypeStateId);
      _PreloadKey = GetStateValue(_PreloadKeyStateId);
      _CurrentTreeSelection = (string)GetStateValue(_CurrentTreeSelectionStateId);
      _CurrentTreeContext = (string)GetStateValue(_CurrentTreeContextStateId);

      _BrowserTypeDropDownClientId = (string)GetStateValue(_BrowserTypeDropDownClientIdStateId);
      _TreeClientId = (string)GetStateValue(_TreeClientIdStateId);
      _SearchContainerClientId = (string)GetStateValue(_SearchContainerClientIdStateId);
      _GridContainerClientId = (string)GetStateValue(_GridContainerClientIdStateId);
      _GroupBoxClientId = (string)GetStateValue(_GroupBoxClientIdStateId);

      _VersionIndex = (int)GetStateValue(_VersionIndexStateId);
      _IsCurrentIndex = (int)GetStateValue(_IsCurrentIndexStateId);
      _TestPropertyIndex = (int)GetStateValue(_TestPropertyIndexStateId);
      _DisplayProperties = (IList<string>)GetStateValue(_DisplayPropertiesStateId);
      _DisplayValuesScratch = (string[])GetStateValue(_DisplayValuesScratchStateId);
      _ComponentName = (string)GetStateValue(_ComponentNameStateId);
      _ComponentFamilyName = (string)GetStateValue(_ComponentFamilyNameStateId);
      _IsVersioned = (bool)GetStateValue(_IsVersionedStateId);
      _IgnoreConstraints = (bool)GetStateValue(_IgnoreConstraintsStateId);
      _VersionTemplate = (string)GetStateValue(_VersionTemplateStateId);
      _TestPropertyName = (string)GetStateValue(_TestPropertyNameStateId);

      return result;
    }

    /// <summary>
    /// Writes every field under its key before handing over to the base, mirroring
    /// RetrieveStateSettings field for field.
    /// </summary>
    protected override void SaveStateSettings(bool final)
    {
      SaveStateValue(_CurrentTypeConfigNodeStateId, _CurrentTypeConfigNode);
      SaveStateValue(_PreloadTypeStateId, _PreloadType);
      SaveStateValue(_PreloadKeyStateId, _PreloadKey);
      SaveStateValue(_CurrentTreeSelectionStateId, _CurrentTreeSelection);
      SaveStateValue(_CurrentTreeContextStateId, _CurrentTreeContext);
      SaveStateValue(_BrowserTypeDropDownClientIdStateId, _BrowserTypeDropDownClientId);
      SaveStateValue(_TreeClientIdStateId, _TreeClientId);
      SaveStateValue(_SearchContainerClientIdStateId, _SearchContainerClientId);
      SaveStateValue(_GridContainerClientIdStateId, _GridContainerClientId);
      SaveStateValue(_GroupBoxClientIdStateId, _GroupBoxClientId);

      SaveStateValue(_VersionIndexStateId, _VersionIndex);
      SaveStateValue(_IsCurrentIndexStateId, _IsCurrentIndex);
      SaveStateValue(_TestPropertyIndexStateId, _TestPropertyIndex);
      SaveStateValue(_DisplayPropertiesStateId, _DisplayProperties);
      SaveStateValue(_DisplayValuesScratchStateId, _DisplayValuesScratch);
      SaveStateValue(_ComponentNameStateId, _ComponentName);
      SaveStateValue(_ComponentFamilyNameStateId, _ComponentFamilyName);
      SaveStateValue(_IsVersionedStateId, _IsVersioned);
      SaveStateValue(_IgnoreConstraintsStateId, _IgnoreConstraints);
      SaveStateValue(_VersionTemplateStateId, _VersionTemplate);
      SaveStateValue(_TestPropertyNameStateId, _TestPropertyName);

      base.SaveStateSettings(final);
    }

    /// <summary>
    /// Removes each state key this class owns, then lets the base clean up its own state.
    /// </summary>
    protected override void CleanUpStateSettings()
    {
      ClearStateValue(_CurrentTypeConfigNodeStateId);
      ClearStateValue(_PreloadTypeStateId);
      ClearStateValue(_PreloadKeyStateId);
      ClearStateValue(_CurrentTreeSelectionStateId);
      ClearStateValue(_CurrentTreeContextStateId);
      ClearStateValue(_BrowserTypeDropDownClientIdStateId);
      ClearStateValue(_TreeClientIdStateId);
      ClearStateValue(_SearchContainerClientIdStateId);
      ClearStateValue(_GridContainerClientIdStateId);
      ClearStateValue(_GroupBoxClientIdStateId);

      ClearStateValue(_VersionIndexStateId);
      ClearStateValue(_IsCurrentIndexStateId);
      ClearStateValue(_TestPropertyIndexStateId);
      ClearStateValue(_DisplayPropertiesStateId);
      ClearStateValue(_DisplayValuesScratchStateId);
      ClearStateValue(_ComponentNameStateId);
      ClearStateValue(_ComponentFamilyNameStateId);
      ClearStateValue(_IsVersionedStateId);
      ClearStateValue(_IgnoreConstraintsStateId);
      ClearStateValue(_VersionTemplateStateId);
      ClearStateValue(_TestPropertyNameStateId);

      base.CleanUpStateSettings();
    }

    #endregion

    #region INIT METHODS

    /// <summary>
    /// Maps a component to a browser type and key by interface: an address uses AddressKey, a
    /// parcel ParcelKey, property information PropertyKey. A null component, an unmatched type or a
    /// null key opens nothing and returns Success; otherwise the modal browser opens preloaded with
    /// that record.
    /// </summary>
    public Result InitView(IComponent comp)
    {
      Result result = Result.Success;
      string preloadType = "";
      object preloadKey = null;

      if (comp != null)
      {
        // The checks run in this order, so a component implementing several of these interfaces is
        // treated as the first one it matches.
        if (comp is Welririx.Property.IAddress)
        {
          preloadType = "Address";
          preloadKey = ((Welririx.Property.IAddress)comp).AddressKey;
        }
        else if (comp is Welririx.Property.IParcel)
        {
          preloadType = "Parcel";
          preloadKey = ((Welririx.Property.IParcel)comp).ParcelKey;
        }
        else if (comp is Welririx.Property.IPropertyInformation)
        {
          preloadType = "Property";
          preloadKey = ((Welririx.Property.IPropertyInformation)comp).PropertyKey;
        }

        if (preloadKey != null)
        {
          result += InitView(preloadType, preloadKey, true);
        }
      }

      return result;
    }

    /// <summary>
    /// Opens the browser in a modal window preloaded with the given type and key.
    /// </summary>
    public Result InitView(string preloadType, object preloadKey) {
      return InitView(preloadType, preloadKey, true);
    }

    /// <summary>
    /// Opens a non-modal Address browser for the key and sets _IgnoreConstraints, so DoSearch skips
    /// the expiry and status filters it would otherwise add for address searches.
    /// </summary>
    public Result InitView(object preloadKey) {
      _IgnoreConstraints = true;
      return InitView("Address", preloadKey, false);
    }

    /// <summary>
    /// Stores the preload pair for InitialLoad and GetInitialBrowserType to pick up, then opens the
    /// page either as an 800 by 636 modal window or as a plain window.
    /// </summary>
    public Result InitView(string preloadType, object preloadKey, bool modal) {
      this._PreloadType = preloadType;
      this._PreloadKey = preloadKey;
      if (modal) {
        return OpenModalWindow(base.PagePath + "/MainBrowser.aspx", 800, 636, "Contact and Property Browser");
      } else {
        return OpenWindow(base.PagePath + "/MainBrowser.aspx");
      }
    }

    /// <summary>
    /// Shows the browser page in the current view without any preload.
    /// </summary>
    public override Result InitView() {
      return SetViewPage(base.PagePath + "/MainBrowser.aspx");
    }

    /// <summary>
    /// Builds the page on first load: fills the search and list tabs with their user controls,
    /// switches to the list tab when a record is preloaded, captures client IDs and fills the type
    /// drop-down.
    /// </summary>
    protected override Result InitialLoad() {
      Result result = Result.Success;

      TabPage tabSearch = (TabPage)FindControl(_SearchTabId);
      tabSearch.LoadContent(base.PagePath + "/BrowserSearchPane.ascx");

      TabPage tabList = (TabPage)FindControl(_ListTabId);
      tabList.LoadContent(base.PagePath + "/BrowserTreePane.ascx");

      // A preload goes straight to results, so the list tab is made current and a delayed client
      // script briefly zooms the view body to force a redraw.
      if (_PreloadKey != null) {
        TabPane tabPane = (TabPane)FindControl(_TabId);
        tabPane.Current = tabList;
        Page.AddCommand(new CmdRenderScript(@"
// msie Bug workaround; forces redisplay of nested tables.
setTimeout(function(){ 
if (GetCurrentView && GetCurrentView()&&GetCurrentView().document.body)
{var x = GetCurrentView().document.body;
x.style.zoom=1.1;setTimeout(function(){x.style.zoom=1;},100);}
}, 1000);
// END workaround
"));
      }

      // Must run before PopulateTypeDropdown, since SetBrowserType and SearchAndPopulate address
      // the tree, containers and group box through these client IDs.
      SaveClientIds();
      result += PopulateTypeDropdown();

      return result;
    }

    /// <summary>
    /// Fills the drop-down with accessible types, picks the starting type via
    /// GetInitialBrowserType, applies it, and runs the preloaded search if a preload key survived.
    /// </summary>
    public Result PopulateTypeDropdown() {
      Result result = Result.Success;
      // Called before the loop because it may clear _PreloadKey when the preload type is missing
      // or inaccessible, which decides whether the search at the end runs.
      BrowserTypeConfigElement initial = GetInitialBrowserType();

      DropDownBox ddSearchType = (DropDownBox)FindControl(_BrowserTypeDropDownId);

      // Populate type drop-down.
      bool noPermission = true;
      // Only types passing HasAccess are listed; if none do, the drop-down is removed and the
      // no-permission label stays, otherwise the label is removed.
      foreach (BrowserTypeConfigElement typeConfig in BrowserConfig.Config.Types)
      {
        if (HasAccess(typeConfig.AccessId, typeConfig.License))
        {
          ddSearchType.AddItem(new DropDownItem(typeConfig.DisplayTextSingular, typeConfig.Id, typeConfig.RootIconUrl));
          noPermission = false;
        }
      }

      if (noPermission)
      {
        ddSearchType.Parent.Controls.Remove(ddSearchType);
        // With no accessible type nothing can be searched, so the starting type is dropped and the
        // search and map drawer buttons are disabled below.
        initial = null;
        UpdateActionButton();
      }
      else
      {
        Label noPermLabel = (Label)FindControl(_NoPermissionLabelId);
        noPermLabel.Parent.Controls.Remove(noPermLabel);
      }

      // Selecting the item only sets the control's value; SetBrowserType loads the panes, the
      // action menu and the display cache.
      if (initial != null) {
        ddSearchType.SelectedItem = initial.Id;
        result = SetBrowserType(initial.Id);
      } else {
        result = Page.AddCommand(new CmdSetInternalButtonDisabled(_SearchButtonId, true));
        result += Page.AddCommand(new CmdSetInternalButtonDisabled(_MapDrawerButtonId, true));
        UpdateActionButton();
      }

      // Example: InitView with "Parcel" and key 7 arrives here with the Parcel type as initial and
      // _PreloadKey 7, so DoSearch filters on that key and the single match is opened.
      if (initial != null && _PreloadKey != null)
      {
        SearchAndPopulate();
      }

      return result;
    }

    #endregion

    #region MAIN EVENT HANDLERS

    /// <summary>
    /// Reads the type ID chosen in the drop-down from its client value and switches to it; a type
    /// the user cannot access leaves the current type in place.
    /// </summary>
    public Result OnTypeChanged() {
      Result result = Result.Success;
      string typeId = (string)GetControlValue(_BrowserTypeDropDownClientId);
      result = SetBrowserType(typeId);
      return result;
    }

    /// <summary>
    /// Remembers the clicked node as the selection and shows its detail; non-record nodes such as
    /// the root get the blank pane.
    /// </summary>
    public Result OnTreeSelect()
    {
      _CurrentTreeSelection = ((TreeSelectionState)GetControlValue(_TreeClientId)).ActionNodeId;
      return LoadDetailView(_CurrentTreeSelection);
    }

    /// <summary>
    /// Starts a user search: clearing _PreloadKey makes DoSearch take its constraints from the
    /// search applet, and after the tree is rebuilt the detail pane is blanked.
    /// </summary>
    public Result OnSearch()
    {
      Result result = Result.Success;
      _PreloadKey = null;
      result = SearchAndPopulate();
      result += LoadBlankPane();
      return result;
    }

    /// <summary>
    /// Runs a root context menu entry: records the node the menu was opened on, looks the menu up
    /// in the type's Menus and calls its applet method with "1" if the user has access; otherwise
    /// returns Success and calls nothing.
    /// </summary>
    public Result OnRootMenu(string menuId)
    {
      Result result = Result.Success;
      _CurrentTreeContext = ((TreeSelectionState)GetControlValue(_TreeClientId)).ActionNodeId;

      BrowserMenuConfigElement menu = _CurrentTypeConfigNode.Menus.GetMenu(menuId);

      if (HasAccess(menu.AccessId, menu.License))
        result = CallChildApplet(menu.AppletMoniker, OnReturnFromRootMenu, menu.MethodName, "1");

      return result;
    }

    /// <summary>
    /// Runs a record node menu entry, passing the record key parsed from the node ID. A node ID
    /// without the '#' prefix yields NoDataFound and no applet is called.
    /// </summary>
    public Result OnComponentMenu(string menuId)
    {
      Result result = Result.Success;
      _CurrentTreeContext = ((TreeSelectionState)GetControlValue(_TreeClientId)).ActionNodeId;

      ISubnodeConfigElement parentConfig;
      string recordKey;
      result = ExtractSubnodeInfo(_CurrentTreeContext, out parentConfig, out recordKey);
      if (!result.IsNoDataFound)
      {
        BrowserMenuConfigElement menu = _CurrentTypeConfigNode.ComponentMenus.GetMenu(menuId);

        if (HasAccess(menu.AccessId, menu.License))
          result = CallChildApplet(menu.AppletMoniker, OnReturnFromComponentMenu, menu.MethodName, recordKey);
      }

      return result;
    }

    /// <summary>
    /// Fills in the children of a node the user expands, following the configuration path encoded
    /// in its ID.
    /// </summary>
    public Result OnTreeNodeOpen()
    {
      string contextNode = ((TreeSelectionState)GetControlValue(_TreeClientId)).ActionNodeId;
      return PopulateSubnodes(contextNode);
    }

    /// <summary>
    /// Runs a subnode menu entry; the menu is looked up on the configuration reached by walking the
    /// node ID, so "#42&gt;Permits" uses the Permits subnode's menus and the called method receives
    /// record key "42".
    /// </summary>
    public Result OnSubnodeMenu(string menuId)
    {
      Result result = Result.Success;
      _CurrentTreeContext = ((TreeSelectionState)GetControlValue(_TreeClientId)).ActionNodeId;

      ISubnodeConfigElement parentConfig;
      string recordKey;
      result = ExtractSubnodeInfo(_CurrentTreeContext, out parentConfig, out recordKey);

      if (result.IsSuccess)
      {
        BrowserMenuConfigElement menu = parentConfig.Menus.GetMenu(menuId);

        if (HasAccess(menu.AccessId, menu.License))
          result = CallChildApplet(menu.AppletMoniker, OnReturnFromSubnodeMenu, menu.MethodName, recordKey);
      }

      return result;
    }

    /// <summary>
    /// Runs a toolbar action, choosing among three configured variants by the number of checked
    /// records: variant 0 is called with "1", variant 1 with one component, variant N with the
    /// whole collection.
    /// </summary>
    public Result OnAction(string actionId)
    {
      Result result = Result.Success;
      BrowserActionConfigElement action = _CurrentTypeConfigNode.Actions.GetMenu(actionId);

      if (HasAccess(action.AccessId, action.License))
      {
        bool singleActionDefined = action.AppletMoniker0 != null && action.AppletMoniker0 != string.Empty;
        bool multipleActionDefined = action.AppletMoniker1 != null && action.AppletMoniker1 != string.Empty;
        bool listActionDefined = action.AppletMonikerN != null && action.AppletMonikerN != string.Empty;

        // Checked record keys parsed from node IDs; only record nodes carry check boxes.
        int[] checkedIds = GetTreeChecks();

        bool useSingle = false;
        bool useMultiple = false;
        bool useList = false;

        // Preference order per case: no checks tries single, list, multiple; one check tries
        // multiple, list, single; several checks try list, single, multiple. Example: two checks
        // with only variant 1 defined picks multiple, which then shows MustSelectOne.
        if (checkedIds.Length == 0)
        {
          if (singleActionDefined) {
            useSingle = true;
          }
          else if (listActionDefined) {
            useList = true;
          }
          else if (multipleActionDefined) {
            useMultiple = true;
          }
        }
        else if (checkedIds.Length == 1)
        {
          if (multipleActionDefined) {
            useMultiple = true;
          }
          else if (listActionDefined) {
            useList = true;
          }
          else {
            useSingle = true;
          }
        }
        else
        {
          if (listActionDefined) {
            useList = true;
          }
          else if (singleActionDefined) {
            useSingle = true;
          }
          else {
            useMultiple = true;
          }
        }

        // When no flag was set, as with nothing checked and no variant configured, none of these
        // branches runs and Success is returned.
        if (useSingle)
        {
          result = CallChildApplet(action.AppletMoniker0, OnReturnFromNullAction, action.MethodName0, "1");
        }
        else if (useMultiple)
        {
          // Variant 1 needs exactly one checked record; a one-element collection is built and its
          // only component is passed, with its key set but not loaded here.
          if (checkedIds.Length == 1)
          {
            IComponentCollection components;
            result = GetMultipleComponents(checkedIds, out components);
            if (result.IsSuccess)
              result = CallChildApplet(action.AppletMoniker1, OnReturnFromSingleAction, action.MethodName1, components[0]);
          }
          else
          {
            result = OpenMessageBox(LoadLocalString("MustSelectOne"));
          }
        }
        else if (useList)
        {
          // Variant N needs at least one checked record and receives the whole collection of keyed
          // components.
          if (checkedIds.Length > 0)
          {
            IComponentCollection components;
            result = GetMultipleComponents(checkedIds, out components);
            if (result.IsSuccess)
              result = CallChildApplet(action.AppletMonikerN, OnReturnFromMultipleAction, action.MethodNameN, components);

          }
          else
          {
            result = OpenMessageBox(LoadLocalString("MustSelectAtLeastOne"));
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Resets the form: string values are emptied, booleans set to false, the type drop-down goes
    /// back to the starting type, and the tab value and label values are left alone; then the
    /// current selection's detail view is reloaded.
    /// </summary>
    public Result OnClear()
    {
      Result result = Result.Success;
      // The entries are copied first so that the SetControlValue calls in the loop below do not
      // run while ControlValues itself is being enumerated.
      IList<DictionaryEntry> vals = new List<DictionaryEntry>();
      foreach (DictionaryEntry d in VContext.ControlValues)
      {
        vals.Add(d);
      }

      foreach (DictionaryEntry d in vals)
      {
        if (d.Value is string
          && !d.Key.Equals(_TabId)
          && !d.Key.ToString().Contains("_lbl"))
        {
          // The drop-down's key contains its server ID, so it is set to the ID from
          // GetInitialBrowserType, which falls back to the user's saved type or the first
          // accessible one; if none qualifies the value stays as it is.
          if (d.Key.ToString().Contains(_BrowserTypeDropDownId))
          {
            BrowserTypeConfigElement initial = GetInitialBrowserType();

            if (initial != null)
              result = SetControlValue((string)d.Key, initial.Id);
          }
          else
          {
            result = SetControlValue((string)d.Key, "");
          }
        }
        else if (d.Value is bool)
        {
          result = SetControlValue((string)d.Key, false);
        }

        // Stops at the first failing set and keeps that result; the detail reload below still runs
        // whenever a selection exists.
        if (result.HasFailed)
          break;
      }

      if (_CurrentTreeSelection != null)
        result += LoadDetailView(_CurrentTreeSelection);

      return result;
    }

    /// <summary>
    /// Loads every checked record and passes the list to the map applet, using mapId as the method
    /// name; with nothing checked an empty list is sent.
    /// </summary>
    public Result OpenMapWindow(string mapId)
    {
      Result result = Result.Success;
      int[] checkedIds = GetTreeChecks();
      IComponentCollection collection;
      result = GetMultipleComponents(checkedIds, out collection);

      IList<IComponent> selectList = new List<IComponent>();
      foreach (IComponent comp in collection)
      {
        // Load results are accumulated, so one failure prevents the map call while the remaining
        // components are still loaded.
        result += comp.Load();
        selectList.Add(comp);
      }

      if (result.IsSuccess)
      {
        result = CallChildApplet("Welririx.GIS.MainMapApplet", MapDelegate, mapId, selectList);
      }

      return result;
    }

    #endregion

    #region CHILD RETURN HANDLERS
    /// <summary>
    /// After a record menu's applet returns, reloads that record by its key, replaces its tree node
    /// so changed display values appear, and refreshes the detail pane only if the menu was opened
    /// on the selected node.
    /// </summary>
    public Result OnReturnFromComponentMenu(object[] obj)
    {
      Result result = Result.Success;

      ISubnodeConfigElement parentConfig;
      string recordKey;
      result = ExtractSubnodeInfo(_CurrentTreeContext, out parentConfig, out recordKey);

      if (result.IsSuccess && parentConfig != null)
      {
        result += LoadComponent(recordKey);

        IComponent comp = base.CompList.GetByID(_CurrentComponentComplistId);
        if (result.IsSuccess)
          result = ReplaceComponentNode(comp);

        if (result.IsSuccess && _CurrentTreeContext == _CurrentTreeSelection)
          LoadDetailView(_CurrentTreeSelection);
      }

      return result;
    }

    public Result OnReturnFromRootMenu(object[] obj)
    {
      Result result = Result.Success;

      return result;
    }

    public Result OnReturnFromSubnodeMenu(object[] obj)
    {
      Result result = Result.Success;

      return result;
    }

    public Result OnReturnFromNullAction(object[] obj)
    {
      Result result = Result.Success;

      return result;
    }

    public Result OnReturnFromSingleAction(object[] obj)
    {
      Result result = Result.Success;

      return result;
    }

    public Result OnReturnFromMultipleAction(object[] obj)
    {
      Result result = Result.Success;

      return result;
    }

    public Result MapDelegate(object[] obj)
    {
      Result result = Result.Success;

      return result;
    }

    /// <summary>
    /// After a view link returns, reloads the selected record, rebuilds its node and redisplays its
    /// detail; unlike the component menu handler it works from the selection rather than the
    /// context node.
    /// </summary>
    public Result OnReturnFromViewLink(object[] obj)
    {
      Result result = Result.Success;
      ISubnodeConfigElement parentConfig;
      string recordKey;
      result = ExtractSubnodeInfo(_CurrentTreeSelection, out parentConfig, out recordKey);

      if (result.IsSuccess && parentConfig != null)
      {
        result += LoadComponent(recordKey);

        IComponent comp = base.CompList.GetByID(_CurrentComponentComplistId);
        if (result.IsSuccess)
        {
          result = ReplaceComponentNode(comp);
          LoadDetailView(_CurrentTreeSelection);
        }

      }

      return result;
    }

	/// <summary>
	/// These handlers forward the selected components to an application applet; the flag after the
	/// list is true in the Multiple handlers and false in the Single ones, and the last argument
	/// follows the user's OpenNewWindows preference.
	/// </summary>
	public Result OnCreateMultipleBuildingApplications(ComponentList complist) {
		return CallChildApplet("Welririx.CDR.Building.BuildingApplet", null, complist, true, CurrentUser.Preferences.OpenNewWindows);
	
	}

       	public Result OnCreateSingleBuildingApplication(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.Building.BuildingApplet", null, complist, false, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateMultiplePlanningApplications(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.Planning.PlanningApplet", null, complist, true, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateSinglePlanningApplications(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.Planning.PlanningApplet", null, complist, false, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateMultipleProjectApplications(ComponentList complist)
       	{
          return CallChildApplet("Welririx.CDR.Project.ProjectApplet", null, complist, true, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateSingleProjectApplications(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.Project.ProjectApplet", null, complist, false, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateMultipleUseApplications(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.Use.UseApplet", null, complist, true, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateSingleUseApplication(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.Use.UseApplet", null, complist, false, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateMultipleCases(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.CodeEnforcement.CreateCodeEnforcementApplet", null, complist, true, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateSingleCase(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.CodeEnforcement.CreateCodeEnforcementApplet", null, complist, false, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateMultipleLicenses(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.BusinessLicense.BusinessLicenseApplet", null, complist,true, CurrentUser.Preferences.OpenNewWindows);
       	}

       	public Result OnCreateSingleLicense(ComponentList complist)
       	{
           return CallChildApplet("Welririx.CDR.BusinessLicense.BusinessLicenseApplet", null, complist, false, CurrentUser.Preferences.OpenNewWindows);
       	}

        /// <summary>
        /// Shows records picked on the map: non-component values are skipped, the first component's
        /// interface picks the browser type, and every other component must implement the same
        /// interface or an error Result is returned before the tree is filled.
        /// </summary>
        public Result OnSelectFromMapDrawer(ComponentList complist)
        {
          Result result = Result.Success;
          IList<IComponent> selectedList = new List<IComponent>();
          IComponent comp;
          foreach (DictionaryEntry d in complist) {
            comp = d.Value as IComponent;
            if (comp != null) {
              selectedList.Add(comp);
            }
          }

          Type type = null;
          // An empty selection leaves type null; the check loop then has nothing to test and
          // PopulateFromList shows only a root for the current type.
          if (selectedList.Count > 0) {
            comp = selectedList[0];
            if (comp is Welririx.Property.IAddress) {
              SetBrowserType("Address");
              type = typeof(Welririx.Property.IAddress);
            }
            else if (comp is Welririx.Property.IParcel) {
              SetBrowserType("Parcel");
              type = typeof(Welririx.Property.IParcel);
            }
            else if (comp is Welririx.Property.IPropertyInformation) {
              SetBrowserType("Property");
              type = typeof(Welririx.Property.IPropertyInformation);
            }
            else {
              return new Result(Error_UnsupportedComponentType,
                ResultSeverity.Error,
                string.Format("Object type {0} is not supported by the Browser", comp.GetType().FullName));
            }
          }

          foreach (IComponent selectedComp in selectedList)
          {
            // Example: a parcel first and an address second switches to the Parcel type, then
            // fails here with Error_NonhomogenousComponentList.
            if (!type.IsAssignableFrom(selectedComp.GetType())) {
              return new Result(Error_NonhomogenousComponentList,
                  ResultSeverity.Error,
                  "The list of components contains components of different types.");
            }
          }

          PopulateFromList(selectedList);

          return result;
        }

      	/// <summary>
      	/// The NewWindow variants pass true as the last argument instead of the user's
      	/// OpenNewWindows preference.
      	/// </summary>
      	public Result OnCreateMultipleUseApplicationsNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Use.UseApplet", null, complist, true, true);
      	}

      	public Result OnCreateSingleUseApplicationNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Use.UseApplet", null, complist, false, true);
      	}

      	public Result OnCreateMultipleBuildingApplicationsNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Building.BuildingApplet", null, complist, true, true);
      	}

      	public Result OnCreateSingleBuildingApplicationNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Building.BuildingApplet", null, complist, false, true);
      	}

      	public Result OnCreateMultiplePlanningApplicationsNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Planning.PlanningApplet", null, complist, true, true);
      	}

      	public Result OnCreateSinglePlanningApplicationNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Planning.PlanningApplet", null, complist, false, true);
      	}

      	public Result OnCreateMultipleProjectApplicationsNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Project.ProjectApplet", null, complist, true, true);
      	}

      	public Result OnCreateSingleProjectApplicationNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.Project.ProjectApplet", null, complist, false, true);
      	}

      	public Result OnCreateMultipleCasesNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.CodeEnforcement.CreateCodeEnforcementApplet", null, complist, true, true);
      	}

      	public Result OnCreateSingleCaseNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.CodeEnforcement.CreateCodeEnforcementApplet", null, complist, false, true);
      	}

      	public Result OnCreateMultipleLicensesNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.BusinessLicense.BusinessLicenseApplet", null, complist, true, true);
      	}

      	public Result OnCreateSingleLicenseNewWindow(ComponentList complist)
      	{
          return CallChildApplet("Welririx.CDR.BusinessLicense.BusinessLicenseApplet", null, complist, false, true);
		}

        /// <summary>
        /// Collects integer asset keys: simple assets give AssetKey directly, any other component
        /// its "Asset.AssetKey" property, which must unbox to int.
        /// </summary>
        public Result OnCreateGroupProject(ComponentList complist)
        {
          ArrayList assetKeys = new ArrayList();
          foreach(DictionaryEntry d in complist)
          {
            if (d.Value is Welririx.AssetManagement.ISimpleAsset) {
              Welririx.AssetManagement.ISimpleAsset simpleAsset = (Welririx.AssetManagement.ISimpleAsset)d.Value;
              assetKeys.Add(simpleAsset.AssetKey);
            } else {
              IComponent comp = (IComponent)d.Value;
              assetKeys.Add((int)comp.GetProperty("Asset.AssetKey"));
            }
          }
			
          return CallChildApplet("Welririx.WorkManagement.GroupProjectCreatorApplet", null, assetKeys);
        }

        /// <summary>
        /// Builds a list of asset components: base assets are passed as they are, while any other
        /// component is replaced by an Asset loaded from its "Asset.AssetKey" property.
        /// </summary>
        public Result OnCreateAssetGroup(ComponentList complist)
        {
          ArrayList assets = new ArrayList();
          foreach (DictionaryEntry d in complist)
          {
            if (d.Value is Welririx.AssetManagement.IBaseAsset) {
              IComponent asset = (IComponent)d.Value;
              assets.Add(asset);
            } else {
              IComponent comp = (IComponent)d.Value;
              IComponent asset = ServerApplication.NewComponent("Welririx.AssetManagement.Asset", CurrentUser);
              asset.PrimaryKey = (int)comp.GetProperty("Asset.AssetKey");
              asset.LoadByKey();
              assets.Add(asset);
            }
          }

          return CallChildApplet("Welririx.AssetManagement.AssetGroupApplet", null, assets);
        }

        /// <summary>
        /// Starts a work order for the component's asset key, passing an empty string ahead of it.
        /// </summary>
        public Result OnCreateWorkOrder(IComponent comp)
        {
          return CallChildApplet("Welririx.WorkManagement.CreateWorkOrderApplet", null, "", (int)comp.GetProperty("Asset.AssetKey"));
        }
    #endregion

    #region HELPERS

    /// <summary>
    /// Switches to a type the user may access: resets the tree, blanks the detail pane, reloads the
    /// search applet, rebuilds the action menu, saves the type as preference unless a preload is
    /// active, and sets button states. Each step runs only if the previous ones succeeded.
    /// </summary>
    private Result SetBrowserType(string typeId)
    {
      Result result = Result.Success;
      BrowserTypeConfigElement typeConfig = BrowserConfig.GetBrowserTypeConfig(typeId);

      if (HasAccess(typeConfig.AccessId, typeConfig.License))
      {
        _CurrentTypeConfigNode = typeConfig;

        if (result.IsSuccess)
          result = Page.AddCommand(new CmdResetNode(_TreeClientId, "Root"));

        if (result.IsSuccess)
          result = LoadBlankPane();

        if (result.IsSuccess)
          result = LoadSearchPane();

        if (result.IsSuccess)
          result = UpdateActionButton();

        // A preloaded view was not picked by the user, so the stored preference is kept unchanged.
        if (result.IsSuccess && _PreloadKey == null)
        {
          CurrentUser.Preferences.BrowserType = typeId;
          CurrentUser.Preferences.Save();
        }

        // The map drawer stays disabled until a search fills the tree; UpdateMapDrawerButton
        // enables it then.
        if (result.IsSuccess)
          result = Page.AddCommand(new CmdSetInternalButtonDisabled(_MapDrawerButtonId, true));

        if (result.IsSuccess)
          result = Page.AddCommand(new CmdSetInternalButtonDisabled(_SearchButtonId, false));

      }
      // Runs even when access was denied, rebuilding the display cache from whichever type node is
      // current.
      InitializeDisplayValues();
      return result;
    }

    /// <summary>
    /// Replaces all child applets with the current type's search applet and shows the status box
    /// and expired-address check box only for the address search applet, whose values DoSearch
    /// reads.
    /// </summary>
    private Result LoadSearchPane()
    {
      Result result = Result.Success;

      // Clearing every child first makes the search applet the first child, which LoadDetailView
      // relies on when it removes only the later children.
      while (ChildDelegates.Count > 0)
      {
        RemoveChild(ChildDelegates[0].AppletID);
      }

      EditBox ebStatus = (EditBox)FindControl(GetDecoratedName("ebStatus"));
      bool statusVisible = _CurrentTypeConfigNode.SearchAppletMoniker == "Welririx.Property.AddressSearchApplet";

      // If the control is not in the server control tree on this request, a client command sets
      // its visibility instead.
      if (ebStatus != null) {
        ebStatus.Visible = statusVisible;
      }
      else {
        Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("ebStatus"), "visible", statusVisible));
      }

      result += Page.AddCommand(new CmdSetFocus(GetDecoratedName(_BrowserTypeDropDownId)));

      CheckBox cbx = (CheckBox)FindControl(GetDecoratedName("cbExpAddr"));

      if (cbx != null) {
        if (_CurrentTypeConfigNode.SearchAppletMoniker == "Welririx.Property.AddressSearchApplet") {
          cbx.IsVisible = true;
        }
        else {
          cbx.IsVisible = false;
        }
      }
      else {
        if (_CurrentTypeConfigNode.SearchAppletMoniker == "Welririx.Property.AddressSearchApplet") {
          Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("cbExpAddr"), "visible", true));
        }
        else {
          Page.AddCommand(new CmdSetControlAttribute(GetDecoratedName("cbExpAddr"), "visible", false));
        }
      }


      result +=
        AddChildAppletEx(null,
          _CurrentTypeConfigNode.SearchAppletMoniker,
          _SearchContainerClientId,
          null);

      return result;
    }

    private Result LoadBlankPane()
    {
      Result result = SwapView(_GridContainerClientId, PagePath + "/NoInfo.ascx");
      return result;
    }

    /// <summary>
    /// Shows the detail applet for a node: a non-record ID, a failed parse, a missing detail
    /// moniker or no access gives the blank pane; otherwise the record is loaded into CompList and
    /// the configured detail applet is added to the grid container.
    /// </summary>
    private Result LoadDetailView(string nodeId)
    {
      Result result = Result.Success;

      ISubnodeConfigElement parentConfig;
      string recordKey;
      result = ExtractSubnodeInfo(nodeId, out parentConfig, out recordKey);

      if (result.HasFailed || parentConfig == null)
      {
        return result + LoadBlankPane();
      }
      else
      {
        string detailAppletMoniker = parentConfig.DetailAppletMoniker;
        if (result.IsNoDataFound || detailAppletMoniker == null || detailAppletMoniker == string.Empty || !HasAccess(parentConfig.AccessId, parentConfig.License))
        {
          result = LoadBlankPane();
        }
        else
        {
          result = LoadComponent(recordKey);

          // Data path for the detail applet into the loaded record; with select key "Key" it is
          // "Item.Key".
          string childKey = _CurrentComponentComplistId + "." + _CurrentTypeConfigNode.ComponentSelectKey;
          if (result.IsSuccess)
          {
            // Keeps the first child, the search applet, and removes any earlier detail applet
            // before the new one is added.
            while (ChildDelegates.Count > 1)
            {
              RemoveChild(ChildDelegates[1].AppletID);
            }

            // The extra parameter is passed only when the subnode configuration supplies one.
            string detailAppletParameter = parentConfig.DetailAppletParameter;
            if (detailAppletParameter == null || detailAppletParameter == string.Empty) {
              result =
                AddChildAppletEx(null,
                  detailAppletMoniker,
                  _GridContainerClientId,
                  childKey);
            }
            else {
              result =
                AddChildAppletEx(null,
                  detailAppletMoniker,
                  _GridContainerClientId,
                  childKey,
                  detailAppletParameter);
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Rebuilds the tree from a search: resets the root, runs DoSearch with the cached display
    /// properties, adds one checkable node per distinct record key up to MaxSearchRecords, and
    /// switches to the list tab.
    /// </summary>
    public Result SearchAndPopulate()
    {
      Result result = Result.Success;

      // CreateTreeRoot clears the selection and context IDs, so node IDs from the previous tree
      // are no longer referenced.
      TreeNodeWeb root = CreateTreeRoot();

      DataSetPager searchResultDataSet = null;

      if (result.IsSuccess) {
        result = DoSearch(out searchResultDataSet, _ComponentName, _ComponentFamilyName, _DisplayProperties);

        // A cancelled search returns here without changing the tab or the map drawer.
        if (result.Code == _UserCanceledResultCode) {
          return result;
        }
      }

      DataTablePager searchResultTable = null;
      if (result.IsSuccess)
      {
        // Only the first table is read; its columns follow the order DoSearch selected, with the
        // record key last.
        searchResultTable = searchResultDataSet.Tables[0];
      }

      if (result.IsSuccess)
      {
        IDictionary<string, bool> distinctKeys = new Dictionary<string, bool>();

        int maxNodeCount = BrowserConfig.Config.MaxSearchRecords;
        string lastNodeId = null;

        // Rows repeating an already added node ID are skipped. Once the limit is reached, the next
        // new key posts the DisplayRecords message and stops; with a limit of 100, the 101st
        // distinct key ends the loop and the message receives "100".
        foreach (System.Data.DataRow row in searchResultTable)
        {
          TreeNodeWeb node = CreateComponentNode(null, row);
          lastNodeId = node.NodeId;
          if (!distinctKeys.ContainsKey(lastNodeId))
          {
            if (distinctKeys.Count >= maxNodeCount)
            {
              string msg = LoadLocalString("DisplayRecords", distinctKeys.Count.ToString());
              Page.AddCommand(new CmdSetValidationMsg(_GroupBoxClientId, msg));
              break;
            }
            distinctKeys.Add(lastNodeId, true);
            root.Children.Add(node);
          }
        }

        // A single hit is opened right away: its detail view is shown and its subnodes are added.
        if (result.IsSuccess && distinctKeys.Count == 1)
        {
          result += LoadDetailView(lastNodeId);
          result += PopulateSubnodes(lastNodeId);
        }

        Page.AddCommand(new CmdSetCurrentTab(_TabId, "List"));
        UpdateMapDrawerButton();
      }

      return result;
    }

    /// <summary>
    /// Finds the child delegate for the moniker and gets its applet instance, throwing
    /// ResultException if that fails; an instance that is not a BrowserSearchApplet comes back as
    /// null.
    /// </summary>
    private BrowserSearchApplet GetSearchApplet(string searchAppletMoniker)
    {
      VisualDelegate searchAppletDelegate = FindChild(searchAppletMoniker);
      VisualApplet searchAppletInstance;
      Result result = GetAppletInstance(out searchAppletInstance, new VisualContext(null, Page, null, searchAppletDelegate.AppletID, searchAppletDelegate.Moniker, VContext.Data));
      if (!result.IsSuccess)
      {
        throw new ResultException(result);
      }

      return searchAppletInstance as BrowserSearchApplet;
    }

    /// <summary>
    /// Builds and runs the query: the select list holds the display properties then the record key,
    /// constraints come from the preload key or the search applet, and address searches get extra
    /// filters. Results are fetched only when every step so far succeeded.
    /// </summary>
    private Result DoSearch(out DataSetPager searchResultDataSet, string componentName, string familyName, IList<string> displayProperties)
    {
      Result result = Result.Success;

      DBOperativeCollection querySelect = new DBOperativeCollection();
      AddDisplayPropertiesToSearch(componentName, familyName, displayProperties, querySelect);

      BrowserSearchApplet searchAppletInstance = GetSearchApplet(_CurrentTypeConfigNode.SearchAppletMoniker);

      DBOperativeCollection queryConstraints = new DBOperativeCollection();
      DBOperativeCollection joinConstraints = new DBOperativeCollection();

      if (result.IsSuccess)
      {
        // A preload restricts the query to the record whose select key equals the key, ignoring
        // the search form.
        if (_PreloadKey != null)
        {
          queryConstraints.Add(new IDOperativeByCommonID(
            familyName,
            componentName + "." + _CurrentTypeConfigNode.ComponentSelectKey,
            ComparisonOperator.Equal,
            _PreloadKey));
        }
        else
        {
          result = searchAppletInstance.GetSearchParams(querySelect, queryConstraints, joinConstraints, false);
        }

        // Filters only for the address search applet, skipped entirely when _IgnoreConstraints is
        // set.
        if (_CurrentTypeConfigNode.SearchAppletMoniker == "Welririx.Property.AddressSearchApplet")
        {
          bool showAll = false;
          if (GetControlValueContaining("cbExpAddr") != null)
            showAll = (bool)GetControlValueContaining("cbExpAddr");

          if (!_IgnoreConstraints)
          {
            // Unless the expired-address box is checked, adds (ExpireDate is null OR ExpireDate
            // later than now), nested as one group, so only current addresses are returned.
            if (!showAll)
            {
              DBOperativeCollection innerConstraints = new DBOperativeCollection();
              innerConstraints.Add(new IDOperativeByCommonID(
                familyName,
                componentName + ".ExpireDate",
                ComparisonOperator.Null,
                "null"));
              innerConstraints.Add(new IDOperativeByCommonID(
                familyName,
                componentName + ".ExpireDate",
                ComparisonOperator.GreaterThan,
                ServerApplication.GetDateNow()));
              queryConstraints.Add(new IDOpNestCollection(
                innerConstraints,
                Concatinator.OR, Concatinator.AND));
            }

            // A non-empty status box adds an exact match on the address status code.
            if (GetControlValueContaining("ebStatus") != null)
            {
              string statusCode = (string)GetControlValueContaining("ebStatus");
              if (!string.IsNullOrEmpty(statusCode))
              {
                queryConstraints.Add(new IDOperativeByCommonID(
                  familyName,
                  componentName + ".AddressStatus.Code",
                  ComparisonOperator.Equal,
                  statusCode));
              }
            }
          }
        }
      }

      // The out value stays null after any earlier failure or a cancellation.
      searchResultDataSet = null;
      if (result.IsSuccess && result.Code != _UserCanceledResultCode)
      {
        result = searchAppletInstance.GetSearchResults(out searchResultDataSet, querySelect, queryConstraints, joinConstraints);
      }

      return result;
    }

    /// <summary>
    /// Fills the tree from components rather than query rows, capped at MaxSearchRecords; 250
    /// components with a limit of 100 shows the first 100 and passes "100" and "250" to the
    /// DisplayRecords message. Unlike SearchAndPopulate, duplicate keys are not filtered out.
    /// </summary>
    public Result PopulateFromList(IList<IComponent> components)
    {
      Result result = Result.Success;

      TreeNodeWeb root = CreateTreeRoot();

      int maxNodeCount = BrowserConfig.Config.MaxSearchRecords;

      int count = Math.Min(components.Count, maxNodeCount);

      if (components.Count > count)
      {
        string msg = LoadLocalString("DisplayRecords", count.ToString(), components.Count.ToString());
        Page.AddCommand(new CmdSetValidationMsg(_GroupBoxClientId, msg));
      }

      for (int i = 0; i < count; i++)
      {
        IComponent comp = components[i];
        TreeNodeWeb node = CreateComponentNode(comp, null);
        root.Children.Add(node);
        // With exactly one component shown, its detail and subnodes are opened as in
        // SearchAndPopulate.
        if (result.IsSuccess && count == 1)
        {
          result += LoadDetailView(node.NodeId);
          result += PopulateSubnodes(node.NodeId);
        }
      }

      UpdateMapDrawerButton();

      Page.AddCommand(new CmdSetCurrentTab(_TabId, "List"));

      return result;
    }

    /// <summary>
    /// Parses the node ID and fills its children; a non-record ID gives NoDataFound and adds
    /// nothing.
    /// </summary>
    private Result PopulateSubnodes(string nodeId)
    {
      Result result = Result.Success;

      ISubnodeConfigElement parentConfig;
      string recordKey;
      result = ExtractSubnodeInfo(nodeId, out parentConfig, out recordKey);

      if (!result.IsNoDataFound)
      {
        result = PopulateSubnodes(nodeId, parentConfig, recordKey);
      }

      return result;
    }

    /// <summary>
    /// Adds one child per configured subnode. Accessible ones show a record count from their detail
    /// applet, e.g. "Permits (3)", or "(???)" when counting fails; inaccessible ones show plain
    /// text, a disabled icon, no children and no menu. An inaccessible parent or one without
    /// subnodes is marked as having no more children.
    /// </summary>
    private Result PopulateSubnodes(string nodeId, ISubnodeConfigElement parentNodeConfig, string recordKey)
    {
      Result result = Result.Success;

      bool atLeastOneChild = false;

      if (HasAccess(parentNodeConfig.AccessId, parentNodeConfig.License))
      {
        foreach (BrowserSubnodeConfigElement subConfig in parentNodeConfig.Subnodes)
        {
          bool hasAccess = HasAccess(subConfig.AccessId, subConfig.License);

          // Set for inaccessible subnodes too, since they are still added as nodes.
          atLeastOneChild = true;

          TreeNodeWeb node = new TreeNodeWeb();
          if (hasAccess)
          {
            int recordCount = 0;
            Result subResult = GetDataCount(subConfig.DetailAppletMoniker, recordKey, out recordCount);
            if (subResult.HasFailed)
            {
              node.DisplayText = string.Format("{0} (???)", subConfig.DisplayText);
              result += subResult;
            }
            else
            {
              node.DisplayText = string.Format("{0} ({1})", subConfig.DisplayText, recordCount);
            }
          }
          else
          {
            node.DisplayText = subConfig.DisplayText;
          }

          node.NodeId = nodeId + _SubnodeTreeIdPrefix + subConfig.Id;
          node.IconUrl = hasAccess ? subConfig.IconUrl : subConfig.DisabledIconUrl;
          // Only accessible subnodes that have subnodes of their own get an expand handle.
          node.MightHaveChildren = hasAccess && subConfig.Subnodes != null && subConfig.Subnodes.Count > 0;

          if (hasAccess && subConfig.Menus != null)
          {
            foreach (BrowserMenuConfigElement menu in subConfig.Menus)
            {
              if (HasAccess(menu.AccessId, menu.License))
              {
                MenuCommand cmd = new MenuCommand(menu.DisplayText, "OnSubnodeMenu");
                cmd.ServerRuleParameter = menu.Id;
                node.ContextMenu.Add(cmd);
              }
            }
          }

          result += Page.AddCommand(new CmdAddTreeNode(_TreeClientId, nodeId, node));
        }
      }

      if (!atLeastOneChild)
      {
        result += Page.AddCommand(new CmdNoMoreTreeNodes(_TreeClientId, nodeId));
      }

      return result;
    }

    /// <summary>
    /// Resets the tree and returns a root node titled with the type's plural text and carrying the
    /// accessible root menus; the search applet decides whether the root sorts its children by
    /// text.
    /// </summary>
    private TreeNodeWeb CreateTreeRoot()
    {
      BrowserSearchApplet searchAppletInstance = GetSearchApplet(_CurrentTypeConfigNode.SearchAppletMoniker);

      Page.AddCommand(new CmdResetNode(_TreeClientId, "Root"));
      TreeNodeWeb root = new TreeNodeWeb("treeRoot", _CurrentTypeConfigNode.DisplayTextPlural);
      root.MightHaveChildren = false;

      Page.AddCommand(new CmdAddTreeNode(_TreeClientId, "Root", root));
      root.IconUrl = _CurrentTypeConfigNode.RootIconUrl;
      root.IsSortedByText = searchAppletInstance.OrderByDisplayText;

      Page.AddCommand(new CmdTreeResetStateChangeList(_TreeClientId));

      foreach (BrowserMenuConfigElement menu in _CurrentTypeConfigNode.Menus)
      {
        if (HasAccess(menu.AccessId, menu.License))
        {
          MenuCommand cmd = new MenuCommand(menu.DisplayText, "OnRootMenu");
          cmd.ServerRuleParameter = menu.Id;
          root.ContextMenu.Add(cmd);
        }
      }

      // Old node IDs vanish with the reset, so the selection and context are cleared.
      _CurrentTreeContext = null;
      _CurrentTreeSelection = null;

      return root;
    }

    /// <summary>
    /// Builds a fresh node for a loaded component and replaces the tree node with the same ID, '#'
    /// plus its primary key.
    /// </summary>
    private Result ReplaceComponentNode(IComponent component)
    {
      Result result = Result.Success;
      TreeNodeWeb newNode = CreateComponentNode(component, null);

      result += Page.AddCommand(new CmdTreeReplaceNode(_TreeClientId, newNode.NodeId, newNode));
      return result;
    }

    /// <summary>
    /// Builds a record node from either a component or a query row. Values are read in
    /// _DisplayProperties order into the scratch array, which then fills the display template's
    /// {0}, {1} and later placeholders.
    /// </summary>
    private TreeNodeWeb CreateComponentNode(IComponent component, System.Data.DataRow row)
    {
      bool isComponent = component != null;

      for (int i = _DisplayProperties.Count - 1; i >= 0; i--) {
        if (isComponent)
        {
          string prop = _DisplayProperties[i];
          // Property paths are stored with the component name in front; only the part after the
          // first dot is read, so "Address.Street" becomes "Street".
          prop = prop.Substring(prop.IndexOf('.') + 1);

          // Create an entry in the scratch arrays for use with string.Format() down below.
          _DisplayValuesScratch[i] = (component.GetProperty(prop) ?? string.Empty).ToString().Trim();
        }
        else
        {
          // Create an entry in the scratch arrays for use with string.Format() down below.
          _DisplayValuesScratch[i] = (row[i] ?? string.Empty).ToString().Trim();
        }

      }

      bool isNotCurrentRecord = false;
      // Current-record flags differ by source: a component's value prints as "True", while a query
      // row is expected to hold "Y".
      if (_IsVersioned)
      {
        if (isComponent)
          isNotCurrentRecord = _DisplayValuesScratch[_IsCurrentIndex] != true.ToString();
        else
          isNotCurrentRecord = _DisplayValuesScratch[_IsCurrentIndex] != "Y";
      }

      string testProp = null;
      if (_TestPropertyName != null)
      {
        testProp = _DisplayValuesScratch[_TestPropertyIndex];
      }

      // The template is chosen by the test property value and the source kind, so rows and
      // components may be formatted differently.
      DisplayTemplateElement displayTemplate = _CurrentTypeConfigNode.DisplayTemplates.GetTemplate(testProp, isComponent);

      string displayText = string.Format(displayTemplate.DisplayTemplate, _DisplayValuesScratch);

      // Non-current versions are wrapped in the version template, with the formatted text as {0}
      // and the version value as {1}.
      if (_IsVersioned)
      {
        if (isNotCurrentRecord)
        {
          string version = _DisplayValuesScratch[_VersionIndex];
          displayText = string.Format(_VersionTemplate, displayText, version);
        }
      }

      displayText = displayText.Trim();
      // Empty values leave runs of spaces in the text; "12  Main   St" collapses to "12 Main St".
      while (displayText.Contains("  ")) {
        displayText = displayText.Replace("  ", " ");
      }

      string iconUrl = displayTemplate.IconUrl;

      string nodeName;
      if (isComponent)
      {
        nodeName = _RecordTreeIdPrefix + component.PrimaryKey.ToString();
      }
      else
      {
        // Row columns mirror _DisplayProperties with the key appended by
        // AddDisplayPropertiesToSearch, so the key sits at index Count.
        nodeName = _RecordTreeIdPrefix + row[_DisplayProperties.Count].ToString();
      }

      TreeNodeWeb node = new TreeNodeWeb(nodeName, displayText);

      node.IconUrl = iconUrl;
      node.HasCheckBox = true;
      foreach (BrowserMenuConfigElement menu in _CurrentTypeConfigNode.ComponentMenus)
      {
        if (HasAccess(menu.AccessId, menu.License))
        {
          MenuCommand cmd = new MenuCommand(menu.DisplayText, "OnComponentMenu");
          cmd.ServerRuleParameter = menu.Id;
          node.ContextMenu.Add(cmd);
        }
      }

      return node;
    }

    /// <summary>
    /// Enables the map drawer only for types configured to show it, and then binds it to the type's
    /// map drawer ID.
    /// </summary>
    private void UpdateMapDrawerButton()
    {
      bool enable = _CurrentTypeConfigNode.ShowMapDrawer;

      Page.AddCommand(new CmdSetInternalButtonDisabled(_MapDrawerButtonId, !enable));
      if (enable)
      {
        Page.AddCommand(new CmdSetMapDrawerID(_MapDrawerButtonId, _CurrentTypeConfigNode.MapDrawerId, true, CurrentUser));
      }
    }

    /// <summary>
    /// Replaces the action button menu with the accessible actions of the current type; with no
    /// type the menu stays empty. Items are added to the same command object after it has been
    /// queued.
    /// </summary>
    private Result UpdateActionButton()
    {
      Result result = Result.Success;
      CmdSetActionButtonMenuItems cmd = new CmdSetActionButtonMenuItems(_ActionButtonId, true, true);

      result = Page.AddCommand(cmd);

      if (_CurrentTypeConfigNode != null && _CurrentTypeConfigNode.Actions != null)
      {
        foreach (BrowserActionConfigElement action in _CurrentTypeConfigNode.Actions)
        {
          if (HasAccess(action.AccessId, action.License))
          {
            MenuCommand mc = new MenuCommand(action.DisplayText, "OnAction");
            mc.ServerRuleParameter = action.Id;
            cmd.AddMenuItem(mc);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Derives component names from the moniker. For "Welririx.Property.Address", the name is
    /// "Address" (after the last dot) and the family is "Property" (between the first and last
    /// dot).
    /// </summary>
    private void InitializeDisplayValues()
    {
      string compMon = _CurrentTypeConfigNode.ComponentMoniker;
      int lastDot = compMon.LastIndexOf('.');
      int firstDot = compMon.IndexOf('.');
      _ComponentName = compMon.Substring(lastDot + 1, compMon.Length - (lastDot + 1));
      _ComponentFamilyName = compMon.Substring(firstDot + 1, lastDot - firstDot - 1);

      // Indexes start at -1 and are set only when the matching property is appended below.
      _VersionIndex = -1;
      _IsCurrentIndex = -1;
      _TestPropertyIndex = -1;

      _IsVersioned = _CurrentTypeConfigNode.VersionDisplay != null;
      _VersionTemplate = _IsVersioned ? _CurrentTypeConfigNode.VersionDisplay.VersionDisplayTemplate : null;
      _TestPropertyName = _CurrentTypeConfigNode.DisplayTemplates.TestPropertyName;

      // Example: AllDisplayProperties "Number|Street" on a versioned type with a test property
      // yields Number at 0, Street at 1, version at 2, is-current at 3 and test at 4, each
      // prefixed with the component name, and a scratch array of 5.
      _DisplayProperties = new List<string>();
      string[] properties = _CurrentTypeConfigNode.DisplayTemplates.AllDisplayProperties.Split('|');

      foreach (string prop in properties)
      {
        _DisplayProperties.Add(string.Format("{0}.{1}", _ComponentName, prop));
      }

      if (_IsVersioned)
      {
        _VersionIndex = _DisplayProperties.Count;
        _DisplayProperties.Add(string.Format("{0}.{1}", _ComponentName, _CurrentTypeConfigNode.VersionDisplay.VersionProperty));
        _IsCurrentIndex = _DisplayProperties.Count;
        _DisplayProperties.Add(string.Format("{0}.{1}", _ComponentName, _CurrentTypeConfigNode.VersionDisplay.IsCurrentProperty));
      }

      if (_TestPropertyName != null)
      {
        _TestPropertyIndex = _DisplayProperties.Count;
        _DisplayProperties.Add(string.Format("{0}.{1}", _ComponentName, _TestPropertyName));
      }

      // Sized to the full list so CreateComponentNode can write every index.
      _DisplayValuesScratch = new string[_DisplayProperties.Count];
    }

    /// <summary>
    /// Calls the applet's GetDataCount statelessly with a one-element array for it to fill; count
    /// stays 0 when the call fails.
    /// </summary>
    private Result GetDataCount(string appletMoniker, string recordKey, out int count)
    {
      count = 0;
      int[] tempCount = new int[1] { 0 };
      Result result = CallStatelessAppletMethod(appletMoniker, "GetDataCount", recordKey, tempCount);
      if (result.IsSuccess)
      {
        count = tempCount[0];
      }

      return result;
    }

    /// <summary>
    /// Chooses the starting type: the preload type if it exists and is accessible, else the user's
    /// saved type if accessible, else the first accessible configured type, else null. It consumes
    /// _PreloadType and clears _PreloadKey when the preload type is rejected, so that key never
    /// filters a later search.
    /// </summary>
    private BrowserTypeConfigElement GetInitialBrowserType()
    {
      BrowserTypeConfigElement initial = null;

      if (initial == null && _PreloadType != null)
      {
        BrowserTypeConfigElement preload = BrowserConfig.GetBrowserTypeConfig(_PreloadType);
        if(preload != null && HasAccess(preload.AccessId, preload.License))
        {
          initial = preload;
        }
        else
        {
          _PreloadKey = null;
        }
        _PreloadType = null;
      }
      if (initial == null)
      {
        if (initial == null)
        {
          string userTypeId = CurrentUser.Preferences.BrowserType;
          if (userTypeId != null)
          {
            BrowserTypeConfigElement userConfigElement = BrowserConfig.GetBrowserTypeConfig(userTypeId);
            if (userConfigElement != null && HasAccess(userConfigElement.AccessId, userConfigElement.License))
            {
              initial = userConfigElement;
            }
          }
        }

        if (initial == null)
        {
          foreach (BrowserTypeConfigElement firstConfig in BrowserConfig.Config.Types)
          {
            if (HasAccess(firstConfig.AccessId, firstConfig.License))
            {
              initial = firstConfig;
              break;
            }
          }
        }
      }
      return initial;
    }

    /// <summary>
    /// Selects each display property, then the select key last; CreateComponentNode reads that
    /// final column as the node key.
    /// </summary>
    private void AddDisplayPropertiesToSearch(string componentName, string familyName, IList<string> displayProperties, DBOperativeCollection querySelect)
    {
      foreach (string prop in displayProperties)
      {
        querySelect.Add(new IDOperativeByCommonID(
          familyName,
          prop));
      }

      string keyConstraint = string.Format("{0}.{1}", componentName, _CurrentTypeConfigNode.ComponentSelectKey);
      querySelect.Add(new IDOperativeByCommonID(
        familyName,
        keyConstraint));
    }

    /// <summary>
    /// Parses a node ID into its record key and config: "#42&gt;Permits&gt;Fees" gives key "42" and
    /// walks from the type node to Permits, then to its Fees subnode; "#42" gives the type node
    /// itself. An ID not starting with '#' returns NoDataFound with both outputs null.
    /// </summary>
    private Result ExtractSubnodeInfo(string nodeId, out ISubnodeConfigElement subnodeConfig, out string recordKey)
    {
      Result result = Result.NoDataFound;
      subnodeConfig = null;
      recordKey = null;
      if (nodeId[0] == _RecordTreeIdPrefix)
      {
        nodeId = nodeId.Substring(1);
        int separatorIndex = nodeId.IndexOf(_SubnodeTreeIdPrefix);
        if (separatorIndex < 0)
        {
          separatorIndex = nodeId.Length;
        }
        recordKey = nodeId.Substring(0, separatorIndex);

        nodeId = nodeId.Substring(separatorIndex);

        subnodeConfig = _CurrentTypeConfigNode;

        while (nodeId != string.Empty)
        {
          nodeId = nodeId.Substring(1);
          separatorIndex = nodeId.IndexOf(_SubnodeTreeIdPrefix);
          if (separatorIndex < 0)
          {
            separatorIndex = nodeId.Length;
          }

          string subNodeId = nodeId.Substring(0, separatorIndex);
          nodeId = nodeId.Substring(separatorIndex);
          subnodeConfig = subnodeConfig.Subnodes.GetSubnode(subNodeId);
        }
        result = Result.Success;
      }
      return result;
    }

    /// <summary>
    /// Replaces the current-record entry with a new component loaded by the record key. The old
    /// entry is removed first, so after a failed load CompList holds no current record.
    /// </summary>
    private Result LoadComponent(string recordKey)
    {
      Result result = Result.Success;
      if (result.IsSuccess)
      {
        CompList.RemoveByID(_CurrentComponentComplistId);
      }

      IComponent comp = NewComponent(_CurrentTypeConfigNode.ComponentMoniker);

      if (result.IsSuccess)
      {
        result = comp.SetProperty(_CurrentTypeConfigNode.ComponentSelectKey, recordKey);
      }

      if (result.IsSuccess)
      {
        result = comp.Load();
      }

      if (result.IsSuccess)
      {
        CompList.Add(comp, _CurrentComponentComplistId);
      }

      return result;
    }

    /// <summary>
    /// Creates a collection from the moniker plus "Collection" and adds one new component per key
    /// with only its select key set; nothing is loaded here. Stops at the first failed SetProperty.
    /// </summary>
    private Result GetMultipleComponents(int[] keys, out IComponentCollection collection)
    {
      Result result = Result.Success;
      collection = (IComponentCollection)NewComponent(_CurrentTypeConfigNode.ComponentMoniker + "Collection");
      foreach (int key in keys)
      {
        IComponent comp = NewComponent(_CurrentTypeConfigNode.ComponentMoniker);

        if (result.IsSuccess)
        {
          result = comp.SetProperty(_CurrentTypeConfigNode.ComponentSelectKey, key);
        }

        if (result.IsSuccess)
        {
          collection.Add(comp);
        }

        if (result.HasFailed) {
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Turns checked node IDs into integer keys by dropping the '#' prefix, so "#42" becomes 42;
    /// int.Parse throws on a key that is not numeric.
    /// </summary>
    private int[] GetTreeChecks()
    {
      TreeSelectionState state = (TreeSelectionState)GetControlValue(_TreeClientId);

      int[] values = new int[state.CheckedNodeIds.Count];
      for (int i = 0; i < values.Length; i++)
      {
        values[i] = int.Parse(state.CheckedNodeIds[i].Substring(1));
      }

      return values;
    }

    /// <summary>
    /// An access ID of 0 and a null or empty license each count as unrestricted; both parts must
    /// pass.
    /// </summary>
    private bool HasAccess(int accessId, string license)
    {
      return
        (accessId == 0 || CurrentUser.HasAccess(accessId)) &&
        (license == null || license == string.Empty || CurrentUser.HasPurchasedServerLicense(license));
    }

    /// <summary>
    /// Captures the client IDs of the drop-down, tree, search and grid containers and group box
    /// during InitialLoad.
    /// </summary>
    private void SaveClientIds()
    {
      DropDownBox searchTypeDropDown = (DropDownBox)FindControl(_BrowserTypeDropDownId);
      _BrowserTypeDropDownClientId = searchTypeDropDown.ClientID;

      Tree tree = (Tree)FindControl(_TreeId);
      _TreeClientId = tree.ClientID;

      UserControlContainer ucSearchContainer = (UserControlContainer)FindControl(_SearchContainerId);
      _SearchContainerClientId = ucSearchContainer.ClientID;

      UserControlContainer ucInfoContainer = (UserControlContainer)FindControl(_GridContainerId);
      _GridContainerClientId = ucInfoContainer.ClientID;

      GroupBox groupBox = (GroupBox)FindControl(_GroupBoxId);
      _GroupBoxClientId = groupBox.ClientID;
    }
    #endregion
  }
}
