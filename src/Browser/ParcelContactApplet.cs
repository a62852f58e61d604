/*
 * Shows the contacts linked to a parcel in two component lists, current and previous, and counts
 * them for a given key. InitViewEx registers both lists, and InitialLoad fetches them by the same
 * IDs. LoadData fills both lists from a single load of every link for the parcel. GetDataCount
 * reuses LoadData with fresh, unregistered collections.
 */
using System.Data.SqlClient;

using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Logger;
using Welririx.Core.Security;
using Welririx.Core.Utils;
using Welririx.LangRes;
using Welririx.Presentation;
using Welririx.Property;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Contacts attached to the given Parcel.
	/// </summary>
	public class ParcelContactApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListIdCurrent = "ParcelContactLink_Current";
        private static readonly string _CompListIdPrevious = "ParcelContactLink_Previous";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/ParcelContact.ascx"; }
		}

		public override Result InitViewEx(object key, string uccid)
		{
			// Both entries use the same collection type, so only the ID tells current from
			// previous. InitialLoad looks them up by exactly these IDs.
			this.CompList.Add(typeof(ParcelContactLinkCollection).FullName, _CompListIdCurrent);
            this.CompList.Add(typeof(ParcelContactLinkCollection).FullName, _CompListIdPrevious);
			return base.InitViewEx(key, uccid);
		}

		protected override Result InitialLoad()
		{
			Result r = Result.Success;

			IParcelContactLinkCollection current = (IParcelContactLinkCollection)CompList.GetByID(_CompListIdCurrent);
            IParcelContactLinkCollection previous = (IParcelContactLinkCollection)CompList.GetByID(_CompListIdPrevious);
			r = LoadData((int)Key, current, previous);
			return r;
		}
		
        private Result LoadData(int key, IParcelContactLinkCollection current, IParcelContactLinkCollection previous)
		{
			Result result = Result.Success;
            // Loads every link for the parcel into a scratch collection, then puts each link into
            // current or previous according to IsCurrentContact. On a failed load neither list is
            // touched and the failure is returned.
            IParcelContactLinkCollection all = (IParcelContactLinkCollection)NewComponent(typeof(ParcelContactLinkCollection).FullName);
			all.ParcelKey = key;
            result = all.Load();
            if (result.IsSuccess)
            {
                foreach (IParcelContactLink c in all)
                {
                    if (c.IsCurrentContact)
                        current.Add(c);
                    else
                        previous.Add(c);
                }
            }
			return result;
		}

		public virtual Result OnGridZoom(int key)
		{
			Result r = Result.Success;
			// Opens the contact applet for the key the grid passes in.
			r = OpenApplet(BrowserApps.Contact, key);
			return r;
		}

		public override Result GetDataCount(string key, int[] result)
		{
			Result r;
            IParcelContactLinkCollection current = (IParcelContactLinkCollection)this.NewComponent(typeof(ParcelContactLinkCollection).FullName);
			IParcelContactLinkCollection previous = (IParcelContactLinkCollection)this.NewComponent(typeof(ParcelContactLinkCollection).FullName);
			r = LoadData(int.Parse(key), current, previous);
			// The count covers both lists. For example, 3 current and 2 previous links give 5.
			result[0] = current.Count + previous.Count;
			return r;
		}
	}
}
