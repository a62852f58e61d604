/*
 * Two abstract bases build a grid table of CDR application components related to a record.
 * LoadData asks the subclass's LoadDataInternal to fill three dictionaries keyed by application
 * key: primary, associated and linked. CreateTableFromComponents then removes overlaps, letting
 * primary win over associated and associated win over linked, and builds columns and rows through
 * the subclass hooks. The seven-argument LoadData runs up to three queries for one CDR family.
 * PropertyApplicationGridAppletBase applies this to four families gated by server licenses. It
 * defines a 23-column layout whose row key "family|key" is split again by OnGridZoom to open the
 * right viewer.
 */
namespace Welririx.Core.Browser
{
	using System;
	using System.Data;
	using System.Collections.Generic;
	
	using Welririx.UI.Web.Controls;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.Configuration;
    using Welririx.Core.User;
	using Welririx.CDR;

    public abstract class PropertyCdrGridAppletBase : BrowserChildAppletBase
	{
		public 
		override
		Result 
		InitViewEx
		(
			object	key
		,	string	uccid
		)
		{
			return base.InitViewEx (key, uccid);
		}

		/// <summary>
		/// Each array returned by GetTableRowData must match, in order and length, the columns that
		/// AddColumns creates. isPrimary is true only for rows from the primary dictionary.
		/// </summary>
		protected abstract object[] GetTableRowData(bool isPrimary, IComponent component);
		protected abstract Result LoadDataInternal(int key, string foreignKeyColumn, IDictionary<int, IComponent> primary, IDictionary<int, IComponent> associated, IDictionary<int, IComponent> linked);
		protected abstract void AddColumns(DataTable table);

		/// <summary>
		/// When a subclass overrides this to return true, the seven-argument LoadData skips its
		/// primary query, so every row comes from associated or linked components.
		/// </summary>
		protected virtual bool DontLoadPrimary { get { return false; } }

		protected Result LoadData( int key, out DataTable table, string foreignKeyColumn )
		{
			Result result = Result.Success;

			IDictionary<int, IComponent> primary = new Dictionary<int, IComponent>();
			IDictionary<int, IComponent> associated = new Dictionary<int, IComponent>();
			IDictionary<int, IComponent> linked = new Dictionary<int, IComponent>();
			// The subclass fills all three dictionaries, possibly across several families, before
			// any table is built.
			result = LoadDataInternal(key, foreignKeyColumn, primary, associated, linked);

			if (result.IsSuccess)
			{
				result = CreateTableFromComponents(out table, primary, associated, linked);
			}
			else
			{
				// On failure no table is built from the dictionaries. An empty table with no
				// columns is returned, so the out parameter is always assigned.
				table = new DataTable();
			}

			return result;
		}

