/*
 * Stores delivery stops in a local SQLite table called Delivery and reads them back. Every
 * statement is built as SQL text and run through one SqliteHelper, which is created lazily from
 * the database file path. Insert writes 24 columns in a fixed order. The read methods select whole
 * rows and pick values out by position using the column index constants, so the write order, the
 * table layout and those constants have to agree. Text is quoted with single quotes doubled, dates
 * are stored as tick counts, and coordinates as invariant-culture text. The query and count
 * methods catch exceptions and report failure as null or zero, DeleteAll reports it as a message
 * string, and Insert and UpdateDeliveryStatus let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.Deliveries
{
    public class DeliveryRepository
    {
        /// <summary>
        /// Positions of the values in a row returned by SELECT * on the Delivery table, 0 through
        /// 23. They follow the column list in Insert and must also follow the table's own column
        /// order. Adding or moving a table column without updating these shifts every value read
        /// after it.
        /// </summary>
        private static readonly int DELIVERY_ID_COLUMN_INDEX = 0;
        private static readonly int DELIVERY_POINT_ADDRESS_COLUMN_INDEX = 1;
        private static readonly int DELIVERYPOINT_CONTACT_ID_COLUMN_INDEX = 2;
        private static readonly int DELIVERY_POINT_CONTACT_NAME_COLUMN_INDEX = 3;
        private static readonly int DELIVERY_POINT_CONTACT_PHONE_COLUMN_INDEX = 4;
        private static readonly int DELIVERY_POINT_ID_COLUMN_INDEX = 5;
        private static readonly int DELIVERY_POINT_LATITUDE_COLUMN_INDEX = 6;
        private static readonly int DELIVERY_POINT_LONGITUDE_COLUMN_INDEX = 7;
        private static readonly int DELIVERY_POINT_NAME_COLUMN_INDEX = 8;
        private static readonly int DELIVERY_POINT_PHONE_COLUMN_INDEX = 9;
        private static readonly int DELIVERY_STATUS_ID_COLUMN_INDEX = 10;
        private static readonly int DELIVERY_STATUS_NAME_COLUMN_INDEX = 11;
        private static readonly int DISTRIBUTION_CLIENT_ID_COLUMN_INDEX = 12;
        private static readonly int DISTRIBUTION_CLIENT_NAME_COLUMN_INDEX = 13;
        private static readonly int PROGRAMMED_ARRIVAL_DATE_COLUMN_INDEX = 14;
        private static readonly int PREINVOICE_ID_COLUMN_INDEX = 15;
        private static readonly int ITINERARY_ID_COLUMN_INDEX = 16;
        private static readonly int ITINERARY_NAME_COLUMN_INDEX = 17;
        private static readonly int ITINERARY_ORDER_COLUMN_INDEX = 18;
        private static readonly int STOPPING_POINT_ADDRESS_COLUMN_INDEX = 19;
        private static readonly int STOPPING_POINT_ID_COLUMN_INDEX = 20;
        private static readonly int STOPPING_POINT_LATITUDE_COLUMN_INDEX = 21;
        private static readonly int STOPPING_POINT_LONGITUDE_COLUMN_INDEX = 22;
        private static readonly int STOPPING_POINT_NAME_COLUMN_INDEX = 23;

        private SqliteHelper _DatabaseHelper;
        /// <summary>
        /// Created on first use from the current Path and then kept. Setting Path after any
        /// database call therefore leaves the repository working on the earlier file.
        /// </summary>
        private SqliteHelper DatabaseHelper => _DatabaseHelper ?? (_DatabaseHelper = new SqliteHelper(Path));

        private string _path;
        const string FRAME_DATE_FORMAT = "yyyyMMddHHmmss";

        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }
        /// <summary>
        /// Every statement here targets this table. PreinvoiceRepository.GetPreinvoiceTotal also
        /// reads it, by the name delivery, so a rename affects that query too.
        /// </summary>
        private readonly string TABLE_NAME = "Delivery";
        
        /// <summary>
        /// Only records the file path; no helper or connection exists until the first database
        /// call.
        /// </summary>
        public DeliveryRepository(string databaseFilePath)
        {
            Path = databaseFilePath;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, so it's
        /// becomes it''s. A null value stays null, which AppendFormat writes as nothing, so the
        /// column receives an empty string.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Adds one row for the given delivery, and a null argument is ignored without error. No
        /// duplicate check is made here before inserting.
        /// </summary>
        public void Insert(DeliveryInfo deliveryItinerary)
        {
            if (deliveryItinerary != null)
            {
                StringBuilder builder = new StringBuilder();

                builder.AppendFormat("INSERT INTO {0}(", TABLE_NAME);
                builder.Append("DeliveryId,");
                builder.Append("DeliveryPointAddress,");
                builder.Append("DeliveryPointContactId,");
                builder.Append("DeliveryPointContactName,");
                builder.Append("DeliveryPointContactPhone,");
                builder.Append("DeliveryPointId,");
                builder.Append("DeliveryPointLatitude,");
                builder.Append("DeliveryPointLongitude,");
                builder.Append("DeliveryPointName,");
                builder.Append("DeliveryPointPhone,");
                builder.Append("DeliveryStatusId,");
                builder.Append("DeliveryStatusName,");
                builder.Append("DistributionClientId,");
                builder.Append("DistributionClientName,");
                builder.Append("ProgrammedArrivalDateTicks,");
                builder.Append("PreinvoiceId,");
                builder.Append("ItineraryId,");
                builder.Append("ItineraryName,");
                builder.Append("ItineraryOrder,");
                builder.Append("StoppingPointAddress,");
                builder.Append("StoppingPointId,");
                builder.Append("StoppingPointLatitude,");
                builder.Append("StoppingPointLongitude,");
                builder.Append("StoppingPointName)");

                builder.Append("VALUES(");
                // Numbers are formatted with the current culture; the coordinate values below are
                // quoted and formatted with the invariant culture, so the invariant parse on read
                // gets them back whatever the device culture is.
                builder.AppendFormat("{0},", deliveryItinerary.DeliveryId);
                // Text fields always pass through EscapeSqlText and are wrapped in quotes, while
                // ids and other integers are written bare.
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.DeliveryPointAddress));
                builder.AppendFormat("{0},", deliveryItinerary.DeliveryPointContactId);
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.DeliveryPointContactName));
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.DeliveryPointContactPhone));
                builder.AppendFormat("{0},", deliveryItinerary.DeliveryPointId);
                builder.AppendFormat(CultureInfo.InvariantCulture, "'{0}',", deliveryItinerary.DeliveryPointLatitude);
                builder.AppendFormat(CultureInfo.InvariantCulture, "'{0}',", deliveryItinerary.DeliveryPointLongitude);
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.DeliveryPointName));
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.DeliveryPointPhone));
                builder.AppendFormat("{0},", deliveryItinerary.DeliveryStatusId);
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.DeliveryStatusName));
                builder.AppendFormat("{0},", deliveryItinerary.DistributionClientId);
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.DistributionClientName));
                // The date is stored as its Ticks count and rebuilt with new DateTime(ticks) on
                // read. The value round-trips, but its Kind comes back as Unspecified, and
                // DateTime.MinValue is stored as 0.
                builder.AppendFormat("{0},", deliveryItinerary.ProgrammedArrivalDate.Ticks);
                builder.AppendFormat("{0},", deliveryItinerary.PreinvoiceId);
                builder.AppendFormat("{0},", deliveryItinerary.ItineraryId);
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.ItineraryName));
                builder.AppendFormat("{0},", deliveryItinerary.ItineraryOrder);
                builder.AppendFormat("'{0}',", EscapeSqlText(deliveryItinerary.StoppingPointAddress));
                // A missing stopping point id is written as 0. Reads then return 0 rather than
                // null, so a missing id and a real 0 look the same afterwards.
                builder.AppendFormat("{0},", deliveryItinerary.StoppingPointId.HasValue ? deliveryItinerary.StoppingPointId : 0);
                builder.AppendFormat(CultureInfo.InvariantCulture, "'{0}',", deliveryItinerary.StoppingPointLatitude);
                builder.AppendFormat(CultureInfo.InvariantCulture, "'{0}',", deliveryItinerary.StoppingPointLongitude);
                builder.AppendFormat("'{0}')", EscapeSqlText(deliveryItinerary.StoppingPointName));

                // Exceptions from building or running the statement are not caught here and reach
                // the caller.
                DatabaseHelper.ExecuteNonQuery(builder.ToString());
            }
        }

        /// <summary>
        /// Empties the whole table. It returns an empty string on success or a fixed non-empty
        /// message if the delete throws, so callers test the string instead of catching an
        /// exception.
        /// </summary>
        public string DeleteAll()
        {
            string message = string.Empty;

            try
            {
                string createQuery = string.Format("DELETE FROM {0}", TABLE_NAME);
                DatabaseHelper.ExecuteNonQuery(createQuery);
            }
            catch (Exception ex)
            {
                message = "No se pudo eliminar la informacion de la tabla";
            }

            return message;
        }

        /// <summary>
        /// Returns the deliveries of one itinerary, or null both when no row matches and when the
        /// query throws. Callers must check for null, and they never receive an empty sequence from
        /// this method. No ORDER BY is applied, so rows come in the order SQLite returns them, not
        /// sorted by ItineraryOrder.
        /// </summary>
        public IEnumerable<DeliveryInfo> GetDeliveriesByItinerary(int itineraryId)
        {
            IEnumerable<DeliveryInfo> deliveryItineraries = null;
            try
            {
                var createQuery = string.Format(string.Format("SELECT * FROM {0} where ItineraryId={1}", TABLE_NAME, itineraryId));
                var collection = DatabaseHelper.GetData(createQuery);

                if (collection != null && collection.Rows.Count > 0)
                {
                    // This LINQ query is deferred, so the rows are converted only when the caller
                    // enumerates the result, and again on each later enumeration. A value that
                    // fails to convert throws at that point, in the caller's code.
                    deliveryItineraries = from DataRow r in collection.Rows
                                      select new DeliveryInfo
                                      {
                                          // Coordinates here parse with the invariant culture,
                                          // like GetDeliveryById, matching the format Insert
                                          // writes them in.
                                          DeliveryId = Convert.ToInt32(r[DELIVERY_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          DeliveryPointAddress = r[DELIVERY_POINT_ADDRESS_COLUMN_INDEX].ToString(),
                                          DeliveryPointContactId = Convert.ToInt32(r[DELIVERYPOINT_CONTACT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          DeliveryPointContactName = r[DELIVERY_POINT_CONTACT_NAME_COLUMN_INDEX].ToString(),
                                          DeliveryPointContactPhone = r[DELIVERY_POINT_CONTACT_PHONE_COLUMN_INDEX].ToString(),
                                          DeliveryPointId = Convert.ToInt32(r[DELIVERY_POINT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          DeliveryPointLatitude = !string.IsNullOrEmpty(r[DELIVERY_POINT_LATITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[DELIVERY_POINT_LATITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                          DeliveryPointLongitude = !string.IsNullOrEmpty(r[DELIVERY_POINT_LONGITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[DELIVERY_POINT_LONGITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                          DeliveryPointName = r[DELIVERY_POINT_NAME_COLUMN_INDEX].ToString(),
                                          DeliveryPointPhone = r[DELIVERY_POINT_PHONE_COLUMN_INDEX].ToString(),
                                          DeliveryStatusId = Convert.ToInt32(r[DELIVERY_STATUS_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          DeliveryStatusName = r[DELIVERY_STATUS_NAME_COLUMN_INDEX].ToString(),
                                          DistributionClientId = Convert.ToInt32(r[DISTRIBUTION_CLIENT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          DistributionClientName = r[DISTRIBUTION_CLIENT_NAME_COLUMN_INDEX].ToString(),
                                          ProgrammedArrivalDate = new DateTime(Convert.ToInt64(r[PROGRAMMED_ARRIVAL_DATE_COLUMN_INDEX], CultureInfo.InvariantCulture)),
                                          ItineraryId = Convert.ToInt32(r[ITINERARY_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          PreinvoiceId = Convert.ToInt32(r[PREINVOICE_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          ItineraryName = r[ITINERARY_NAME_COLUMN_INDEX].ToString(),
                                          ItineraryOrder = Convert.ToInt32(r[ITINERARY_ORDER_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          StoppingPointAddress = r[STOPPING_POINT_ADDRESS_COLUMN_INDEX].ToString(),
                                          StoppingPointId = Convert.ToInt32(r[STOPPING_POINT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                          StoppingPointLatitude = !string.IsNullOrEmpty(r[STOPPING_POINT_LATITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[STOPPING_POINT_LATITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                          StoppingPointLongitude = !string.IsNullOrEmpty(r[STOPPING_POINT_LONGITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[STOPPING_POINT_LONGITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                          StoppingPointName = r[STOPPING_POINT_NAME_COLUMN_INDEX].ToString()
                                      };
                }
            }
            catch (Exception ex)
            {
                deliveryItineraries = null;
            }
            return deliveryItineraries;
        
        }

        /// <summary>
        /// Looks up one delivery by its id. It returns null when no row matches or when any step
        /// throws, and if several rows share the id, only the first one returned is used.
        /// </summary>
        public DeliveryInfo GetDeliveryById(int deliveryId)
        {
            DeliveryInfo deliveryItinerary = null;
            try
            {
                // The lowercase deliveryId still matches the DeliveryId column, because SQLite
                // compares column names without regard to case.
                var createQuery = string.Format(string.Format("SELECT * FROM {0} where deliveryId = {1}", TABLE_NAME, deliveryId));
                var collection = DatabaseHelper.GetData(createQuery);

                if (collection != null && collection.Rows.Count > 0)
                {
                    // FirstOrDefault runs the query here, inside the try. A row that fails to
                    // convert therefore makes the method return null instead of throwing.
                    deliveryItinerary = (from DataRow r in collection.Rows
                                         select new DeliveryInfo
                                         {
                                             DeliveryId = Convert.ToInt32(r[DELIVERY_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             DeliveryPointAddress = r[DELIVERY_POINT_ADDRESS_COLUMN_INDEX].ToString(),
                                             DeliveryPointContactId = Convert.ToInt32(r[DELIVERYPOINT_CONTACT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             DeliveryPointContactName = r[DELIVERY_POINT_CONTACT_NAME_COLUMN_INDEX].ToString(),
                                             DeliveryPointContactPhone = r[DELIVERY_POINT_CONTACT_PHONE_COLUMN_INDEX].ToString(),
                                             DeliveryPointId = Convert.ToInt32(r[DELIVERY_POINT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             DeliveryPointLatitude = !string.IsNullOrEmpty(r[DELIVERY_POINT_LATITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[DELIVERY_POINT_LATITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                             DeliveryPointLongitude = !string.IsNullOrEmpty(r[DELIVERY_POINT_LONGITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[DELIVERY_POINT_LONGITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                             DeliveryPointName = r[DELIVERY_POINT_NAME_COLUMN_INDEX].ToString(),
                                             DeliveryPointPhone = r[DELIVERY_POINT_PHONE_COLUMN_INDEX].ToString(),
                                             DeliveryStatusId = Convert.ToInt32(r[DELIVERY_STATUS_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             DeliveryStatusName = r[DELIVERY_STATUS_NAME_COLUMN_INDEX].ToString(),
                                             DistributionClientId = Convert.ToInt32(r[DISTRIBUTION_CLIENT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             DistributionClientName = r[DISTRIBUTION_CLIENT_NAME_COLUMN_INDEX].ToString(),
                                             ProgrammedArrivalDate = new DateTime(Convert.ToInt64(r[PROGRAMMED_ARRIVAL_DATE_COLUMN_INDEX], CultureInfo.InvariantCulture)),
                                             ItineraryId = Convert.ToInt32(r[ITINERARY_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             PreinvoiceId = Convert.ToInt32(r[PREINVOICE_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             ItineraryName = r[ITINERARY_NAME_COLUMN_INDEX].ToString(),
                                             ItineraryOrder = Convert.ToInt32(r[ITINERARY_ORDER_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             StoppingPointAddress = r[STOPPING_POINT_ADDRESS_COLUMN_INDEX].ToString(),
                                             StoppingPointId = Convert.ToInt32(r[STOPPING_POINT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             StoppingPointLatitude = !string.IsNullOrEmpty(r[STOPPING_POINT_LATITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[STOPPING_POINT_LATITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                             StoppingPointLongitude = !string.IsNullOrEmpty(r[STOPPING_POINT_LONGITUDE_COLUMN_INDEX].ToString()) ? float.Parse(r[STOPPING_POINT_LONGITUDE_COLUMN_INDEX].ToString(), CultureInfo.InvariantCulture.NumberFormat) : 0,
                                             StoppingPointName = r[STOPPING_POINT_NAME_COLUMN_INDEX].ToString()
                                         }).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                deliveryItinerary = null;
            }
            return deliveryItinerary;

        }

        /// <summary>
        /// Counts the deliveries in one itinerary. The result is 0 both for an itinerary with no
        /// rows and when the query throws, and callers cannot tell these apart.
        /// </summary>
        public int GetCountDeliveriesByItinerary(int itineraryId)
        {
            int count = 0;
            try
            {
                var createQuery = string.Format(string.Format("SELECT count (*) FROM {0} where ItineraryId={1}", TABLE_NAME, itineraryId));
                count = DatabaseHelper.ExecuteScalar(createQuery);                
            }
            catch (Exception ex)
            {
            }
            return count;
        }

        /// <summary>
        /// Counts the deliveries in an itinerary whose DeliveryStatusId equals state, and any
        /// exception gives 0. For example, itineraryId 4 and state 2 produce the filter
        /// ItineraryId=4 and deliveryStatusId = 2.
        /// </summary>
        public int GetDeliveriesCount(int itineraryId, int state)
        {
            int count = 0;
            try
            {
                var createQuery = string.Format(string.Format("SELECT count (*) FROM {0} where ItineraryId={1} and deliveryStatusId = {2}", TABLE_NAME, itineraryId, state));
                count = DatabaseHelper.ExecuteScalar(createQuery);
            }
            catch (Exception ex)
            {
            }
            return count;
        }

        /// <summary>
        /// Sets both the status id and its display name on every row with the given DeliveryId. A
        /// deliveryId of zero or less does nothing. A null name is stored as an empty string
        /// through EscapeSqlText.
        /// </summary>
        public void UpdateDeliveryStatus(int deliveryId, int deliveryStatusId, string deliveryStatusName)
        {
            if (deliveryId > 0)
            {
                StringBuilder builder = new StringBuilder();

                builder.Append("UPDATE " + TABLE_NAME + " ");
                builder.Append(string.Format("SET DeliveryStatusId = {0}, ", deliveryStatusId));
                builder.Append("DeliveryStatusName = '" + EscapeSqlText(deliveryStatusName) + "' ");
                builder.Append(string.Format("WHERE DeliveryId = {0} ", deliveryId));

                // An id that matches no row changes nothing and raises no error, while failures
                // from the helper reach the caller.
                DatabaseHelper.ExecuteNonQuery(builder.ToString());
            }
        }

    }
}
