/*
 * Checks what the browser's menus, actions, map and map-drawer tools hand to the applets they
 * open, by clicking rendered links on an address search result or a preloaded record. Most
 * outcomes are read from the StandIns texts, which name the applet, the method called and its
 * arguments; others come from messages or from the Opened window links. Checked tree rows are
 * posted as repeated values of one checkbox field, built by Checks. A "__return" click gives the
 * browser page back, and later steps in a test rely on that page's links.
 */
using System.Linq;
using Xunit;

namespace Welririx.Browser.Tests
{
  /// <summary>Menus, actions, the map and the map drawer's tools, through the page.</summary>
  [Collection("site")]
  public class MenuActionTests
  {
    /// <summary>
    /// Form name shared by every tree checkbox; each checked node adds one more value under this
    /// name.
    /// </summary>
    private const string Check = "c_tpList__tree$c";

    /// <summary>An address search for "Main": records 2, 3 and 4.</summary>
    private static Client Addresses()
    {
      return BrowserTests.Search(new Client().Launch(BrowserTests.App), "c_tpSearch_StreetName", "Main");
    }

    private static string[] Checks(params string[] nodes)
    {
      // Flattens node ids into name/value pairs: ("#2", "#4") gives Check, "#2", Check, "#4". Post
      // clears the name once and then appends each value.
      return nodes.SelectMany(n => new[] { Check, n }).ToArray();
    }

    [Fact]
    public void MenusCallTheirAppletsWithOneOrTheRecordKey()
    {
      Client c = new Client().Launch(BrowserTests.AddressApp, 2);
      // New on the root passes "1" to Create, while Manage on the subnode passes the record key
      // "2".
      Assert.Equal("Welririx.Property.AddressMaintenanceApplet opened by Create(\"1\")", c.Click("OnRootMenu", "New", "treeRoot").StandIns.Single().Trim());
      // Returns to the browser page so that the next menu link exists again.
      c.Click("__return");
      Assert.Equal("Welririx.Billing.ManageAddressServicesApplet opened by InitView(\"2\")", c.Click("OnSubnodeMenu", "Manage", "#2>Services").StandIns.Single().Trim());
      c.Click("__return");
      c.Click("OnComponentMenu", "Browse", "#2");
      // Browse shows nothing inline; it asks for a window, and the test follows that Opened link
      // to find #2 in the new browser's tree.
      Assert.Contains("#2", c.Get(c.Opened["Welririx.Core.AddressBrowserApplet"]).Nodes.Keys);
    }

    [Fact]
    public void AfterARecordMenuReturnsTheRecordNodeIsReloaded()
    {
      // Selecting #2 first lets the test show that after the return the pane is blank again while
      // the node text and counts are rebuilt.
      Client c = new Client().Launch(BrowserTests.AddressApp, 2).Click("OnTreeSelect", "", "#2");
      Assert.Equal("Welririx.Property.AddressMaintenanceApplet opened by Edit(\"2\")", c.Click("OnComponentMenu", "Edit", "#2").StandIns.Single().Trim());
      c.Click("__return");
      Assert.Empty(c.StandIns);
      Assert.Equal("100 Main Street (Springfield)", c.Nodes["#2"]);
      Assert.Equal("Accounts (2)", c.Nodes["#2>Accounts"]);
      Assert.Contains("class=\"noinfo\"", c.Html);
    }

    /// <summary>
    /// OnAction's choice: New has only the no-selection form, Browse only the one-record form,
    /// List only the list form, Print all three.
    /// </summary>
    [Theory]
    [InlineData("New", 0, "Welririx.Property.AddressMaintenanceApplet opened by Create(\"1\")")]
    [InlineData("New", 1, "Welririx.Property.AddressMaintenanceApplet opened by Create(\"1\")")]
    [InlineData("New", 3, "Welririx.Property.AddressMaintenanceApplet opened by Create(\"1\")")]
    [InlineData("Browse", 0, "Select exactly one record for this action.")]
    [InlineData("Browse", 1, "Welririx.Core.MainBrowserApplet")]
    [InlineData("Browse", 3, "Select exactly one record for this action.")]
    [InlineData("List", 0, "Select at least one record for this action.")]
    [InlineData("List", 1, "Welririx.Property.AddressListReportApplet opened by Print([Address #2])")]
    [InlineData("List", 3, "Welririx.Property.AddressListReportApplet opened by Print([Address #2, Address #3, Address #4])")]
    [InlineData("Print", 0, "Welririx.Property.AddressReportApplet opened by PrintAll(\"1\")")]
    [InlineData("Print", 1, "Welririx.Property.AddressReportApplet opened by PrintOne(Address #2)")]
    public void AnActionRunsTheFormThatTheNumberOfCheckedRecordsChooses(string action, int checks, string outcome)
    {
      // Takes the first n of #2, #3 and #4 as checked rows. The outcome may be a StandIns text, a
      // message or an opened moniker, so all three are searched: e.g. List with 3 checks prints
      // all three addresses, and Browse with 3 gives the exactly-one message.
      Client c = Addresses().Click("OnAction", action, null, Checks(new[] { "#2", "#3", "#4" }.Take(checks).ToArray()));
      Assert.Contains(outcome, c.StandIns.Select(x => x.Trim()).Concat(c.Messages).Concat(c.Opened.Keys));
    }

