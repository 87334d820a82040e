/*
 * Shows the trip event types stored in the local database as a grid of tappable icons, three per
 * row, and turns a tap into a TripNews record. The repository is opened lazily at the database
 * path held in shared preferences, and each icon image is loaded from the base path stored there.
 * Each icon carries its event type id in its view Id and the type name in its Tag. The click
 * handler reads both back, stores the id in SelectedEventTypeId, builds the record from session
 * values, and passes it with the name to a new _RegisterIncident.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.Dto.UI;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.TripTracker.Fragments;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
    public class IncidentFragment : Fragment
    {

        /// <summary>
        /// One entry per event type, rebuilt by GetListButtons. CreateDinamycControls uses only its
        /// length as the loop bound.
        /// </summary>
        List<ButtonAttributes> buttons = new List<ButtonAttributes>();
        Android.Widget.LinearLayout llyGeneralContainer;
        [ThreadStatic]
        EvenTypeRepository _EvenTypeRepository;

        Android.Views.View CurrentView { get; set; }
        public int ControlSelected { get; set; }
        private string DatabasePath => SharedPreferencesHelper.Get(SessionKeys.DatabasePath);

        public string VehicleName => SharedPreferencesHelper.Get(SessionKeys.VehicleName);
        /// <summary>
        /// Created on first access with the database path read at that moment. A path changed in
        /// preferences later does not reach an instance that already exists.
        /// </summary>
        public EvenTypeRepository EvenTypeRepository
        {
            get
            {
                if (_EvenTypeRepository == null)
                {
                    _EvenTypeRepository = new EvenTypeRepository(DatabasePath);
                }

                return _EvenTypeRepository;
            }
        }

        public AppCompatActivity ActivitySource { get; private set; }

        /// <summary>
        /// Set by imageView_Click before BuildTripNew runs, because BuildTripNew copies it into
        /// EventTypeId.
        /// </summary>
        public int SelectedEventTypeId { get; set; }
        /// <summary>
        /// Icons per row. For example, seven event types give rows of 3, 3 and 1.
        /// </summary>
        public const int NUMBER_COLUMNS = 3;

        public string BasePath => SharedPreferencesHelper.Get(SessionKeys.BasePath);

        public IncidentFragment(AppCompatActivity activitySource)
        {
            ActivitySource = activitySource;
        }

        public IncidentFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When the parameterless constructor was used, the host activity becomes the context
            // for the rows and icons created later.
            if (ActivitySource == null)
            {
                ActivitySource = Activity as AppCompatActivity;
            }
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CurrentView = inflater.Inflate(Resource.Layout.incident, container, false);
            llyGeneralContainer = (Android.Widget.LinearLayout)CurrentView.FindViewById(Resource.Id.lly_general_container);
            CreateDinamycControls();
            return CurrentView;
        }

        void CreateDinamycControls()
        {
            List<EventType> newsTripEventTypes = GetNewsTripEventTypes();



            // With no event types, no row is added and the container stays empty.
            if (newsTripEventTypes.Any())
            {
                // Each icon gets a 60dp by 60dp box with weight 1, so the icons in a row share its
                // width equally. The same LayoutParams object is reused for every icon.
                int widthPixels = LayoutHelper.ConvertDIPsToPixels(60, Resources.DisplayMetrics);
                int heightPixels = LayoutHelper.ConvertDIPsToPixels(60, Resources.DisplayMetrics);

                Android.Widget.LinearLayout.LayoutParams imageLayoutParams = new Android.Widget.LinearLayout.LayoutParams(widthPixels, heightPixels, 1.0f);

                buttons = GetListButtons(newsTripEventTypes.Count());

                int counter = 0;

                //hanlde container horizontal block
                var genericLinearLayout = CreateGenericLinearLayout();
                // The first row is added before the loop, so the first three icons have a row to
                // go into.
                llyGeneralContainer.AddView(genericLinearLayout);

                for (int i = 0; i < buttons.Count; i++)
                {

                    // A full row starts a new one. At i = 3 the counter has reached 3, so a second
                    // row is added and the counter goes back to 0.
                    if (counter == NUMBER_COLUMNS)
                    {
                        genericLinearLayout = CreateGenericLinearLayout();
                        llyGeneralContainer.AddView(genericLinearLayout);
                        counter = 0;
                    }

                    // Picks the i-th event type. This relies on buttons having exactly as many
                    // entries as newsTripEventTypes.
                    EventType eventType = newsTripEventTypes.Skip(i).Take(1).First();
                    var imageView = new Android.Widget.ImageView(ActivitySource);
                    imageView.SetImageBitmap(LayoutHelper.GetImageBitmapFromPath(BasePath + "/" + eventType.IconName));
                    imageView.LayoutParameters = imageLayoutParams;
                    var paddingSize = LayoutHelper.ConvertDIPsToPixels(10, Resources.DisplayMetrics);
                    imageView.SetPadding(0, paddingSize, 0, paddingSize);
                    // The Id and Tag written here are what imageView_Click reads back to identify
                    // the tapped type.
                    imageView.Id = eventType.EventTypeId;
                    imageView.Tag = eventType.Name;

                    genericLinearLayout.AddView(imageView);

                    imageView.Click += imageView_Click;

                    counter++;
                }
            }
        }

        private List<EventType> GetNewsTripEventTypes()
        {

            return EvenTypeRepository.GetAll().ToList();
        }

        private List<ButtonAttributes> GetListButtons(int wantedItems)
        {
            // Also replaces the field, so the field and the returned list are the same object.
            buttons = new List<ButtonAttributes>();

            for (int i = 0; i < wantedItems; i++)
            {
                buttons.Add(new ButtonAttributes(i, "Button", 0));
            }

            return buttons;
        }

        void imageView_Click(object sender, EventArgs e)
        {
            try
            {
                var imageView = (Android.Widget.ImageView)sender;
                // The view Id holds the EventTypeId assigned when the icon was built.
                int attributeId = Convert.ToInt32(imageView.Id);
                string imageTag = imageView.Tag.ToString();
                SelectedEventTypeId = attributeId;
                TripNews tripNew = BuildTripNew();
                _RegisterIncident fragment = new _RegisterIncident(ActivitySource, imageTag, tripNew);
            }
            catch (System.Exception Exception)
            {

                // Any failure while handling the tap is shown as a short toast with the exception
                // message.
                Fenrevo.Prisarix.MobileApps.Utils.LayoutHelper.ShowToast(ActivitySource, Exception.Message, Android.Widget.ToastLength.Short);
            }


        }




        /// <summary>
        /// Builds one horizontal row that is full width and 80dp tall, with zero padding on every
        /// side.
        /// </summary>
        private Android.Widget.LinearLayout CreateGenericLinearLayout()
        {

            var genericLinearLayout = new Android.Widget.LinearLayout(ActivitySource);
            var widthPixels = ViewGroup.LayoutParams.MatchParent;
            var heightPixels = LayoutHelper.ConvertDIPsToPixels(80, Resources.DisplayMetrics);
            Android.Widget.LinearLayout.LayoutParams genericLayoutLayoutParams = new Android.Widget.LinearLayout.LayoutParams(widthPixels, heightPixels);
            genericLinearLayout.Orientation = Android.Widget.Orientation.Horizontal;
            var paddingNumber = LayoutHelper.ConvertDIPsToPixels(0, Resources.DisplayMetrics);
            var paddingNumberleft = LayoutHelper.ConvertDIPsToPixels(0, Resources.DisplayMetrics);
            var paddingNumberRight = LayoutHelper.ConvertDIPsToPixels(0, Resources.DisplayMetrics);
            var paddingNumberBottom = LayoutHelper.ConvertDIPsToPixels(0, Resources.DisplayMetrics);
            genericLinearLayout.SetPadding(paddingNumberleft, paddingNumber, paddingNumberRight, paddingNumberBottom);
            genericLinearLayout.LayoutParameters = genericLayoutLayoutParams;
            return genericLinearLayout;
        }

        private TripNews BuildTripNew()
        {
            string tripCode = SharedPreferencesHelper.Get(SessionKeys.TripExternalCode);
            string tripDriverName = SharedPreferencesHelper.Get(SessionKeys.DriverName);
            string tripUserName = SharedPreferencesHelper.Get(SessionKeys.UserName);
            var date = DateTime.UtcNow;
            TripNews tripNews = new TripNews();
            // Holds the formatted UTC time text from ToString under the current culture, not a
            // tick count.
            tripNews.DateTimeTicks = date.ToString();
            // Joins trip code, driver name and user name with hyphens. For example, T100, driver
            // and user1 give "T100-driver-user1", and a missing value leaves an empty segment.
            tripNews.EventValue = tripCode + '-' + tripDriverName + '-' + tripUserName;
            tripNews.EventTypeId = SelectedEventTypeId;
            tripNews.VehicleName = VehicleName;
            tripNews.UserName = tripUserName;
            return tripNews;
        }
    }
}
