/*
 * Fragment that shows one trip's metrics in a horizontal strip next to a floating score button,
 * whose tint follows the configured score levels. The host activity must implement
 * IFragmentListener. The constructor stores the summary and the score settings, sorted from
 * highest threshold to lowest, and also serializes both into Arguments, so the parameterless
 * constructor plus OnCreate can rebuild them. OnCreateView finds the views, fills them through
 * InitializeOptions and then calls OnFragmentCreated, so setters that touch views only show their
 * effect after that. Tapping the button slides a layout in, which hides again after
 * TimeForHideSlide seconds.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content.Res;
using Android.Animation;
using Android.Views.Animations;
using Fenrevo.Prisarix.MobileApps.TripTracker.CustomEnum;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.TripSummaryViewerControl
{
    public class TripSummaryViewer : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Tags that SetMetricsTextColor matches to tell title TextViews from value TextViews. The
        /// layout's labels need these tags to be recoloured.
        /// </summary>
        private const string TEXTVIEW_TAG_TITLE = "lblTitle";
        private const string TEXTVIEW_TAG_VALUE = "lblValue";

        private const string BACKGROUND_COLOR_DEFAULT = "#FFFFFF";

        private const string METRICS_TITLE_TEXT_COLOR_DEFAULT = "#000000";
        private const string METRICS_TEXT_COLOR_DEFAULT = "#000000";
        /// <summary>
        /// Also the trip-time text that the TripSummary getter treats as meaning no trip data.
        /// </summary>
        private const string METRICS_TEXT_DEFAULT = "0";

        private const string SCORE_BUTTON_BACKGRUOND_COLOR_DEFAULT = "#0066FF";
        private const double SCORE_TEXT_DEFAULT = 0;
        private const string SCORE_TEXT_COLOR_DEFAULT = "#000000";

        /// <summary>
        /// Seconds the slide stays visible. TimeForHideSlide falls back to this value when unset.
        /// </summary>
        private const int TIME_FOR_HIDE_SLIDE = 10;

        /// <summary>
        /// Set by the first constructor, or in OnCreate after the system recreated the fragment.
        /// OnCreate uses its being null to tell those two cases apart.
        /// </summary>
        private IFragmentListener FragmentListener;

        private Android.App.Activity ActivityContext;

        private LinearLayout LayoutAnim;

        private Button BtnFloating;

        private HorizontalScrollView HorizontalScroll;

        private TextView TraveledDistanceTitle;
        private TextView TraveledDistanceValue;

        private TextView TripTimeTitle;
        private TextView TripTimeValue;

        private TextView AbruptAccelerationsTitle;
        private TextView AbruptAccelerationsValue;

        private TextView AbruptBrakingsTitle;
        private TextView AbruptBrakingsValue;

        private TextView SpeedingsTitle;
        private TextView SpeedingsValue;

        private TextView IdleLogsTitle;
        private TextView IdleLogsValue;

        private LinearLayout lyContent;

        /// <summary>
        /// True while the slide is shown. It changes only inside callbacks posted to mHandler.
        /// </summary>
        private bool ToggleButtonStatus;

        private int _TimeForHideSlide;
        private string _MetricsTitleTextColor;
        private string _MetricsTextColor;

        private TripSummary _TripSummary;
        private List<TripSummaryScoreLevelSetting> _TripSummaryScoreLevelSetting;

        /// <summary>
        /// Handler() with no looper argument binds to the thread that creates the fragment.
        /// ShowSlide and HideSlide run on pool threads and post all their view changes through it.
        /// </summary>
        private Handler mHandler = new Handler();

        #region Properties

        public string ScoreButtonBackground
        {
            // Returns the string form of the tint list, not the hex string given to the setter.
            get { return BtnFloating.BackgroundTintList.ToString(); }
            private set
            {
                // An empty value, which GetSummaryScoreLevelColor returns when no level matches,
                // leaves the tint unchanged. A call made before the button exists also changes
                // nothing.
                if (!string.IsNullOrEmpty(value) && BtnFloating != null)
                {
                    Android.Graphics.Color c = Android.Graphics.Color.ParseColor(value);
                    BtnFloating.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(c);
                }
            }
        }

        public int TimeForHideSlide
        {
            get
            {
                // 0 counts as unset, so both a never-set value and an explicit 0 give 10 seconds.
                if (_TimeForHideSlide.Equals(0))
                {
                    _TimeForHideSlide = TIME_FOR_HIDE_SLIDE;
                }
                return _TimeForHideSlide;
            }
            set { _TimeForHideSlide = value; }
        }

        public string BackgroundColor
        {
            get { return HorizontalScroll.BackgroundTintList.ToString(); }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // ParseColor runs before the null check, so a malformed value throws even
                    // before the view exists.
                    Android.Graphics.Color c = Android.Graphics.Color.ParseColor(value);

                    if (HorizontalScroll != null)
                    {
                        HorizontalScroll.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(c);
                    }
                }
            }
        }

        public string MetricsTitleTextColor
        {
            get { return _MetricsTitleTextColor; }
            set
            {
                // Recolours TextViews tagged lblTitle. If set before OnCreateView, the value is
                // only stored, because SetMetricsTextColor needs the scroll view.
                if (!string.IsNullOrEmpty(value))
                {
                    _MetricsTitleTextColor = value;
                    SetMetricsTextColor(value, TEXTVIEW_TAG_TITLE);
                }
            }
        }

        public string MetricsTextColor
        {
            get { return _MetricsTextColor; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _MetricsTextColor = value;
                    // Same as MetricsTitleTextColor, for TextViews tagged lblValue.
                    SetMetricsTextColor(value, TEXTVIEW_TAG_VALUE);
                }
            }
        }

        public double ScoreText
        {
            get
            {
                double scoreValue;
                // Text that doesn't parse yields 0.
                Double.TryParse(BtnFloating.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out scoreValue);
                return scoreValue;
            }
            set
            {
                if (BtnFloating != null)
                {
                    // The Excellent level's threshold is the cap. The value is rounded to one
                    // decimal with banker's rounding and then kept between 0 and that cap: with a
                    // cap of 5, 4.25 shows as 4.2, 7 as 5 and -1 as 0.
                    double scoreValueMax = TripSummaryScoreLevelSetting.FirstOrDefault(x => x.TripSummaryScoreLevel == TripSummaryScoreLevel.Excellent).ThersholdValue;
                    value = Math.Round(value, 1, MidpointRounding.ToEven);
                    
                    if (value > scoreValueMax)
                    {
                        value = scoreValueMax;
                    }

                    if (value < 0)
                    {
                        value = 0;
                    }

                    BtnFloating.Text = value.ToString(CultureInfo.InvariantCulture);
                }

                // The colour is chosen from the clamped value. Before OnCreateView the button is
                // null, and this setter changes nothing visible.
                ScoreButtonBackground = GetSummaryScoreLevelColor(value);
            }
        }

        public string ScoreTextColor
        {
            get { return BtnFloating.TextColors.ToString(); }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    Android.Graphics.Color c = Android.Graphics.Color.ParseColor(value);
                    if (BtnFloating != null)
                    {
                        BtnFloating.SetTextColor(c);
                    }
                }
            }
        }

        public TripSummary TripSummary
        {
            get
            {
                // Reads the summary back from the value TextViews. Text that doesn't parse counts
                // as 0.
                Int32.TryParse(TraveledDistanceValue.Text, out int traveledDistance);
                Int32.TryParse(AbruptAccelerationsValue.Text, out int abruptAccelerations);
                Int32.TryParse(AbruptBrakingsValue.Text, out int abruptBrakings);
                Int32.TryParse(SpeedingsValue.Text, out int speedings);
                Int32.TryParse(IdleLogsValue.Text, out int idleLogs);
                string tripTimeText = TripTimeValue.Text;

                // Values are copied into the stored summary only when the trip time isn't "0" and
                // the distance isn't zero. A displayed distance of 0, for example, returns the
                // stored summary unchanged.
                if (!tripTimeText.Equals(METRICS_TEXT_DEFAULT) && !traveledDistance.Equals(0))
                {
                    _TripSummary.TraveledDistance = traveledDistance;
                    _TripSummary.TripTimeText = tripTimeText;
                    _TripSummary.AbruptAccelerations = abruptAccelerations;
                    _TripSummary.AbruptBrakings = abruptBrakings;
                    _TripSummary.Speedings = speedings;
                    _TripSummary.IdleLogs = idleLogs;
                }
                return _TripSummary;
            }
            set
            {
                if (value != null)
                {
                    // A null value is ignored. Before OnCreateView the TextViews are null, so only
                    // the stored summary changes, and InitializeOptions shows it later.
                    _TripSummary = value;

                    if (TraveledDistanceValue != null)
                    {
                        TraveledDistanceValue.Text = value.TraveledDistance.ToString();
                        TripTimeValue.Text = value.TripTimeText;
                        AbruptAccelerationsValue.Text = value.AbruptAccelerations.ToString();
                        AbruptBrakingsValue.Text = value.AbruptBrakings.ToString();
                        SpeedingsValue.Text = value.Speedings.ToString();
                        IdleLogsValue.Text = value.IdleLogs.ToString();
                    }
                }
            }
        }

        public List<TripSummaryScoreLevelSetting> TripSummaryScoreLevelSetting
        {
            get
            {
                return _TripSummaryScoreLevelSetting;
            }
            set
            {
                _TripSummaryScoreLevelSetting = value;
            }
        }

        #endregion

        /// <summary>
        /// Needs an activity that implements IFragmentListener, and throws NotImplementedException
        /// otherwise.
        /// </summary>
        public TripSummaryViewer(Activity context, TripSummary tripSummary, IEnumerable<TripSummaryScoreLevelSetting> tripSummaryScoreLevelSetting)
        {
            if (context is IFragmentListener)
            {
                FragmentListener = context as IFragmentListener;
                ActivityContext = context;

                TripSummary = tripSummary ?? throw new ArgumentNullException("tripSummary", "La información de resumen no puede ser nula");
                // Sorted from highest threshold to lowest. GetSummaryScoreLevelColor relies on
                // this order.
                TripSummaryScoreLevelSetting = tripSummaryScoreLevelSetting.OrderByDescending(ts => ts.ThersholdValue).ToList()
                                               ?? throw new ArgumentNullException("tripSummaryScoreLevelSetting", "La configuración para la puntuación del resumen no puede estar vacía");
                // Kept in the arguments too, so the fragment the system recreates after a process
                // restore shows the same summary.
                Arguments = new Bundle();
                Arguments.PutString(nameof(TripSummary), JsonHelper.Serialize(tripSummary));
                Arguments.PutString(nameof(TripSummaryScoreLevelSetting), JsonHelper.Serialize(TripSummaryScoreLevelSetting));
            }
            else
            {
                throw new NotImplementedException("context debe implementrar la interfaz IFragmentListener");
            }
        }

        /// <summary>
        /// Used by the system to recreate the fragment; OnCreate then takes the host from the
        /// attached activity and the summary from the arguments.
        /// </summary>
        public TripSummaryViewer()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // FragmentListener is null only when the parameterless constructor was used. In that
            // case the listener comes from the attached activity, and the summary and settings
            // come from Arguments.
            if (FragmentListener == null)
            {
                FragmentListener = Activity as IFragmentListener;
                _TripSummary = JsonHelper.Deserialize<TripSummary>(Arguments.GetString(nameof(TripSummary)));
                TripSummaryScoreLevelSetting = JsonHelper.Deserialize<List<TripSummaryScoreLevelSetting>>(Arguments.GetString(nameof(TripSummaryScoreLevelSetting)));
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnSaveInstanceState(savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.fragment_trip_summary_viewer, container, false);
            BtnFloating = (Button)view.FindViewById(Resource.Id.btnFloating);
            LayoutAnim = (LinearLayout)view.FindViewById(Resource.Id.layoutAnim);
            HorizontalScroll = (HorizontalScrollView)view.FindViewById(Resource.Id.horizontalScroll);
            TraveledDistanceTitle = (TextView)view.FindViewById(Resource.Id.lblTraveledDistanceTitle);
            TraveledDistanceValue = (TextView)view.FindViewById(Resource.Id.lblTraveledDistanceValue);
            TripTimeTitle = (TextView)view.FindViewById(Resource.Id.lblTripTimeTitle);
            TripTimeValue = (TextView)view.FindViewById(Resource.Id.lblTripTimeValue);
            AbruptAccelerationsTitle = (TextView)view.FindViewById(Resource.Id.lblAbruptAccelerationsTitle);
            AbruptAccelerationsValue = (TextView)view.FindViewById(Resource.Id.lblAbruptAccelerationsValue);
            AbruptBrakingsTitle = (TextView)view.FindViewById(Resource.Id.lblAbruptBrakingsTitle);
            AbruptBrakingsValue = (TextView)view.FindViewById(Resource.Id.lblAbruptBrakingsValue);
            SpeedingsTitle = (TextView)view.FindViewById(Resource.Id.lblSpeedingsTitle);
            SpeedingsValue = (TextView)view.FindViewById(Resource.Id.lblSpeedingsValue);
            IdleLogsTitle = (TextView)view.FindViewById(Resource.Id.lblIdleLogsTitle);
            IdleLogsValue = (TextView)view.FindViewById(Resource.Id.lblIdleLogsValue);
            lyContent = (LinearLayout)view.FindViewById(Resource.Id.lyContent);

            // The click handler is added each time a view is created. ToggleButtonStatus starts
            // false, so the first tap shows the slide.
            BtnFloating.Click += Fab_Click1;
            ToggleButtonStatus = false;

            InitializeOptions();

            // Called after the views are filled, so the listener can set colours and the score
            // through the properties.
            FragmentListener.OnFragmentCreated(this);
            return view;
        }

        private void InitializeOptions()
        {
            // Goes through the TripSummary getter, which may first copy values already shown in
            // the TextViews into the stored summary.
            var tripSummary = this.TripSummary;

            TraveledDistanceValue.Text = tripSummary.TraveledDistance.ToString();
            TripTimeValue.Text = tripSummary.TripTimeText;
            AbruptAccelerationsValue.Text = tripSummary.AbruptAccelerations.ToString();
            AbruptBrakingsValue.Text = tripSummary.AbruptBrakings.ToString();
            SpeedingsValue.Text = tripSummary.Speedings.ToString();
            IdleLogsValue.Text = tripSummary.IdleLogs.ToString();

            // Rewrites the button text with its own parsed value, so non-numeric text becomes "0".
            // No score tint is chosen here.
            BtnFloating.Text = ScoreText.ToString(CultureInfo.InvariantCulture);
            // The text colour and both tints go back to their defaults, so colours set through the
            // properties are undone by Refresh.
            BtnFloating.SetTextColor(Android.Graphics.Color.ParseColor(METRICS_TITLE_TEXT_COLOR_DEFAULT));

            HorizontalScroll.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.ParseColor(BACKGROUND_COLOR_DEFAULT));
            BtnFloating.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.ParseColor(SCORE_BUTTON_BACKGRUOND_COLOR_DEFAULT));
        }

        /// <summary>
        /// Walks the settings from highest threshold to lowest and keeps the last one whose
        /// threshold is at or above the score, which is the lowest such level. With thresholds 5, 4
        /// and 3, a score of 3.6 passes 5 and 4 and gets the colour of 4. A score above every
        /// threshold gets an empty string.
        /// </summary>
        private string GetSummaryScoreLevelColor(double scoreText)
        {
            string backgroundColor = string.Empty;
            foreach (TripSummaryScoreLevelSetting tripSummaryScoreLevelSetting in this.TripSummaryScoreLevelSetting)
            {
                if (scoreText <= tripSummaryScoreLevelSetting.ThersholdValue)
                {
                    backgroundColor = tripSummaryScoreLevelSetting.BackgroundColor;
                }
            }
            return backgroundColor;
        }

        /// <summary>
        /// The first tap shows the slide, and a tap while it is shown hides it.
        /// </summary>
        private async void Fab_Click1(object sender, EventArgs e)
        {
            if (!ToggleButtonStatus)
            {
                await ShowSlide();
            }
            else
            {
                await HideSlide();
            }
        }

        /// <summary>
        /// The show step is posted to mHandler. The pool thread then waits TimeForHideSlide seconds
        /// and hides the slide, even if a tap has already hidden it.
        /// </summary>
        private async Task ShowSlide()
        {
            await Task.Run(async () => 
            {
                mHandler.Post(() => 
                {
                    ToggleButtonStatus = true;
                    LayoutAnim.Visibility = ViewStates.Visible;
                    LayoutAnim.Alpha = 0.0f;
                    // Starts 60 px to the right and transparent, then slides to 0 and fades in
                    // over 1000 ms.
                    LayoutAnim.TranslationX = 60;
                    LayoutAnim.Animate().TranslationX(0.0f).Alpha(1.0f).SetDuration(1000).Start();
                });
                await Task.Delay(TimeSpan.FromSeconds(TimeForHideSlide));
                // Blocks until HideSlide has posted its step, so this task and the awaiting click
                // handler finish only after the hide is queued.
                HideSlide().Wait();
            });
        }

        /// <summary>
        /// Slides 100 px to the right and fades to transparent over 1000 ms. Visibility stays
        /// Visible.
        /// </summary>
        private async Task HideSlide()
        {
            await Task.Run(() => 
            {
                mHandler.Post(() => 
                {
                    ToggleButtonStatus = false;
                    LayoutAnim.Animate().TranslationX(100.0f).Alpha(0.0f).SetDuration(1000).Start();
                });
            });
        }

        /// <summary>
        /// Rebuilds the display through InitializeOptions, which also resets the score text colour
        /// and both tints to their defaults.
        /// </summary>
        public void Refresh()
        {
            InitializeOptions();
        }

        /// <summary>
        /// Walks three levels: the scroll view's LinearLayout children, their LinearLayout
        /// children, and the TextViews inside those. Only TextViews at that depth whose Tag equals
        /// textViewTag get the colour.
        /// </summary>
        private void SetMetricsTextColor (string colorHex, string textViewTag)
        {
            if (!string.IsNullOrEmpty(colorHex) && HorizontalScroll != null)
            {
                int nbMetricsLayout = HorizontalScroll.ChildCount;
                for (int i = 0; i < nbMetricsLayout; i++)
                {
                    View v = HorizontalScroll.GetChildAt(i);

                    if (v is LinearLayout)
                    {
                        LinearLayout mainLayout = v as LinearLayout;

                        for (int j = 0; j < mainLayout.ChildCount; j++)
                        {
                            View subLayout = mainLayout.GetChildAt(j);
                            
                            if (subLayout is LinearLayout)
                            {
                                LinearLayout linearLayout = subLayout as LinearLayout;

                                for (int h = 0; h < linearLayout.ChildCount; h++)
                                {
                                    View child = linearLayout.GetChildAt(h);
                                    
                                    if (child is TextView)
                                    {
                                        TextView textView = child as TextView;
                                        if (textView.Tag.Equals(textViewTag))
                                        {
                                            textView.SetTextColor(Android.Graphics.Color.ParseColor(colorHex));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }
        }
    }
}