		/// <summary>
		/// Builds type names and filter paths from the family and moniker. For example, family
		/// "Building", moniker "BuildingApplication" and key column "Address.AddressKey" create
		/// "Welririx.CDR.Building.BuildingApplicationCollection". The primary filter then reads
		/// "BuildingApplication.Address.AddressKey" equal to recordKey.
		/// </summary>
		protected Result LoadData(int recordKey, string cdrFamily, string moniker, string foreignKeyColumn,
			IDictionary<int, IComponent> primaries, IDictionary<int, IComponent> associated, IDictionary<int, IComponent> linked)
		{
			Result result = Result.Success;

            DBOperativeCollection operatives;
            IComponentCollection applications;
            const string ASSOCIATED_PROPERTIES = ".AssociatedProperties.";
            // Evaluates to ".AssociatedProperties.isLinkedLocation", which is appended directly
            // after the moniker.
            const string IS_LINKED_LOCATION = ASSOCIATED_PROPERTIES + "isLinkedLocation";

            if (!DontLoadPrimary)
            {
                applications = (IComponentCollection)NewComponent("Welririx.CDR." + cdrFamily + "." + moniker + "Collection");
                operatives = new DBOperativeCollection();
                operatives.Add(new IDOperativeByCommonID("CDR." + cdrFamily, moniker + "." + foreignKeyColumn, recordKey));
                // Results are accumulated with +=, so the later queries still run and fill their
                // dictionaries after this one fails.
                result += applications.Load(operatives);
            
                foreach (IComponent component in applications)
                {
                    int key = (int)component.GetProperty("Application.ApplicationKey");
                    // The indexer assignment overwrites instead of throwing, so a repeated
                    // ApplicationKey keeps the component seen last. The property must hold an int
                    // for this cast to work.
                    primaries[key] = component;
                }
            }

            applications = (IComponentCollection)NewComponent("Welririx.CDR." + cdrFamily + "." + moniker + "Collection");
            operatives = new DBOperativeCollection();
			operatives.Add(new IDOperativeByCommonID("CDR." + cdrFamily, moniker + ASSOCIATED_PROPERTIES + foreignKeyColumn, recordKey));
			// Linked query: the associated property matches the record, and its isLinkedLocation
			// flag equals "Y".
			operatives.Add(new IDOperativeByCommonID("CDR." + cdrFamily, moniker + IS_LINKED_LOCATION, "Y"));
			result += applications.Load(operatives);

			foreach (IComponent component in applications)
			{
				int key = (int)component.GetProperty("Application.ApplicationKey");
				linked[key] = component;
			}

			applications = (IComponentCollection)NewComponent("Welririx.CDR." + cdrFamily + "." + moniker + "Collection");
			operatives = new DBOperativeCollection();
			operatives.Add(new IDOperativeByCommonID("CDR." + cdrFamily, moniker + ASSOCIATED_PROPERTIES + foreignKeyColumn, recordKey));
			// Associated query: the same record match, but with isLinkedLocation compared as not
			// equal to "Y".
			operatives.Add(new IDOperativeByCommonID("CDR." + cdrFamily, moniker + IS_LINKED_LOCATION, ComparisonOperator.NE, "Y"));
			result += applications.Load(operatives);

			foreach (IComponent component in applications)
			{
				int key = (int)component.GetProperty("Application.ApplicationKey");
				associated[key] = component;
			}

			return result;
		}

		protected Result CreateTableFromComponents(out DataTable table,
			IDictionary<int, IComponent> primary, IDictionary<int, IComponent> associated, IDictionary<int, IComponent> linked)
		{
			Result result = Result.Success;

            // Removes overlaps by precedence. For example, application 12 present in all three
            // dictionaries ends up with one primary row. If it is in associated and linked only,
            // it becomes one associated row.
            foreach (int key in primary.Keys)
            {
                associated.Remove(key);
                linked.Remove(key);
            }
            foreach (int key in associated.Keys)
            {
                linked.Remove(key);
            }
            table = new DataTable();

            if (result.IsSuccess)
            {
                AddColumns(table);
            }
            // Rows go in as primaries, then associated, then linked, each group in its
            // dictionary's enumeration order. The loop variable's type means every stored value
            // must be a Component instance, or the cast throws.
            foreach (Component component in primary.Values)
            {
                table.Rows.Add(GetTableRowData(true, component));
            }
            foreach (Component component in associated.Values)
            {
                table.Rows.Add(GetTableRowData(false, component));
            }
            foreach (Component component in linked.Values)
            {
                // Linked rows are passed isPrimary false, so they look like associated rows in the
                // row data.
                table.Rows.Add(GetTableRowData(false, component));
            }

			return result;
		}

		/// <summary>
		/// Each zoom handler opens the matching browser applet for the given key and returns that
		/// call's Result.
		/// </summary>
		public Result OnZoomAddress(int key)
		{
			Result result = Result.Success;

			result = OpenApplet(BrowserAppletConstants.AddressBrowserApplet, key);

			return result;
		}
		public Result OnZoomParcel(int key)
		{
			Result result = Result.Success;

			result = OpenApplet(BrowserAppletConstants.ParcelBrowserApplet, key);

			return result;
		}
		public Result OnZoomProperty(int key)
		{
			Result result = Result.Success;

			result = OpenApplet(BrowserAppletConstants.PropertyBrowserApplet, key);

			return result;
		}
	}

	/// <summary>
	/// Covers the Building, Use, Planning and Project application families and maps each component
	/// to a fixed 23-column row.
	/// </summary>
	public abstract class PropertyApplicationGridAppletBase : PropertyCdrGridAppletBase
	{
        /// <summary>
        /// Joins the product family name and the family-specific application key in the grid key
        /// column. OnGridZoom splits on this same character.
        /// </summary>
        private static readonly char _KeyDelimiter = '|';

