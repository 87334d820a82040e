/*
 * Records a confirmed delivery: the itinerary, invoice and delivery it concerns, the invoice total
 * as an int, and who saved it and when.
 */
using System;

namespace Fenrevo.Prisarix.MobileApps.Dto
{
    public class ConfirmedDelivery
    {
        public int ItineraryId { get; set; }
        public int InvoiceId { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryName { get; set; }
        public int TotalInvoice { get; set; }
        public DateTime SaveDate { get; set; }
        public string UserName { get; set; }
    }
}
