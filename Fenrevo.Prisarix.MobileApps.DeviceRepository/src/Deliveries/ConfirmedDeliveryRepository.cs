/*
 * Stores and reads confirmed deliveries in a local SQLite table. Each method builds SQL text and
 * runs it through a SqliteHelper that is created lazily on the path given to the constructor.
 * Insert writes one row, escaping quotes in text values and storing the save date as ticks, and
 * DeleteAll empties the table. The count and total queries return single integers from
 * ExecuteScalar. GetConfirmedDeliveries maps one user's rows back into ConfirmedDelivery objects
 * by column position. Path must be set before the first database call, because the helper is built
 * once from it and then reused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.Deliveries
{
    public class ConfirmedDeliveryRepository
    {
        private SqliteHelper _DatabaseHelper;
        private string _path;

        private const string FRAME_DATE_FORMAT = "yyyyMMddHHmmss";

        /// <summary>
        /// Built on first use from the Path value at that moment and then cached, so setting Path
        /// later does not rebuild it. Creating the helper also creates an empty database file when
        /// none exists at that path.
        /// </summary>
        private SqliteHelper DatabaseHelper
        {
            get
            {
                if (_DatabaseHelper == null)
                {
                    _DatabaseHelper = new SqliteHelper(this.Path);
                }
                return _DatabaseHelper;
            }
        }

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

        private readonly string TABLE_NAME = "ConfirmedDelivery";

        /// <summary>
        /// The index constants below are positions in a SELECT * row, so they depend on the table's
        /// column order: 1 is the invoice, 2 the delivery id, 3 the delivery name, 4 the total and
        /// 5 the save ticks. Position 0 is not read.
        /// </summary>
        private readonly int INVOICE_ID_COLUMN_INDEX = 1;

        private readonly int DELIVERY_ID_COLUMN_INDEX = 2;

        private readonly int DELIVERY_NAME_COLUMN_INDEX = 3;

        private readonly int TOTAL_INVOICE_COLUMN_INDEX = 4;

        private readonly int SAVE_DATE_COLUMN_INDEX = 5;

        /// <summary>
        /// Constructor de clase
        /// </summary>
        public ConfirmedDeliveryRepository(string databaseFilePath)
        {
            this.Path = databaseFilePath;
        }

        /// <summary>
        /// Escapa las comillas simples de un valor de texto para SQL
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // it's becomes it''s. Null stays null, and the format calls then write it as an empty
            // literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Registra una entrega confirmada
        /// </summary>
        /// <param name="confDelivery"></param>
        public void Insert(ConfirmedDelivery confDelivery)
        {
            // A null delivery is ignored and nothing is written.
            if (confDelivery != null)
            {
                var cmd = new StringBuilder();
                cmd.AppendFormat("INSERT INTO {0}(", this.TABLE_NAME);
                cmd.Append("ItineraryId,");
                cmd.Append("InvoiceId,");
                cmd.Append("DeliveryId,");
                cmd.Append("DeliveryName,");
                cmd.Append("TotalInvoice,");
                cmd.Append("SaveDateTicks,");
                cmd.Append("UserName)");

                cmd.Append("VALUES(");
                // Numeric fields are written unquoted, while DeliveryName and UserName are escaped
                // and wrapped in quotes. The value order must match the column list above.
                cmd.AppendFormat("{0},", confDelivery.ItineraryId);
                cmd.AppendFormat("{0},", confDelivery.InvoiceId);
                cmd.AppendFormat("{0},", confDelivery.DeliveryId);
                cmd.AppendFormat("'{0}',", EscapeSqlText(confDelivery.DeliveryName));
                cmd.AppendFormat("{0},", confDelivery.TotalInvoice);
                // The date is stored as DateTime.Ticks, a 64-bit count of 100-nanosecond
                // intervals. GetConfirmedDeliveries turns it back with new DateTime(ticks), whose
                // Kind is Unspecified.
                cmd.AppendFormat("{0},", confDelivery.SaveDate.Ticks);
                cmd.AppendFormat("'{0}')", EscapeSqlText(confDelivery.UserName));

                // Any SQLite error reaches the caller, as this method has no catch.
                DatabaseHelper.ExecuteNonQuery(cmd.ToString());
            }
        }

        /// <summary>
        /// Limpia toda la tabla de registros de entregas confirmadas.
        /// </summary>
        /// <returns></returns>
        public string DeleteAll()
        {
            // An empty string means success; on any exception the Spanish error message is
            // returned instead of throwing.
            var result = string.Empty;
            try
            {
                string cmdText = string.Format("DELETE FROM {0}", this.TABLE_NAME);
                DatabaseHelper.ExecuteNonQuery(cmdText);
            }
            catch (Exception)
            {
                result = "No se pudo eliminar la informacion de la tabla";
            }
            return result;
        }

        /// <summary>
        /// Obtiene la cantidad de registros de las entregas confirmadas
        /// </summary>
        /// <returns></returns>
        public int GetConfirmedDeliveryCount(int deliveryId)
        {
            int result = 0;
            // Zero or negative ids return 0 without touching the database, and errors from the
            // query reach the caller.
            if (deliveryId > 0)
            {
                var cmd = new StringBuilder();
                cmd.Append("Select count(*) from " + this.TABLE_NAME);
                cmd.Append(string.Format(" Where DeliveryId = {0}", deliveryId));
                result = DatabaseHelper.ExecuteScalar(cmd.ToString());
            }
            return result;
        }

        /// <summary>
        /// Obtiene los registros de entrega confirmados
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ConfirmedDelivery> GetConfirmedDeliveries(string userName)
        {
            IEnumerable<ConfirmedDelivery> confirmedDeliveries = null;
            try
            {
                // Selects only this user's rows, ordered by the first column ascending. The name
                // is escaped the same way as on insert.
                string cmdText = string.Format("SELECT * FROM " + TABLE_NAME + " WHERE UserName = '" + EscapeSqlText(userName) + "' ORDER BY 1 ASC");
                System.Data.DataTable dt = DatabaseHelper.GetData(cmdText);
                // No rows, or a null table, leaves the result null rather than an empty sequence,
                // so callers must check for null.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //usuario encontrado devolver los datos de la tabla
                    confirmedDeliveries = dt.Rows.Cast<System.Data.DataRow>().Select(r => new ConfirmedDelivery
                    {
                        InvoiceId = Convert.ToInt32(r[INVOICE_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                        DeliveryId = Convert.ToInt32(r[DELIVERY_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                        DeliveryName = r[DELIVERY_NAME_COLUMN_INDEX].ToString(),
                        TotalInvoice = Convert.ToInt32(r[TOTAL_INVOICE_COLUMN_INDEX], CultureInfo.InvariantCulture),
                        SaveDate = new DateTime(Convert.ToInt64(r[SAVE_DATE_COLUMN_INDEX], CultureInfo.InvariantCulture))
                    });
                }
            }
            catch (Exception)
            {
                // Any failure while querying returns null, the same as finding no rows.
                confirmedDeliveries = null;
            }
            return confirmedDeliveries;
        }

        /// <summary>
        /// Obtiene el total cobrado de las entregas confirmadas de un itinerario
        /// </summary>
        /// <returns></returns>
        public int GetCollectedTotal(int itineraryId)
        {
            int result = 0;
            try
            {
                // Ids of zero or below return 0 without running a query.
                if (itineraryId > 0)
                {
                    StringBuilder cmd = new StringBuilder();
                    cmd.Append("Select sum(TotalInvoice) from " + this.TABLE_NAME);
                    cmd.Append(string.Format(" Where ItineraryId = {0}", itineraryId));
                    // SUM over no matching rows yields NULL, which ExecuteScalar turns into 0. A
                    // total beyond the int range makes its Convert.ToInt32 throw, and the catch
                    // below also turns that into 0.
                    result = DatabaseHelper.ExecuteScalar(cmd.ToString());
                }
            }
            catch (Exception)
            {
                result = 0;
            }

            return result;
        }
    }
}
