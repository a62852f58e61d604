using System;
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
using AssetManagementFX = Welririx.AssetManagement;

namespace Welririx.Core.Browser
{
	/// <summary>
	///		Designer for propertyAsset.
	/// </summary>
	public abstract class PropertyAsset : System.Web.UI.UserControl
	{

		#region Page_Load(object sender, System.EventArgs e)
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
		#endregion

		#region OnInit(EventArgs e)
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
	///		Lists the assets of a property.
	/// </summary>
	public class PropertyAssetApplet : BrowserChildAppletBase
	{
		/// <summary>
		/// Id of the asset collection in CompList that the grid binds to.
		/// </summary>
		private static readonly string _CompListId = "Asset";
		
		#region PageURL
		/// <summary>
		///		Returns the URL of the HTML used for the Developer Override 
		///		provided in page size editor
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/ChildApplets/PropertyAsset.ascx";
			}
		}
		#endregion

		public override Result InitViewEx(object key, string uccid)
		{
			//The data member that holds the list of Assets for the Property.
			CompList.Add("Welririx.AssetManagement.AssetCollection", _CompListId);
			return base.InitViewEx(key, uccid);
		}

		#region Initial Load
		/// <summary>
		/// Perform any load that is specific to this applet
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			//Get the Component
			AssetManagementFX.IAssetCollection assets = (AssetManagementFX.IAssetCollection) CompList.GetByID(_CompListId);
			
			//Load the Data
			result = LoadData((int) Key, assets);

			return result;
		}
		#endregion

		#region LoadData
		/// <summary>
		/// Loads the assets for the incoming property
		/// </summary>
		/// <returns></returns>
		private Result LoadData(int key, AssetManagementFX.IAssetCollection assets)
		{
			Result result = Result.Success;

			//Set up custom query for the assets of the property
			DBOperativeCollection operatives = new DBOperativeCollection();
			operatives.Add(new IDOperativeByCommonID("AssetManagement", "Asset.AssetProperties.PropertyKey", key));
			//Load the collection
			result = assets.Load(operatives);
			
			return result;
		}
		#endregion

		/// <summary>
		/// Called when the link has been navigated to
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public virtual Result OnGridZoom(int key)
		{
			Result result = Result.Success;

			//Open Asset Information Viewer
			result = OpenApplet("Welririx.AssetManagement.AssetInfoViewerApplet", key, true);
			return result;
		}

		#region GetDataCount
		/// <summary>
		/// Counts with a new collection so the grid's data is left alone. A key that will not parse
		/// is reported as a -1 error Result.
		/// </summary>
		public override Result GetDataCount(string key, int[] result)
		{
			Result resResult = Result.Success;

			try
			{
				//Create the Collection
				AssetManagementFX.IAssetCollection assets 
					= NewComponent<AssetManagementFX.IAssetCollection>();

				//Load the Collection
				resResult = LoadData(int.Parse(key), assets);
				
				//Get the count and set it in result[0]
				assets.TryGetTotalCount(true, ref result[0]);
				
			}
			catch(Exception ex)
			{
				//Set result object to exception
				resResult = new Result(-1, ResultSeverity.Error, ex);
			}

			return resResult;
		}
		#endregion
	}
}