    [Fact]
    public void TheMapGetsTheCheckedRecordsLoaded()
    {
      Client c = Addresses().Click("OpenMapWindow", "ShowSelection", null, Checks("#2", "#4"));
      // Only #2 and #4 were checked, so #3 must be absent from the list handed to the map.
      Assert.Equal("Welririx.GIS.MainMapApplet opened by ShowSelection([Address #2 100 Main Street, Address #4 100 Main Street Unit B])", c.StandIns.Single().Trim());
      c.Click("__return");
      Assert.Empty(c.StandIns);
    }

    [Fact]
    public void TheMapDrawerSelectionRebuildsTheTree()
    {
      // Checking #3 rebuilds the tree around that record alone, with its 12 subnodes.
      Client c = Addresses().Click("OnSelectFromMapDrawer", "", null, Checks("#3"));
      Assert.Equal(new[] { "treeRoot", "#3" }, c.Nodes.Keys.Where(k => !k.Contains(">")));
      Assert.Equal(12, c.Nodes.Keys.Count(k => k.StartsWith("#3>")));
      // __records lists type#key entries; Range(2, 7) sends keys 2 to 8, and exactly the five
      // nodes #2 to #6 are expected.
      c.Click("OnSelectFromMapDrawer", "", null, "__records", string.Join(",", Enumerable.Range(2, 7).Select(i => "Welririx.Property.Address#" + i)));
      Assert.Equal(new[] { "#2", "#3", "#4", "#5", "#6" }, c.Nodes.Keys.Where(k => k.StartsWith("#") && !k.Contains(">")).OrderBy(k => k));
      // Parcel entries switch the root text to Parcels; entries may be separated by a comma and a
      // space.
      c.Click("OnSelectFromMapDrawer", "", null, "__records", "Welririx.Property.Parcel#2, Welririx.Property.Parcel#3");
      Assert.Equal("Parcels", c.Nodes["treeRoot"]);
      Assert.Equal(new[] { "#2", "#3" }, c.Nodes.Keys.Where(k => k.StartsWith("#")).OrderBy(k => k));
    }

    [Fact]
    public void TheMapDrawerRefusesMixedOrUnsupportedRecords()
    {
      // A mix of two types, and a type the browser doesn't support, each end in a message rather
      // than a new tree.
      Client c = Addresses().Click("OnSelectFromMapDrawer", "", null, "__records", "Welririx.Property.Address#2, Welririx.Property.Parcel#2");
      Assert.Contains("The list of components contains components of different types.", c.Messages);
      c = Addresses().Click("OnSelectFromMapDrawer", "", null, "__records", "Welririx.Resources.ContactIdentity#2");
      Assert.Contains("Object type Welririx.Resources.ContactIdentity is not supported by the Browser", c.Messages);
    }

    [Theory]
    [InlineData("OnCreateSingleBuildingApplication", "Welririx.CDR.Building.BuildingApplet", "False, False")]
    [InlineData("OnCreateMultipleCasesNewWindow", "Welririx.CDR.CodeEnforcement.CreateCodeEnforcementApplet", "True, True")]
    public void ACreateToolOpensItsAppletWithTheSelectionAndFlags(string tool, string applet, string flags)
    {
      // The flags differ per tool: False, False for a single building application and True, True
      // for multiple code-enforcement cases.
      Client c = Addresses().Click(tool, "", null, Checks("#2"));
      Assert.Equal(applet + " opened by InitView([Address #2 100 Main Street], " + flags + ")", c.StandIns.Single().Trim());
    }

    [Fact]
    public void TheAssetToolsHandOverTheAssetsOfTheSelection()
    {
      // Checking #2 and #3 must hand over [1, 2], not the address keys.
      Client c = Addresses().Click("OnCreateGroupProject", "", null, Checks("#2", "#3"));
      Assert.Equal("Welririx.WorkManagement.GroupProjectCreatorApplet opened by InitView([1, 2])", c.StandIns.Single().Trim());
      c.Click("__return").Click("OnCreateAssetGroup", "", null, Checks("#3"));
      Assert.StartsWith("Welririx.AssetManagement.AssetGroupApplet opened by InitView([Asset #2", c.StandIns.Single());
      // The checks are posted as #3 then #2, and the work order applet gets 2.
      c.Click("__return").Click("OnCreateWorkOrder", "", null, Checks("#3", "#2"));
      Assert.Equal("Welririx.WorkManagement.CreateWorkOrderApplet opened by InitView(2)", c.StandIns.Single().Trim());
    }
  }
}
