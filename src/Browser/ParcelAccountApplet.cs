using System;
using System.Collections.Generic;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web.Controls;

using Welririx.Billing;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Lists billing accounts tied to a parcel, either directly or through an address linked to
	/// that parcel.
	/// </summary>
	public class ParcelAccountApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "Account";
		/// <summary>
		/// Return the page url
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/ParcelAccount.ascx"; }
		}

		/// <summary>
		///   Initialize view, this is where to hook the data and create UI components
		/// </summary>
		/// <param name="key">Parcel key</param>
		/// <param name="uccid">User control unique id</param>
		/// <returns>Result</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			//Parcel Account Link
			CompList.Add("Welririx.Billing.AccountCollection", _CompListId);
			
			//UI UC => do not remove this line
			return base.InitViewEx(key, uccid);
		}

		/// <returns>Result</returns>
		protected override Result InitialLoad()
		{
			IAccountCollection accounts = (IAccountCollection) CompList.GetByID(_CompListId);
			
			return LoadData( (int) Key, accounts );
		}

		/// <summary>
		/// Merges two sources into accounts: the direct parcel load, then accounts found through
		/// address-parcel links. An account found both ways is listed once.
		/// </summary>
		private Result LoadData(int key, IAccountCollection accounts)
		{
			Result result = Result.Success;

			accounts.Parcel = key;
			result = accounts.Load();

			IAccountCollection coll = (IAccountCollection)NewComponent("Welririx.Billing.AccountCollection");

			DBOperativeCollection dbOps = new DBOperativeCollection();
			// Finds accounts whose address is linked to the parcel, covering accounts that have no
			// direct parcel reference.
			dbOps.Add(new IDOperativeByCommonID("Billing", "Account.Address.AddressParcelLinks.Parcel.ParcelKey", key));
			result += coll.Load(dbOps);

			IDictionary<int, bool> listed = new Dictionary<int, bool>();
			foreach (IAccount account in accounts)
				listed[account.AccountKey] = true;
			foreach (IAccount account in coll)
				if (!listed.ContainsKey(account.AccountKey))
					accounts.Add(account);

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
			result = OpenApplet("Welririx.Billing.AccountInformationViewerApplet", key);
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
				IAccountCollection accounts = NewComponent<IAccountCollection>();
				r = LoadData(int.Parse(key), accounts);
                int totalCount;
				accounts.TryGetTotalCount(true, out totalCount);
				result[0] = totalCount;
			}
			catch ( Exception e )
			{
				r = new Result(-1, ResultSeverity.Error, e);
			}
			return r; 
		}

	}
}
