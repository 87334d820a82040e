/*
 * Creates tracking records for trips that still need following. It reads trip information through
 * a lazily created TripInfoRepository, filters and orders it, and writes one TrackingTrip per
 * matching trip through this repository's own Create. The same path feeds the base repository, the
 * trip repository, the SqliteHelper and the context opened in TryCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.Dto.TrackingManager;
using Fenrevo.Prisarix.MobileApps.DeviceRepository.LocalDatabase;
using TripInfo = Fenrevo.Prisarix.MobileApps.Dto.TripModel.TripInfo;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.TrackingManager
{
    public class TrackingTripRepository : BaseRepository<TrackingTrip>
    {
        private string _Path;
        [ThreadStatic]
        private TripInfoRepository _TripInfoRepository;
        private SqliteHelper _DataBaseHelper;

        public string Path
        {
            get
            {
                return _Path;
            }

            set
            {
                _Path = value;
            }
        }

        public TripInfoRepository TripInfoRepository
        {
            get
            {
                // Built on first access with the current Path and then reused.
                if (_TripInfoRepository == null)
                {
                    _TripInfoRepository = new TripInfoRepository(this.Path);
                }
                return _TripInfoRepository;
            }
        }

        public SqliteHelper DataBaseHelper
        {
            get
            {
                if (_DataBaseHelper == null)
                {
                    _DataBaseHelper = new SqliteHelper(this.Path);
                }
                return _DataBaseHelper;
            }
        }

        /// <summary>
        /// Trips whose OperatingStatusId equals this value are excluded when tracking records are
        /// created.
        /// </summary>
        private readonly int FINISHED_TRIP_OPERATING_STATUD_ID = 4;

        public TrackingTripRepository(string path) : base(path)
        {
            this.Path = path;
        }


        /// <summary>
        /// Crea los registros de seguimiento de los viajes con GPS movil que no han finalizado
        /// </summary>
        public void TryCreate()
        {
            using (PrisarixMobileContext context = new PrisarixMobileContext(this.Path))
            {
                // Only trips flagged as GPS mobile vehicles and not at the finished status are
                // taken, earliest programmed departure first. ToList runs the query while the
                // context is still open.
                IEnumerable<TripInfo> trips = TripInfoRepository.
                    Search(x => x.IsGpsMobileVehicle &&
                           x.OperatingStatusId != FINISHED_TRIP_OPERATING_STATUD_ID,context)
                        .OrderBy(x => x.ProgrammedDepartureTime).ToList();
                // Each new record starts with TrackingTripStatus 0 and copies only the trip id.
                // Records are created one at a time, in departure order.
                foreach (var item in trips.Select(t => new TrackingTrip 
                { TripId = t.TripId, TrackingTripStatus = 0 }).ToList())
                {
                    this.Create(item);
                }
            }
        }



    }
}
