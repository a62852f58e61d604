// Stand-in for the Property module (Welririx.Property): addresses, parcels, properties, their links and hierarchies.
using System;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Property
{
  public interface IAddress : IComponent
  {
    object AddressKey { get; }
  }

  public interface IParcel : IComponent
  {
    int ParcelKey { get; }
  }

  public interface IPropertyInformation : IComponent
  {
    object PropertyKey { get; }
  }

  public interface IAddressContactLink : IComponent
  {
    IAddress Address { get; }
    IContact Contact { get; }
    bool IsCurrentOwnerOrOccupant { get; }
  }

  public interface IParcelContactLink : IComponent
  {
    IParcel ParcelKey { get; }
    IContact ContactKey { get; }
    bool IsCurrentContact { get; }
  }

  public interface IProperty_Parcel : IComponent
  {
    IParcel ParcelKey { get; }
    IPropertyInformation PropertyKey { get; }
  }

  public interface IAddressRelationship : IComponent
  {
    int AddressRelationshipKey { get; }
    IAddress Source { get; }
    IAddress Destination { get; }
    IRelationshipType SourceRelationship { get; }
    IRelationshipType DestinationRelationship { get; }
    DateTime? EffectiveDate { get; }
    DateTime? ExpireDate { get; }
  }

  public interface IAddressContactLinkCollection : IComponentCollection
  {
    int Address { get; set; }
  }

  public interface IAddressParcelLinkCollection : IComponentCollection
  {
    int Address { get; set; }
    int Parcel { get; set; }
  }

  public interface IPropertyAddressLinkCollection : IComponentCollection
  {
    int AddressKey { get; set; }
    int PropertyKey { get; set; }
  }

  public interface IPropertyInformationContactCollection : IComponentCollection
  {
    int PropertyKey { get; set; }
  }

  public interface IParcelContactLinkCollection : IComponentCollection
  {
    int ParcelKey { get; set; }
  }

  public interface IProperty_ParcelCollection : IComponentCollection
  {
    int ParcelKey { get; set; }
    int PropertyKey { get; set; }
  }

  public interface IParcelHierarchyCollection : IComponentCollection
  {
    int ParentParcel { get; set; }
    int ChildParcel { get; set; }
  }

  public interface IPropertyHierarchyCollection : IComponentCollection
  {
    int ParentProperty { get; set; }
    int ChildProperty { get; set; }
  }

  public interface IAddressRelationshipCollection : IComponentCollection
  {
  }

  /// <summary>Keys are object-typed (boxed int) so that grid code can write cond ? "" : x.Address.AddressKey.</summary>
  public class Address : Component, IAddress
  {
    public object AddressKey { get { return G("AddressKey"); } }
  }

  /// <summary>Converts to its display text, and its public key is object-typed, for cond ? "" : x.Parcel(.ParcelKey).</summary>
  public class Parcel : Component, IParcel
  {
    public object ParcelKey { get { return G("ParcelKey"); } }
    int IParcel.ParcelKey { get { return Int("ParcelKey"); } }
    public static implicit operator string(Parcel p) { return p == null ? null : p.ToString(); }
  }

  public class PropertyInformation : Component, IPropertyInformation
  {
    public object PropertyKey { get { return G("PropertyKey"); } }
    public static implicit operator string(PropertyInformation p) { return p == null ? null : p.ToString(); }
  }

  public class AddressContactLink : Component, IAddressContactLink
  {
    public IAddress Address { get { return (IAddress)G("Address"); } }
    public IContact Contact { get { return (IContact)G("Contact"); } }
    public bool IsCurrentOwnerOrOccupant { get { return Bool("IsCurrentOwnerOrOccupant"); } }
  }

  public class ParcelContactLink : Component, IParcelContactLink
  {
    public IParcel ParcelKey { get { return (IParcel)G("ParcelKey"); } }
    public IContact ContactKey { get { return (IContact)G("ContactKey"); } }
    public bool IsCurrentContact { get { return Bool("IsCurrentContact"); } }
  }

  public class Property_Parcel : Component, IProperty_Parcel
  {
    public IParcel ParcelKey { get { return (IParcel)G("ParcelKey"); } }
    public IPropertyInformation PropertyKey { get { return (IPropertyInformation)G("PropertyKey"); } }
  }

  public class AddressRelationship : Component, IAddressRelationship
  {
    public int AddressRelationshipKey { get { return Int("AddressRelationshipKey"); } }
    public IAddress Source { get { return (IAddress)G("Source"); } }
    public IAddress Destination { get { return (IAddress)G("Destination"); } }
    public IRelationshipType SourceRelationship { get { return (IRelationshipType)G("SourceRelationship"); } }
    public IRelationshipType DestinationRelationship { get { return (IRelationshipType)G("DestinationRelationship"); } }
    public DateTime? EffectiveDate { get { return Date("EffectiveDate"); } }
    public DateTime? ExpireDate { get { return Date("ExpireDate"); } }
  }

  public class AddressCollection : ComponentCollection
  {
  }

  public class ParcelCollection : ComponentCollection
  {
  }

  public class PropertyInformationCollection : ComponentCollection
  {
  }

  public class AddressContactLinkCollection : ComponentCollection, IAddressContactLinkCollection
  {
    public int Address { get { return Filter("Address"); } set { Filter("Address", value); } }
  }

  public class AddressParcelLinkCollection : ComponentCollection, IAddressParcelLinkCollection
  {
    public int Address { get { return Filter("Address"); } set { Filter("Address", value); } }
    public int Parcel { get { return Filter("Parcel"); } set { Filter("Parcel", value); } }
  }

  public class PropertyAddressLinkCollection : ComponentCollection, IPropertyAddressLinkCollection
  {
    public int AddressKey { get { return Filter("AddressKey"); } set { Filter("AddressKey", value); } }
    public int PropertyKey { get { return Filter("PropertyKey"); } set { Filter("PropertyKey", value); } }
  }

  public class PropertyInformationContactCollection : ComponentCollection, IPropertyInformationContactCollection
  {
    public int PropertyKey { get { return Filter("PropertyKey"); } set { Filter("PropertyKey", value); } }
  }

  public class ParcelContactLinkCollection : ComponentCollection, IParcelContactLinkCollection
  {
    public int ParcelKey { get { return Filter("ParcelKey"); } set { Filter("ParcelKey", value); } }
  }

  public class Property_ParcelCollection : ComponentCollection, IProperty_ParcelCollection
  {
    public int ParcelKey { get { return Filter("ParcelKey"); } set { Filter("ParcelKey", value); } }
    public int PropertyKey { get { return Filter("PropertyKey"); } set { Filter("PropertyKey", value); } }
  }

  public class ParcelHierarchyCollection : ComponentCollection, IParcelHierarchyCollection
  {
    public int ParentParcel { get { return Filter("ParentParcel"); } set { Filter("ParentParcel", value); } }
    public int ChildParcel { get { return Filter("ChildParcel"); } set { Filter("ChildParcel", value); } }
  }

  public class PropertyHierarchyCollection : ComponentCollection, IPropertyHierarchyCollection
  {
    public int ParentProperty { get { return Filter("ParentProperty"); } set { Filter("ParentProperty", value); } }
    public int ChildProperty { get { return Filter("ChildProperty"); } set { Filter("ChildProperty", value); } }
  }

  public class AddressRelationshipCollection : ComponentCollection, IAddressRelationshipCollection
  {
  }
}
