using System;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;

using Welririx.Property;
using Welririx.UI.Web.Controls;
using Welririx.Resources;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Lists the property records linked to a contact and its duplicates; rows are not
	/// deduplicated, so one property can appear once per linked contact.
	/// </summary>
	public class ContactPropertyApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "PropertyContactLink";
		/// <summary>
		/// Return the page url
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/ContactProperty.ascx"; }
		}
		/// <summary>
		///   Initialize view, this is where to hook the data and create UI components
		/// </summary>
		/// <param name="key">Contact key</param>
		/// <param name="uccid">User control unique id</param>
		/// <returns>Result</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			//Contact Property Link
			CompList.Add("Welririx.Property.PropertyInformationContactCollection", _CompListId);
			
			//UI UC => do not remove this line
			return base.InitViewEx(key, uccid);
		}

		/// <returns>Result</returns>
		protected override Result InitialLoad()
		{
			IPropertyInformationContactCollection links = (IPropertyInformationContactCollection) CompList.GetByID(_CompListId);
			return LoadData((int)this.Key, links);
		}

		/// <summary>
		/// The returned result is the link query's; an identity load failure is replaced by it.
		/// </summary>
		private static Result LoadData(int key, IPropertyInformationContactCollection links)
		{
			Result result = Result.Success;

			IContactIdentity id = (IContactIdentity) ServerApplication.NewComponent( "Welririx.Resources.ContactIdentity", links.UserInfo );
			id.IdentityKey = key;
			result += id.LoadByKey();

			// Matching on the ultimate primary duplicate folds merged contacts into one list.
			int pKey = id.UltimatePrimaryDuplicate.IdentityKey;

			DBOperativeCollection dbOps = new DBOperativeCollection();

			dbOps.Add(new IDOperativeByCommonID("Property", "PropertyInformationContact.ContactKey.Identity",
				pKey));
			dbOps.Add(new IDOperativeByCommonID("Property", "PropertyInformationContact.ContactKey.Identity.PrimaryDuplicate",
				pKey));
			// OR between the two contact paths; AND with any condition added after the nest.
			IDOpNestCollection orDops = new IDOpNestCollection(dbOps, Concatinator.or, Concatinator.and);

			dbOps = new DBOperativeCollection();
			dbOps.Add(orDops);

			result = links.Load(dbOps);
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
			result = OpenApplet("Welririx.Core.PropertyBrowserApplet", key);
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
                IPropertyInformationContactCollection links = NewComponent<IPropertyInformationContactCollection>();
				r = LoadData(int.Parse( key ), links);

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
