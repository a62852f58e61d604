// Stand-ins for the search applets of the Property and Resources modules: their form fields are
// built in code, and the filled fields become the search constraints.
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.Stubs
{
  public abstract class FieldSearchApplet : BrowserSearchApplet
  {
    private readonly string _family, _entity;
    private readonly string[] _fields;

    protected FieldSearchApplet(string family, string entity, params string[] fields)
    {
      _family = family;
      _entity = entity;
      _fields = fields;
    }

    protected internal override Control CreateView(System.Web.UI.Page page)
    {
      Control view = new Control();
      foreach (string field in _fields)
        view.Controls.Add(new EditBox { ID = field });
      return view;
    }

    /// <summary>Each filled field matches records whose value contains it (case ignored).</summary>
    public override Result GetSearchParams(DBOperativeCollection select, DBOperativeCollection constraints, DBOperativeCollection joins, bool b)
    {
      foreach (string field in _fields)
      {
        string value = (string)GetControlValue(GetDecoratedName(field));
        if (!string.IsNullOrEmpty(value))
          constraints.Add(new IDOperativeByCommonID(_family, _entity + "." + field, ComparisonOperator.Like, value.Trim()));
      }
      return Result.Success;
    }
  }
}

namespace Welririx.Property
{
  public class AddressSearchApplet : Stubs.FieldSearchApplet
  {
    public AddressSearchApplet() : base("Property", "Address", "HouseNumber", "StreetName", "City", "PostalCode") { }
  }

  public class ParcelSearchApplet : Stubs.FieldSearchApplet
  {
    public ParcelSearchApplet() : base("Property", "Parcel", "ParcelNumber", "LegalDescription") { }
  }

  public class PropertySearchApplet : Stubs.FieldSearchApplet
  {
    public PropertySearchApplet() : base("Property", "PropertyInformation", "PropertyNumber", "PropertyName") { }
  }
}

namespace Welririx.Resources
{
  public class ContactSearchApplet : Stubs.FieldSearchApplet
  {
    public ContactSearchApplet() : base("Resources", "ContactIdentity", "LastName", "FirstName", "OrganizationName") { }
  }
}
