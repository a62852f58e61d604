/*
 * Lists the assets for one address by merging two queries into the collection registered in
 * CompList under "Asset". The first query matches assets whose Address is the key. The second
 * matches assets through their Asset.AssetAddresses.Address links. Entries are de-duplicated by
 * AssetKey, so an asset found by both queries appears once. GetDataCount runs the same merge into
 * a fresh collection and reads its total count.
 */
namespace Welririx.Core.Browser
{
    using System;
    using System.Web.UI;
    using Welririx.Core.Business;
    using Welririx.UI.Web.Controls;
    using Welririx.AssetManagement;
    using System.Collections.Generic;
    using Welririx.Core.Data;
    using Welririx.Diagnostics;

    public class AddressAssetApplet : BrowserChildAppletBase
    {
        private static readonly string _CompListId = "Asset";

        public virtual Result OnGridZoom(int key)
        {
            Result result = Result.Success;
            result = OpenApplet(BrowserAppletConstants.AssetInfoViewer, key, true);
            return result;
        }

        protected override string PageUrl
        {
            get { return PagePath + "/ChildApplets/AddressAsset.ascx"; }
        }

        public override Result InitViewEx
        (
            object key
        ,   string uccid
        )
        {
            this.CompList.Add("Welririx.AssetManagement.AssetCollection", _CompListId);
            return base.InitViewEx( key,uccid );
        }

        protected override Result InitialLoad()
        {
            Result result	= Result.Success;
            IAssetCollection assets	= (IAssetCollection) this.CompList.GetByID( _CompListId );
            result = LoadData((int)this.Key, assets);
            return result;
        }

        private Result LoadData(int key, IAssetCollection assets)
        {
            Result result = Result.Success;
            // Records each AssetKey already copied into assets. For example, asset 7 returned by
            // both queries is added once, by the first query.
            IDictionary<int, IAsset> foundAssets = new Dictionary<int, IAsset>();

            if (result.IsSuccess)
            {
                // Each query fills its own temporary collection. Only assets not seen before are
                // copied into the caller's collection.
                IAssetCollection assetsCollection = (IAssetCollection)this.NewComponent("Welririx.AssetManagement.AssetCollection");
                assetsCollection.Address = key;
                result = assetsCollection.Load();
                if (result.IsSuccess)
                {
                    foreach (IAsset asset in assetsCollection)
                    {
                        if (!foundAssets.ContainsKey(asset.AssetKey))
                        {
                            assets.Add(asset);
                            foundAssets.Add(asset.AssetKey, asset);
                        }
                    }
                }
            }
            // The second query runs only when the first one loaded successfully. Otherwise the
            // first failure is returned, and nothing has been added to assets.
            if (result.IsSuccess)
            {
                IAssetCollection assetsCollection = (IAssetCollection)this.NewComponent("Welririx.AssetManagement.AssetCollection");
                DBOperativeCollection operatives = new DBOperativeCollection();
                // Filters on the asset's address-link path rather than its direct Address
                // property.
                operatives.Add(new IDOperativeByCommonID(
                    "AssetManagement",
                    "Asset.AssetAddresses.Address",
                    key));
                result = assetsCollection.Load(operatives);
                if (result.IsSuccess)
                {
                    foreach (IAsset asset in assetsCollection)
                    {
                        if (!foundAssets.ContainsKey(asset.AssetKey))
                        {
                            assets.Add(asset);
                            foundAssets.Add(asset.AssetKey, asset);
                        }
                    }
                }
            }
            return result;
        }

        public override Result GetDataCount(string key,int[] result)
        {
            Result result1 = Result.Success;

            try
            {
                IAssetCollection assets = NewComponent<IAssetCollection>();
                result1 = LoadData(int.Parse(key), assets);
                // The Result of TryGetTotalCount is not merged into result1, so only the load's
                // outcome is reported.
                assets.TryGetTotalCount(true, out result[0]);
            }
            catch (Exception exc)
            {
                // Any exception, including one from int.Parse on a non-numeric key, becomes an
                // Exception-severity Result with code -1.
                result1 = new Result(-1L, ResultSeverity.Exception, exc);
            }
            return result1;
        }
    }
}