		/// <summary>
		/// These indexes must follow the order of the columns added in AddColumns, and COLUMN_COUNT
		/// must equal the number of columns added.
		/// </summary>
		private const int I_COLUMN_KEY = 0;
		private const int I_COLUMN_NUMBER = 1;
		private const int I_COLUMN_PRODUCT = 2;
		private const int I_COLUMN_NAME = 3;
		private const int I_COLUMN_TYPE = 4;
		private const int I_COLUMN_STATUS = 5;
		private const int I_COLUMN_WORKTYPE = 6;
		private const int I_COLUMN_OCCUPANCY = 7;
		private const int I_COLUMN_MILESTONE = 8;
		private const int I_COLUMN_IS_PRIMARY = 9;
		private const int I_COLUMN_PROCESSED = 10;
		private const int I_COLUMN_APPROVED = 11;
		private const int I_COLUMN_ISSUED = 12;
		private const int I_COLUMN_FINAL = 13;
		private const int I_COLUMN_TEMP_COO = 14;
		private const int I_COLUMN_COO = 15;
		private const int I_COLUMN_EXPIRED = 16;
		private const int I_COLUMN_ADDRESS = 17;
		private const int I_COLUMN_ADDRESS_KEY = 18;
		private const int I_COLUMN_PARCEL = 19;
		private const int I_COLUMN_PARCEL_KEY = 20;
		private const int I_COLUMN_PROPERTY = 21;
		private const int I_COLUMN_PROPERTY_KEY = 22;
		private const int COLUMN_COUNT = 23;

		protected override
		Result LoadDataInternal(int key, string foreignKeyColumn, IDictionary<int, IComponent> primary, IDictionary<int, IComponent> associated, IDictionary<int, IComponent> linked)
		{
			Result result = Result.Success;
            IUser user = CurrentUser;

            // Only licensed families are queried, and all of them share the same three
            // dictionaries keyed by Application.ApplicationKey. With no license at all, the result
            // is Success and a table with columns but no rows.
            if (user.HasPurchasedServerLicense("CDR Building Permits"))
            {
                result += LoadData(key, "Building", "BuildingApplication", foreignKeyColumn, primary, associated, linked);
            }
            if (user.HasPurchasedServerLicense("CDR Use"))
            {
                result += LoadData(key, "Use", "UseApplication", foreignKeyColumn, primary, associated, linked);
            }
            if (user.HasPurchasedServerLicense("CDR Planning"))
            {
                result += LoadData(key, "Planning", "PlanningApplication", foreignKeyColumn, primary, associated, linked);
            }
            if (user.HasPurchasedServerLicense("CDR Project"))
            {
                result += LoadData(key, "Project", "ProjectApplication", foreignKeyColumn, primary, associated, linked);
            }

			return result;
		}
		protected override
		object[] GetTableRowData(bool isPrimary, IComponent component)
		{
			// Any slot that is not assigned stays null in the row.
			object[] values = new object[COLUMN_COUNT];

			GetCommonTableRowData(component, values, isPrimary);

			// The first matching interface wins, tested in the order Project, Planning, Use,
			// Building. A component matching none of them gets only the common columns, and its
			// key column stays null.
			if (component is Welririx.CDR.Project.IProjectApplication)
			{
                GetTableRowData((Welririx.CDR.Project.IProjectApplication)component, values);
			}
			else if (component is Welririx.CDR.Planning.IPlanningApplication)
			{
                GetTableRowData((Welririx.CDR.Planning.IPlanningApplication)component, values);
			}
			else if (component is Welririx.CDR.Use.IUseApplication)
			{
				GetTableRowData((Welririx.CDR.Use.IUseApplication)component, values);
			}
			else if (component is Welririx.CDR.Building.IBuildingApplication)
			{
                GetTableRowData((Welririx.CDR.Building.IBuildingApplication)component, values);
			}
			return values;
		}

        private static void GetTableRowData(Welririx.CDR.Planning.IPlanningApplication component, object[] values)
        {
            // The enum name and key are joined. For example, a PlanApplication with key 42 gives
            // "PlanApplication|42", which OnGridZoom parses back to open the planning viewer for
            // 42.
            values[I_COLUMN_KEY] = component.Application.CDRProductFamily.ToString() + _KeyDelimiter + component.PlanningApplicationKey;
            // Planning rows carry an empty name.
            values[I_COLUMN_NAME] = "";
            values[I_COLUMN_STATUS] = component.PlanApplicationStatus;
            values[I_COLUMN_PROCESSED] = component.ApplicationDateTime;
            values[I_COLUMN_APPROVED] = component.ApprovedDateTime;
            // Planning fills Approved and leaves Issued at the null default. The other three
            // families do the reverse.
            values[I_COLUMN_ISSUED] = NullDefault.DateTimeDefault;
        }

