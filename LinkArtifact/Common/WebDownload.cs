using System.Net;

namespace LinkArtifact.Common
{
    /// <summary>
    /// 下载网页用的 WebClient
    /// </summary>
    public class WebDownload : WebClient
    {
    }
}
