/*
 * Keeps the products of preinvoices in a local SQLite table through a lazily created SqliteHelper.
 * Rows are inserted one at a time, read back per preinvoice, updated one by one or in bulk by
 * preinvoice, counted by state, and cleared together. Queries are built as SQL text, string values
 * pass through EscapeSqlText, and rows are mapped back by column position. Reads, counts and
 * DeleteAll catch failures and fall back to null, 0 or a message. Insert, UpdateProduct and
 * ChangeStateProduct let exceptions reach the caller.
 */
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
    public class ProductRepository
    {
        #region Properties
        private SqliteHelper _DatabaseHelper;
        /// <summary>
        /// Built from Path on first use and cached, so a later change to Path is not picked up.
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

        private readonly string TABLE_NAME = "Product";

        private const string FRAME_DATE_FORMAT = "yyyyMMddHHmmss";
        #endregion Properties

        #region Constructors
        public ProductRepository(string databaseFilePath)
        {
            Path = databaseFilePath;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Null products are ignored. There is no exception handling here, so a failed insert
        /// throws to the caller. Numeric fields are formatted by AppendFormat with the current
        /// culture. Text fields are wrapped in single quotes after escaping.
        /// </summary>
        public void Insert(ProductInfo product)
        {
            string results = string.Empty;
            if (product != null)
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.AppendFormat("INSERT INTO {0}(", TABLE_NAME);
                queryBuilder.Append("ProductId,");
                queryBuilder.Append("Name,");
                queryBuilder.Append("ExternalCode,");
                queryBuilder.Append("UnitPrice,");
                queryBuilder.Append("Quantity,");
                queryBuilder.Append("PreinvoiceId,");
                queryBuilder.Append("PreinvoiceCode,");
                queryBuilder.Append("State)");
                queryBuilder.Append("VALUES(");
                queryBuilder.AppendFormat("{0},", product.ProductId);
                queryBuilder.AppendFormat("'{0}',", EscapeSqlText(product.Name));
                queryBuilder.AppendFormat("'{0}',", EscapeSqlText(product.ExternalCode));
                queryBuilder.AppendFormat("{0},", product.UnitPrice);
                queryBuilder.AppendFormat("{0},", product.Quantity);
                queryBuilder.AppendFormat("{0},", product.PreinvoiceId);
                queryBuilder.AppendFormat("'{0}',", EscapeSqlText(product.PreinvoiceCode));
                queryBuilder.AppendFormat("{0})", product.State);
                DatabaseHelper.ExecuteNonQuery(queryBuilder.ToString());
            }
        }

        /// <summary>
        /// Failures are swallowed without logging and reported only through the returned message.
        /// Success returns an empty string.
        /// </summary>
        public string DeleteAll()
        {
            string result = string.Empty;
            try
            {
                string query = string.Format("DELETE FROM {0}", TABLE_NAME);
                DatabaseHelper.ExecuteNonQuery(query);
            }
            catch (Exception)
            {
                result = "No se pudo eliminar la informacion de la tabla";
            }            
            return result;
        }

        /// <summary>
        /// Returns null when the preinvoice has no products or the read fails. The LINQ projection
        /// is deferred, so Convert errors surface when the caller enumerates the result, outside
        /// this try block.
        /// </summary>
        public IEnumerable<ProductInfo> GetProductsByPreinvoice(int preinvoiceId)
        {
            IEnumerable<ProductInfo> query = null;

            try
            {
                string selectQuery = string.Format("SELECT * FROM {0} where preinvoiceId = {1}", TABLE_NAME, preinvoiceId);

                DataTable queryResult = DatabaseHelper.GetData(selectQuery);
                if (queryResult != null && queryResult.Rows.Count > 0)
                {
                    query = from DataRow row in queryResult.Rows
                            select new ProductInfo
                            {
                                ProductId = Convert.ToInt32(row[PRODUCT_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                Name = row[PRODUCT_NAME_COLUMN_INDEX].ToString(),
                                ExternalCode = row[PRODUCT_EXTERNAL_CODE_COLUMN_INDEX].ToString(),
                                UnitPrice = Convert.ToInt32(row[PRODUCT_UNIT_PRICE_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                Quantity = Convert.ToInt32(row[PRODUCT_QUANTITY_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                PreinvoiceId = Convert.ToInt32(row[PREINVOICE_ID_COLUMN_INDEX], CultureInfo.InvariantCulture),
                                PreinvoiceCode = row[PRODUCT_PREINVOICE_CODE_COLUMN_INDEX].ToString(),                                
                                State = Convert.ToInt32(row[PRODUCT_STATE_COLUMN_INDEX], CultureInfo.InvariantCulture),
                            };
                }
            }
            catch (Exception)
            {
                query = null;
            }
            return query;
        }

        /// <summary>
        /// Only the preinvoice id is checked; productId is not. The WHERE clause needs both ids to
        /// match, so a row with the same ProductId under another preinvoice is left untouched.
        /// </summary>
        public void UpdateProduct(int productId, int quantity, int preinvoice, int state)
        {
            string results = string.Empty;
            if (preinvoice > 0)
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append("UPDATE " + TABLE_NAME + " ");
                queryBuilder.Append(string.Format("SET Quantity = {0}, ", quantity));
                queryBuilder.Append(string.Format("State = {0} ", state));
                queryBuilder.Append(string.Format("WHERE ProductId = {0} ", productId));
                queryBuilder.Append(string.Format("and PreinvoiceId = {0} ", preinvoice));
                DatabaseHelper.ExecuteNonQuery(queryBuilder.ToString());
            }
        }

        /// <summary>
        /// Sets the state of every product of the preinvoice except those already in state 2. For
        /// example, with products in states 0, 1 and 2 and state = 3, the first two become 3 and
        /// the third stays 2.
        /// </summary>
        public void ChangeStateProduct(int preinvoiceId, int state)
        {
            string results = string.Empty;
            if (preinvoiceId > 0)
            {
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append("UPDATE " + TABLE_NAME + " ");
                queryBuilder.Append(string.Format("Set State = {0} ", state));
                queryBuilder.Append(string.Format("WHERE PreinvoiceId = {0} and State <> 2", preinvoiceId));
                DatabaseHelper.ExecuteNonQuery(queryBuilder.ToString());
            }
        }

        /// <summary>
        /// Counts the products of the preinvoice whose State is anything but 0. A failed query is
        /// swallowed and returns 0, the same value as a preinvoice with no such products.
        /// </summary>
        public int GetCheckinProductsCount(int preinvoiceId)
        {
            int result = 0;

            try
            {
                // The outer string.Format gets no arguments and returns the inner result
                // unchanged, because the formatted integers add no braces to it.
                string selectQuery = string.Format
                    (string.Format("SELECT count (*) FROM {0}  WHERE PreinvoiceId = {1} and State <> 0",
                    TABLE_NAME, 
                    preinvoiceId));

                // The helper's scalar result is used directly as the count, and result keeps its
                // initial 0 if this call throws.
                result = DatabaseHelper.ExecuteScalar(selectQuery);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal, so it's becomes
        /// it''s. Null stays null, which AppendFormat writes as nothing, so the stored value is an
        /// empty string.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value?.Replace("'", "''");
        }
        #endregion Methods

        #region Column Indexes
        /// <summary>
        /// Positions read by GetProductsByPreinvoice. They match the column order Insert writes:
        /// ProductId, Name, ExternalCode, UnitPrice, Quantity, PreinvoiceId, PreinvoiceCode, State.
        /// </summary>
        private static readonly int PRODUCT_ID_COLUMN_INDEX = 0;
        private static readonly int PRODUCT_NAME_COLUMN_INDEX = 1;
        private static readonly int PRODUCT_EXTERNAL_CODE_COLUMN_INDEX = 2;
        private static readonly int PRODUCT_UNIT_PRICE_COLUMN_INDEX = 3;
        private static readonly int PRODUCT_QUANTITY_COLUMN_INDEX = 4;
        private static readonly int PREINVOICE_ID_COLUMN_INDEX = 5;
        private static readonly int PRODUCT_PREINVOICE_CODE_COLUMN_INDEX = 6;
        private static readonly int PRODUCT_STATE_COLUMN_INDEX = 7;
        #endregion Column Indexes
    }
}
