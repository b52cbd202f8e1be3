using System.Drawing;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Renderer of the module tool strip in the main window: the strip takes the plain colour of
    /// the window's title bar area (its BackColor) and draws no border, so only its buttons show.
    /// </summary>
    public class ToolStripCustomRenderer : ToolStripProfessionalRenderer
    {
        public ToolStripCustomRenderer()
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(e.ToolStrip.BackColor))
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
