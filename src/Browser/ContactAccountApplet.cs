using System;
using System.Data;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;

using Welririx.Billing;
using Welririx.Resources;

using Welririx.UI.Web.Controls;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Lists the billing accounts linked to a contact, including links made through the contact's
	/// duplicate records, and marks which accounts the contact is responsible for.
	/// </summary>
	public class ContactAccountApplet : BrowserChildAppletBase
	{
		/// <summary>
		/// Id under which the account-contact collection is registered in InitViewEx and fetched
		/// again in InitialLoad; both must use the same value.
		/// </summary>
		private static readonly string _CompListId = "AccountContact";
		/// <summary>
		/// Must match the grid control id in ContactAccount.ascx, or FindControl returns null and
		/// AddData throws.
		/// </summary>
		private static readonly string _GridId = "_gridContactAccountLink";
		/// <summary>
		/// Return the page url
		/// </summary>
		protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/ContactAccount.ascx"; }
		}
		/// <summary>
		///   Initialize view, this is where to hook the data and create UI components
		/// </summary>
		/// <param name="key">Contact key</param>
		/// <param name="uccid">User control unique id</param>
		/// <returns>Result</returns>
		public override Result InitViewEx(object key, string uccid)
		{
			//Account Contact Link
			CompList.Add("Welririx.Billing.AccountContactCollection", _CompListId);
			
			//UI UC => do not remove this line
			return base.InitViewEx(key, uccid);
		}

		/// <returns>Result</returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			
			IAccountContactCollection accounts = (IAccountContactCollection) CompList.GetByID(_CompListId);
			
		
			result = LoadData( (int) Key, accounts );
			
			//Get the Responsible Party Log for the Contact Key
			IResponsiblePartyLogCollection lcoll = (IResponsiblePartyLogCollection) this.NewComponent("Welririx.Billing.ResponsiblePartyLogCollection");
			// The responsible-party log is loaded by the contact key as given, not by the merged
			// primary key that LoadData uses for the accounts.
			lcoll.Identity = (int) Key;
			result += lcoll.Load();

			DataTable data = new DataTable();
			// Column order must match the values array filled below: key, number, status,
			// responsible flag, occupant, open date, close date.
			data.Columns.Add("_gcKey");
			data.Columns.Add("_gcNumber");
			data.Columns.Add("_gcStatus");
			data.Columns.Add("_gcIsResponsible");
			data.Columns.Add("_gcOccupant");
			data.Columns.Add("_gcOpenDate");
			data.Columns.Add("_gcCloseDate");

			foreach (IAccountContact contact in accounts)
			{
				// Seven slots, one per column added above; adding a column means widening this
				// array.
				object[] values = new object[7];
				values[0] = contact.Account.AccountKey;
				values[1] = contact.Account.Number;
				values[2] = contact.Account.Status;
					
				bool IsResponsible = false;
				
				// Set the IsResponsibleColumn
				foreach (IResponsiblePartyLog rpl in lcoll)
				{
					// An account counts as responsible if any log entry points at it; the loop
					// stops at the first match, so duplicate log entries do not matter.
					if (rpl.ResponsibleParty.Account.AccountKey == contact.Account.AccountKey)
					{
						IsResponsible = true;
						break;
					}
				}
				values[3] = BrowserAppletUtils.GetYesOrNoText(IsResponsible);
				
				values[4] = contact.Account.Occupant;
				values[5] = contact.Account.OpenDate;
				values[6] = contact.Account.CloseDate;

				data.Rows.Add(values);
			}
			Grid grid = (Grid) FindControl(_GridId);
			// On a failed account or responsible-party load the grid is left without data.
			if (result.IsSuccess)
			{
				result = grid.State.AddData(data, true);
			}
			return result;
		}

		/// <summary>
		/// Loads into accounts every link whose contact is the ultimate primary duplicate of key,
		/// or whose contact names that record as its primary duplicate, so merged duplicates show
		/// one combined list.
		/// </summary>
		private Result LoadData(int key, IAccountContactCollection accounts)
		{
			Result result = Result.Success;

			IContactIdentity id = (IContactIdentity) ServerApplication.NewComponent( "Welririx.Resources.ContactIdentity", accounts.UserInfo );
			id.IdentityKey = key;
			result += id.LoadByKey();

			// For example, if contact 42 was merged into 17, pKey is 17 and links held by 17 or by
			// any contact pointing at 17 are returned.
			int pKey = id.UltimatePrimaryDuplicate.IdentityKey;

			DBOperativeCollection dbOps = new DBOperativeCollection();

			dbOps.Add(new IDOperativeByCommonID("Billing", "AccountContact.Contact.Identity",
				pKey));
			dbOps.Add(new IDOperativeByCommonID("Billing", "AccountContact.Contact.Identity.PrimaryDuplicate",
				pKey));
			// The two conditions are joined with OR inside the nest; the nest itself joins any
			// later conditions with AND.
			IDOpNestCollection orDops = new IDOpNestCollection(dbOps, Concatinator.or, Concatinator.and);

			dbOps = new DBOperativeCollection();
			dbOps.Add(orDops);

			result = accounts.Load(dbOps);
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
			Result r = Result.Success;
			try
			{
				IAccountContactCollection accounts = NewComponent<IAccountContactCollection>();
				r = LoadData(int.Parse(key), accounts);

				int totalCount;
				accounts.TryGetTotalCount(true, out totalCount);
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
