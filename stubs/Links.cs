/*
 * STAND-IN (stubs/): the link-swap endpoints: applications (Apply), posted links (Post), pushes,
 * ad tasks and VIP prices (see Server.cs).
 */
namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterLinks()
        {
        }
    }
}
