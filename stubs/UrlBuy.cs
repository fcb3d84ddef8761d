/*
 * STAND-IN (stubs/): the UrlBuy marketplace endpoints (see Server.cs).
 */
namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterUrlBuy()
        {
        }
    }
}
