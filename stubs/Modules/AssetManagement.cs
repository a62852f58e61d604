// Stand-in for the AssetManagement module (Welririx.AssetManagement): assets and their address, contact and property links.
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
  public interface ISimpleAsset : IComponent
  {
    int AssetKey { get; }
  }

  public interface IBaseAsset : IComponent
  {
  }

  public interface IAsset : IComponent
  {
    int AssetKey { get; }
  }

  public interface IAssetCollection : IComponentCollection
  {
    int Address { set; }
  }

  public class Asset : Component, IAsset, ISimpleAsset, IBaseAsset
  {
    public int AssetKey { get { return Int("AssetKey"); } }
  }

  public class AssetCollection : ComponentCollection, IAssetCollection
  {
    public int Address { set { Filter("Address", value); } }
  }
}
