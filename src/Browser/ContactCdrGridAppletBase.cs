/*
 * Shared loader for contact grids of CDR records. LoadData queries a CDR collection named from
 * family and moniker for records whose contact link matches the key, optionally splitting them by
 * a primary flag into two dictionaries keyed by application key. CreateTableFromComponents then
 * merges those dictionaries into one DataTable through the AddColumns and GetTableRowData
 * overrides a subclass supplies. When IsLinkedRecordContactIdentity is true, the key is first
 * replaced by the contact's ultimate primary duplicate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

using Resources = Welririx.Resources;
using CDR = Welririx.CDR;

using Welririx.Core;

namespace Welririx.Core.Browser
{
	public abstract class ContactCdrGridAppletBase : BrowserChildAppletBase
	{
		public ContactCdrGridAppletBase()
		{
		}

		public override Result InitViewEx(object key, string uccid)
		{
			return base.InitViewEx(key, uccid);
		}

		#region Public Methods
		protected Result LoadData(object key,string cdrFamily,string moniker, string contactLinkCollectionProperty, string keyColumn, IDictionary<int,IComponent> collection)
		{
			// With no primary column the primary pass is skipped and every matching record lands
			// in collection.
			return this.LoadData(key, cdrFamily, moniker, contactLinkCollectionProperty, keyColumn, null, null, collection);
		}

		protected abstract object[] GetTableRowData(bool isPrimary, IComponent component);

		protected abstract void AddColumns(DataTable table);


		protected Result LoadData(
			object recordKey,
			string cdrFamily, 
			string moniker, 
			string contactLinkCollectionProperty,
			string keyColumn,
			string isPrimaryColumn, 
			IDictionary<int,IComponent> primary, 
			IDictionary<int,IComponent> associated)
		{
			Result result = Result.Success;

			//If we're dealing with LinkedRecord = ContactIdentity, then we should be considering the PrimaryDuplicate IdentityKey when querying (not just the IdentityKey):
			if (this.IsLinkedRecordContactIdentity)
			{
				// Example: key 5 whose ultimate primary duplicate is 2 is queried as 2 from here
				// on; the (int) cast requires a boxed int key.
				Resources.IContactIdentity originalContactIdentity = (Resources.IContactIdentity) ServerApplication.NewComponent(@"Welririx.Resources.ContactIdentity", CurrentUser);
				originalContactIdentity.IdentityKey = (int) recordKey;
				result += originalContactIdentity.LoadByKey();
				recordKey = originalContactIdentity.UltimatePrimaryDuplicate.IdentityKey;
			}

			IComponentCollection collectionTemp;
			DBOperativeCollection filter;

			if ( isPrimaryColumn != null )
			{
				collectionTemp = (IComponentCollection)NewComponent(@"Welririx.CDR." + cdrFamily + @"."+ moniker + @"Collection");

				filter = new DBOperativeCollection();
				// The filter path is built as moniker.linkProperty.keyColumn, e.g.
				// Case.CaseContacts.Contact.Identity in the CDR.CodeEnforcement family.
				filter.Add(new IDOperativeByCommonID(@"CDR."+ cdrFamily, moniker + @"." + contactLinkCollectionProperty + @"." + keyColumn, recordKey));

				if(this.IsLinkedRecordContactIdentity)
				{
					filter.Add(new IDOperativeByCommonID(@"CDR."+ cdrFamily, moniker + @"." + contactLinkCollectionProperty + @"." + keyColumn + @".PrimaryDuplicate", recordKey));
					// The key and PrimaryDuplicate conditions are nested under Or, so the
					// primary-flag condition added next stands outside that pair.
					IDOpNestCollection idOpNestCollection = new IDOpNestCollection(filter,Concatinator.Or,Concatinator.None); 
					filter = new DBOperativeCollection();
					filter.Add(idOpNestCollection);
				}

				if ( isPrimaryColumn != null )
				{
					filter.Add(new IDOperativeByCommonID(@"CDR."+ cdrFamily, moniker + @"." + contactLinkCollectionProperty + @"." + isPrimaryColumn, "Y"));
				}

				// we have to dip down into the database instead of using the web business object
				// because we want to recurse the database and the business object recursion 
				// is limited to 1 level deep 
				result += collectionTemp.Load(filter);

				foreach ( IComponent component in collectionTemp )
				{
					// A later component with the same application key replaces an earlier one.
					int appKey = (int) component.GetProperty(@"Application.ApplicationKey");
					primary[appKey] = component;
				}
			}

			collectionTemp = (IComponentCollection)NewComponent(@"Welririx.CDR." + cdrFamily + @"."+ moniker + @"Collection");

			filter = new DBOperativeCollection();
			filter.Add(new IDOperativeByCommonID(@"CDR."+ cdrFamily, moniker + @"." + contactLinkCollectionProperty + @"." + keyColumn, recordKey));
			
			if(this.IsLinkedRecordContactIdentity)
			{
				filter.Add(new IDOperativeByCommonID(@"CDR."+ cdrFamily, moniker + @"." + contactLinkCollectionProperty + @"." + keyColumn + @".PrimaryDuplicate", recordKey));
				IDOpNestCollection idOpNestCollection = new IDOpNestCollection(filter,Concatinator.Or,Concatinator.None); 
				filter = new DBOperativeCollection();
				filter.Add(idOpNestCollection);
			}

			if ( isPrimaryColumn != null )
			{
				// This pass takes links whose primary flag is not "Y", complementing the "Y" pass
				// above.
				filter.Add(new IDOperativeByCommonID(@"CDR."+ cdrFamily, moniker + @"." + contactLinkCollectionProperty + @"." + isPrimaryColumn, ComparisonOperator.NE, @"Y"));
			}

			// we have to dip down into the database instead of using the web business object
			// because we want to recurse the database and the business object 
			// otherwise we will overwrite records we already have loaded.
			result += collectionTemp.Load(filter);

			foreach ( IComponent component in collectionTemp )
			{
				int appKey =(int) component.GetProperty(@"Application.ApplicationKey");
				associated[appKey] = component;
			}

			return result;
		}

		protected Result CreateTableFromComponents(out DataTable table, IDictionary<int,IComponent> primary, IDictionary<int,IComponent> associated)
		{
			Result result = Result.Success;

			foreach(int primaryKey in primary.Keys)
            {
				// Removing primary keys first means a record linked both as primary and otherwise
				// shows once, as primary; e.g. primary {10} and associated {10, 11} yield rows 10
				// (Yes) and 11 (No).
				associated.Remove(primaryKey);
			}

			table = new DataTable();

			if ( result.IsSuccess )
			{
				AddColumns(table);
			}

			// primary first
			foreach ( Component component in primary.Values )
			{
				// Rows are built against the columns from AddColumns, so each GetTableRowData
				// array must hold one value per column.
				table.Rows.Add(GetTableRowData(true,component));
			}

			foreach ( Component component in associated.Values )
			{
				table.Rows.Add(GetTableRowData(false,component));
			}

			return result;
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Default true makes LoadData resolve duplicates; an override returning false queries by
		/// the key as given.
		/// </summary>
		protected virtual bool IsLinkedRecordContactIdentity
		{
			get
			{
				return true;
			}
		}

		#endregion

	}
}