        private static void GetTableRowData(Welririx.CDR.Project.IProjectApplication component, object[] values)
        {
            values[I_COLUMN_KEY] = component.Application.CDRProductFamily.ToString() + _KeyDelimiter + component.ProjectApplicationKey;
            values[I_COLUMN_NAME] = component.ProjectPhaseName;
            values[I_COLUMN_STATUS] = component.ProjectApplicationStatus;
            values[I_COLUMN_PROCESSED] = component.ApplicationDateTime;
            values[I_COLUMN_APPROVED] = NullDefault.DateTimeDefault;
            // For projects, ApprovedDateTime is written to the Issued column.
            values[I_COLUMN_ISSUED] = component.ApprovedDateTime;
        }

        private static void GetTableRowData(Welririx.CDR.Use.IUseApplication component, object[] values)
        {
            values[I_COLUMN_KEY] = component.Application.CDRProductFamily.ToString() + _KeyDelimiter + component.UseApplicationKey;
            values[I_COLUMN_NAME] = component.ApplicationName;
            values[I_COLUMN_STATUS] = component.UseApplicationStatus;
            values[I_COLUMN_PROCESSED] = component.ApplicationDateTime;
            values[I_COLUMN_APPROVED] = NullDefault.DateTimeDefault;
            values[I_COLUMN_ISSUED] = component.PermitIssuedDateTime;
        }

        private static void GetTableRowData(Welririx.CDR.Building.IBuildingApplication component, object[] values)
        {
            values[I_COLUMN_KEY] = component.Application.CDRProductFamily.ToString() + _KeyDelimiter + component.BuildingApplicationKey;
            values[I_COLUMN_NAME] = component.ApplicationName;
            values[I_COLUMN_STATUS] = component.BuildingApplicationStatus;
            values[I_COLUMN_PROCESSED] = component.ApplicationDateTime;
            values[I_COLUMN_APPROVED] = NullDefault.DateTimeDefault;
            values[I_COLUMN_ISSUED] = component.PermitIssuedDateTime;
        }

		private static void GetCommonTableRowData(IComponent component, object[] values, bool isPrimary)
		{
			values[I_COLUMN_NUMBER]	= component.GetProperty( "Application.ApplicationNumber" );
			// The family is shown as display text from the static enumeration utility, not as the
			// enum's name.
			values[I_COLUMN_PRODUCT]	= _ProductTypes.GetDisplayText( (CDRProductFamily) component.GetProperty( "Application.CDRProductFamily" ) );
			values[I_COLUMN_TYPE]	= component.GetProperty( "ApplicationType" );
			values[I_COLUMN_WORKTYPE]	= component.GetProperty( "WorkType" );
			values[I_COLUMN_OCCUPANCY]	= component.GetProperty( "OccupancyType" );
			values[I_COLUMN_MILESTONE]	= component.GetProperty( "ProcessState.Code" );

			values[I_COLUMN_IS_PRIMARY]	= BrowserAppletUtils.GetYesOrNoText(isPrimary);
			values[I_COLUMN_FINAL]	= component.GetProperty( "FinalizedDateTime" );
			values[I_COLUMN_TEMP_COO]	= component.GetProperty( "TemporaryCOOIssuedDateTime" );
			values[I_COLUMN_COO]	= component.GetProperty( "COOIssuedDateTime" );
			values[I_COLUMN_EXPIRED]	= component.GetProperty( "ExpireDateTime" );
			// Address columns are blank for primary rows or when the Address component's
			// PrimaryKey equals 1. Otherwise they show the id and key. The property must hold an
			// IComponent with an int PrimaryKey, or the cast throws.
			if (isPrimary || (int)((IComponent)component.GetProperty("Address")).PrimaryKey == 1)
			{
				values[I_COLUMN_ADDRESS]	= "";
				values[I_COLUMN_ADDRESS_KEY]	= "";
			}
			else
			{
				values[I_COLUMN_ADDRESS]	= component.GetProperty( "AddressID" );
				values[I_COLUMN_ADDRESS_KEY]	= component.GetProperty( "Address.AddressKey" );
			}
			// The parcel columns follow the same blanking rule, checked against the Parcel
			// component.
			if (isPrimary || (int)((IComponent)component.GetProperty("Parcel")).PrimaryKey == 1)
			{
				values[I_COLUMN_PARCEL]	= "";
				values[I_COLUMN_PARCEL_KEY]	= "";
			}
			else
			{
				values[I_COLUMN_PARCEL]	= component.GetProperty( "Parcel" );
				values[I_COLUMN_PARCEL_KEY]	= component.GetProperty( "Parcel.ParcelKey" );
			}
			// The property columns follow the same blanking rule, checked against the Property
			// component.
			if (isPrimary || (int)((IComponent)component.GetProperty("Property")).PrimaryKey == 1)
			{
				values[I_COLUMN_PROPERTY]	= "";
				values[I_COLUMN_PROPERTY_KEY]	= "";
			}
			else
			{
				values[I_COLUMN_PROPERTY]	= component.GetProperty( "Property" );
				values[I_COLUMN_PROPERTY_KEY]	= component.GetProperty( "Property.PropertyKey" );
			}
		}

