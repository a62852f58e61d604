/*
 * Shows a contact's bank accounts and opens the add and update child applets for them. The
 * identity and its banking collection are fetched lazily from the component list under fixed ids.
 * InitViewEx loads the identity before InitialLoad and RefreshGridData query through it. Each
 * query matches accounts of the identity's ultimate primary duplicate or of any identity whose
 * primary duplicate it is. GetDataCount repeats that query on fresh components.
 */
using System;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.Core.Data;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using ResourcesFX = Welririx.Resources;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Summary description for ContactBank.
	/// </summary>
	public class ContactBankApplet : BrowserChildAppletBase
	{

		private static readonly string _CompListId = "Bank";

		/// <summary>
		/// Id fragment RefreshGridData uses to locate the grid to rebind.
		/// </summary>
		private const string _gridId = "_gridContactAccountLink";
		private const string _COMPLIST_Identity = "bankingIdentity";
		private const string _COMPLIST_IdentityBankingCollection = "IdentityBankingCollection";
		
		/// <summary>
		/// Instance caches of the component-list entries; null means not yet fetched.
		/// </summary>
		private IContactIdentity _contactIdentity = null;
		private IIdentityBankingCollection _identityBankingCollection = null;

		protected override string PageUrl 
		{
			get 
			{
				return this.PagePath + "/ChildApplets/ContactBank.ascx"; 
			}
		}

		/// Object for contact Identity
		private IContactIdentity ContactIdentity	
		{
			get
			{
				// First access looks in the component list and, only if nothing is stored under
				// the id, creates a new identity and registers it, so later lookups reuse the same
				// object.
				if (_contactIdentity == null)
				{
					_contactIdentity = CompList.GetById<ResourcesFX.IContactIdentity>(_COMPLIST_Identity);
				
					if (_contactIdentity == null)
					{
						_contactIdentity = ServerApplication.NewComponent<ResourcesFX.IContactIdentity>();
						CompList.Add(_contactIdentity, _COMPLIST_Identity);
					}
				}

				return _contactIdentity;
			}
			set 
			{
				_contactIdentity = value;
			}
		}

		// Object for the identity's bank accounts
		private IIdentityBankingCollection IdentityBankingCollection	
		{
			get
			{
				if (_identityBankingCollection == null)
				{
					_identityBankingCollection = 
						CompList.GetById<ResourcesFX.IIdentityBankingCollection>(_COMPLIST_IdentityBankingCollection);
				
					if (_identityBankingCollection == null)
					{
						_identityBankingCollection = ServerApplication.NewComponent<ResourcesFX.IIdentityBankingCollection>();
						CompList.Add(_identityBankingCollection, _COMPLIST_IdentityBankingCollection);
					}
				}

				return _identityBankingCollection;
			}
			set 
			{
				_identityBankingCollection = value;
			}
		}

		public override Result InitViewEx(object key, string uccid)
		{
			// The key is cast to int and the identity loaded first; base initialization runs only
			// when that load succeeds.
			ContactIdentity.IdentityKey = Converter.CastToInt(key);

			Result result = ContactIdentity.LoadByKey();
			if (result.IsSuccess)
			{
				result += base.InitViewEx(key, uccid);
			}
			return result;
		}

		/// <summary>
		/// Perform any applet specific load
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			return LoadData(ContactIdentity, IdentityBankingCollection);
		}	
		
		private Result LoadData(IContactIdentity identity, IIdentityBankingCollection collection)
		{
			Result result = Result.Success;

			// Queries use the ultimate primary duplicate's key, not the identity's own, so a
			// duplicate and its primary see the same accounts.
			int ultimatePrimaryKey = identity.UltimatePrimaryDuplicate.IdentityKey;
		
			DBOperativeCollection operatives = new DBOperativeCollection();
			// Matches accounts owned by that key directly or by any identity whose primary
			// duplicate is that key; the two conditions are joined with OR inside the nest, which
			// is the only entry of the outer collection.
			operatives.Add(new IDOperativeByCommonID("Resources", "IdentityBanking.Identity", ultimatePrimaryKey));
			operatives.Add(new IDOperativeByCommonID("Resources", "IdentityBanking.Identity.PrimaryDuplicate", ultimatePrimaryKey));
			IDOpNestCollection nest = new IDOpNestCollection(operatives, Concatinator.OR, Concatinator.And);
			
			operatives = new DBOperativeCollection();
			operatives.Add(nest);

			result += collection.Load(operatives);

			return result;
		}

		/// <summary>
		/// Called when the link has been navigated to
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;

			result = OpenApplet("Welririx.Resources.UpdateBankAccountApplet", key);
			
			return result;
		}

		public override Result GetDataCount(string key, int[] result)
		{
			Result resResult = Result.Success;

			try
			{
				// Fresh components are used instead of the cached properties, so a count request
				// leaves the applet's loaded data as it was.
				IIdentityBankingCollection bankingCollection = ServerApplication.NewComponent<ResourcesFX.IIdentityBankingCollection>();
				IContactIdentity identity = ServerApplication.NewComponent<ResourcesFX.IContactIdentity>();

				identity.IdentityKey = Converter.CastToInt(key);

				resResult += identity.LoadByKey();
		
				resResult += LoadData(identity, bankingCollection);

				if(resResult.IsSuccess)
				{
					// result[0] is written only when the loads succeed, otherwise the caller's
					// value is left unchanged; any exception becomes an error Result with code -1.
					bankingCollection.TryGetTotalCount(true, ref result[0]);	
				}
			}
			catch(Exception ex)
			{
				resResult = new Result(-1, ResultSeverity.Error, ex);
			}

			return resResult;
		}
	
		/// <summary>
		/// Open the Add Bank Information page
		/// </summary>
		/// <returns></returns>
		public Result OnAddBankInformation()
		{
			Result result = Result.Success;

			// get the identity so that we can pass it to the add

			// get all the Explicit dupes
			System.Collections.ArrayList identities = new System.Collections.ArrayList();
			// The add applet receives the explicit duplicates followed by the identity itself,
			// with RefreshGridData as its callback.
			identities.AddRange(this.ContactIdentity.ExplicitDuplicates);
			identities.Add(this.ContactIdentity);
			
			result += CallChildApplet("Welririx.Resources.AddBankAccountApplet", new EventDelegate(this.RefreshGridData), identities);

			// process the results of this
			return result;
		}
		
		/// <summary>
		/// Open the Update Account Information page
		/// </summary>
		/// <returns></returns>
		public Result OnUpdateBankInformation(params object[] args)
		{
			Result result = Result.Success;

			//	look up the account to update
			if (args != null &&  args.Length > 0)
			{
				// args[0] is converted to the account key; with no arguments nothing is opened and
				// Success is returned.
				int key  = Converter.CastToInt(args[0]);
				result += CallChildApplet("Welririx.Resources.UpdateBankAccountApplet", new EventDelegate(this.RefreshGridData), key);
			}

			// process the results of this
			return result;
		}

		public Result RefreshGridData(params object[] args)
		{
			Result result = Result.Success;

			GridState grid = GetControlValContaining<GridState>(_gridId);

			// Reloads the cached collection before the refresh so the grid rebinds to the new
			// rows; a missing grid or a failed load skips the refresh.
			result += LoadData(ContactIdentity, IdentityBankingCollection);

			//Rebind only if there is no error
			if (result.IsSuccess && grid != null)
			{
				grid.Refresh(true).Assert();
			}

			return result;
		}
	}

}
