/*
 * Drives the browser end to end through the shared started site. Each test launches an application
 * by its index in the App constants, posts form fields or clicks rendered links through Client,
 * and asserts on the HTML, tree nodes, grids and messages parsed back from the reply. Search and
 * TypeField are also used by the other test classes, which follow the same launch-then-post
 * sequence. A Client keeps its own cookies and its last page, so each Post or Click acts on the
 * form the previous response rendered, and steps must come in the order a user would take them.
 * Tests that need other access ids start their own site through SiteFixture.WithSite on a separate
 * port.
 */
using System.Linq;
using Xunit;

namespace Welririx.Browser.Tests
{
  /// <summary>The browser's jobs, used through the started site as a user does.</summary>
  [Collection("site")]
  public class BrowserTests
  {
    // The launcher's application list (src/Web.config).
    public const int App = 0, AddressApp = 1, AddressWindowApp = 2, ParcelApp = 3, PropertyApp = 5, ContactApp = 7, IdentityApp = 9, IdentityWindowApp = 10, AddressKeyApp = 11;

    /// <summary>
    /// Form name of the search-type drop-down; OnTypeChanged and OnClear posts set the type by
    /// giving a value under this name.
    /// </summary>
    private static string TypeField(Client c) { return "c_tpSearch__ddSearchType"; }

    /// <summary>
    /// Sends no applet or node, so Post uses the applet from the current URL and sends no tree
    /// fields. With no fields the form goes back as rendered, which is how the unfiltered search
    /// that passes the record limit is made.
    /// </summary>
    public static Client Search(Client c, params string[] fields)
    {
      return c.Post("OnSearch", "", null, null, fields);
    }

    [Fact]
    public void OpeningTheBrowserListsTheAccessibleTypesAndChoosesTheFirst()
    {
      Client c = new Client().Launch(App);
      Assert.Contains("<option value=\"Address\" selected>", c.Html);
      // Counts every option tag in the page, so the expected 4 covers all drop-downs rendered, not
      // only the type list.
      Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(c.Html, "<option ").Count);
      Assert.DoesNotContain("_lbNoPermission", c.Html);
      Assert.Contains("HouseNumber", c.Html);
    }

    [Fact]
    public void OnlyAccessibleTypesAreListedAndInaccessibleSubnodesShowTheirBareText()
    {
      // Uses its own site on port 18281 with only "1001" granted, so the shared site's grants
      // don't apply; the same Client serves every launch inside.
      SiteFixture.WithSite(18281, "1001", c =>
      {
        // Under this grant the whole page holds a single option.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(c.Launch(App).Html, "<option ").Cast<System.Text.RegularExpressions.Match>());
        c.Launch(AddressApp, 2);
        // An inaccessible subnode shows its bare name, with no count such as the "(2)" in
        // "Accounts (2)".
        Assert.Equal("Accounts", c.Nodes["#2>Accounts"]);
        c.Click("OnTreeSelect", "", "#2>Accounts");
        Assert.Contains("class=\"noinfo\"", c.Html);
        // The parcel preload under this grant ends on the type list with Address selected and no
        // tree nodes at all.
        c.Launch(ParcelApp, 2);
        Assert.Contains("<option value=\"Address\" selected>", c.Html);
        Assert.Empty(c.Nodes);
      });
    }

    [Fact]
    public void WithoutAccessToAnyTypeTheNoPermissionLabelShowsAndSearchAndMapAreDisabled()
    {
      // An empty grant string is still not null, so Run sets WELRIRIX_GRANTED_ACCESS_IDS to empty
      // rather than leaving the inherited value.
      SiteFixture.WithSite(18381, "", c =>
      {
        c.Launch(App);
        Assert.Contains("_lbNoPermission", c.Html);
        Assert.DoesNotContain("<select", c.Html);
        Assert.Contains("id=\"load\" class=\"button disabled\"", c.Html);
        Assert.Contains("id=\"_btMapDrawer\" class=\"button disabled\"", c.Html);
      });
    }

