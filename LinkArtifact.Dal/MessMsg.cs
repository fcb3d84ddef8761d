/*
 * Decides from the saved client config whether the message kind named by Sort may be shown. It is
 * hidden only when that key's value is exactly "False", with that capitalisation.
 */
using LinkArtifact.Common;

namespace LinkArtifact.Dal
{
    public static class MessMsg
    {
        public static bool Go(string Sort)
        {
            ConfigInfo config = ClientConfig.LoadConfig();
            if (config.Info.ContainsKey(Sort))
            {
                if(config.Info[Sort] == "False")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }else
            {
                return true;
            }
        }
    }
}
