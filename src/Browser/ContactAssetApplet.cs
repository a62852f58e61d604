/*
 * Shows the assets linked to a contact. InitViewEx registers an asset collection under the "Asset"
 * ID, and InitialLoad fetches that collection and fills it by the stored key. GetDataCount runs
 * the same query on a fresh collection just to read its total.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.Core.Browser
{
    /// <summary>
    /// Class to display the related Asset grid in the Browser Contact Header
    /// </summary>
    public class ContactAssetApplet : BrowserChildAppletBase
    {
        private static readonly string _CompListId = @"Asset";

        protected override string PageUrl
        {
            get { return PagePath + @"/ChildApplets/ContactAsset.ascx"; }
        }

        public override Result InitViewEx(object key, string uccid)
        {
            // Registering here lets InitialLoad find the collection under _CompListId.
            CompList.Add(@"Welririx.AssetManagement.AssetCollection", _CompListId);
            return base.InitViewEx(key, uccid);
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            IAssetCollection assets = (IAssetCollection) CompList.GetByID(_CompListId);
            // Key holds whatever InitViewEx or the restored state supplied; the cast requires it
            // to be a boxed int.
            result = LoadData((int)Key, assets);

            return result;
        }

        private Result LoadData(int key, IAssetCollection assets)
        {
           
            Result result = Result.Success;

            if ( result.IsSuccess )
            {
                DBOperativeCollection dbOpCollection = new DBOperativeCollection();
                DBOperativeCollection optionalLoadFields = new DBOperativeCollection();
                optionalLoadFields.IsDistinctSelection = true;
                // The optional field list selects the Asset ID with IsDistinctSelection set, while
                // the filter below matches assets whose AssetContacts include a contact with this
                // identity key.
                optionalLoadFields.Add(new IDOperativeByCommonID(@"AssetManagement", @"Asset"));
                dbOpCollection.Add(new IDOperativeByCommonID(@"AssetManagement", @"Asset.AssetContacts.Contact.Identity", key));
                result = assets.Load(optionalLoadFields, dbOpCollection, null, true, true, 0, 0);

                
            }

            return result;
        }

        public virtual Result OnGridZoom(int key)
        {
            Result result = Result.Success;

            result = this.OpenApplet(@"Welririx.AssetManagement.AssetInfoViewerApplet", key, true);

            return result;
        }

        public override Result GetDataCount(string key, int[] result)
        {
            Result res = Result.Success;

            try
            {
                // A new collection is used so the count does not touch the one the grid is bound
                // to; a non-numeric key makes int.Parse throw, which the catch turns into an error
                // Result with code -1.
                IAssetCollection assets = NewComponent<IAssetCollection>();
                res = LoadData(int.Parse(key), assets);
                 assets.TryGetTotalCount(true, out result[0]);
                
            }
            catch (Exception ex)
            {
                res = new Result(-1L, ResultSeverity.Error, ex);
            }
            return res;
        }
    }
}
