/*
 * Records product newness entries in a local SQLite table called ProductNewness. Each entry ties a
 * product and a delivery to a newness type, a user name, a quantity and a save time. Every
 * statement is built as SQL text and run through a SqliteHelper created on first use from the
 * database path. Only DeleteAll catches exceptions; Insert and the two count methods let them
 * reach the caller.
 */
using System;
using System.Linq;
using System.Text;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.Deliveries
{
    public class ProductNewnessRepository
    {
        private SqliteHelper _DatabaseHelper;
        /// <summary>
        /// Created from Path on first use and reused afterwards, so a later change to Path does not
        /// reach it.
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
        private readonly string TABLE_NAME = "ProductNewness";

        public ProductNewnessRepository(string databaseFilePath)
        {
            Path = databaseFilePath;
        }

        /// <summary>
        /// Adds one entry, and a null argument is ignored. The user name has its single quotes
        /// doubled, a null name is stored as an empty string, and SaveDate is stored as its tick
        /// count.
        /// </summary>
        public void Insert(ProductNewness newness)
        {
            if (newness != null)
            {
                StringBuilder builder = new StringBuilder();

                builder.AppendFormat("INSERT INTO {0}(", TABLE_NAME);
                builder.Append("ProductId,");
                builder.Append("DeliveryId,");
                builder.Append("NewNessTypeId,");
                builder.Append("UserName,");
                builder.Append("Quantity,");
                builder.Append("SaveDateTicks)");

                builder.Append("VALUES(");
                builder.AppendFormat("{0},", newness.ProductId);
                builder.AppendFormat("{0},", newness.DeliveryId);
                builder.AppendFormat("{0},", newness.NewNessTypeId);
                builder.AppendFormat("'{0}',", newness.UserName?.Replace("'", "''"));
                builder.AppendFormat("{0},", newness.Quantity);
                builder.AppendFormat("{0})", newness.SaveDate.Ticks);

                DatabaseHelper.ExecuteNonQuery(builder.ToString());
            }
        }

        /// <summary>
        /// Returns an empty string once the table is emptied, or a fixed non-empty message if the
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
        /// Counts the entries recorded for one delivery. A deliveryId of zero or less returns 0
        /// without querying the database.
        /// </summary>
        public int GetProductNewNessCount(int deliveryId)
        {
            int count = 0;
            if (deliveryId > 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("Select count(*) from " + TABLE_NAME);
                builder.Append(string.Format(" Where DeliveryId = {0}", deliveryId));

                count = DatabaseHelper.ExecuteScalar(builder.ToString());
            }
            return count;
        }

        /// <summary>
        /// True when at least one entry exists for the product, counted across all deliveries. A
        /// productId of zero or less returns false without a query. For example, two rows for
        /// product 12 give a count of 2 and the result true.
        /// </summary>
        public bool HasProductNewness(int productId)
        {
            bool hasProductNewness = false;
            if (productId > 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("Select count(*) from " + TABLE_NAME);
                builder.Append(string.Format(" Where ProductId = {0}", productId));
                if (DatabaseHelper.ExecuteScalar(builder.ToString()) > 0)
                {
                    hasProductNewness = true;
                }
            }

            return hasProductNewness;
        }


    }
}
