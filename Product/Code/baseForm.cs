/*
 * Gives a Windows Forms base class that adds one thing to Form: a public array of QuickBooks
 * connection failure messages, picked by index.
 */
using System.Net.Sockets;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Configuration;
using System.Net.Mail;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Web;
using System.Diagnostics.Eventing.Reader;

using System.Diagnostics.Contracts;

using Font = System.Drawing.Font;

namespace Product.Code
{
    public class baseForm : Form
    {
        /// <summary>
        /// Ten entries, indexed 0 to 9, so callers must keep indexes in that range. Index 4 gives
        /// no cause, and index 9 is empty. The field is public and not readonly, so any code can
        /// replace entries.
        /// </summary>
        public string[] loginMessage = new string[] { 
        "Unable to make a connection with QuickBooks. \r\nPlease make sure QuickBooks is running and you are logged in as an Admin.",
        "Unable to connect to QuickBooks.\r\nExcutable application is currupted. Please check the path.",
        "Unable to connect to QuickBooks.\r\nNo mapping found please check option in file.",
        "Unable to connect to QuickBooks.\r\nRefer connection Setting",
        "Unable to connect to QuickBooks.\r\n",
        "Unable to connect to QuickBooks.\r\nQuickBooks was Currupted. Please launch it and try again later.",
        "Unable to connect to QuickBooks.\r\nQuickBooks Desktop is not Installed.",
        "Unable to Connect to QuickBooks. \r\nA Windows Error occured This Application is unable to Open Excutable File. Please Check Path",
        "Unable to connect to QuickBooks.\r\nPlease check protocol must be IPC or Http",
        ""};

        /// <summary>
        /// The field initializer fills the message array before this empty body runs.
        /// </summary>
        public baseForm()
        {
        }
    }
}
