/*
 * Builds a byte buffer of typed values. The constructor writes a leading type marker, plus a
 * four-byte element count for arrays. AddData appends numbers, strings or booleans, each after its
 * own marker, and GetLength reports the buffer size. Multi-byte values are written by taking
 * BitConverter output in reverse, which on a little-endian machine gives
 * most-significant-byte-first order. Callers read Content directly, so call GetLength only after
 * the last AddData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LinkArtifact.Dal.Tools
{
    class AMFPostDataBody
    {
        /// <summary>
        /// GetLength reuses this array on every call, so each call overwrites and returns the same
        /// instance.
        /// </summary>
        byte[] length = new byte[4];
        public List<byte> Content = new List<byte>();
        public AMFPostDataBody(DataType datatype, int arraylength)
        {
            Content.Add((byte)datatype);
            if (datatype == DataType.Array)
            {
                // The count goes out most significant byte first: an arraylength of 2 becomes 00
                // 00 00 02.
                Content.Add(BitConverter.GetBytes(arraylength)[3]);
                Content.Add(BitConverter.GetBytes(arraylength)[2]);
                Content.Add(BitConverter.GetBytes(arraylength)[1]);
                Content.Add(BitConverter.GetBytes(arraylength)[0]);
            }
        }
        public void AddData(DataType datatype, string value)
        {
            Content.Add((byte)datatype);
            switch (datatype)
            {
                // The marker is already in Content at this point. If Double.Parse or Boolean.Parse
                // rejects the text, the exception leaves that marker behind. Any other DataType
                // adds only the marker.
                case DataType.Number: AddData(Double.Parse(value)); break;
                case DataType.String: AddData(value); break;
                case DataType.Boolean: AddData(Boolean.Parse(value)); break;
            }
        }
        /// <summary>
        /// 添加类型为布尔的数据
        /// </summary>
        /// <param name="flag"></param>
        private void AddData(Boolean flag)
        {
            if (flag)
            { Content.Add(0x01); }
            else
            { Content.Add(0x00); }
        }
        /// <summary>
        /// 添加类型为文本的数据
        /// </summary>
        /// <param name="value"></param>
        private void AddData(string value)
        {
            // The length prefix is two bytes, high byte first, counting UTF-8 bytes, so it covers
            // up to 65535 bytes. For example, "ab" is written as 00 02 61 62.
            Content.Add(BitConverter.GetBytes(Encoding.UTF8.GetBytes(value).Length)[1]);
            Content.Add(BitConverter.GetBytes(Encoding.UTF8.GetBytes(value).Length)[0]);
            Content.AddRange(Encoding.UTF8.GetBytes(value));
        }
        /// <summary>
        /// 添加类型为数字的数据
        /// </summary>
        /// <param name="number"></param>
        private void AddData(Double number)
        {
            Byte[] data = BitConverter.GetBytes(number);
            // Writes the eight IEEE 754 bytes in reverse order, so 1.0 appears as 3F F0 00 00 00
            // 00 00 00.
            for (int i = 7; i > -1; i--)
            {
                Content.Add(data[i]);
            }
        }
        public byte[] GetLength()
        {
            // For example, 300 bytes of Content yield 00 00 01 2C.
            length[0] = BitConverter.GetBytes(Content.Count)[3];
            length[1] = BitConverter.GetBytes(Content.Count)[2];
            length[2] = BitConverter.GetBytes(Content.Count)[1];
            length[3] = BitConverter.GetBytes(Content.Count)[0];
            return length;
        }

    }
}
