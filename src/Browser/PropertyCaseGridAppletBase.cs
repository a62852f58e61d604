namespace Welririx.Core.Browser
{
	using Welririx.CDR.CodeEnforcement;
	using Welririx.Core.Browser.Diagnostics;
	using Welririx.Core.Business;
	using Welririx.Core.Cache;
	using Welririx.Core.Data;
	using Welririx.Core.Security;
	using System.Collections.Generic;
	using System.Data;

	/// <summary>
	/// Represents the base of code enforcement grid applets that are interfacing with the Case table of the Property entity.
	/// </summary>
	public abstract class PropertyCaseGridAppletBase : PropertyCdrGridAppletBase
	{
		/// <summary>
		/// Loads all the necessary data into the dictionaries for "primary", "associate" and "linked" Case objects.
		/// At this level you should determine what tables to load, based on the security permissions, for each object type.
		/// Foreign keys should always be cached in the Cache class when loading objects into the dictionaries to avoid
		/// unnecessary loading of foreign object data (i.e. Data loaded in the "AddLinkedContactInformation" and 
		/// "AddResolutionCodeAndGroupInformation").
		/// </summary>
		/// <param name="key">The key of the parent object (i.e. Entity/ParentCase entity)</param>
		/// <param name="foreignKeyColumn">The foreign key column name to be used when querying object tables (i.e. "Entity" or "ParentCase"). </param>
		/// <param name="primary">Dictionary that will contain primary objects (i.e. Case objects that are owned by "key").</param>
		/// <param name="associated">Dictionary that will contain associated objects (i.e. Case objects that owned by "Entity" that are the parent of "key").</param>
		/// <param name="linked">Dictionary that will contain linked objects (i.e. Case objects whose parent is not a Property related CDR.</param>
		/// <returns>A Success result if all loads succeed; a failure result if not.</returns>
		protected override Result LoadDataInternal(int key, string foreignKeyColumn, IDictionary<int, IComponent> primary, IDictionary<int, IComponent> associated, IDictionary<int, IComponent> linked)
		{
			Result result = Result.Success;
			// The module and table names select which CDR table is queried; the dictionaries are
			// filled by the base class, so this override only decides the source.
			result = this.LoadData(key, "CodeEnforcement", "Case", foreignKeyColumn, primary, associated, linked);
			return result;
		}

		/// <summary>
		/// Gets a set of values for the current object to be used for grid row population.
		/// </summary>
		/// <param name="isPrimary">Specifies whether the data row belongs to a primary table object</param>
		/// <param name="component">The Case object.</param>
		/// <returns>An object array containing a set of values for the current object.</returns>
		protected override object[] GetTableRowData(bool isPrimary, IComponent component)
		{
			// The cast assumes the base class only passes Case components loaded in
			// LoadDataInternal; any other type throws InvalidCastException.
			ICase value = (ICase)component;

			// Values must stay in the same order as the columns added in AddColumns, since the row
			// is matched by position, not by name.
			return new object[] 
			{
				value.CaseKey,
				value.CaseNumber,
				value.CaseName,
				value.CaseType,
				value.CaseInfoStatus,
				value.ResolutionCode,
				value.CaseGroup,
				value.ProcessState.Code,
				BrowserAppletUtils.GetYesOrNoText(isPrimary),
				value.CaseDateTime,
				value.ResolvedDateTime,
				value.ExpireDateTime,
				(isPrimary || (int)value.Address.PrimaryKey == 1) ? "" : value.AddressID,
				(isPrimary || (int)value.Address.PrimaryKey == 1) ? "" : value.Address.AddressKey,
				(isPrimary || (int)value.Parcel.PrimaryKey == 1) ? "" : value.Parcel,
				(isPrimary || (int)value.Parcel.PrimaryKey == 1) ? "" : value.Parcel.ParcelKey,
				(isPrimary || (int)value.Property.PrimaryKey == 1) ? "" : value.Property,
				(isPrimary || (int)value.Property.PrimaryKey == 1) ? "" : value.Property.PropertyKey
			};
		}

		/// <summary>
		/// Add the necessary columns to the DataTable to contain all the relevant Case information.
		/// </summary>
		/// <param name="table">The DataTable that contains Case information.</param>
		protected override void AddColumns(DataTable table)
		{
			// Column order here fixes the positions GetTableRowData must fill; adding or moving a
			// column means changing both methods together.
			table.Columns.Add("_gcKey");
			table.Columns.Add("_gcNumber");
			table.Columns.Add("_gcName");
			table.Columns.Add("_gcType");
			table.Columns.Add("_gcStatus");
			table.Columns.Add("_gcResolution");
			table.Columns.Add("_gcGroup");
			table.Columns.Add("_gcMilestone");
			table.Columns.Add("_gcIsPrimary");
			table.Columns.Add("_gcProcessed");
			table.Columns.Add("_gcResolved");
			table.Columns.Add("_gcExpired");
			table.Columns.Add("_gcAddress");
			table.Columns.Add("_gcAddressKey");
			table.Columns.Add("_gcParcel");
			table.Columns.Add("_gcParcelKey");
			table.Columns.Add("_gcProperty");
			table.Columns.Add("_gcPropertyKey");
		}

		/// <summary>
		/// Occurs when the user zoom in on the current Case information.
		/// </summary>
		/// <param name="key">The Case key.</param>
		/// <returns>Result with status information.</returns>
		public Result OnGridZoom(int key)
		{
			Result result = Result.Success;
			// The Case key is the only argument the Case viewer receives.
			result = this.OpenApplet(Constants.APPLET_CASEVIEWER, new object[] { key } );
			return result;
		}
	}
}