    [Theory]
    [InlineData(AddressApp, 2, "#2", 12)]
    [InlineData(AddressWindowApp, 2, "#2", 12)]
    [InlineData(ParcelApp, 2, "#2", 9)]
    [InlineData(PropertyApp, 2, "#2", 9)]
    [InlineData(IdentityApp, 2, "#2", 13)]
    [InlineData(IdentityWindowApp, 2, "#2", 13)]
    [InlineData(ContactApp, 1, "#2", 13)]
    [InlineData(AddressKeyApp, 5, "#5", 12)]
    public void APreloadedBrowserOpensTheSingleRecordWithItsSubnodes(int app, int key, string node, int subnodes)
    {
      // Each row gives the app index, the preload key, the expected record node and its subnode
      // count; ContactApp is preloaded with contact key 1 yet shows identity node #2.
      Client c = new Client().Launch(app, key);
      Assert.Contains("MainBrowser.aspx", c.Url);
      // Top-level nodes are the ids without '>', so the tree must hold exactly the root and then
      // the one record.
      Assert.Equal(new[] { "treeRoot", node }, c.Nodes.Keys.Where(k => !k.Contains(">")));
      // Subnode ids take the form record id, '>', name, e.g. "#2>Accounts".
      Assert.Equal(subnodes, c.Nodes.Keys.Count(k => k.StartsWith(node + ">")));
    }

    [Fact]
    public void APreloadOnAnUnknownKeyGivesAnEmptyTree()
    {
      // Key 999 gives a tree holding only the root node.
      Client c = new Client().Launch(AddressApp, 999);
      Assert.Equal(new[] { "treeRoot" }, c.Nodes.Keys);
      // The Contact Browser opens by the contact's identity, which an unknown contact lacks.
      Assert.Contains("Contact Browser: nothing to show. No data found", new Client().Launch(ContactApp, 999).Messages);
    }

    [Fact]
    public void ChangingTheTypeResetsTheTreeLoadsItsFormAndIsRemembered()
    {
      // The Main search fills the tree first, so the type change that follows has record nodes to
      // reset.
      Client c = Search(new Client().Launch(App), "c_tpSearch_StreetName", "Main");
      Assert.NotEmpty(c.Nodes);
      c.Post("OnTypeChanged", "", null, null, TypeField(c), "Contact");
      // Record nodes start with '#'; none may remain after the type change.
      Assert.DoesNotContain(c.Nodes.Keys, k => k.StartsWith("#"));
      Assert.Contains("c_tpSearch_LastName", c.Html);
      Assert.DoesNotContain("cbExpAddr", c.Html);
      Assert.DoesNotContain("ebStatus", c.Html);
      Assert.DoesNotContain("OnSelectFromMapDrawer", c.Html);
      Assert.Contains("class=\"noinfo\"", c.Html);
      Assert.Contains("Contact list", c.Html);
      Assert.DoesNotContain("Address list", c.Html);
      // A search with the Contact form must not bring back the status field, which belongs to
      // Address.
      Assert.DoesNotContain("ebStatus", Search(c).Html);
      // A fresh launch on the same client, and so with the same cookies, still shows Contact
      // selected.
      c.Launch(App);
      Assert.Contains("<option value=\"Contact\" selected>", c.Html);
      c.Post("OnTypeChanged", "", null, null, TypeField(c), "Address");
      Assert.Contains("cbExpAddr", c.Html);
      Assert.Contains("ebStatus", c.Html);
    }

    [Fact]
    public void ASearchMakesOneNodePerRecordWithItsTemplateAndVersionText()
    {
      // Lower-case "main" still finds the Main Street records; OrderBy makes the check independent
      // of node order.
      Client c = Search(new Client().Launch(App), "c_tpSearch_StreetName", "main");
      Assert.Equal("Addresses", c.Nodes["treeRoot"]);
      Assert.Equal(new[] { "#2", "#3", "#4" }, c.Nodes.Keys.Where(k => k.StartsWith("#")).OrderBy(k => k));
      Assert.Equal("100 Main Street (Springfield)", c.Nodes["#2"]);
      // Record 4's text ends with "(version 2)", and record 2's has no version suffix.
      Assert.Equal("100 Main Street Unit B (Springfield) (version 2)", c.Nodes["#4"]);
    }

    [Fact]
    public void ASearchPastMaxSearchRecordsShowsTheFirstOnesAndTheMessage()
    {
      // With no fields posted, the search is cut to five record nodes and a message names that
      // limit.
      Client c = Search(new Client().Launch(App));
      Assert.Equal(5, c.Nodes.Keys.Count(k => k.StartsWith("#")));
      Assert.Contains(c.Messages, m => m.Contains("the first 5 are displayed"));
    }

