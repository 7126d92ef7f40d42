namespace Velsara.Common.Models
{
    /// <summary>
    /// One row of the stock item sales report; summative rows hold the totals of a group.
    /// </summary>
    public class SaleByStockItem
    {
        public string Name { get; set; }
        public string RegistrationNumberName { get; set; }
        public decimal Quantity { get; set; }
        public string UnitOfMeasurement { get; set; }
        public decimal Price { get; set; }
        public decimal TotalPrice { get; set; }
        public bool IsItSummativeRow { get; set; }
    }
}
