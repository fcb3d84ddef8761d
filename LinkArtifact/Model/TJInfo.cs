/*
 * Nine int totals and counts with no logic. Because they are int, the price fields hold no
 * fractions, unlike the float Price and Balance in PriceLog.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 提成信息
    /// </summary>
    public class TJInfo
    {
        public int AllPoint { get; set; }
        public int AllPrice { get; set; }
        public int FreezePrice { get; set; }
        public int HasPrice { get; set; }
        public int Number { get; set; }
        public int OkNumber { get; set; }
        public int Price { get; set; }
        public int Point { get; set; }
        public int CanPrice { get; set; }
    }
}
