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
            ConfigInfo cf1 = new ConfigInfo();
            cf1 = ClientConfig.LoadConfig();
            if (cf1.Info.ContainsKey(Sort))
            {
                if(cf1.Info[Sort] == "False")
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
