using System;
using System.Configuration;
using System.IO;

namespace VelteVan.Win.netcore.Models
{
    public class AppConfig
    {
        public AppConfig(string appName)
        {
            // An address relative to the program's folder is a file there.
            var programFolder = new Uri(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            SettingsSiteUrl = new Uri(programFolder, ConfigurationManager.AppSettings["SettingsSiteUrl"]).AbsoluteUri;
        }

        public string SettingsSiteUrl { get; set; }
    }
}
