/*
 * Builds a form whose only control is a designer-created picture box.
 */
using System.Windows.Forms;

namespace GarveDex.WorkshopDrawings.Image.CurvesTo2DProvider {
    public partial class TmpImagePreview : Form {
        public TmpImagePreview() {
            InitializeComponent();
        }
    }
}
