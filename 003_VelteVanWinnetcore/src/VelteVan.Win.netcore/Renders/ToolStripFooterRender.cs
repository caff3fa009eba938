using System.Windows.Forms;

namespace VelteVan.Win.netcore.Renders
{
    // The footer's red bar, without the border a tool strip draws.
    public class ToolStripFooterRender : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
