/*
 * Declares an empty public class whose only member is a constructor that does nothing.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

using System.IO.Compression;
using Microsoft.Win32;

namespace Product.Code
{
    using System.Windows.Forms;

    public class Comman
    {
        public Comman()
        {
        }
    }
}
