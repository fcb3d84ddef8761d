/*
 * Carries one VIP price entry as four strings: Name, OldPrice, Price and Point.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// VIP价格
    /// </summary>
    public class VipPrice
    {
        public string Name { get; set; }
        public string OldPrice { get; set; }
        public string Price { get; set; }
        public string Point { get; set; }
    }
}
