using System.Resources;

namespace VelteVan.Win.netcore.Properties
{
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager => resourceManager ??= new ResourceManager("VelteVan.Win.netcore.Properties.Resources", typeof(Resources).Assembly);

        // The page shown when the totem's app can't be loaded: {ENDERECO_AQUI} its address, {DESCRICAO_ERRO} the error.
        internal static string ErrorPageHTML => ResourceManager.GetString("ErrorPageHTML");
    }
}
