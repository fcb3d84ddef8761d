/*
 * STAND-IN (stubs/): the outside sites, reached through this program as an HTTP proxy (see
 * Server.cs): search engines, rank sites and the monitored sites, rendered from the data file.
 */
using System.Net;

namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterSites()
        {
        }

        /// <summary>外部网站的页面，按 Host 分派</summary>
        static object Site(HttpListenerRequest Http, out int Status)
        {
            Status = 404;
            return "";
        }
    }
}
