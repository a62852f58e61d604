// Stand-in for the framework's address localisation helper (Welririx.Core.Localization.AddressLocaleWorkhorse): the address relationship grid's columns.
using System;
using Welririx.Property;

namespace Welririx.Core.Localization.AddressLocaleWorkhorse
{
  public static class AddressLocaleHelper
  {
    /// <summary>gcAddressKey (the related address, the zoom key), gcAddress, gcRelationship, gcEffective, gcExpired, Current.</summary>
    public static string[] GetAddressRelationshipColumnIDs()
    {
      return new[] { "gcAddressKey", "gcAddress", "gcRelationship", "gcEffective", "gcExpired", "Current" };
    }

    /// <summary>A row for a relationship whose destination is the browsed address: the related address is its source.</summary>
    public static object[] GetRelationshipSourceColumnData(IAddressRelationship relationship)
    {
      return Row(relationship.Source, relationship.SourceRelationship == null ? null : relationship.SourceRelationship.Description, relationship);
    }

    /// <summary>A row for a relationship whose source is the browsed address: the related address is its destination.</summary>
    public static object[] GetRelationshipDestinationColumnData(IAddressRelationship relationship)
    {
      return Row(relationship.Destination, relationship.DestinationRelationship == null ? null : relationship.DestinationRelationship.Description, relationship);
    }

    private static object[] Row(IAddress related, string relation, IAddressRelationship r)
    {
      DateTime now = ServerApplication.GetDateNow();
      bool current = (r.EffectiveDate == null || r.EffectiveDate <= now) && (r.ExpireDate == null || r.ExpireDate > now);
      return new object[] { related == null ? null : related.AddressKey, related == null ? null : related.ToString(), relation, r.EffectiveDate, r.ExpireDate, current };
    }
  }
}
