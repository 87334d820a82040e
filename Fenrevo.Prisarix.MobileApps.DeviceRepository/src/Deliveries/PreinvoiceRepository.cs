/*
 * Stores preinvoice headers in a local SQLite table called Preinvoice and reads them back. Each
 * statement is built as SQL text and run through a SqliteHelper created on first use from the
 * database path. Insert writes four columns in the order the column index constants expect, with
 * the date stored as a tick count. GetPreinvoiceTotal reads the Delivery table filled by
 * DeliveryRepository in the same query, so both tables must live in the same database file.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.Deliveries
{
    public class PreinvoiceRepository
    {
        /// <summary>
        /// Positions within a SELECT * row of Preinvoice. They match the column order in Insert and
        /// must match the table's own layout.
        /// </summary>
        private static readonly int PREINVOICE_ID_COLUMN_INDEX = 0;
        private static readonly int PREINVOICE_DATE_COLUMN_INDEX = 1;
        private static readonly int PREINVOICE_EXTERNAL_CODE_COLUMN_INDEX = 2;
        private static readonly int PREINVOICE_TOTAL_COLUMN_INDEX = 3;
        private SqliteHelper _DatabaseHelper;
        /// <summary>
        /// Built on first use from Path and kept, so changing Path afterwards has no effect on it.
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
        private readonly string TABLE_NAME = "Preinvoice";

        public PreinvoiceRepository(string databaseFilePath)
        {
            Path = databaseFilePath;
        }

        /// <summary>
        /// Adds one preinvoice row, and a null argument is ignored. The external code has its
        /// single quotes doubled, and a null code is stored as an empty string. Exceptions reach
        /// the caller.
        /// </summary>
        public void Insert(PreinvoiceInfo preinvoice)
        {
            if (preinvoice != null)
            {
                StringBuilder builder = new StringBuilder();

                builder.AppendFormat("INSERT INTO {0}(", TABLE_NAME);
                builder.Append("PreinvoiceId,");
                builder.Append("PreinvoiceDateTicks,");
                builder.Append("PreinvoiceExternalCode,");
                builder.Append("PreinvoiceTotal)");

                builder.Append("VALUES(");
                builder.AppendFormat("{0},", preinvoice.PreinvoiceId);
                builder.AppendFormat("{0},", preinvoice.PreinvoiceDate.Ticks);
                builder.AppendFormat("'{0}',", preinvoice.PreinvoiceExternalCode?.Replace("'", "''"));
                // The total is written unquoted with the current culture, and GetPreinvoice reads
                // it back with Convert.ToInt32.
                builder.AppendFormat("{0})", preinvoice.PreinvoiceTotal);


                DatabaseHelper.ExecuteNonQuery(builder.ToString());
            }
        }


        /// <summary>
        /// Returns an empty string when the table is emptied, or a fixed non-empty message when the
        /// delete throws.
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
        /// Sums PreinvoiceTotal over every preinvoice referenced by a delivery of the itinerary,
        /// and any exception gives 0. The IN subquery counts each preinvoice once even when several
        /// deliveries point to it. For example, two deliveries on preinvoice 7 (total 100) and one
        /// on preinvoice 8 (total 50) give 150, not 250.
        /// </summary>
        public int GetPreinvoiceTotal(int itineraryId)
        {
            int count = 0;
            try
            {
                var createQuery = string.Format("select sum(preinvoicetotal) as PreinvoiceTotal from {0} where preinvoiceid in (select preinvoiceId from delivery where itineraryId = {1})", TABLE_NAME, itineraryId);
                count = DatabaseHelper.ExecuteScalar(createQuery);
            }
            catch (Exception ex)
            {
            }
            return count;
        }

        /// <summary>
        /// Returns a new, empty PreinvoiceInfo when no row matches, but null when the query or a
        /// conversion throws. A missing preinvoice and a failed lookup therefore give different
        /// results.
        /// </summary>
        public PreinvoiceInfo GetPreinvoice(int preinvoiceId)
        {
            PreinvoiceInfo info = new PreinvoiceInfo();
            try
            {
                var createQuery = string.Format("SELECT * FROM {0} where preinvoiceId = {1}", TABLE_NAME, preinvoiceId);
                var collection = DatabaseHelper.GetData(createQuery);

                if (collection != null && collection.Rows.Count > 0)
                {
                    // FirstOrDefault evaluates the query here, inside the try. If rows share an
                    // id, only the first one returned is kept.
                    info = (from DataRow r in collection.Rows
                                         select new PreinvoiceInfo
                                         {
                                             PreinvoiceId = Convert.ToInt32(r[PREINVOICE_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                             PreinvoiceDate = new DateTime(Convert.ToInt64(r[PREINVOICE_DATE_COLUMN_INDEX], CultureInfo.InvariantCulture)),
                                             PreinvoiceExternalCode = r[PREINVOICE_EXTERNAL_CODE_COLUMN_INDEX].ToString(),
                                             PreinvoiceTotal = Convert.ToInt32(r[PREINVOICE_TOTAL_COLUMN_INDEX], CultureInfo.InvariantCulture)
                                         }).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                info = null;
            }
            return info;
        }


    }
}
