namespace Welririx.Core.Browser
{
	using Welririx.CDR.BusinessLicense;
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Cache;
	using Welririx.Core.Data;
	using System;
	using System.Collections.Generic;
	using System.Data;

	/// <summary>
	/// Represents the base of a license grid applet that interfaces with the License Application table in the Property entity.
	/// </summary>
	public abstract class PropertyLicenseGridAppletBase : PropertyCdrGridAppletBase
	{
		/// <summary>
		/// Loads all the necessary data into the dictionaries for "primary", "associated" and "linked" License Application
		/// objects.  At this level you should determine what tables to load, based on the security permissions, for each object type.
		/// Foreign keys should always be cached in the Cache class when loading objects into the dictionaries to avoid
		/// unnecessary loading of foreign object data (i.e. Data loaded into "AddLinkedContactInformation").
		/// </summary>
		/// <param name="key">The key for the parent object (i.e. Entity).</param>
		/// <param name="foreignKeyColumn">The foreign key column to be used when querying object tables (i.e. "Entity")</param>
		/// <param name="primary">Dictionary that will contain primary objects (i.e. License objects where parent is "Entity").</param>
		/// <param name="associated">Dictionary that will contain associated objects (i.e. License objects where grandparent is "Entity";
		/// e.g. When license is Primary (Entity) then all sub contractor licenses that are assigned
		/// to use the endorsements, etc.</param>
		/// <param name="linked">Dictionary that will contain linked objects (i.e. License where the parent is not "Entity").  In the grid, Parent (only if "linked") fields
		/// for objects should also be loaded from the database.</param>
		/// <returns>A Success result if all loads succeed; a failure result if not.</returns>
		protected override Result LoadDataInternal(int key, string foreignKeyColumn, IDictionary<int, IComponent> primary, IDictionary<int, IComponent> associated, IDictionary<int, IComponent> linked)
		{
			Result result = Result.Success;
			// The License Application table in the BusinessLicense module is the only source; the
			// base class fills the three dictionaries.
			result = this.LoadData(key, "BusinessLicense", "LicenseApplication", foreignKeyColumn, primary, associated, linked);
			return result;
		}

		/// <summary>
		/// Adds the columns to the specified table.
		/// </summary>
		/// <param name="table">The table to which to add the columns.</param>
		protected override void AddColumns(DataTable table)
		{
			// Column order must match the array built in GetTableRowData, since rows are filled by
			// position.
			table.Columns.Add("_gcKey");
			table.Columns.Add("_gcNumber");
			table.Columns.Add("_gcType");
			table.Columns.Add("_gcName");
			table.Columns.Add("_gcStatus");
			table.Columns.Add("_gcCategory");
			table.Columns.Add("_gcEndorsements");
			table.Columns.Add("_gcMilestone");
			table.Columns.Add("_gcIsPrimary");
			table.Columns.Add("_gcLicenseDate");
			table.Columns.Add("_gcIssuedDate");
			table.Columns.Add("_gcInactiveDate");
			table.Columns.Add("_gcExpiredDate");
			table.Columns.Add("_gcAddress");
			table.Columns.Add("_gcAddressKey");
		}

		/// <summary>
		/// Returns the data pertaining to the component and whether it is a primary object.
		/// </summary>
		/// <param name="isPrimary">A value indicating whether it is a primary object.</param>
		/// <param name="component">The component for which to retrieve the data.</param>
		/// <returns>THe data for a row in the grid.</returns>
		protected override object[] GetTableRowData(bool isPrimary, IComponent component)
		{
			// The cast assumes only License Application components reach this method.
			ILicenseApplication license = (ILicenseApplication)component;
			return new object[]
				{
					license.LicenseKey,
					license.LicenseNumber,
					license.LicenseType,
					license.BusinessName,
					license.BusinessLicenseStatus,
					license.LicenseCategory,
					license.Endorsements.Count,
					license.ProcessState.Code,
					BrowserAppletUtils.GetYesOrNoText(isPrimary),
					license.LicenseDateTime,
					license.LicenseIssuedDateTime,
					license.InactiveDateTime, 
					license.ExpireDateTime,
					(isPrimary || (int) license.Address.PrimaryKey == 1) ? "" : license.AddressID,
					(isPrimary || (int) license.Address.PrimaryKey == 1) ? "" : license.Address.AddressKey
				};
		}

		/// <summary>
		/// Occurs when the user zooms in on the current license.
		/// </summary>
		/// <param name="key">The business license key.</param>
		/// <returns>Result with status information.</returns>
		public Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			// Opens the license application viewer with the license key as its only argument.
			result = this.OpenApplet(Constants.APPLET_LICAPPLICATIONVIEWER, new object[] { key } );
			return result;
		}
	}
}
