/*
 * Asks the update server for its file list and reports whether any local .exe or .dll in the
 * startup folder has a lower version than the server lists. Each remote entry's Name is matched
 * against local file names without regard to case, and the first older match returns true at once.
 * If the response cannot be parsed or has no List, the outer catch leads to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using LinkArtifact.Common;

namespace LinkArtifact.Dal
{
    public static class IsF5
    {
        //能刷新返回为True
        public static bool Go()
        {
            string Res,OldStr;

            //获取客户端所有文件
            DirectoryInfo root = new DirectoryInfo(System.Windows.Forms.Application.StartupPath);
            FileInfo[] AllFiles = root.GetFiles();  
            //读取远程的文件
            NewC.GET_HTTP(AppConfig.Host + "/ClientAPI/UpFiles/Get", "", "", "", false, new CookieContainer(), false, out Res);

            try
            {
                //Get转换成字典（新的字典）
                Dictionary<string, object> ResD = new JsonToDictionary().ToDictionary(Res);
                List<Dictionary<string, object>> RemoteList = (List<Dictionary<string, object>>)ResD["List"];
                foreach(Dictionary<string, object> RemoteFile in RemoteList)
                {

                    try
                    {
                        File.Exists(System.Windows.Forms.Application.StartupPath + "\\" + RemoteFile["Name"]);
                    }
                    catch{}
                    foreach(FileInfo LocalFile in AllFiles)
                    {
                        if(LocalFile.Name.ToLower().EndsWith(".exe") || LocalFile.Name.ToLower().EndsWith(".dll"))
                        {
                            if(RemoteFile["Name"].ToString().ToLower() == LocalFile.Name.ToLower())
                            {
                                OldStr = NewC.Get_Version(LocalFile.FullName).Replace(".", "");
                                try
                                {
                                    if (Convert.ToInt32(OldStr) < Convert.ToInt32(RemoteFile["Ver"]))
                                    {
                                        return true;
                                    }
                                }
                                catch{}
                            }                            
                        }
                    }                    
                }
            }
            catch
            {}

            // Reached when no matched file is older, and also when no names matched at all.
            return false;
        }
    }
}
