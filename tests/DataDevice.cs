using System;
using System.IO;
using Xunit;
using LocalDBHelper = Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase.LocalDBHelper;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>Tests that use the one device (data folder, application context) run alone, one after another.</summary>
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection
    {
    }

    /// <summary>A device with a fresh data folder in a temporary folder, as the app finds it when it starts.</summary>
    public abstract class DataDevice : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "prisarix-data-" + Guid.NewGuid().ToString("N"));

        protected DataDevice()
        {
            Device.Power.Restart();
            Device.Storage.Init(DataFolder);
            Android.App.Application.Context = new Android.App.Application("com.fenrevo.prisarix.triptracker");
        }

        /// <summary>The main database where the app keeps it, built by its two scripts.</summary>
        protected string CreateDatabase()
        {
            string path = Path.Combine(Device.Storage.FilesDir, "PrisarixTripTrackerDb.db3");
            LocalDBHelper.SetDataBaseConnectionInfo(path);
            LocalDBHelper.ExecuteScript("Fenrevo.Prisarix.MobileApps.DeviceRepository.Scripts.TripTracker.DDL.CreateTables.sql");
            LocalDBHelper.ExecuteScript("Fenrevo.Prisarix.MobileApps.DeviceRepository.Scripts.TripTracker.DML.BulkData.sql");
            return path;
        }

        public void Dispose()
        {
            Device.Power.Restart();
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
                // Work the app left running may still be writing in the folder; it is a temporary one.
            }
        }
    }
}
