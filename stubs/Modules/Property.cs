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
    bool IsCurrentOwnerOrOccupant { get; }
  }

  public interface IParcelContactLink : IComponent
  {
    IParcel ParcelKey { get; }
    bool IsCurrentContact { get; }
  }

  public interface IProperty_Parcel : IComponent
  {
    IParcel ParcelKey { get; }
  }

  public interface IAddressRelationship : IComponent
  {
    IAddress Source { get; }
    IAddress Destination { get; }
    IRelationshipType SourceRelationship { get; }
    IRelationshipType DestinationRelationship { get; }
    DateTime? EffectiveDate { get; }
    DateTime? ExpireDate { get; }
  }

  public interface IAddressContactLinkCollection : IComponentCollection
  {
    int Address { set; }
  }

  public interface IAddressParcelLinkCollection : IComponentCollection
  {
    int Address { set; }
    int Parcel { set; }
  }

  public interface IPropertyAddressLinkCollection : IComponentCollection
  {
    int AddressKey { set; }
    int PropertyKey { set; }
  }

  public interface IPropertyInformationContactCollection : IComponentCollection
  {
    int PropertyKey { set; }
  }

  public interface IParcelContactLinkCollection : IComponentCollection
  {
    int ParcelKey { set; }
  }

  public interface IProperty_ParcelCollection : IComponentCollection
  {
    int ParcelKey { set; }
    int PropertyKey { set; }
  }

  public interface IParcelHierarchyCollection : IComponentCollection
  {
    int ParentParcel { set; }
    int ChildParcel { set; }
  }

  public interface IPropertyHierarchyCollection : IComponentCollection
  {
    int ParentProperty { set; }
    int ChildProperty { set; }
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
    public bool IsCurrentOwnerOrOccupant { get { return Bool("IsCurrentOwnerOrOccupant"); } }
  }

  public class ParcelContactLink : Component, IParcelContactLink
  {
    public IParcel ParcelKey { get { return (IParcel)G("ParcelKey"); } }
    public bool IsCurrentContact { get { return Bool("IsCurrentContact"); } }
  }

  public class Property_Parcel : Component, IProperty_Parcel
  {
    public IParcel ParcelKey { get { return (IParcel)G("ParcelKey"); } }
  }

  public class AddressRelationship : Component, IAddressRelationship
  {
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

  public class AddressContactLinkCollection : ComponentCollection, IAddressContactLinkCollection
  {
    public int Address { set { Filter("Address", value); } }
  }

  public class AddressParcelLinkCollection : ComponentCollection, IAddressParcelLinkCollection
  {
    public int Address { set { Filter("Address", value); } }
    public int Parcel { set { Filter("Parcel", value); } }
  }

  public class PropertyAddressLinkCollection : ComponentCollection, IPropertyAddressLinkCollection
  {
    public int AddressKey { set { Filter("AddressKey", value); } }
    public int PropertyKey { set { Filter("PropertyKey", value); } }
  }

  public class PropertyInformationContactCollection : ComponentCollection, IPropertyInformationContactCollection
  {
    public int PropertyKey { set { Filter("PropertyKey", value); } }
  }

  public class ParcelContactLinkCollection : ComponentCollection, IParcelContactLinkCollection
  {
    public int ParcelKey { set { Filter("ParcelKey", value); } }
  }

  public class Property_ParcelCollection : ComponentCollection, IProperty_ParcelCollection
  {
    public int ParcelKey { set { Filter("ParcelKey", value); } }
    public int PropertyKey { set { Filter("PropertyKey", value); } }
  }

  public class ParcelHierarchyCollection : ComponentCollection, IParcelHierarchyCollection
  {
    public int ParentParcel { set { Filter("ParentParcel", value); } }
    public int ChildParcel { set { Filter("ChildParcel", value); } }
  }

  public class PropertyHierarchyCollection : ComponentCollection, IPropertyHierarchyCollection
  {
    public int ParentProperty { set { Filter("ParentProperty", value); } }
    public int ChildProperty { set { Filter("ChildProperty", value); } }
  }

  public class AddressRelationshipCollection : ComponentCollection, IAddressRelationshipCollection
  {
  }
}
