using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using System.Linq;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Lists the addresses linked to a contact and its duplicates, showing each address once.
	/// </summary>
	public class ContactAddressApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "ContactAddressLink";
		/// <summary>
		/// Return the page url
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/ContactAddress.ascx"; }
		}
		/// <summary>
		///   Initialize view, this is where to hook the data and create UI components
		/// </summary>
		/// <param name="key">Contact key</param>
		/// <param name="uccid">User control unique id</param>
		/// <returns>Result</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			//Contact Address Link
			CompList.Add("Welririx.Property.AddressContactLinkCollection", _CompListId);
			
			//UI UC => do not remove this line
			return base.InitViewEx(key, uccid);
		}

		/// <returns>Result</returns>
		protected override Result InitialLoad()
		{
			IAddressContactLinkCollection links = (IAddressContactLinkCollection) CompList.GetByID(_CompListId);
			return LoadData((int)this.Key, links);
		}

		/// <summary>
		/// The collection is filled with one link per distinct address; a failed query on the
		/// temporary collection is not reported, only the identity load result.
		/// </summary>
		private static Result LoadData(int key, IAddressContactLinkCollection links)
		{
			Result result = Result.Success;

			IContactIdentity id = (IContactIdentity)ServerApplication.NewComponent("Welririx.Resources.ContactIdentity", links.UserInfo);
			id.IdentityKey = key;
			result += id.LoadByKey();

			// Links are matched on the ultimate primary duplicate, so all merged contacts share
			// one address list.
			int pKey = id.UltimatePrimaryDuplicate.IdentityKey;

			DBOperativeCollection dbOps = new DBOperativeCollection();

			dbOps.Add(new IDOperativeByCommonID("Property", "AddressContactLink.Contact.Identity",
				pKey));
			dbOps.Add(new IDOperativeByCommonID("Property", "AddressContactLink.Contact.Identity.PrimaryDuplicate",
				pKey));
			IDOpNestCollection orDops = new IDOpNestCollection(dbOps, Concatinator.or, Concatinator.and);

			dbOps = new DBOperativeCollection();
			dbOps.Add(orDops);

			// Raw matches go into a temporary collection so that duplicates can be removed before
			// anything reaches links.
			IAddressContactLinkCollection tmpColl = (IAddressContactLinkCollection)ServerApplication.NewComponent("Welririx.Property.AddressContactLinkCollection", null, links.UserInfo);
			result += tmpColl.Load(dbOps);

			// An address linked both to the primary contact and to a duplicate would otherwise
			// appear twice; grouping by AddressKey collapses such rows.
			var linksGroupedByDistinctAddressKey = from s in tmpColl.OfType<IAddressContactLink>()
												   group s by s.Address.AddressKey into g
												   select g;
			var results = linksGroupedByDistinctAddressKey.ToList();
			foreach (var item in results)
			{
				// The first link in each group is kept; which contact's link that is depends on
				// load order.
				IAddressContactLink link = item.First();
				links.Add(link);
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
			result = OpenApplet("Welririx.Core.AddressBrowserApplet", key);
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
				IAddressContactLinkCollection links = NewComponent<IAddressContactLinkCollection>();
				r = LoadData(int.Parse(key), links);
                int totalCount;
				links.TryGetTotalCount(true, out totalCount);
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
