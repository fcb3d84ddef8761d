/*
 * A plain pair of an int ID and a string Key.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 关键字信息
    /// </summary>
    public class KeyInfo
    {
        public int ID { get; set; }
        public string Key { get; set; }
    }
}
