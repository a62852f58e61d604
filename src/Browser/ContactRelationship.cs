/*
 * Defines an empty user control that only wires its Load handler, and an applet that lists a
 * contact's identity relationships in a grid. InitialLoad calls LoadData to load two relationship
 * collections, one where the contact is the destination and one where it is the source. It
 * flattens both into a nine-column table that reaches the grid only when loading succeeded.
 * OnGridZoom opens the identity browser for a chosen key, and GetDataCount reruns the same loads
 * to count both collections.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.MobileControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.Browser;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Data;
using Welririx.UI.Web.Events;
using Welririx.Core.Configuration;
using ResourcesFX = Welririx.Resources;

namespace Welririx.Core.Browser
{
	/// <summary>
	///		Designer for contactRelationship.
	/// </summary>
	public abstract class ContactRelationship : System.Web.UI.UserControl
	{

		#region Page_Load(object sender, System.EventArgs e)
		/// <summary>
		/// Empty handler; it gives InitializeComponent a method to attach to Load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
		#endregion

		#region OnInit(EventArgs e)
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler is attached during
		/// Init, ahead of the control's Load event.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent()
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}

}

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Summary description for ContactRelationship.
	/// </summary>
	public class ContactRelationshipApplet : BrowserChildAppletBase
	{
		/// <summary>
		/// Control id of the grid that InitialLoad fills; InitialLoad expects FindControl to find
		/// it.
		/// </summary>
		private static readonly string _GridId = "_gridContactRelationshipLink";

		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/ChildApplets/ContactRelationship.ascx";
			}
		}

		public override Result InitViewEx(object key, string uccid)
		{
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Perform any load that is specific to this applet
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			// populate the data from the server
			ResourcesFX.IIdentityRelationshipCollection sources 
				= (ResourcesFX.IIdentityRelationshipCollection) NewComponent("Welririx.Resources.IdentityRelationshipCollection");
			ResourcesFX.IIdentityRelationshipCollection destinations 
				= (ResourcesFX.IIdentityRelationshipCollection) NewComponent("Welririx.Resources.IdentityRelationshipCollection");
			
			result = LoadData((int) Key, sources, destinations);

			DataTable table = new DataTable();

			table.Columns.Add("gcRelationshipKey");
			table.Columns.Add("gcIdentityKey");
			table.Columns.Add("gcIsSource");
			table.Columns.Add("gcLastName");
			table.Columns.Add("gcFirstName");
			table.Columns.Add("gcMiddleInitial");
			table.Columns.Add("gcRelationship");
			table.Columns.Add("gcEffective");
			table.Columns.Add("gcExpired");

			// Source rows describe the party on the source side, with gcIsSource false because the
			// loaded contact is the destination; destination rows below mirror this with true.
			foreach (ResourcesFX.IIdentityRelationship source in sources)
			{
				// Value order must follow the nine columns added above; MiddleName fills the
				// gcMiddleInitial column.
				object[] rowValues = new object[]{
													source.IdentityRelationshipKey,
													source.Source.IdentityKey,
													false, 
													source.Source.LastName,
													source.Source.FirstName,
													source.Source.MiddleName,
													source.SourceRelationship.Code,
													source.EffectiveDate,
													source.ExpireDate,
												};

				table.Rows.Add(rowValues);
			}

			foreach (ResourcesFX.IIdentityRelationship dest in destinations)
			{
				object[] rowValues = new object[]{
													 dest.IdentityRelationshipKey,
													 dest.Destination.IdentityKey,
													 true, 
													 dest.Destination.LastName,
													 dest.Destination.FirstName,
													 dest.Destination.MiddleName,
													 dest.DestinationRelationship.Code,
													 dest.EffectiveDate,
													 dest.ExpireDate,
												 };

				table.Rows.Add(rowValues);
			}
			
			Grid grid = (Grid) FindControl(_GridId);
			
			// The table is built even when loading failed, but it reaches the grid only on
			// success, so a failed load leaves the grid without these rows.
			if (result.IsSuccess)
			{
				result = grid.State.AddData(table, true);
			}

			return result;
		}


		/// <summary>
		/// Loads the relationships for the incoming identity
		/// </summary>
		/// <returns></returns>
		private Result LoadData(int key, ResourcesFX.IIdentityRelationshipCollection sources, ResourcesFX.IIdentityRelationshipCollection destinations)
		{
			Result result = Result.Success;

			// The identity is created with the collection's UserInfo and loaded first; its
			// ultimate primary duplicate supplies the key for both queries, so relationships
			// recorded against the primary or its duplicates appear together.
			ResourcesFX.IContactIdentity id = (ResourcesFX.IContactIdentity) ServerApplication.NewComponent("Welririx.Resources.ContactIdentity", sources.UserInfo);
			id.IdentityKey = key;
			result += id.LoadByKey();
			
			int ultimatePrimaryKey = id.UltimatePrimaryDuplicate.IdentityKey; 

			// QP to filter out the records by the loaded identity key			
				
			DBOperativeCollection operatives = new DBOperativeCollection();

			// Sources hold relationships whose Destination is that key or has it as primary
			// duplicate, joined with OR inside a nest.
			operatives.Add(new IDOperativeByCommonID("Resources", "IdentityRelationship.Destination", ultimatePrimaryKey));
			operatives.Add(new IDOperativeByCommonID("Resources", "IdentityRelationship.Destination.PrimaryDuplicate", ultimatePrimaryKey));
			IDOpNestCollection nest = new IDOpNestCollection(operatives, Concatinator.OR, Concatinator.And);
					
			operatives = new DBOperativeCollection();
			operatives.Add(nest);

			result += sources.Load(operatives);
	
			//	Load the collection
			operatives = new DBOperativeCollection();
				
			// Destinations mirror this on the Source side; both load results are merged into the
			// returned Result.
			operatives.Add(new IDOperativeByCommonID("Resources", "IdentityRelationship.Source", ultimatePrimaryKey));
			operatives.Add(new IDOperativeByCommonID("Resources", "IdentityRelationship.Source.PrimaryDuplicate", ultimatePrimaryKey));
			nest = new IDOpNestCollection(operatives, Concatinator.OR, Concatinator.And);
					
			operatives = new DBOperativeCollection();
			operatives.Add(nest);

			result += destinations.Load(operatives);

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

			result = this.OpenApplet("Welririx.Core.IdentityBrowserApplet", key);

			return result;
		}
		public override Result GetDataCount(string key, int[] result)
		{
			Result resResult = Result.Success;

			ResourcesFX.IIdentityRelationshipCollection sources 
				= (ResourcesFX.IIdentityRelationshipCollection) NewComponent("Welririx.Resources.IdentityRelationshipCollection");

			ResourcesFX.IIdentityRelationshipCollection destinations 
				= (ResourcesFX.IIdentityRelationshipCollection) NewComponent("Welririx.Resources.IdentityRelationshipCollection");

			// The count is the sum of both collections' Count, and result[0] is set even when a
			// load reported failure; the key must parse as an int.
			resResult = LoadData(int.Parse(key), sources, destinations);

			result[0] = sources.Count + destinations.Count;
			
			return resResult;
		}

	}
}
