using System.ComponentModel;
using System.Windows.Forms;

namespace DraftAngleAnalysisPlugin
{
	/// <summary>
	/// Tree node whose checkbox has three states (unchecked, checked, mixed), shown through the
	/// state image list rather than the plain check box.
	/// </summary>
	public class ThreeStateTreeNode : TreeNode
	{
		private CheckState _checkState;
		public ThreeStateTreeNode()
		{
			CommonConstructor();
		}
		public ThreeStateTreeNode(string text) : 
			base(text)
		{
			CommonConstructor();
		}
		public ThreeStateTreeNode(string text,ThreeStateTreeNode[] children) : 
			base(text, children)
		{
			CommonConstructor();
		}
		public ThreeStateTreeNode(string text,int imageIndex,int  selectedImageIndex) : 
			base(text, imageIndex, selectedImageIndex)
		{
			CommonConstructor();
		}
		public ThreeStateTreeNode(string text,int imageIndex,int selectedImageIndex,
			ThreeStateTreeNode[] children) : 
			base(text, imageIndex, selectedImageIndex, children)
		{
			CommonConstructor();
		}
		/// <summary>
		/// Index 0 matches CheckState.Unchecked, which is also the default value of _checkState.
		/// </summary>
		private void CommonConstructor()
		{
			// by default, we start in the unchecked state (unless assigned otherwise)
			this.StateImageIndex = 0;
		}

		/// <summary>
		/// Gets or sets the current state of the nodes checkbox.
		/// </summary>
		[
		System.ComponentModel.DefaultValue(CheckState.Unchecked),
		System.ComponentModel.TypeConverter(typeof(CheckState)),
		System.ComponentModel.Editor("System.Windows.Forms.CheckState", typeof(CheckState)),
		System.ComponentModel.Category("Three State TreeView"),
		System.ComponentModel.Description("The current state of the node's checkbox, Unchecked, Checked, or Indeterminate"),
		]
		public CheckState CheckState
		{
			get
			{
				return _checkState;
			}
			set
			{
				// if the state is changing, alter the icon
				// and fire the AfterCheck event if the node
				// is attached to a TreeView

				if( _checkState != value )
				{
					_checkState = value;
					// TreeView may not exist yet, if it
					// hasn't been linked in, but we should
					// still be able to set the initial state
					// so make this conditional
					if( TreeView != null)
					{
						// Indeterminate counts as checked, so the base Checked flag is true for
						// both Checked and Indeterminate.
						this.Checked = (CheckState != CheckState.Unchecked);
					}
					// Unchecked = 0, Checked = 1 and Indeterminate = 2, so the state image
					// list must hold its images in that order.
					StateImageIndex = (int) _checkState;
				}
			}
		}

	}
}
