/*
 * Maps the app's main SQLite database for EF Core: one DbSet per table, the composite keys and the
 * trip-to-scale relation. Repositories build a new context for each operation from the stored
 * path. BaseRepository.Save reads the primary keys from this model to choose between insert and
 * update, so the keys declared here decide which saved rows get overwritten.
 */
using Microsoft.EntityFrameworkCore;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TrackingManager;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Contexto EF Core de la base principal de la aplicacion; cada tabla lleva el nombre de su DbSet.
    /// </summary>
    public class PrisarixMobileContext : DbContext
    {
        /// <summary>
        /// Set once by the constructor and read only in OnConfiguring to build the connection
        /// string.
        /// </summary>
        private string DatabasePath { get; set; }

        public DbSet<TripInfo> TripInfo { get; set; }

        public DbSet<TripScale> TripScale { get; set; }

        public DbSet<FormDataInfo> FormDataInfo { get; set; }

        public DbSet<DataFormFieldListItem> DataFormFieldListItem { get; set; }

        public DbSet<AppSettings> AppSettings { get; set; }

        public DbSet<LogisticEventType> LogisticEventType { get; set; }

        public DbSet<TripLogisticEventType> TripLogisticEventType { get; set; }

        public DbSet<EventType> EventType { get; set; }

        public DbSet<UsersPermissionForms> UsersPermissionForms { get; set; }

        public DbSet<TripNews> TripNews { get; set; }

        public DbSet<LogisticEventLog> LogisticEventLog { get; set; }

        public DbSet<EnvironmentVariable> EnvironmentVariable { get; set; }

        public DbSet<Dto.DataFormField> DataFormField { get; set; }

        public DbSet<DataFormExtendedInfo> DataFormExtendedInfo { get; set; }

        public DbSet<TrackingTrip> TrackingTrip { get; set; }

        public PrisarixMobileContext(string databasePath)
        {
            this.DatabasePath = databasePath;
        }

        /// <summary>
        /// Las llaves compuestas se declaran aqui: EF Core no las toma de varios atributos [Key].
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<TripScale>().HasKey(x => new { x.CheckPointId, x.TripId });
            // Find takes key values in this order: GetFormFieldListItemById passes fieldId, then
            // listItemId.
            modelBuilder.Entity<DataFormFieldListItem>().HasKey(x => new { x.FieldId, x.ListItemId });
            modelBuilder.Entity<LogisticEventType>().HasKey(x => new { x.EventTypeId, x.OperationTypeId });
            modelBuilder.Entity<TripLogisticEventType>().HasKey(x => new { x.TripId, x.LogisticEvenTypeId });
            // CreatedDateUtc is part of the key. A second log with the same trip, event type and
            // time overwrites the first in Save instead of adding a row.
            modelBuilder.Entity<LogisticEventLog>().HasKey(x => new { x.TripId, x.EventTypeId, x.CreatedDateUtc });
            modelBuilder.Entity<DataFormExtendedInfo>().HasKey(x => new { x.FormId, x.VariableId });
            // Keyed on FormId alone, so each form has at most one row.
            modelBuilder.Entity<UsersPermissionForms>().HasKey(x => x.FormId);
            // TripScale.TripId is both part of its key and the foreign key to TripInfo.
            modelBuilder.Entity<TripInfo>().HasMany(x => x.TripScales).WithOne(x => x.TripInfo).HasForeignKey(x => x.TripId);
        }

        /// <summary>
        /// Con las llaves foraneas activas, borrar un viaje borra sus escalas.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Foreign Keys=True makes SQLite enforce the model's constraints on each connection.
            optionsBuilder.UseSqlite("Filename=" + this.DatabasePath + ";Foreign Keys=True");
        }
    }
}
