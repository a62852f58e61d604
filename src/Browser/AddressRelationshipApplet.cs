/*
 * Shows an address's relationships in both directions in one grid. LoadData fills one collection
 * with relationships whose Destination is the address and another with those whose Source is the
 * address. InitialLoad builds a DataTable whose columns come from AddressLocaleHelper, adds a row
 * per relationship from each collection and hands the table to the grid's state. GetDataCount
 * returns the sum of both collections' counts.
 */
namespace Welririx.Core.Browser
{
	using System;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Property;
	using Welririx.UI.Web.Controls;
	using System.Data;
	using Welririx.Core.Localization.AddressLocaleWorkhorse;
	
	public class AddressRelationshipApplet : BrowserChildAppletBase
	{
        public virtual Result OnGridZoom(int key)
        {
            Result result = Result.Success;

            result = OpenApplet(BrowserAppletConstants.AddressBrowserApplet, key);

            return result;
        }

	    protected override string PageUrl
		{
			get { return PagePath + "/ChildApplets/AddressRelationship.ascx"; }
		}

		private static readonly string _GridId = "_gridAddressRelationshipLink";

		public 
		override
		Result 
		InitViewEx
		(
			object	key
		,	string	uccid
		)
		{
			return base.InitViewEx( key,uccid );
		}

		protected 
		override
		Result 
		InitialLoad()
		{
			Result result = Result.Success;

			// Both collections are fresh components created on each load, and nothing is kept in
			// CompList between requests.
			IAddressRelationshipCollection sources		= (IAddressRelationshipCollection) NewComponent("Welririx.Property.AddressRelationshipCollection");
            IAddressRelationshipCollection destinations = (IAddressRelationshipCollection) NewComponent("Welririx.Property.AddressRelationshipCollection");

			// A failed load still builds a table from whatever the collections hold, and its failure
			// is returned.
			result	= LoadData( (int)this.Key, sources, destinations );

            string[] columnIds = AddressLocaleHelper.GetAddressRelationshipColumnIDs();
            DataTable table = new DataTable();
            // "gcEffective" and "gcExpired" are typed as DateTime and "Current" as Boolean. Every
            // other column gets DataColumn's default string type. The helper's row arrays must
            // follow this column order and count, or Rows.Add throws.
            foreach (string colId in columnIds)
            {
                if (colId == "gcEffective" || colId == "gcExpired")
                {
                    table.Columns.Add(colId, typeof(DateTime));
                }
                else if (colId == "Current")
                {
                    table.Columns.Add(colId, typeof(Boolean));
                }
                else
                {
                    table.Columns.Add(colId);
                }
            }
            // Rows from sources come first, then rows from destinations. Each set is built by its
            // own helper method.
            foreach (IAddressRelationship relationship in sources)
            {
                object[] values = AddressLocaleHelper.GetRelationshipSourceColumnData(relationship);
                table.Rows.Add(values);
            }
            foreach (IAddressRelationship relationship in destinations)
            {
                object[] values = AddressLocaleHelper.GetRelationshipDestinationColumnData(relationship);
                table.Rows.Add(values);
            }

            GridState gridState = GetGridState(_GridId);
            // The grid's Result is added to the load's Result, so a load failure still surfaces
            // after the table has been shown.
            result += gridState.AddData( table, false );			

			return result;
		}
        /// <summary>
        /// Looks up the grid state under the decorated control name and returns null when no
        /// decorated name exists. A GridState stored as the control's value is preferred. Without
        /// one, a Grid control must exist under that name, because its State is read directly.
        /// </summary>
        private GridState GetGridState(string gridId)
        {
            gridId = GetDecoratedName(gridId);
            if (gridId == null)
            {
                return null;
            }
            return GetControlValue(gridId) as GridState ?? ((Grid)FindControl(gridId)).State;
        }

        private Result LoadData(int key, IAddressRelationshipCollection sources, IAddressRelationshipCollection destinations)
        {
            Result result = Result.Success;

            DBOperativeCollection operatives = new DBOperativeCollection();
            // Note the crossing. Sources are loaded by matching Destination, and destinations by
            // matching Source. For example, when viewing B, a relationship A→B lands in sources.
            operatives.Add(new IDOperativeByCommonID("Property", "AddressRelationship.Destination", key));
            // Results are combined with +=, so the second load still runs after the first fails.
            result += sources.Load(operatives);

            operatives = new DBOperativeCollection();
            operatives.Add(new IDOperativeByCommonID("Property", "AddressRelationship.Source", key));
            result += destinations.Load(operatives);
            return result;
        }

		public 
		override
		Result 
		GetDataCount
		(
			string	key
		,	   int[]	result
		)
		{
			Result result1 = Result.Success;

			IAddressRelationshipCollection sources		= (IAddressRelationshipCollection) NewComponent("Welririx.Property.AddressRelationshipCollection");
            IAddressRelationshipCollection destinations = (IAddressRelationshipCollection) NewComponent("Welririx.Property.AddressRelationshipCollection");

			// int.Parse is not guarded here, so a non-numeric key throws to the caller.
			result1 = LoadData( int.Parse(key), sources, destinations );

			// A relationship whose Source and Destination are both this address is loaded into
			// both collections and counted twice.
			result [0] = sources.Count + destinations.Count;

			return result1;
		}
		
	}

	
}
