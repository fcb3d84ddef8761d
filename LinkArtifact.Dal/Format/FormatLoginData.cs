/*
 * Turns the login reply JSON into a LoginInfo, reading Code and Msg and, when present, Token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using System.Windows.Forms;
using LinkArtifact.Model;

namespace LinkArtifact.Dal.Format
{
    /// <summary>
    /// 格式化登录信息数据
    /// </summary>
    public static class FormatLoginData
    {

        public static LoginInfo Format(string Data)
        {
            LoginInfo login = new LoginInfo();
            try
            {
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(Data);
                login.Code = Int32.Parse(data["Code"].ToString());
                login.Msg = data["Msg"].ToString();

                // Token is optional: without it, the result still keeps Code and Msg.
                try
                {
                    login.Token = data["Token"].ToString();
                }
                catch { }


            }
            catch (Exception ex)
            {
                // On any other failure, Msg holds the exception text and Code keeps its default.
                login.Msg = ex.ToString();
            }

            return login;
        }


    }
}
