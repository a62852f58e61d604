/*
 * Fills the contact's license grid from business and trade license records, querying each family
 * only if the matching server license was purchased, and reports the row count as the data count.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Browser;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web.Controls;

using System.Collections;
using System.Data;
using CDR = Welririx.CDR;
using Resources = Welririx.Resources;

using System.Collections.Generic;


namespace Welririx.Core.Browser
{
	public class ContactLicenseApplet : ContactLicenseAppletBase
	{
		static readonly string _GridId = @"_gridContactLicenseLink";

		protected override string PageUrl
		{
			get
			{
				return this.PagePath + @"/ChildApplets/ContactLicense.ascx";
			}
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			Grid grid = (Grid)FindControl(_GridId);

			System.Data.DataTable table;
			result = this.LoadApplications(Key,out table);
			if (result.IsSuccess)
			{
				result = grid.State.AddData(table, true);
			}
			

			return result;
		}

		protected Result LoadApplications(object key, out DataTable licenseTable)
		{
			Result result = Result.Success;

			IDictionary<int,IComponent> primary = new Dictionary<int,IComponent>();
			IDictionary<int,IComponent> associated = new Dictionary<int,IComponent>();

			if ( CurrentUser.HasPurchasedServerLicense(@"CDR Licensing") )
			{
				// Records where the contact appears in LicenseContacts go to associated; those
				// where it is the Licensee go to primary below, and the table builder drops
				// associated entries already in primary.
				result += this.LoadData(key,@"BusinessLicense",@"LicenseApplication",@"LicenseContacts",@"Contact.Identity",associated);
			}

			if ( CurrentUser.HasPurchasedServerLicense(@"CDR Trade Licensing") )
			{
				result += this.LoadData(key,@"TradeLicense",@"TradeLicense",@"LicenseContacts",@"Contact.Identity",associated);
			}

			if ( CurrentUser.HasPurchasedServerLicense(@"CDR Licensing") )
			{
				result += this.LoadData(key,@"BusinessLicense",@"LicenseApplication",@"Licensee",@"Identity",primary);
			}

			if ( CurrentUser.HasPurchasedServerLicense(@"CDR Trade Licensing") )
			{
				result += this.LoadData(key,@"TradeLicense",@"TradeLicense",@"Licensee",@"Identity",primary);
			}

			// Any failed load leaves an empty table with no columns; if neither license is
			// purchased, the table has columns but no rows.
			if ( result.IsSuccess )
			{
				result = this.CreateTableFromComponents(out licenseTable,primary,associated);
			}
			else
			{
				licenseTable = new DataTable();
			}

			return result;
		}

		public override Result GetDataCount(string key, int[] result)
		{
			DataTable licenseTable;
			Result res = this.LoadApplications(int.Parse(key), out licenseTable);
			// Counts rows of the same table the grid would show, so it is 0 after a failed load.
			result[0] = licenseTable.Rows.Count;
			return res;
		}
	}
}
