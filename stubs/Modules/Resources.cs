// Stand-in for the Resources module (Welririx.Resources): contacts, identities and their duplicates, relationships, banking, escrow and contractor licences.
using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Resources
{
  public interface IRelationshipType : IComponent
  {
    string Code { get; }
    string Description { get; }
  }

  public interface IContactIdentity : IComponent
  {
    int IdentityKey { get; set; }
    string LastName { get; }
    string FirstName { get; }
    string MiddleName { get; }
    IContactIdentity PrimaryDuplicate { get; }
    IContactIdentity UltimatePrimaryDuplicate { get; }
    ICollection ExplicitDuplicates { get; }
    Result GetContractorsLicenses(out IContractorsLicenseCollection licenses);
  }

  public interface IContact : IComponent
  {
    int ContactKey { set; }
    IContactIdentity Identity { get; }
  }

  public interface IIdentityRelationship : IComponent
  {
    int IdentityRelationshipKey { get; }
    IContactIdentity Source { get; }
    IContactIdentity Destination { get; }
    IRelationshipType SourceRelationship { get; }
    IRelationshipType DestinationRelationship { get; }
    DateTime? EffectiveDate { get; }
    DateTime? ExpireDate { get; }
  }

  public interface IContractorsLicense : IComponent
  {
  }

  public interface IIdentityRelationshipCollection : IComponentCollection
  {
  }

  public interface IIdentityBankingCollection : IComponentCollection
  {
  }

  public interface IEscrowAccountCollection : IComponentCollection
  {
  }

  public interface IContractorsLicenseCollection : IComponentCollection
  {
    int Identity { set; }
  }

  public class RelationshipType : Component, IRelationshipType
  {
    public string Code { get { return Str("Code"); } }
    public string Description { get { return Str("Description"); } }
  }

  public class ContactIdentity : Component, IContactIdentity
  {
    public int IdentityKey { get { return Int("IdentityKey"); } set { Put("IdentityKey", value); } }
    public string LastName { get { return Str("LastName"); } }
    public string FirstName { get { return Str("FirstName"); } }
    public string MiddleName { get { return Str("MiddleName"); } }
    public IContactIdentity PrimaryDuplicate { get { return (IContactIdentity)G("PrimaryDuplicate"); } }

    /// <summary>The end of the PrimaryDuplicate chain; an identity without one is its own.</summary>
    public IContactIdentity UltimatePrimaryDuplicate
    {
      get
      {
        IContactIdentity id = this;
        for (int hops = 0; id.PrimaryDuplicate != null && hops < 100; hops++)
          id = id.PrimaryDuplicate;
        return id;
      }
    }

    /// <summary>The identities whose PrimaryDuplicate is this one.</summary>
    public ICollection ExplicitDuplicates
    {
      get
      {
        ContactIdentityCollection c = ComponentFactory.Create<ContactIdentityCollection>(UserInfo);
        DBOperativeCollection ops = new DBOperativeCollection();
        ops.Add(new IDOperativeByCommonID("Resources", "ContactIdentity.PrimaryDuplicate", IdentityKey));
        c.Load(ops);
        return c.Cast<object>().ToList();
      }
    }

    public Result GetContractorsLicenses(out IContractorsLicenseCollection licenses)
    {
      licenses = ComponentFactory.Create<ContractorsLicenseCollection>(UserInfo);
      licenses.Identity = IdentityKey;
      return licenses.Load();
    }
  }

  public class Contact : Component, IContact
  {
    public int ContactKey { set { Put("ContactKey", value); } }
    public IContactIdentity Identity { get { return (IContactIdentity)G("Identity"); } }
  }

  public class IdentityRelationship : Component, IIdentityRelationship
  {
    public int IdentityRelationshipKey { get { return Int("IdentityRelationshipKey"); } }
    public IContactIdentity Source { get { return (IContactIdentity)G("Source"); } }
    public IContactIdentity Destination { get { return (IContactIdentity)G("Destination"); } }
    public IRelationshipType SourceRelationship { get { return (IRelationshipType)G("SourceRelationship"); } }
    public IRelationshipType DestinationRelationship { get { return (IRelationshipType)G("DestinationRelationship"); } }
    public DateTime? EffectiveDate { get { return Date("EffectiveDate"); } }
    public DateTime? ExpireDate { get { return Date("ExpireDate"); } }
  }

  public class ContractorsLicense : Component, IContractorsLicense
  {
  }

  public class ContactIdentityCollection : ComponentCollection
  {
  }

  public class IdentityRelationshipCollection : ComponentCollection, IIdentityRelationshipCollection
  {
  }

  public class IdentityBankingCollection : ComponentCollection, IIdentityBankingCollection
  {
  }

  public class EscrowAccountCollection : ComponentCollection, IEscrowAccountCollection
  {
  }

  public class ContractorsLicenseCollection : ComponentCollection, IContractorsLicenseCollection
  {
    public int Identity { set { Filter("Identity", value); } }
  }
}
