/*
 * Names the one-byte type markers that tag each value in AMF0-encoded data, so a reader can switch
 * on the byte it reads; AMF3data marks a value that continues in AMF3.
 */
namespace LinkArtifact.Dal.Tools
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum DataType
    {
        Number = 0x00,
        Boolean = 0x01,
        String = 0x02,
        UntypedObject = 0x03,
        MovieClip = 0x04,
        Null = 0x05,
        Undefined = 0x06,
        ReferencedObject = 0x07,
        MixedArray = 0x08,
        End = 0x09,
        Array = 0x0A,
        Date = 0x0B,
        LongString = 0x0C,
        TypeAsObject = 0x0D,
        Recordset = 0x0E,
        Xml = 0x0F,
        TypedObject = 0x10,
        AMF3data = 0x11,
    }
}
