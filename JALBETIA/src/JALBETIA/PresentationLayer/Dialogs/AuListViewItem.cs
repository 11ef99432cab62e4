/*
 * A list view row that carries a module model and shows it as its name with id.
 */
using System.Windows.Forms;
using JALBETIA.ManagerLayer.Models.Modules;

namespace JALBETIA.PresentationLayer.Dialogs
{
	class AuListViewItem : ListViewItem
	{
		private StandardModuleModel mModule;

		public AuListViewItem(StandardModuleModel module)
		{
			// Example: name A and id 3 give A(3).
			Name = module.name + "(" + module.id + ")";
			Text = Name;
			mModule = module;
		}

		public StandardModuleModel module
		{
			get { return mModule; }
		}
	}
}