    [Fact]
    public void ExpiredAddressesShowOnlyWithTheCheckBoxAndTheStatusFilters()
    {
      // Oak alone shows no record; with the expired-address box checked it shows #5, so record 5
      // only appears when expired records are included.
      Client c = Search(new Client().Launch(App), "c_tpSearch_StreetName", "Oak");
      Assert.DoesNotContain(c.Nodes.Keys, k => k.StartsWith("#"));
      Search(c, "c_tpSearch_StreetName", "Oak", "c_tpSearch_cbExpAddr", "on");
      Assert.Equal(new[] { "#5" }, c.Nodes.Keys.Where(k => k.StartsWith("#") && !k.Contains(">")));
      // A null value clears cbExpAddr: Post empties that field's list and adds nothing, so the box
      // goes unchecked. StreetName is blanked, and status "I" alone picks record 6.
      Search(c, "c_tpSearch_StreetName", "", "c_tpSearch_cbExpAddr", null, "c_tpSearch_ebStatus", "I");
      Assert.Equal(new[] { "#6" }, c.Nodes.Keys.Where(k => k.StartsWith("#") && !k.Contains(">")));
      // Each filter left over from the previous post must be blanked here, because Post keeps
      // every field as the last page rendered it.
      Search(c, "c_tpSearch_ebStatus", "", "c_tpSearch_StreetName", "Nowhere");
      Assert.Equal(new[] { "treeRoot" }, c.Nodes.Keys);
    }

    [Fact]
    public void OpeningARecordListsItsSubnodesWithCounts()
    {
      Client c = Search(new Client().Launch(App), "c_tpSearch_StreetName", "main");
      // Subnodes appear only after the record node is opened, and then each carries its count.
      Assert.DoesNotContain("#2>Accounts", c.Nodes.Keys);
      c.Click("OnTreeNodeOpen", "", "#2");
      Assert.Equal("Accounts (2)", c.Nodes["#2>Accounts"]);
      Assert.Equal("Applications (0)", c.Nodes["#2>Applications"]);
      Assert.Equal("Relationships (2)", c.Nodes["#2>Relationships"]);
    }

    [Fact]
    public void SelectingASubnodeShowsItsChildAppletAndOtherNodesTheBlankPane()
    {
      Client c = new Client().Launch(AddressApp, 2);
      c.Click("OnTreeSelect", "", "#2>Accounts");
      // The grid rows must match the two accounts this record's subnode counts elsewhere.
      Assert.Equal(2, c.Grid("_gridAccount").Count);
      c.Click("OnTreeSelect", "", "#2");
      Assert.Contains("class=\"noinfo\"", c.Html);
      Assert.DoesNotContain("_gridAccount", c.Html);
      c.Click("OnTreeSelect", "", "#2>Services");
      Assert.Equal(3, c.Grid("_gridService").Count);
      c.Click("OnTreeSelect", "", "treeRoot");
      Assert.Contains("class=\"noinfo\"", c.Html);
    }

    [Fact]
    public void MenusWithoutAccessOrWithALicenceAreNotOffered()
    {
      // Links matches onclick handlers, so a menu entry not rendered as a link counts as not
      // offered.
      Client c = new Client().Launch(AddressApp, 2);
      Assert.Single(c.Links("OnRootMenu", "New", "treeRoot"));
      Assert.Empty(c.Links("OnRootMenu", "Purge", "treeRoot"));
      Assert.Single(c.Links("OnComponentMenu", "Edit", "#2"));
      Assert.Empty(c.Links("OnComponentMenu", "Map", "#2"));
    }

    [Fact]
    public void ClearingEmptiesTheFormAndResetsTheTypeToTheInitialOne()
    {
      Client c = new Client().Launch(App);
      // One OnClear post changes the type and fills fields; the reply must show the initial type,
      // a blank street field and no checked box anywhere in the page.
      c.Post("OnClear", "", null, null, TypeField(c), "Parcel", "c_tpSearch_StreetName", "Main", "c_tpSearch_cbExpAddr", "on");
      Assert.Contains("<option value=\"Address\" selected>", c.Html);
      Assert.Contains("name=\"c_tpSearch_StreetName\" id=\"c_tpSearch_StreetName\" value=\"\"", c.Html);
      Assert.DoesNotContain("checked", c.Html);
    }
  }
}
