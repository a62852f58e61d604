/*
 * Collects the billing accounts tied to a property by two routes, its address links and its parcel
 * links, into one registered component list. LoadData runs one filtered load per route into a
 * scratch collection. After each load it copies the scratch contents into the target and adds both
 * Results together. GetDataCount runs the same loading on a fresh collection and reads back its
 * total.
 */
using System;
using System.Data.SqlClient;

using Welririx.Billing;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Logger;
using Welririx.Core.Security;
using Welririx.LangRes;
using Welririx.Presentation;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Accounts attached to the given Property.
	/// </summary>
	public class PropertyAccountApplet : BrowserChildAppletBase
	{
		private static readonly string _CompListId = "Account";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/PropertyAccount.ascx"; }
		}

		public override Result InitViewEx(object key, string uccid)
		{
			CompList.Add(typeof(AccountCollection).FullName, _CompListId);
			return base.InitViewEx(key, uccid);
		}

		protected override Result InitialLoad()
		{
			Result r = Result.Success;

			IAccountCollection accounts = (IAccountCollection)CompList.GetByID(_CompListId);
			r = LoadData(accounts, (int)Key);
			return r;
		}

		private Result LoadData(IAccountCollection accounts, int key)
		{
			Result result = Result.Success;
			IAccountCollection all = (IAccountCollection)NewComponent(typeof(AccountCollection).FullName);
			DBOperativeCollection ops = new DBOperativeCollection();
			// First route: accounts whose address is linked to this property key.
			ops.Add(new IDOperativeByCommonID("Billing", "Account.Address.PropertyAddressLinks.PropertyKey.PropertyKey", key));
			result += all.Load(ops);
			foreach (IAccount a in all)
			{
				accounts.Add(a);
			}
			ops = new DBOperativeCollection();
			// Second route: the property is reached through the account's parcel and that parcel's
			// property links. The scratch collection is loaded again with this new filter.
			ops.Add(new IDOperativeByCommonID("Billing", "Account.Parcel.Property_Parcels.PropertyKey.PropertyKey", key));
			// The Results are summed with +=, so a failure of either load shows in the returned
			// Result.
			result += all.Load(ops);
			foreach (IAccount a in all)
			{
				accounts.Add(a);
			}
			return result;
		}


		/// <summary>
		/// Opens the account applet given the key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>Welririx.Core.Business.Result</returns>
		public virtual Result OnGridZoom(int key)
		{
			Result r = Result.Success;
			r = OpenApplet(BrowserApps.Account, key);
			return r;
		}

		public override Result GetDataCount(string key, int[] result)
		{
			Result r = Result.Success;
			try
			{
				IAccountCollection accounts = this.NewComponent<IAccountCollection>();
				r = LoadData(accounts, int.Parse(key));
				// The total is written into result[0]. The method returns the Result from
				// LoadData.
				accounts.TryGetTotalCount(true, ref result[0]);
			}
			catch (Exception ex)
			{
				// Any exception, including a non-numeric key, is turned into an error Result with
				// code -1.
				r = new Result(-1L, ResultSeverity.Error, ex);
			}
			return r;
		}
	}
}
