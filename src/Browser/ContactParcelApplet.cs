using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;

using Welririx.Property;
using Welririx.Resources;
using System.Collections.Generic;

using Welririx.UI.Web.Controls;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Lists the parcels linked to a contact and its duplicates, showing each parcel once.
	/// </summary>
	public class ContactParcelApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "ContactParcelLink";
		/// <summary>
		/// Return the page url
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/ContactParcel.ascx"; }
		}
		/// <summary>
		///   Initialize view, this is where to hook the data and create UI components
		/// </summary>
		/// <param name="key">Contact key</param>
		/// <param name="uccid">User control unique id</param>
		/// <returns>Result</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			//Contact Parcel Link
			CompList.Add("Welririx.Property.ParcelContactLinkCollection", _CompListId);
			
			//UI UC => do not remove this line
			return base.InitViewEx(key, uccid);
		}

		/// <returns>Result</returns>
		protected override Result InitialLoad()
		{
			IParcelContactLinkCollection links = (IParcelContactLinkCollection) CompList.GetByID(_CompListId);
			return LoadData((int)this.Key, links);
		}

		/// <summary>
		/// Replaces the contents of links with one link per distinct parcel, taken from every
		/// contact that resolves to the same primary duplicate.
		/// </summary>
		private Result LoadData(int key, IParcelContactLinkCollection links)
		{
			Result result = Result.Success;

			IContactIdentity id = (IContactIdentity) ServerApplication.NewComponent( "Welririx.Resources.ContactIdentity", links.UserInfo );
			id.IdentityKey = key;
			result += id.LoadByKey();

			int pKey = id.UltimatePrimaryDuplicate.IdentityKey;

			DBOperativeCollection dbOps = new DBOperativeCollection();

			// This path goes through ContactKey, where the account and address panels use Contact.
			dbOps.Add(new IDOperativeByCommonID("Property", "ParcelContactLink.ContactKey.Identity",
				pKey));
			dbOps.Add(new IDOperativeByCommonID("Property", "ParcelContactLink.ContactKey.Identity.PrimaryDuplicate",
				pKey));
			IDOpNestCollection orDops = new IDOpNestCollection(dbOps, Concatinator.or, Concatinator.and);

			dbOps = new DBOperativeCollection();
			dbOps.Add(orDops);

			IParcelContactLinkCollection coll = (IParcelContactLinkCollection)NewComponent("Welririx.Property.ParcelContactLinkCollection");
			// This overwrites the identity load result, so only the link query result is returned.
			result = coll.Load(dbOps);

			// Build unique link collection
			IDictionary<int, bool> dict = new Dictionary<int, bool>();

			// The component-list collection survives between loads, so it is emptied first to
			// avoid stacking rows from an earlier load.
			links.Clear();
			
			foreach (IParcelContactLink link in coll)
			{
				int parcelKey = link.ParcelKey.ParcelKey;
				// The first link seen for each parcel is kept and later ones are skipped, for
				// example links from contacts 17 and 42 to parcel 5 give one row.
				if(!dict.ContainsKey(link.ParcelKey.ParcelKey))
				{
					dict.Add(parcelKey, true);
					links.Add(link);	
				}
			}
            return result;
        }

        /// <summary>
        /// Handle grid zoom event
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns>Result</returns>
        public virtual Result OnGridZoom(int key)
		{	
			Result result = Result.Success;
			result = OpenApplet("Welririx.Core.ParcelBrowserApplet", key);
			return result; 
		}

		/// <summary>
		/// Abstract method that gets the number of data available for the child applet.
		/// </summary>
		/// <param name="key">Key, typically the key of the currently selected item in the portal applet.</param>
		/// <param name="result">Result value, holds the return value of this method.  This parameter is passed by reference.</param>
		/// <returns>Result. Returns true if the call succeeds without an error.</returns>
		public override Result GetDataCount(string key, int[] result)
		{	
			Result r;
			try
			{
				IParcelContactLinkCollection coll = NewComponent<IParcelContactLinkCollection>();
				r = LoadData(int.Parse( key ), coll);

				int totalCount;
				coll.TryGetTotalCount(true, out totalCount);
				result[0] = totalCount;
			}
			catch (Exception e)
			{
				r = new Result(-1, ResultSeverity.Error, e);
			}
			return r; 
		}
	}
}
