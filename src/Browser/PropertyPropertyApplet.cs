/*
 * Shows the properties above and below one property in the hierarchy by loading two hierarchy
 * collections keyed on the same property id. InitViewEx must register both collections under their
 * ids before InitialLoad fetches them from CompList. GetDataCount instead builds two fresh
 * collections and sums their counts. A grid zoom opens the property browser on the chosen key.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;

using Welririx.Core;
using Welririx.Core.Queries;
using Welririx.Core.AppletNavigation;
using Welririx.Property;

namespace Welririx.Core.Browser
{
    public class PropertyPropertyApplet : BrowserChildAppletBase
    {
        /// <summary>
        /// Both collections share one component type, so these two ids are what keep the parent and
        /// child lists apart in CompList.
        /// </summary>
        private static readonly string _CompListIdParents = "PropertyPropertyParents";
        private static readonly string _CompListIdChildren = "PropertyPropertyChildren";

        protected override string PageUrl {
            get { return PagePath + "/ChildApplets/PropertyProperty.ascx"; }
        }

        public override Result InitViewEx(object key, string uccid) {
            CompList.Add("Welririx.Property.PropertyHierarchyCollection", _CompListIdParents);
            CompList.Add("Welririx.Property.PropertyHierarchyCollection", _CompListIdChildren);
            return base.InitViewEx(key,uccid);
        }

        protected override Result InitialLoad() {
            Result result = Result.Success;
            IPropertyHierarchyCollection parents = (IPropertyHierarchyCollection)CompList.GetByID(_CompListIdParents);
            IPropertyHierarchyCollection children = (IPropertyHierarchyCollection)CompList.GetByID(_CompListIdChildren);
            result = LoadData((int)Key, parents, children);
            return result;
        }

        private Result LoadData(int key, IPropertyHierarchyCollection parents, IPropertyHierarchyCollection children)
        {
            Result result = Result.Success;
            // Parents are found by filtering on this property as the child. The children list
            // below is the mirror case, filtered on it as the parent.
            parents.ChildProperty = key;
            result += parents.Load();

            children.ParentProperty = key;
            result += children.Load();
            return result;
        }

        public virtual Result OnGridZoom(int key) {
            Result result = Result.Success;
            result = OpenApplet("Welririx.Core.PropertyBrowserApplet", key);
            return result;
        }

        public override Result GetDataCount(string key, int[] result)
        {
            Result opres;
            IPropertyHierarchyCollection parents = (IPropertyHierarchyCollection) NewComponent(
                                                                 "Welririx.Property.PropertyHierarchyCollection");
            IPropertyHierarchyCollection children = (IPropertyHierarchyCollection) NewComponent(
                                                                 "Welririx.Property.PropertyHierarchyCollection");
            // The key arrives as text, so int.Parse throws on non-numeric input.
            opres = LoadData(int.Parse(key), parents, children);
            // The caller's array must hold at least one element. For example, 2 parents and 3
            // children store 5.
            result[0] = parents.Count + children.Count;
            return opres;
        }
    }
}
