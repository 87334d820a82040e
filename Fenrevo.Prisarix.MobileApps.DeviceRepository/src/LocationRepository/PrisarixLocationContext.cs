/*
 * Entity Framework Core context for the location database. It exposes three entity sets and points
 * each instance at the SQLite file given to its constructor.
 */
using Microsoft.EntityFrameworkCore;
using Fenrevo.Prisarix.MobileApps.Dto.Location;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository
{
    public class PrisarixLocationContext : DbContext
    {
        private string DatabasePath { get; set; }

        public DbSet<AppSetting> AppSetting { get; set; }

        public DbSet<LocationFrame> LocationFrame { get; set; }

        public DbSet<ModemModelEventMapping> ModemModelEventMapping { get; set; }

        /// <summary>
        /// Left empty, so the mapping comes from the conventions applied to the DbSet types.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
        }

        public PrisarixLocationContext(string databasePath)
        {
            this.DatabasePath = databasePath;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The path is read here when the context is configured, so the constructor must set it
            // before first use.
            string connectionString = "Filename=" + this.DatabasePath;
            optionsBuilder.UseSqlite(connectionString);
        }
    }
}
