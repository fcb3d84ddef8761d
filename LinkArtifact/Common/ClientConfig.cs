/*
 * 客户端设置：启动目录下 Config.ini 中每行一条 键=值；没有文件时为空。
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LinkArtifact.Common
{
    public class ConfigInfo
    {
        public Dictionary<string, string> Info = new Dictionary<string, string>();
    }

    public static class ClientConfig
    {
        /// <summary>
        /// Builds a new ConfigInfo on every call by reading the whole file as UTF-8; if the file is
        /// absent, the dictionary is simply empty.
        /// </summary>
        public static ConfigInfo LoadConfig()
        {
            ConfigInfo cf = new ConfigInfo();
            string path = Path.Combine(Application.StartupPath, "Config.ini");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    int i = line.IndexOf('=');
                    // The i > 0 test skips lines that have no '=' or start with '='. Only the
                    // first '=' splits the line, so "A = 1=2" gives key A and value 1=2. A
                    // repeated key keeps the value from its last line.
                    if (i > 0)
                    {
                        cf.Info[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                    }
                }
            }
            return cf;
        }
    }
}
