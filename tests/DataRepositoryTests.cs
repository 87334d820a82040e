/*
 * Exercises the device repositories on a real database file that CreateDatabase builds from the
 * table script and the seed script, in a fresh folder per test. The tests cover the order of
 * seeded rows, a repeated refresh that keeps one row per key, a guarded insert, replacing trips
 * together with their stops, a filter evaluated in memory, and TryUpdate's error string. Each
 * repository is built from the database path alone. Several share one path, so each sees the
 * others' writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    [Collection("Device")]
    public class DataRepositoryTests : DataDevice
    {
        [Fact]
        public void NewDatabaseKeepsTheVersionRowFirst()
        {
            var repository = new EnvironmentRepository(CreateDatabase());
            repository.Create(new EnvironmentVariable { VariableKey = "LatestUpdateDate", VariableValue = "2024-01-02 03:04:05" });

            var variables = repository.GetAll().ToList();
            // The seed script is expected to insert the AppVersion row, and GetAll must list it
            // before the row added here.
            Assert.Equal(new[] { "AppVersion", "LatestUpdateDate" }, variables.Select(v => v.VariableKey));
        }

        [Fact]
        public void SecondRefreshKeepsOneRowPerKeyWithTheNewValues()
        {
            string path = CreateDatabase();
            var settings = new AppSettingsRepository(path);
            var items = new DataFormFieldListItemRepository(path);

            // The first refresh stores setting 1 as "0" and list item 1 of field 7 as "Finca-F01".
            settings.Create(new List<AppSettings> { new AppSettings { SettingId = 1, SettingName = "LogisticsEventsEnabled", SettingValue = "0" } });
            items.Create(new List<DataFormFieldListItem> { new DataFormFieldListItem(7, new DropDownListItem { Key = 1, Value = "Finca-F01" }) });

            settings.Create(new List<AppSettings>
            {
                new AppSettings { SettingId = 1, SettingName = "LogisticsEventsEnabled", SettingValue = "1" },
                new AppSettings { SettingId = 2, SettingName = "RoutegramModuleEnable", SettingValue = "1" }
            });
            // The second refresh repeats setting 1 and item 1 with new values and adds new keys.
            // Item key 1 now reads "Finca Nueva-F02", which splits into the text "Finca Nueva" and
            // AuxValue1 "F02"; "Otra" has no dash.
            items.Create(new List<DataFormFieldListItem>
            {
                new DataFormFieldListItem(7, new DropDownListItem { Key = 1, Value = "Finca Nueva-F02" }),
                new DataFormFieldListItem(7, new DropDownListItem { Key = 2, Value = "Otra" })
            });

            // Two rows are expected, both "1": setting 1 was overwritten rather than duplicated,
            // and setting 2 was added.
            Assert.Equal(new[] { "1", "1" }, settings.GetAll().OrderBy(s => s.SettingId).Select(s => s.SettingValue));
            var listItems = items.GetFormFieldDataSourceListItems(7).OrderBy(i => i.Key).ToList();
            Assert.Equal(new[] { "Finca Nueva", "Otra" }, listItems.Select(i => i.Value));
            Assert.Equal("F02", items.Find(7, 1).AuxValue1);
            // Key 3 was never stored, so the lookup is expected to return null rather than throw.
            Assert.Null(items.GetFormFieldListItemById(7, 3));
        }

        [Fact]
        public void SaveIfNotExistRefusesASecondRecordOfTheSameFarmAndTrip()
        {
            var repository = new FormDataRepository(CreateDatabase());
            FormDataInfo Record(string rowKey) => new FormDataInfo { RowKey = rowKey, FormId = 5, SaveDate = DateTime.Now, AuxValue1 = "Finca", AuxValue2 = "12" };
            // Null aux values are treated as empty, so the predicate never throws on records
            // missing them.
            Func<FormDataInfo, bool> sameFarmAndTrip = f => (f.AuxValue1 ?? string.Empty).Equals("Finca") && (f.AuxValue2 ?? string.Empty).Equals("12");

            Assert.True(repository.SaveIfNotExist(Record("a"), sameFarmAndTrip));
            // Record "b" matches the predicate because record "a" has the same farm and trip, so
            // the save is refused and only "a" is stored.
            Assert.False(repository.SaveIfNotExist(Record("b"), sameFarmAndTrip));
            Assert.Equal(new[] { "a" }, repository.GetAll().Select(f => f.RowKey));
        }

        [Fact]
        public void CreateWithScalesReplacesTheStoredTripsAndTheirStops()
        {
            string path = CreateDatabase();
            var trips = new TripInfoRepository(path);
            // Stops get ScaleOrder from their position. Trip(1, 10, 11) gives check points 10 and
            // 11 with orders 0 and 1.
            TripInfo Trip(int id, params int[] checkPoints) => new TripInfo
            {
                TripId = id,
                ProgrammedDepartureTime = DateTime.Today,
                ProgrammedArrivalTime = DateTime.Today.AddHours(5),
                TripScales = checkPoints.Select((c, i) => new TripScale { CheckPointId = c, TripId = id, ScaleOrder = i }).ToList()
            };

            trips.CreateWithScales(new[] { Trip(1, 10, 11), Trip(2, 20) });
            // The second call carries only trip 1 with check point 12. The stored trips and stops
            // are expected to be replaced wholesale: trip 2 and stops 10, 11 and 20 are gone from
            // both tables.
            trips.CreateWithScales(new List<TripInfo> { Trip(1, 12) });

            Assert.Equal(new[] { 1 }, trips.GetAll().Select(t => t.TripId));
            Assert.Equal(new[] { 12 }, trips.GetWithScales(1).TripScales.Select(s => s.CheckPointId));
            Assert.Equal(new[] { 12 }, new TripScalesRepository(path).GetAll().Select(s => s.CheckPointId));
            Assert.Null(trips.GetWithScales(2));
        }

        [Fact]
        public void SearchEvaluatesInMemoryWhatSqlCannotExpress()
        {
            string path = CreateDatabase();
            var news = new TripNewsRepository(path);
            // DateTimeTicks is used here only as a label telling the two rows apart.
            news.Create(new TripNews { DateTimeTicks = "old", SaveDate = DateTime.Now.AddHours(-50) });
            news.Create(new TripNews { DateTimeTicks = "new", SaveDate = DateTime.Now });

            using (var context = new PrisarixMobileContext(path))
            {
                // The filter uses DateTime subtraction and TotalHours, which the repository is
                // expected to evaluate in memory. The row saved 50 hours ago passes, since 50 >=
                // 48, and the row saved just now does not.
                var old = news.Search(x => (DateTime.Now - x.SaveDate).TotalHours >= Convert.ToDouble(48), context).ToList();
                Assert.Equal(new[] { "old" }, old.Select(n => n.DateTimeTicks));
                news.Delete(old.Single());
            }
            Assert.Equal(new[] { "new" }, news.GetAll().Select(n => n.DateTimeTicks));
        }

        [Fact]
        public void TryUpdateStoresTheFormVariableAndReportsFailure()
        {
            var repository = new DataFormExtendedRepository(CreateDatabase());
            DataFormExtendedInfo Quantity(string value) => new DataFormExtendedInfo { FormId = 3, VariableId = 1, VariableValue = value, Timestamp = DateTime.Now };

            // An empty string means success. The second call with the same FormId 3 and VariableId
            // 1 overwrites "10" with "25" instead of adding a row.
            Assert.Equal("", repository.TryUpdate(Quantity("10")));
            Assert.Equal("", repository.TryUpdate(Quantity("25")));
            Assert.Equal("25", repository.Find(3, 1).VariableValue);
            Assert.Null(repository.Find(3, 2));

            // This path lies under a folder that does not exist. TryUpdate is expected to report
            // that as a non-empty message instead of throwing.
            var missing = new DataFormExtendedRepository(System.IO.Path.Combine(DataFolder, "missing", "none.db3"));
            Assert.NotEqual("", missing.TryUpdate(Quantity("1")));
        }
    }
}
