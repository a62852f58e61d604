/*
 * Checks each detail pane of the four record types against the tree. Pane launches a preloaded
 * browser and selects one subnode, and Detail cuts the pane's HTML out of the page. The rows found
 * there must equal the count in the subnode's text. PaneRulesTests then asserts row order, blank
 * placeholder cells, duplicate handling, the parcel hierarchy, zoom links and the bank-account
 * applets through the grids that Client parses.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.Browser.Tests
{
  /// <summary>The 43 detail panes, through the page: the subnode count and the grid rows agree.</summary>
  [Collection("site")]
  public class PaneTests
  {
    /// <summary>
    /// Short names for app indices; Contact here is the identity browser, not ContactApp.
    /// </summary>
    private const int Address = BrowserTests.AddressApp, Parcel = BrowserTests.ParcelApp, Property = BrowserTests.PropertyApp, Contact = BrowserTests.IdentityApp;

    /// <summary>Opens the browser on record 2 of a type and selects one of its subnodes.</summary>
    public static Client Pane(int app, string subnode, int key = 2)
    {
      // The node id is '#', the key, '>' and the subnode, so key 2 with Cases gives "#2>Cases";
      // Click fails the test if no such link is rendered.
      return new Client().Launch(app, key).Click("OnTreeSelect", "", "#" + key + ">" + subnode);
    }

    private static string Detail(Client c)
    {
      // Takes the text between the info container's opening tag and the hidden __rule input,
      // matching lazily across lines. If either marker is missing the result is empty, and any row
      // count then comes out as 0.
      return Regex.Match(c.Html, "ucInfoContainer\" class=\"container\">(.*?)<input type=\"hidden\" name=\"__rule\"", RegexOptions.Singleline).Groups[1].Value;
    }

    [Theory]
    [InlineData(Address, "Accounts")]
    [InlineData(Address, "Assets")]
    [InlineData(Address, "Cases")]
    [InlineData(Address, "Contacts")]
    [InlineData(Address, "Licenses")]
    [InlineData(Address, "Parcels")]
    [InlineData(Address, "Properties")]
    [InlineData(Address, "Relationships")]
    [InlineData(Address, "Services")]
    [InlineData(Address, "ServiceRequests")]
    [InlineData(Address, "WorkOrders")]
    [InlineData(Contact, "Accounts")]
    [InlineData(Contact, "Addresses")]
    [InlineData(Contact, "Assets")]
    [InlineData(Contact, "BankAccounts")]
    [InlineData(Contact, "Cases")]
    [InlineData(Contact, "EscrowAccounts")]
    [InlineData(Contact, "LicensedProfessional")]
    [InlineData(Contact, "Parcels")]
    [InlineData(Contact, "Properties")]
    [InlineData(Contact, "Relationships")]
    [InlineData(Contact, "ServiceRequests")]
    [InlineData(Parcel, "Accounts")]
    [InlineData(Parcel, "Addresses")]
    [InlineData(Parcel, "Cases")]
    [InlineData(Parcel, "Contacts")]
    [InlineData(Parcel, "Licenses")]
    [InlineData(Parcel, "Parcels")]
    [InlineData(Parcel, "Properties")]
    [InlineData(Parcel, "ServiceRequests")]
    [InlineData(Property, "Accounts")]
    [InlineData(Property, "Addresses")]
    [InlineData(Property, "Assets")]
    [InlineData(Property, "Cases")]
    [InlineData(Property, "Contacts")]
    [InlineData(Property, "Licenses")]
    [InlineData(Property, "Parcels")]
    [InlineData(Property, "Properties")]
    public void APaneShowsAsManyRowsAsItsSubnodeCounts(int app, string subnode)
    {
      Client c = Pane(app, subnode);
      // Reads the trailing number in parentheses, so "Accounts (2)" gives 2; a text without one
      // makes int.Parse throw.
      int count = int.Parse(Regex.Match(c.Nodes["#2>" + subnode], "\\((\\d+)\\)$").Groups[1].Value);
      // A zero count would let an empty pane pass, so every listed pane must hold data.
      Assert.True(count > 0);
      Assert.Equal(count, Regex.Matches(Detail(c), "<tr class=\"row\">").Count);
    }

    [Theory]
    [InlineData(Address, "Applications")]
    [InlineData(Parcel, "Applications")]
    [InlineData(Property, "Applications")]
    [InlineData(Contact, "Applications")]
    [InlineData(Contact, "Licenses")]
    public void APaneBehindARefusedLicenceShowsItsColumnsAndNoRows(int app, string subnode)
    {
      // Applications on every type and Licenses on contacts show "(0)", keep their column header,
      // show no rows and raise no message.
      Client c = Pane(app, subnode);
      Assert.EndsWith("(0)", c.Nodes["#2>" + subnode]);
      Assert.Contains("<th data-col=\"_gcNumber\">", Detail(c));
      Assert.DoesNotContain("<tr class=\"row\">", Detail(c));
      Assert.Empty(c.Messages);
    }
  }
}

namespace Welririx.Browser.Tests
{
  /// <summary>The rules the panes rest on, and their zooms.</summary>
  [Collection("site")]
  public class PaneRulesTests
  {
    [Fact]
    public void PrimaryRecordsComeFirstOnceWithYesThenAssociatedAndLinkedWithNo()
    {
      var rows = PaneTests.Pane(BrowserTests.AddressApp, "Cases").Grid("_gridAddressCaseLink");
      // Keys 1 to 3 come in this order, and only the first is marked Yes.
      Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r["_gcKey"]));
      Assert.Equal(new[] { "Yes", "No", "No" }, rows.Select(r => r["_gcIsPrimary"]));
    }

    [Fact]
    public void TheNonePlaceholderLeavesItsColumnsBlank()
    {
      // Index 2 is the third row: its address cells are blank but its parcel key is 6.
      var linked = PaneTests.Pane(BrowserTests.AddressApp, "Cases").Grid("_gridAddressCaseLink")[2];
      Assert.Equal("", linked["_gcAddress"]);
      Assert.Equal("", linked["_gcAddressKey"]);
      Assert.Equal("6", linked["_gcParcelKey"]);
    }

    [Fact]
    public void AContactsDuplicatesAreFoundThroughPrimaryDuplicate()
    {
      // Case 2 names identity 3, a duplicate of 2, as a contact that is not the primary one.
      var rows = PaneTests.Pane(BrowserTests.IdentityApp, "Cases").Grid("_gridContactCaseLink");
      // Each row is shown as key:IsPrimary, so "2:No" is case 2, which is not primary.
      Assert.Equal(new[] { "1:Yes", "2:No" }, rows.Select(r => r["_gcKey"] + ":" + r["_gcIsPrimary"]));
      // Relationship 2 has the duplicate 3 as its destination, relationship 1 has 2 itself as its source.
      rows = PaneTests.Pane(BrowserTests.IdentityApp, "Relationships").Grid("_gridContactRelationshipLink");
      // The expected order is relationship 2 and then 1, so the rows are not sorted by key.
      Assert.Equal(new[] { "2:False", "1:True" }, rows.Select(r => r["gcRelationshipKey"] + ":" + r["gcIsSource"]));
    }

    [Fact]
    public void TheHierarchyShowsParentsAndChildren()
    {
      Client c = PaneTests.Pane(BrowserTests.ParcelApp, "Parcels");
      // Single fails unless there is exactly one parent row and exactly one child row.
      Assert.Equal("3", c.Grid("_gridParents").Single()["_gcParentKey"]);
      Assert.Equal("4", c.Grid("_gridChildren").Single()["_gcChildKey"]);
    }

    [Fact]
    public void AZoomOpensTheBrowserOfTheRowPreloaded()
    {
      // The parameter 6 is the parcel key of the third Cases row; the opened parcel browser page
      // is then fetched and must show #6.
      Client c = PaneTests.Pane(BrowserTests.AddressApp, "Cases").Click("OnZoomParcel", "6");
      c.Get(c.Opened["Welririx.Core.ParcelBrowserApplet"]);
      Assert.Contains("#6", c.Nodes.Keys);
    }

    [Fact]
    public void AZoomOpensAnotherModulesViewerWithTheKey()
    {
      // The case viewer gets the row key 1 as a number.
      Client c = PaneTests.Pane(BrowserTests.AddressApp, "Cases").Click("OnGridZoom", "1");
      Assert.Equal("Welririx.CDR.CodeEnforcement.CaseViewerApplet opened by InitView(1)", c.StandIns.Single().Trim());
    }

    [Fact]
    public void AddingAndUpdatingBankInformationOpenTheirAppletsAndReloadTheGridOnReturn()
    {
      Client c = PaneTests.Pane(BrowserTests.IdentityApp, "BankAccounts");
      c.Click("OnAddBankInformation");
      Assert.StartsWith("Welririx.Resources.AddBankAccountApplet opened by InitView([ContactIdentity #3", c.StandIns.Single());
      c.Click("__return");
      Assert.Empty(c.StandIns);
      // After the return the bank grid is reloaded and shows 2 rows.
      Assert.Equal(2, c.Grid("_gridContactAccountLink").Count);
      // Update passes only the row key 2 to its applet.
      c.Click("OnUpdateBankInformation", "2");
      Assert.Equal("Welririx.Resources.UpdateBankAccountApplet opened by InitView(2)", c.StandIns.Single().Trim());
    }
  }
}