		/// <summary>
		/// Expects a key in "family|number" form. A key without the delimiter causes an index
		/// error. An unknown family name makes Enum.Parse throw, and a non-numeric number makes
		/// int.Parse throw. A family outside the four cases opens nothing and returns Success.
		/// </summary>
		public Result OnGridZoom(string key)
		{
			Result result = Result.Success;

			string[] applicationKeyValues = key.Split(_KeyDelimiter);
			string cdrProductFamily = applicationKeyValues[0];
			int applicationKey = int.Parse(applicationKeyValues[1]);

			CDRProductFamily productFamily = (CDRProductFamily) Enum.Parse(typeof(CDRProductFamily), cdrProductFamily);
			switch (productFamily)
			{
				case CDRProductFamily.BuildingApplication:
					result = OpenApplet(BrowserAppletConstants.BuildingApplicationViewer, applicationKey, false);
					break;
				case CDRProductFamily.PlanApplication:
					result = OpenApplet(BrowserAppletConstants.PlanningApplicationViewer, applicationKey, false);
					break;
				case CDRProductFamily.ProjectApplication:
					result = OpenApplet(BrowserAppletConstants.ProjectApplicationViewer, applicationKey, false);
					break;
				case CDRProductFamily.UseApplication:
					result = OpenApplet(BrowserAppletConstants.UseApplicationViewer, applicationKey, false);
					break;
			}
			return result;
		}

		/// <summary>
		/// Set up once when the type is initialized. GetCommonTableRowData uses it to turn family
		/// values into display text.
		/// </summary>
		private static readonly EnumerationUtil						_ProductTypes		= Welririx.Core.ServerApplication.EnumerationsConfig.GetEnumerationUtil(typeof(CDRProductFamily));

		protected override
		void AddColumns(DataTable table)
		{
			// The names are added in the same order as the I_COLUMN_* indexes, which is 23 columns
			// in all.
			table.Columns.Add("_gcKey");
			table.Columns.Add("_gcNumber");
			table.Columns.Add("_gcProduct");
			table.Columns.Add("_gcName");
			table.Columns.Add("_gcType");
			table.Columns.Add("_gcStatus");
			table.Columns.Add("_gcWorkType");
			table.Columns.Add("_gcOccupancy");
			table.Columns.Add("_gcMilestone");
			table.Columns.Add("_gcIsPrimary");
			table.Columns.Add("_gcProcessed");
			table.Columns.Add("_gcApproved");
			table.Columns.Add("_gcIssued");
			table.Columns.Add("_gcFinal");
			table.Columns.Add("_gcTempCOO");
			table.Columns.Add("_gcCOO");
			table.Columns.Add("_gcExpired");
			table.Columns.Add("_gcAddress");
			table.Columns.Add("_gcAddressKey");
			table.Columns.Add("_gcParcel");
			table.Columns.Add("_gcParcelKey");
			table.Columns.Add("_gcProperty");
			table.Columns.Add("_gcPropertyKey");
		}
	}
	public static class BrowserAppletUtils
	{
		internal static object GetYesOrNoText(bool value)
		{
			// Returns fixed English text, which fills the IsPrimary grid column.
			return value ? "Yes" : "No";
		}
	}

}
