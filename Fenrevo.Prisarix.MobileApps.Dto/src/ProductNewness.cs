/*
 * Records a newness of type NewNessTypeId for a product on a delivery, with its quantity, user and
 * save time.
 */
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class ProductNewness
    {
        public int ProductId { get; set; }
        public int DeliveryId { get; set; }
        public int NewNessTypeId { get; set; }
        public string UserName { get; set; }
        public int Quantity { get; set; }
        public DateTime SaveDate { get; set; }
    }
}
