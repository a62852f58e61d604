// Stand-in for the Billing module (Welririx.Billing): accounts, account contacts, responsible parties and address services.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
  public interface IAccount : IComponent
  {
    int AccountKey { get; }
    string Number { get; }
    string Status { get; }
    string Occupant { get; }
    DateTime? OpenDate { get; }
    DateTime? CloseDate { get; }
  }

  public interface IAccountContact : IComponent
  {
    IAccount Account { get; }
  }

  public interface IResponsibleParty : IComponent
  {
    IAccount Account { get; }
  }

  public interface IResponsiblePartyLog : IComponent
  {
    IResponsibleParty ResponsibleParty { get; }
  }

  public interface IAccountCollection : IComponentCollection
  {
    int Address { set; }
    int Parcel { set; }
  }

  public interface IAccountContactCollection : IComponentCollection
  {
  }

  public interface IResponsiblePartyLogCollection : IComponentCollection
  {
    int Identity { set; }
  }

  public interface IAddressServiceCollection : IComponentCollection
  {
    int Address { set; }
    Result LoadAddressServices();
  }

  public class Account : Component, IAccount
  {
    public int AccountKey { get { return Int("AccountKey"); } }
    public string Number { get { return Str("Number"); } }
    public string Status { get { return Str("Status"); } }
    public string Occupant { get { return Str("Occupant"); } }
    public DateTime? OpenDate { get { return Date("OpenDate"); } }
    public DateTime? CloseDate { get { return Date("CloseDate"); } }
  }

  public class AccountContact : Component, IAccountContact
  {
    public IAccount Account { get { return (IAccount)G("Account"); } }
  }

  public class ResponsibleParty : Component, IResponsibleParty
  {
    public IAccount Account { get { return (IAccount)G("Account"); } }
  }

  public class ResponsiblePartyLog : Component, IResponsiblePartyLog
  {
    public IResponsibleParty ResponsibleParty { get { return (IResponsibleParty)G("ResponsibleParty"); } }
  }

  public class AccountCollection : ComponentCollection, IAccountCollection
  {
    public int Address { set { Filter("Address", value); } }
    public int Parcel { set { Filter("Parcel", value); } }
  }

  public class AccountContactCollection : ComponentCollection, IAccountContactCollection
  {
  }

  public class ResponsiblePartyLogCollection : ComponentCollection, IResponsiblePartyLogCollection
  {
    public int Identity { set { Filter("Identity", value); } }
  }

  public class AddressServiceCollection : ComponentCollection, IAddressServiceCollection
  {
    public int Address { set { Filter("Address", value); } }

    public Result LoadAddressServices()
    {
      return Load();
    }
  }
}
