/*
 * Builds one button per logistic event type allowed on the selected trip, laid out in rows inside
 * svContainer. OnCreateView first loads the trip's events (TripLogisticEvents), then
 * CreateControls pairs each with its type record from GetLogisticEvents to get a label and styles
 * it by status. The button's view Id is the event type id, which is what ties a tap back to its
 * data. Button_Click stores the chosen event in TripLogisticEventSelected, and OnClick later finds
 * the button again through that id to restyle it. Database path and trip id are read from shared
 * preferences on each access.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using System;
using System.Linq;
using System.Collections.Generic;

using Android.Widget;
using static AndroidX.AppCompat.App.AlertDialog;

using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Utils;


using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.Fragments;


namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public class LogisticEventsFragment : Fragment, IDialogInterfaceOnClickListener
    {

        #region Constans

        const int
            EVENT_END = 2,
            EVENT_INIT = 1;
        #endregion

        #region Controls
        LinearLayout svContainer;
        #endregion

        #region properties
        View CurrentView
        {
            get;
            set;
        }

        List<TripLogisticEventType> TripLogisticEvents;
        TripLogisticEventType TripLogisticEventSelected;
        #endregion

        /// <summary>
        /// Lets the creating activity be supplied up front so the repositories have a context
        /// before the fragment is attached.
        /// </summary>
        public LogisticEventsFragment(AppCompatActivity activityContext)
        {
            ActivityContext = activityContext;
        }

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor; in that case
        /// ActivityContext stays null until OnCreate fills it in.
        /// </summary>
        public LogisticEventsFragment()
        {
        }

        #region properties

        string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath);

        /// <summary>
        /// Convert.ToInt32 turns a missing (null) preference into 0, so with no trip selected the
        /// searches below run against trip id 0.
        /// </summary>
        int SelectedTripId => Convert.ToInt32(SharedPreferencesHelper.Get(SessionKeys.SelectedTripId));

        AppCompatActivity ActivityContext { get; set; }

        #endregion


        #region Repositories

        [ThreadStatic]
        LocalDBHelper _LocalDBHelper;

        /// <summary>
        /// Created lazily from ActivityContext, so it must first be read once ActivityContext is
        /// set; a helper made while it was null keeps that null context.
        /// </summary>
        public LocalDBHelper LocalDBHelper
        {
            get
            {
                if (_LocalDBHelper == null)
                {
                    _LocalDBHelper = new LocalDBHelper(ActivityContext);
                }
                return _LocalDBHelper;
            }
        }

        [ThreadStatic]
        TripLogisticEventTypeRepository _TripLogisticEventTypeRepository;

        /// <summary>
        /// Each repository captures DatabasePath on its first access; a later change to the stored
        /// path is not seen by an already-created instance.
        /// </summary>
        public TripLogisticEventTypeRepository TripLogisticEventTypeRepository
        {
            get
            {
                if (_TripLogisticEventTypeRepository == null)
                {
                    _TripLogisticEventTypeRepository = new TripLogisticEventTypeRepository(DatabasePath);
                }
                return _TripLogisticEventTypeRepository;
            }
        }

        [ThreadStatic]
        LogisticEventTypeRepository _LogisticEventTypeRepository;

        public LogisticEventTypeRepository LogisticEventTypeRepository
        {
            get
            {
                if (_LogisticEventTypeRepository == null)
                {
                    _LogisticEventTypeRepository = new LogisticEventTypeRepository(DatabasePath);
                }
                return _LogisticEventTypeRepository;
            }
        }

        [ThreadStatic]
        TripInfoRepository _TripInfoRepository;

        public TripInfoRepository TripInfoRepository
        {
            get
            {
                if (_TripInfoRepository == null)
                {
                    _TripInfoRepository = new TripInfoRepository(DatabasePath);
                }
                return _TripInfoRepository;
            }
        }


        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Covers the parameterless-constructor path, taking the hosting activity once the
            // fragment is attached.
            if (ActivityContext == null)
            {
                ActivityContext = Activity as AppCompatActivity;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            CurrentView = inflater.Inflate(Resource.Layout.logisticEvents_fragment, container, false);

            svContainer = CurrentView.FindViewById<LinearLayout>(Resource.Id.svContainer);

            // Must run before CreateControls, which reads TripLogisticEvents and would fail on a
            // null list.
            GetTripLogisticEvents();

            CreateControls();
            return CurrentView;
        }

        private void GetTripLogisticEvents()
        {
            using (PrisarixMobileContext context = new PrisarixMobileContext(DatabasePath))
            {
                TripLogisticEvents = TripLogisticEventTypeRepository.Search(x => x.TripId.Equals(SelectedTripId), context).ToList();
            }
        }

        private void CreateControls()
        {

            // An empty list means the account has no event types for this trip; only a toast is
            // shown and the container stays empty.
            if (TripLogisticEvents.Any())
            {
                // Loaded once here so that each button's label lookup below reuses the same list
                // instead of querying per button.
                var tripLogisticEvents = GetLogisticEvents().ToList();

                // Set the number of columns
                int columnCount = TripLogisticEvents.Count > 3 ? 2 : 1;

                // Each button gets an equal layout weight; with 2 columns each takes 0.5 of the
                // row width.
                var width = 1f / columnCount;

                var top = LayoutHelper.ConvertDIPsToPixels(40, Resources.DisplayMetrics);


                var innerLinearLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.FillParent)
                {
                    BottomMargin = 10
                };

                var buttonLayoutParams = new LinearLayout.LayoutParams(0, top, width)
                {
                    MarginEnd = 10,
                    MarginStart = 2,
                    BottomMargin = 2,
                    TopMargin = 2
                };

                // Each pass of the while builds one row; startingPosition advances once per
                // button, so Skip/Take resume where the last row ended. With 5 events and 2
                // columns the rows hold 2, 2 and 1 buttons.
                int startingPosition = 0;
                while (startingPosition < TripLogisticEvents.Count)
                {

                    var innerLinearLayout = new LinearLayout(ActivityContext)
                    {
                        LayoutParameters = innerLinearLayoutParams
                    };

                    foreach (var item in TripLogisticEvents.Skip(startingPosition).Take(columnCount))
                    {

                        // If an event's type id is missing from the operation type's list, this is
                        // null, and the button gets no text.
                        var tripLogisticEvent = tripLogisticEvents.FirstOrDefault(x => x.EventTypeId.Equals(item.LogisticEvenTypeId));

                        // The view Id is set to the event type id so Button_Click and OnClick can
                        // map the button back to its event; if two events share a type id, both
                        // lookups return the first.
                        var buttonControl = new Button(ActivityContext)
                        {
                            LayoutParameters = buttonLayoutParams,
                            Id = item.LogisticEvenTypeId,
                            Text = tripLogisticEvent?.EventTypeName
                        };


                        // Stays 0 for any status other than NotTaken, Taken or Completed, and
                        // SetBackgroundResource(0) then leaves the button without a background.
                        var @class = 0;
                        if (item.StatusCode.Equals(LogisticEventTypeStatus.NotTaken))
                        {
                            @class = Resource.Style.ButtonPrimaryDarkStyle;
                        }
                        if (item.StatusCode.Equals(LogisticEventTypeStatus.Taken) || item.StatusCode.Equals(LogisticEventTypeStatus.Completed))
                        {
                            @class = Resource.Style.ButtonPrimaryStyle;
                        }

                        buttonControl.SetBackgroundResource(@class);

                        buttonControl.SetTextAppearance(Resource.Style.TextAppearance_ButtonStyle);

                        buttonControl.Click += Button_Click;

                        innerLinearLayout.AddView(buttonControl);

                        startingPosition++;
                    }
                    svContainer.AddView(innerLinearLayout);
                }

            }
            else
            {
                LayoutHelper.ShowToast(ActivityContext, "Su cuenta no posee permisos para registrar eventos logisticos.", ToastLength.Long);
            }

        }

        private void Button_Click(object sender, EventArgs e)
        {

            var btn = (Button)sender;

            // Finds the event by the tapped button's Id and keeps it in a field so that OnClick,
            // called later, knows which button to restyle.
            TripLogisticEventSelected = TripLogisticEvents.FirstOrDefault(x => x.LogisticEvenTypeId.Equals(btn.Id));

            // Re-reads the type list from the database on every tap rather than reusing the list
            // built in CreateControls.
            var tripLogisticEventObject = GetLogisticEvents().FirstOrDefault(x => x.EventTypeId.Equals(TripLogisticEventSelected.LogisticEvenTypeId));


            // The instance isn't kept; it is given this fragment, the selected trip event and its
            // matching type record, or null when no type record matches.
            new _RegisterLogisticEvents(this, TripLogisticEventSelected, tripLogisticEventObject);

        }
        private IEnumerable<LogisticEventType> GetLogisticEvents()
        {
            // Starts empty so that a trip with no TripInfo row gives no types, and buttons then
            // get no text.
            var tripLogisticEvents = Enumerable.Empty<LogisticEventType>();

            using (PrisarixMobileContext context = new PrisarixMobileContext(DatabasePath))
            {
                var tripInfo = TripInfoRepository.Search(x => x.TripId.Equals(SelectedTripId), context).FirstOrDefault();

                if (tripInfo != null)
                {
                    // Types are chosen by the trip's operation type, not by trip, so this list can
                    // hold types that the trip has no event for; callers match by EventTypeId.
                    tripLogisticEvents = LogisticEventTypeRepository.Search(x => x.OperationTypeId.Equals(tripInfo.OperationTypeId), context).ToList();
                }
            }

            return tripLogisticEvents;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // Only a `which` value of 1 restyles; any other button index leaves the view as it is.
            if (which.Equals(1))
            {
                int @class = 0;
                // Relies on Button_Click having set TripLogisticEventSelected first and on the
                // button Id being the event type id set in CreateControls.
                var btn = (Button)this.CurrentView.FindViewById(TripLogisticEventSelected.LogisticEvenTypeId);

                if (TripLogisticEventSelected.StatusCode.Equals(LogisticEventTypeStatus.NotTaken))
                {
                    @class = Resource.Style.ButtonPrimaryDarkStyle;
                }
                if (TripLogisticEventSelected.StatusCode.Equals(LogisticEventTypeStatus.Taken))
                {
                    @class = Resource.Style.ButtonPrimaryStyle;
                }

                btn.SetBackgroundResource(@class);
            }
        }

    }

}
