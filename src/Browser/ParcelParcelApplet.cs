using Welririx.Core.Business;
using Welririx.Presentation;
using Welririx.LangRes;
using Welririx.UI.Web.Controls;
using Welririx.Property;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Parcel_Parcels, parents and children, attached to the given Parcel.
	/// </summary>
	public class ParcelParcelApplet : BrowserChildAppletBase
	{
		/// <summary>
		/// Parents and children are kept as two separate lists so both sides of the parcel
		/// hierarchy can be shown.
		/// </summary>
		private static readonly string _CompListIdParents = "ParcelParcelParents";
		private static readonly string _CompListIdChildren = "ParcelParcelChildren";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/ParcelParcel.ascx"; }
		}

		/// <summary>
		/// Both lists must be registered before base.InitViewEx, because InitialLoad looks them up
		/// by these IDs.
		/// </summary>
		public override Result InitViewEx(object key, string uccid)
		{
			CompList.Add(typeof(ParcelHierarchyCollection).FullName, _CompListIdParents);
			CompList.Add(typeof(ParcelHierarchyCollection).FullName, _CompListIdChildren);
			return base.InitViewEx(key, uccid);
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;

			IParcelHierarchyCollection parents = (IParcelHierarchyCollection)CompList.GetByID(_CompListIdParents);
			IParcelHierarchyCollection children = (IParcelHierarchyCollection)CompList.GetByID(_CompListIdChildren);
			result = LoadData((int)Key, parents, children);
			return result;
		}

		/// <summary>
		/// Parents are the records whose ChildParcel is this key, and children are those whose
		/// ParentParcel is this key. A failure of either load is reported.
		/// </summary>
		private static Result LoadData(int key, IParcelHierarchyCollection parents, IParcelHierarchyCollection children)
		{
			Result result = Result.Success;
			parents.ChildParcel = key;
			result = parents.Load();

			children.ParentParcel = key;
			result += children.Load();
			return result;
		}

		/// <summary>
		/// Opens the parcel applet given the key.
		/// </summary>
		/// <param name="key"></param>
		/// <returns>Welririx.Core.Business.Result</returns>
		public virtual Result OnGridZoom(int key)
		{
			Result r = Result.Success;
			r = OpenApplet(BrowserApps.Parcel, key);
			return r;
		}

		/// <summary>
		/// The count is parents plus children. Example: 1 parent and 4 children give 5. int.Parse
		/// throws on text that is not a number.
		/// </summary>
		public override Result GetDataCount(string key, int[] result)
		{
			Result r;
			IParcelHierarchyCollection parents = (IParcelHierarchyCollection)this.NewComponent(typeof(ParcelHierarchyCollection).FullName);
			IParcelHierarchyCollection children = (IParcelHierarchyCollection)this.NewComponent(typeof(ParcelHierarchyCollection).FullName);
			r = LoadData(int.Parse(key), parents, children);
			result[0] = parents.Count + children.Count;
			return r;
		}
	}
}
