/*
 * Persists delivery itineraries in a local SQLite table through a lazily created SqliteHelper. One
 * method each inserts a row, wipes the table, reads every row back, or changes a row's status.
 * Each method builds its SQL as text and hands it to the helper, and reads map columns by position
 * using the index constants at the end of the class. Failures are caught, so callers get null, an
 * empty string or nothing at all instead of an exception. The one exception is errors raised
 * later, while the caller enumerates the read result.
 */
using Android.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Globalization;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.Deliveries
{
    /// <summary>
    /// Stores and reads route itineraries in the local DeliveryItinerary table. Errors are logged
    /// under the PrisarixDelivery tag instead of being thrown.
    /// </summary>
    public class DeliveryItineraryRepository
    {
        #region Properties
        private SqliteHelper _DatabaseHelper;
        /// <summary>
        /// Created from Path on first access and then reused, so setting Path after any query has
        /// run does not move this repository to another database file.
        /// </summary>
        private SqliteHelper DatabaseHelper
        {
            get
            {
                if (_DatabaseHelper == null)
                {
                    _DatabaseHelper = new SqliteHelper(Path);
                }
                return _DatabaseHelper;
            }
        }

        private string _path;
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

        private readonly string TABLE_NAME = "DeliveryItinerary";

        private const string FRAME_DATE_FORMAT = "yyyyMMddHHmmss";
        #endregion Properties

        #region Constructors
        public DeliveryItineraryRepository(string databaseFilePath)
        {
            Path = databaseFilePath;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Does nothing for a null itinerary. Text is quoted with single quotes doubled, so a name
        /// of it's is written as 'it''s'. A null DisplayName formats as empty and is stored as an
        /// empty string. The start date is stored as its tick count, not as formatted text.
        /// </summary>
        public void Insert(DeliveryItineraryInfo deliveryItinerary)
        {
            try
            {
                string results = string.Empty;
                if (deliveryItinerary != null)
                {
                    StringBuilder queryBuilder = new StringBuilder();
                    queryBuilder.AppendFormat("INSERT INTO {0}(", TABLE_NAME);
                    queryBuilder.Append("ItineraryId,");
                    queryBuilder.Append("DisplayName,");
                    queryBuilder.Append("ProgrammedStartDateTicks,");
                    queryBuilder.Append("DeliveriesCount,");
                    queryBuilder.Append("StatusId)");
                    queryBuilder.Append("VALUES(");
                    queryBuilder.AppendFormat("{0},", deliveryItinerary.ItineraryId);
                    queryBuilder.AppendFormat("'{0}',", deliveryItinerary.DisplayName?.Replace("'", "''"));
                    queryBuilder.AppendFormat("{0},", deliveryItinerary.ProgrammedStartDate.Ticks);
                    queryBuilder.AppendFormat("{0},", deliveryItinerary.DeliveriesCount);
                    queryBuilder.AppendFormat("{0})", deliveryItinerary.StatusId);
                    DatabaseHelper.ExecuteNonQuery(queryBuilder.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error("PrisarixDelivery", ex.Message + " : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns an empty string on success and a fixed error message if the delete fails. The
        /// outer handler is reached only if the inner catch itself throws, and then the result
        /// stays empty.
        /// </summary>
        public string DeleteAll()
        {
            Log.Info("PrisarixDelivery", "DeleteAll()");
            string result = string.Empty;
            try
            {
                try
                {
                    string query = string.Format("DELETE FROM {0}", TABLE_NAME);
                    DatabaseHelper.ExecuteNonQuery(query);
                }
                catch (Exception ex)
                {
                    Log.Error("PrisarixDelivery", ex.Message + " : " + ex.StackTrace);
                    result = "No se pudo eliminar la informacion de la tabla";
                }
            }
            catch (Exception exx)
            {
                Log.Error("PrisarixDelivery", exx.Message + " : " + exx.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the table has no rows or the read fails, so
        /// callers must check for null.
        /// </summary>
        public IEnumerable<DeliveryItineraryInfo> GetLocalDeliveryItineraries()
        {
            IEnumerable<DeliveryItineraryInfo> query = null;

            try
            {
                string selectQuery = string.Format("SELECT * FROM {0}", TABLE_NAME);

                DataTable queryResult = DatabaseHelper.GetData(selectQuery);
                if (queryResult != null && queryResult.Rows.Count > 0)
                {
                    // This LINQ query is deferred, so the conversions run only when the caller
                    // enumerates it, after this method's try block has exited. A bad column value
                    // therefore throws at the caller and is not logged here. Rebuilding the
                    // DateTime from ticks gives back the stored instant with Kind set to
                    // Unspecified.
                    query = from DataRow row in queryResult.Rows
                            select new DeliveryItineraryInfo
                            {
                                ItineraryId = Convert.ToInt32(row[ITINERARY_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                DisplayName = row[DISPLAY_NAME_COLUMN_INDEX].ToString(),
                                ProgrammedStartDate = new DateTime(Convert.ToInt64(row[PROGRAMMED_START_TIME_COLUMN_INDEX], CultureInfo.InvariantCulture)),
                                DeliveriesCount = Convert.ToInt32(row[DELIVERIES_COUNT_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                StatusId = Convert.ToInt32(row[STATUS_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                            };
                }
            }
            catch(Exception ex)
            {
                Log.Error("PrisarixDelivery", ex.Message + " : " + ex.StackTrace);
                query = null;
            }            
            return query;
        }

        /// <summary>
        /// An id of zero or less skips the update without logging. An id that matches no row also
        /// changes nothing and raises no error.
        /// </summary>
        public void UpdateDeliveryItineraryStatus(int itineraryId, int statusId)
        {
            try
            {
                string results = string.Empty;
                if (itineraryId > 0)
                {
                    StringBuilder queryBuilder = new StringBuilder();
                    queryBuilder.Append("UPDATE " + TABLE_NAME + " ");
                    queryBuilder.Append(string.Format("SET StatusId = {0} ", statusId));
                    queryBuilder.Append(string.Format("WHERE ItineraryId = {0} ", itineraryId));
                    DatabaseHelper.ExecuteNonQuery(queryBuilder.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error("PrisarixDelivery", ex.Message + " : " + ex.StackTrace);
            }
        }        
        #endregion Methods

        #region Column Indexes
        /// <summary>
        /// Positions used by GetLocalDeliveryItineraries. They assume SELECT * returns ItineraryId,
        /// DisplayName, ProgrammedStartDateTicks, DeliveriesCount and StatusId in that order, which
        /// is the order Insert writes them.
        /// </summary>
        private static readonly int ITINERARY_COLUMN_INDEX = 0;
        private static readonly int DISPLAY_NAME_COLUMN_INDEX = 1;
        private static readonly int PROGRAMMED_START_TIME_COLUMN_INDEX = 2;
        private static readonly int DELIVERIES_COUNT_COLUMN_INDEX = 3;
        private static readonly int STATUS_ID_COLUMN_INDEX = 4;
        #endregion Column Indexes
    }
}
