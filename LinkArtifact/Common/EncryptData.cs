/*
 * 请求字段的加密：UTF-8 字节与时间戳各位数字循环异或后写成十六进制，结果可直接放入表单。
 * 服务器用同一时间戳还原。
 */
using System.Text;

namespace LinkArtifact.Common
{
    public static class EncryptData
    {
        /// <summary>
        /// Each UTF-8 byte is XORed with the ASCII digit at the same index modulo the digit count,
        /// then written as two uppercase hex digits. Example: Time 123 gives key bytes 0x31 0x32
        /// 0x33, and "A" (0x41) XOR 0x31 is 0x70, so En("A", 123) returns "70". A null Value yields
        /// "".
        /// </summary>
        public static string En(string Value, int Time)
        {
            byte[] key = Encoding.ASCII.GetBytes(Time.ToString());
            byte[] data = Encoding.UTF8.GetBytes(Value ?? "");
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                sb.Append(((byte)(data[i] ^ key[i % key.Length])).ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
