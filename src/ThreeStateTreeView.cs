/*
 * Builds a multi-select tree view whose state image list gets three 16-pixel check box images at
 * construction, so state image indices 0, 1 and 2 show an empty, ticked and mixed box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DraftAngleAnalysisPlugin
{
    /// <summary>
    /// Multi-select tree whose state images are the three check boxes of ThreeStateTreeNode, in
    /// the order of CheckState: unchecked, checked, mixed.
    /// </summary>
    public class ThreeStateTreeView : MultiSelectTreeView
    {
        public ThreeStateTreeView()
        {
            StateImageList = new ImageList();
            StateImageList.Images.Add(CheckBoxImage(ButtonState.Normal, false));
            StateImageList.Images.Add(CheckBoxImage(ButtonState.Checked, false));
            StateImageList.Images.Add(CheckBoxImage(ButtonState.Checked, true));
        }

        private static Bitmap CheckBoxImage(ButtonState state, bool isMixed)
        {
            Bitmap image = new Bitmap(16, 16);
            using (Graphics gr = Graphics.FromImage(image))
            {
                // A 12-pixel box with a 2-pixel margin on each side sits centred in the 16 by 16
                // bitmap.
                Rectangle rect = new Rectangle(2, 2, 12, 12);
                // Only the plain boxes get the flat style; the mixed box keeps the default look.
                if (isMixed)
                    ControlPaint.DrawMixedCheckBox(gr, rect, state);
                else
                    ControlPaint.DrawCheckBox(gr, rect, state | ButtonState.Flat);
            }
            return image;
        }
    }
}
