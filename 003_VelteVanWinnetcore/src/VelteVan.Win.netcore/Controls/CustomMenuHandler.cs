using CefSharp;

namespace VelteVan.Win.netcore.Controls
{
    // A kiosk shows no context menu.
    public class CustomMenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IMenuModel model)
        {
            model.Clear();
        }
    }
}
