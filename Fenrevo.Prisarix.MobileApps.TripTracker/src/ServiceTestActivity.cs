/*
 * Collects a service-test form for the trip selected in the session, stores it as JSON in the
 * local form buffer, and then returns to the trip-scales screen. OnCreate checks for a trip id and
 * then runs InitilizeComponents, which binds the views, fills the driver, plate and trip labels,
 * loads both spinners and wires the handlers. The performed switch unlocks the secondary switches,
 * and each of those unlocks its own text fields. The send button runs IsValidInfo and shows a
 * confirm dialog whose positive button reaches OnClick and then SaveFormData. SaveFormData uses
 * BuildFormData to read every control and the session values into a ServiceTest, and its success
 * alert runs AlertAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.TripTracker.Fragments;
using Fenrevo.Prisarix.MobileApps.Utils;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using System.Globalization;
using Android.Locations;
using Android.Provider;
using Android.Views.InputMethods;
using Google.Android.Material.TextField;
using System.Linq.Expressions;
using Xamarin.Essentials;
using static Android.Provider.Settings;
using AndroidX.Core.Content;
using Akamud.Numericedittext;
using Java.Util;
using Fenrevo.Prisarix.MobileApps.AppFacade;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
	[Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
	public class ServiceTestActivity : Activity, IDialogInterfaceOnClickListener, Android.Locations.ILocationListener
	{
		/// <summary>
		/// Taken from the application context when the activity is constructed; AlertAction passes
		/// it to GeoInfoHelper.RemoveUpdates together with this listener.
		/// </summary>
		private Android.Locations.LocationManager locationManager = Android.App.Application.Context.GetSystemService(Context.LocationService) as Android.Locations.LocationManager;
		/// <summary>
		/// Data source id passed to DataFormFieldListItemRepository.GetFormFieldDataSourceListItems
		/// to load the service type spinner items.
		/// </summary>
		private readonly int SERVICE_TYPE_DATA_SOURCE_ID = 477;
		/// <summary>
		/// Data source id for the operational news list, which is handed to the
		/// _ServiceTestOperationalNews dialog and not bound to a spinner.
		/// </summary>
		private readonly int OPERATIONAL_NEWS_DATA_SOURCE_ID = 663;
		/// <summary>
		/// Gives a 14-digit timestamp key for the form's RowKey, so two saves within the same
		/// second produce the same key.
		/// </summary>
		private readonly string DATE_FORMAT = "yyyyMMddHHmmss";
		private const int DEFAULT_VALUE = 0;
		/// <summary>
		/// Inserted at index 0 of both spinner lists, so position 0 always means nothing selected
		/// and every real item sits one position later.
		/// </summary>
		private DropDownListItem DefaultItem = new DropDownListItem { Key = 0, Value = "Seleccione." };
		/// <summary>
		/// Written both as FormId and, as text, as Partitionkey of each saved FormDataInfo.
		/// </summary>
		private int FormId { get { return 16; } }
		/// <summary>
		/// These session-backed properties read SharedPreferences under "SessionData" on every
		/// access, so they always return the current stored value.
		/// </summary>
		public int VehicleId { get { return SharedPreferencesHelper.GetInt(SessionKeys.VehicleId, "SessionData"); } }
		public string UserToken { get { return SharedPreferencesHelper.Get(SessionKeys.UserToken, "SessionData"); } }
		/// <summary>
		/// Updated only by OnLocationChanged; nothing in this class reads them back.
		/// </summary>
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		/// <summary>
		/// Set by the customer spinner handler from the sorted trip-scale list and copied into
		/// TripScaleId when the JSON is built; it stays 0 if no customer was chosen.
		/// </summary>
		public int TripScalePointId { get; set; }
		public string TripScaleName { get; set; }
		public string DriverName { get; set; }
		public string DriverDocument { get; set; }
		public int TripId { get; set; }
		public DateTime SaveDate { get; set; }
		/// <summary>
		/// Filled by GetTripsInfo with the trip's scales and used only to build TripScalesCustomer,
		/// so GetTripsInfo must run before that property is first read.
		/// </summary>
		private IEnumerable<TripScale> TripScales;
		public List<DropDownListItem> CustomerScalesDatasource = new List<DropDownListItem>();
		private List<DropDownListItem> ServiceTypeDatasource = new List<DropDownListItem>();
		private List<DropDownListItem> OperationalNewDatasource = new List<DropDownListItem>();
		TripScalesRepository _TripScalesRepository = null;
		/// <summary>
		/// Created on first use with the database path held in the session at that moment; later
		/// accesses reuse the same instance even if the path changes.
		/// </summary>
		public TripScalesRepository TripScalesRepository { get { if (_TripScalesRepository == null) { _TripScalesRepository = new TripScalesRepository(DatabasePath); } return _TripScalesRepository; } }

		[ThreadStatic]
		FormDataRepository _FormDataRepository = null;
		public FormDataRepository FormDataRepository { get { if (_FormDataRepository == null) { _FormDataRepository = new FormDataRepository(DatabasePath); } return _FormDataRepository; } }
		/// <summary>
		/// Every repository and PrisarixMobileContext in this class opens this path.
		/// </summary>
		private string DatabasePath { get { return SharedPreferencesHelper.Get(SessionKeys.DatabasePath, "SessionData"); } }
		[ThreadStatic]
		TripInfoRepository _TripInfoRepository = null;
		public TripInfoRepository TripInfoRepository { get { if (_TripInfoRepository == null) { _TripInfoRepository = new TripInfoRepository(DatabasePath); } return _TripInfoRepository; } }
		PrisarixServiceClient _PrisarixServiceClient = null;
		private PrisarixServiceClient PrisarixServiceClient { get { if (_PrisarixServiceClient == null) { _PrisarixServiceClient = new PrisarixServiceClient(); } return _PrisarixServiceClient; } }
		public List<DropDownListItem> tripScales;
		/// <summary>
		/// Projects each trip scale to a drop-down item keyed by CheckPointId and caches the
		/// result, so later changes to TripScales are not reflected.
		/// </summary>
		public List<DropDownListItem> TripScalesCustomer
		{
			get
			{
				// Select on a null TripScales would throw, which is why InitilizeComponents calls
				// GetTripsInfo before GetValuesDropDownList.
				if (tripScales == null)
					tripScales = TripScales.Select(s => new DropDownListItem { Key = s.CheckPointId, Value = s.CheckPointName }).ToList();
				return tripScales;
			}
		}
		public int ApplicationId { get { return SharedPreferencesHelper.GetInt(SessionKeys.ApplicationId, "SessionData"); } }
		DataFormFieldListItemRepository _DataFormFieldListItemRepository = null;
		public DataFormFieldListItemRepository DataFormFieldListItemRepository { get { if (_DataFormFieldListItemRepository == null) { _DataFormFieldListItemRepository = new DataFormFieldListItemRepository(DatabasePath); } return _DataFormFieldListItemRepository; } }
		private string SelectedTripId { get { return SharedPreferencesHelper.Get(SessionKeys.SelectedTripId, "SessionData"); } }
		private string TripExternalCode { get { return SharedPreferencesHelper.Get(SessionKeys.TripExternalCode, "SessionData"); } }
		/// <summary>
		/// Kept in the session store rather than a field; it is cleared in InitilizeComponents, and
		/// BuildFormData reads whatever value is stored when the form is saved.
		/// </summary>
		private string OperationalNewsSelected
		{
			get
			{
				return SharedPreferencesHelper.Get(SessionKeys.ServiceTestOperationalNews, "SessionData");
			}
			set
			{
				SharedPreferencesHelper.Add(SessionKeys.ServiceTestOperationalNews, value, "SessionData");
			}
		}
		/// <summary>
		/// Copied from TripScalePointId in BuildFormData just before serialization.
		/// </summary>
		private int TripScaleId { get; set; }
		TextView lblDriverNameValue, lblVehiclePlateValue, lblTripIdValue;
		Spinner ddlServiceType, ddlCustomerTripScale;
		SwitchCompat swServicePerformed, swNightService, swWeekendService, swLoadedVehicle, swServiceWaited, swServiceWithStairs,
			swCashReceived, swForkliftContracted, swUseWrap, swServiceWithAuxiliars, swExternalAuxiliarsPayed, swToolsAndTeamsUsed, swAdditionalCosts;
		EditText txtRealWeight, txtServiceWaitedTime, txtServiceStairsNumber;
		NumericEditText txtCashQuantity, txtForkliftCost;
		EditText txtUseWrapQuantity, txtAuxiliarsQuantity, txtExternalAuxiliarsNumber;
		NumericEditText txtExternalAuxiliarsCost;
		EditText txtToolsAndTeamsUsedDetail, txtAdditionalCostsDetails;
		NumericEditText txtAdditionalCostsValue;
		EditText txtComment;
		Button btnServiceTestOperationalNews;
		Button btnSendAndSaveData;
		/// <summary>
		/// Closes at once with a toast when the session holds no usable trip id; otherwise the
		/// whole form is initialised.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.fragment_serviceTest);

			if (HasTripId())
			{
				InitilizeComponents();
			}
			else
			{
				LayoutHelper.ShowToast(this, "Debe seleccionar un viaje.");
				Finish();
			}
		}

		/// <summary>
		/// Returns false for an empty or null stored id, and for "0"; a non-numeric value makes
		/// Convert.ToInt32 throw. TripId is assigned as a side effect and later used by
		/// GetTripsInfo.
		/// </summary>
		private bool HasTripId()
		{
			bool result = false;
			if (!string.IsNullOrEmpty(SelectedTripId))
			{
				TripId = Convert.ToInt32(SelectedTripId, CultureInfo.InvariantCulture);
				if (TripId != 0)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// The order matters here: views are bound first, the trip scales are loaded before the
		/// customer spinner is built, and the secondary inputs start disabled and cleared until the
		/// performed switch is turned on.
		/// </summary>
		private void InitilizeComponents()
		{
			InitilizeInputs();
			GetTripsInfo();
			GetVehicleInfo();
			GetServiceTypeDataSource();
			GetOperationalNewsDataSource();
			GetValuesDropDownList();
			// Passing false also unchecks every secondary switch and empties every text field.
			EnabledOrDisabledInputs(false);
			ddlCustomerTripScale.ItemSelected += DdlCustomerTripScale_ItemSelected;

			btnSendAndSaveData.Click += BtnSendAndSaveData_Click;
			swServicePerformed.Click += SwServicePerformed_Click;
			btnServiceTestOperationalNews.Click += BtnServiceTestOperationalNews_Click;
			// Clears any operational news left in the session by an earlier form, so a new form
			// starts without selections.
			OperationalNewsSelected = string.Empty;
		}

		private void InitilizeInputs()
		{
			lblDriverNameValue = FindViewById<TextView>(Resource.Id.lblServiceTestDriverNameValue);
			lblVehiclePlateValue = FindViewById<TextView>(Resource.Id.lblServiceTestVehiclePlateValue);
			lblTripIdValue = FindViewById<TextView>(Resource.Id.lblServiceTestTripIdValue);
			ddlServiceType = FindViewById<Spinner>(Resource.Id.ddlServiceType);
			ddlCustomerTripScale = FindViewById<Spinner>(Resource.Id.ddlServiceTestCustomer);
			swServicePerformed = FindViewById<SwitchCompat>(Resource.Id.swServiceTestServicePerformed);
			swNightService = FindViewById<SwitchCompat>(Resource.Id.swServiceTestNightService);
			swWeekendService = FindViewById<SwitchCompat>(Resource.Id.swServiceTestWeekendService);
			swLoadedVehicle = FindViewById<SwitchCompat>(Resource.Id.swServiceTestLoadedVehicle);
			swServiceWaited = FindViewById<SwitchCompat>(Resource.Id.swServiceTestServiceWaited);
			swServiceWithStairs = FindViewById<SwitchCompat>(Resource.Id.swServiceTestServiceWithStairs);
			swCashReceived = FindViewById<SwitchCompat>(Resource.Id.swServiceTestCashReceived);
			swForkliftContracted = FindViewById<SwitchCompat>(Resource.Id.swServiceTestForkliftContracted);
			swUseWrap = FindViewById<SwitchCompat>(Resource.Id.swServiceTestUseWrap);
			swServiceWithAuxiliars = FindViewById<SwitchCompat>(Resource.Id.swServiceTestServiceWithAuxiliars);
			swExternalAuxiliarsPayed = FindViewById<SwitchCompat>(Resource.Id.swServiceTestExternalAuxiliarsPayed);
			swToolsAndTeamsUsed = FindViewById<SwitchCompat>(Resource.Id.swServiceTestToolsAndTeamsUsed);
			swAdditionalCosts = FindViewById<SwitchCompat>(Resource.Id.swServiceTestAdditionalCosts);
			txtRealWeight = FindViewById<EditText>(Resource.Id.txtServiceTestRealWeight);
			txtServiceWaitedTime = FindViewById<EditText>(Resource.Id.txtServiceTestServiceWaitedTime);
			txtServiceStairsNumber = FindViewById<EditText>(Resource.Id.txtServiceTestServiceStairsNumber);
			txtCashQuantity = FindViewById<NumericEditText>(Resource.Id.txtServiceTestCashQuantity);
			txtForkliftCost = FindViewById<NumericEditText>(Resource.Id.txtServiceTestForkliftCost);
			txtUseWrapQuantity = FindViewById<EditText>(Resource.Id.txtServiceTestUseWrapQuantity);
			txtAuxiliarsQuantity = FindViewById<EditText>(Resource.Id.txtServiceTestAuxiliarsQuantity);
			txtExternalAuxiliarsNumber = FindViewById<EditText>(Resource.Id.txtServiceTestExternalAuxiliarsNumber);
			txtExternalAuxiliarsCost = FindViewById<NumericEditText>(Resource.Id.txtServiceTestExternalAuxiliarsCost);
			txtToolsAndTeamsUsedDetail = FindViewById<EditText>(Resource.Id.txtServiceTestToolsAndTeamsUsedDetail);
			txtAdditionalCostsDetails = FindViewById<EditText>(Resource.Id.txtServiceTestAdditionalCostsDetails);
			txtAdditionalCostsValue = FindViewById<NumericEditText>(Resource.Id.txtServiceTestAdditionalCostsValue);
			txtComment = FindViewById<EditText>(Resource.Id.txtServiceTestComment);
			btnServiceTestOperationalNews = FindViewById<Button>(Resource.Id.btnServiceTestOperationalNews);
			btnSendAndSaveData = FindViewById<Button>(Resource.Id.btnServiceTestSendSaveData);
		}

		/// <summary>
		/// Turning on the switch enables the secondary switches and subscribes their click
		/// handlers; turning it off disables and resets all of them through
		/// EnabledOrDisabledInputs.
		/// </summary>
		private void SwServicePerformed_Click(object sender, EventArgs e)
		{
			if (swServicePerformed.Checked)
			{
				EnabledOrDisabledInputs(true);

				// These subscriptions happen on each switch-on, and no matching unsubscription
				// appears in this class.
				swServiceWaited.Click += SwServiceWaited_Click;
				swServiceWithStairs.Click += SwServiceWithStairs_Click;
				swCashReceived.Click += SwCashReceived_Click;
				swForkliftContracted.Click += SwForkliftContracted_Click;
				swUseWrap.Click += SwUseWrap_Click;
				swServiceWithAuxiliars.Click += SwServiceWithAuxiliars_Click;
				swExternalAuxiliarsPayed.Click += SwExternalAuxiliarsPayed_Click;
				swToolsAndTeamsUsed.Click += SwToolsAndTeamsUsed_Click;
				swAdditionalCosts.Click += SwAdditionalCosts_Click;
			}
			else
			{
				EnabledOrDisabledInputs(false);
			}
		}

		/// <summary>
		/// Switch enabled state follows status, but every dependent text field except the real
		/// weight is disabled in both cases; those fields are enabled only by their own switch
		/// handlers.
		/// </summary>
		private void EnabledOrDisabledInputs(bool status)
		{
			swNightService.Enabled = status;
			swWeekendService.Enabled = status;
			swLoadedVehicle.Enabled = status;
			swServiceWaited.Enabled = status;
			swServiceWithStairs.Enabled = status;
			swCashReceived.Enabled = status;
			swForkliftContracted.Enabled = status;
			swUseWrap.Enabled = status;
			swServiceWithAuxiliars.Enabled = status;
			swExternalAuxiliarsPayed.Enabled = status;
			swToolsAndTeamsUsed.Enabled = status;
			swAdditionalCosts.Enabled = status;
			txtRealWeight.Enabled = status;
			txtServiceWaitedTime.Enabled = false;
			txtServiceStairsNumber.Enabled = false;
			txtCashQuantity.Enabled = false;
			txtForkliftCost.Enabled = false;
			txtUseWrapQuantity.Enabled = false;
			txtAuxiliarsQuantity.Enabled = false;
			txtExternalAuxiliarsNumber.Enabled = false;
			txtExternalAuxiliarsCost.Enabled = false;
			txtToolsAndTeamsUsedDetail.Enabled = false;
			txtAdditionalCostsDetails.Enabled = false;
			txtAdditionalCostsValue.Enabled = false;
			// Resetting happens only on disable, so turning the service back on keeps nothing from
			// before: all switches are unchecked and all fields empty.
			if (!status)
			{
				swNightService.Checked = status;
				swWeekendService.Checked = status;
				swLoadedVehicle.Checked = status;
				swServiceWaited.Checked = status;
				swServiceWithStairs.Checked = status;
				swCashReceived.Checked = status;
				swForkliftContracted.Checked = status;
				swUseWrap.Checked = status;
				swServiceWithAuxiliars.Checked = status;
				swExternalAuxiliarsPayed.Checked = status;
				swToolsAndTeamsUsed.Checked = status;
				swAdditionalCosts.Checked = status;
				txtRealWeight.Text = string.Empty;
				txtServiceWaitedTime.Text = string.Empty;
				txtServiceStairsNumber.Text = string.Empty;
				txtCashQuantity.Text = string.Empty;
				txtForkliftCost.Text = string.Empty;
				txtUseWrapQuantity.Text = string.Empty;
				txtAuxiliarsQuantity.Text = string.Empty;
				txtExternalAuxiliarsNumber.Text = string.Empty;
				txtExternalAuxiliarsCost.Text = string.Empty;
				txtToolsAndTeamsUsedDetail.Text = string.Empty;
				txtAdditionalCostsDetails.Text = string.Empty;
				txtAdditionalCostsValue.Text = string.Empty;
			}
		}

		/// <summary>
		/// Opens the operational news dialog, passing this activity and the list loaded from
		/// OPERATIONAL_NEWS_DATA_SOURCE_ID.
		/// </summary>
		private void BtnServiceTestOperationalNews_Click(object sender, EventArgs e)
		{
			_ServiceTestOperationalNews service = new _ServiceTestOperationalNews(this, OperationalNewDatasource);
		}

		/// <summary>
		/// Maps a spinner position to the trip scale behind it. The adapter shows the sorted list
		/// with DefaultItem at position 0, so the position is decremented and looked up in the list
		/// sorted the same way. For example, position 2 becomes index 1, the second customer
		/// alphabetically.
		/// </summary>
		private void DdlCustomerTripScale_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Restores the normal background of the service type spinner, which IsValidInfo may
			// have set to the error drawable.
			ddlServiceType.SetBackgroundResource(Resource.Drawable.rounded_textbox_10);

			// Position 0 is the placeholder item, so choosing it leaves the earlier
			// TripScalePointId and TripScaleName unchanged.
			int value = e.Position;
			if (value > 0)
			{
				value--;
				/*Ordenar alfabeticamente*/
				var listOrd = TripScalesCustomer.OrderBy(x => x.Value).ToList();

				// The OrderBy above must match the sort in GetValuesDropDownList; if the two sorts
				// differ, a position would map to a different customer.
				TripScalePointId = listOrd.ElementAt(value).Key;
				TripScaleName = listOrd.ElementAt(value).Value;
			}
		}

		/// <summary>
		/// Loads the trip's scales and trip record inside a single database context and fills the
		/// trip and driver labels; the labels are set only when the trip exists and has at least
		/// one scale.
		/// </summary>
		private TripInfo GetTripsInfo()
		{
			TripInfo tripInfo = null;

			using (var coreContext = new PrisarixMobileContext(DatabasePath))
			{
				// ToList loads the results while the context is still open, before the using block
				// disposes it.
				TripScales = TripScalesRepository.Search(ts => ts.TripId.Equals(TripId), coreContext).ToList();

				tripInfo = TripInfoRepository.Search(x => x.TripId == TripId, coreContext).FirstOrDefault();

				if (tripInfo != null && TripScales.Any())
				{
					lblTripIdValue.Text = tripInfo.ExternalCode;

					DriverName = SharedPreferencesHelper.Get(SessionKeys.DriverName, "SessionData");
					DriverDocument = tripInfo.DriverIdentification;
					// Displayed as name and document joined by a hyphen; the name comes from the
					// session and the document from the trip record.
					lblDriverNameValue.Text = DriverName + "-" + DriverDocument;
				}
			}
			return tripInfo;
		}

		/// <summary>
		/// Makes a remote call through PrisarixServiceClient during startup; the plate label keeps
		/// its layout text if no settings or no plate come back.
		/// </summary>
		private void GetVehicleInfo()
		{
			VehicleSettings vehicleSettings = PrisarixServiceClient.GetVehicleSettings(VehicleId, UserToken, ApplicationId);

			if (vehicleSettings != null && !string.IsNullOrEmpty(vehicleSettings.Plate))
			{
				lblVehiclePlateValue.Text = vehicleSettings.Plate;
			}
		}

		/// <summary>
		/// Appends to ServiceTypeDatasource, which GetValuesDropDownList then sorts, so this must
		/// run first.
		/// </summary>
		private void GetServiceTypeDataSource()
		{
			IEnumerable<DropDownListItem> items = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(SERVICE_TYPE_DATA_SOURCE_ID);
			if (items.Any())
			{
				ServiceTypeDatasource.AddRange(items);
			}
		}

		private void GetOperationalNewsDataSource()
		{
			IEnumerable<DropDownListItem> items = DataFormFieldListItemRepository.GetFormFieldDataSourceListItems(OPERATIONAL_NEWS_DATA_SOURCE_ID);

			if (items.Any())
			{
				OperationalNewDatasource.AddRange(items);
			}
		}

		/// <summary>
		/// Builds both spinner adapters from display values only; the keys stay in the C# lists, so
		/// later code maps positions back to those lists.
		/// </summary>
		private void GetValuesDropDownList()
		{
			// The sorted list replaces the field, and index 0 gets DefaultItem, which keeps
			// BuildFormData's ServiceTypeDatasource[position] lookup aligned with the adapter.
			ServiceTypeDatasource = ServiceTypeDatasource.OrderBy(x => x.Value).ToList();
			ServiceTypeDatasource.Insert(0, DefaultItem);

			ddlServiceType.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, ServiceTypeDatasource.Select(x => x.Value).ToList());

			List<DropDownListItem> items = null;
			// This local copy is sorted and given DefaultItem without touching the cached
			// TripScalesCustomer list, which the selection handler sorts again on its own.
			items = TripScalesCustomer;
			items = items.OrderBy(x => x.Value).ToList();
			items.Insert(0, DefaultItem);

			ddlCustomerTripScale.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, items.Select(x => x.Value).ToList());
		}

		/// <summary>
		/// Shows a confirm dialog with this activity as its listener, so a positive answer reaches
		/// OnClick and saves; a failed validation only shows an alert.
		/// </summary>
		private void BtnSendAndSaveData_Click(object sender, EventArgs e)
		{
			bool isValid = IsValidInfo(out string infoActivities);

			if (isValid)
			{
				// IsValidInfo only ever assigns an empty string to its message, so with the code
				// as it stands the data_will_be_sent confirmation is the one shown.
				if (!string.IsNullOrEmpty(infoActivities))
				{
					LayoutHelper.ShowConfirm(this, infoActivities,
													  this, null, GetString(Resource.String.app_name), "Aceptar", "Corregir");
				}
				else
				{
					LayoutHelper.ShowConfirm(this, GetString(Resource.String.data_will_be_sent), this, null,
                                         GetString(Resource.String.app_name), "Si", "No");
				}

			}
			else
			{
				LayoutHelper.ShowAlert(this, GetString(Resource.String.completeAllFields), "");
			}
		}

		/// <summary>
		/// Validates every rule and does not stop at the first failure, so all invalid inputs get
		/// the error look at once. Which rules apply depends on whether the service was performed.
		/// </summary>
		private bool IsValidInfo(out string errorMessage)
		{
			bool result = true;
			errorMessage = string.Empty;
			if (swServicePerformed.Checked)
			{
				// ArrayAdapter uses the position as the item id, so id 0 is the DefaultItem
				// placeholder, meaning nothing has been chosen.
				if (ddlServiceType.SelectedItemId.Equals(0))
				{
					ddlServiceType.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
					((TextView)ddlServiceType.SelectedView).Error = "Debe Seleccionar un tipo de servicio.";
					result = false;
				}
				if (ddlCustomerTripScale.SelectedItemId.Equals(0))
				{
					ddlCustomerTripScale.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
					((TextView)ddlCustomerTripScale.SelectedView).Error = "Debe Seleccionar un cliente.";
					result = false;
				}
				// The real weight must be present and non-zero; for example "0" or "0.0" fails,
				// while "12.5" passes.
				if (string.IsNullOrEmpty(txtRealWeight.Text))
				{
					txtRealWeight.Error = errorMessage;
					txtRealWeight.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
					result = false;
				}
				else if (Convert.ToDouble(txtRealWeight.Text).Equals(0))
				{
					txtRealWeight.Error = errorMessage;
					txtRealWeight.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
					result = false;
				}

				if (swServiceWaited.Enabled)
				{
					if (!string.IsNullOrEmpty(txtServiceWaitedTime.Text))
					{
						double waitedTime = Convert.ToDouble(txtServiceWaitedTime.Text);
						// Waiting time must be between 1 and 72, inclusive.
						if (waitedTime > 72)
						{
							txtServiceWaitedTime.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
						if (waitedTime < 1)
						{
							txtServiceWaitedTime.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
					}
				}

				if (swServiceWithStairs.Enabled)
				{
					if (!string.IsNullOrEmpty(txtServiceStairsNumber.Text))
					{
						int stairsValue = Convert.ToInt32(txtServiceStairsNumber.Text);
						if (stairsValue < 1)
						{
							txtServiceStairsNumber.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
					}
				}

				if (swUseWrap.Enabled)
				{
					if (!string.IsNullOrEmpty(txtUseWrapQuantity.Text))
					{
						double useWrap = Convert.ToDouble(txtUseWrapQuantity.Text);
						if (useWrap > 1000)
						{
							txtUseWrapQuantity.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
						if (useWrap < 1)
						{
							txtUseWrapQuantity.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
					}
				}

				if (swServiceWithAuxiliars.Enabled)
				{
					if (!string.IsNullOrEmpty(txtAuxiliarsQuantity.Text))
					{
						int auxiliaryValue = Convert.ToInt32(txtAuxiliarsQuantity.Text);
						if (auxiliaryValue > 40)
						{
							txtAuxiliarsQuantity.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
						if (auxiliaryValue < 1)
						{
							txtAuxiliarsQuantity.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
					}
				}

				if (swExternalAuxiliarsPayed.Enabled)
				{
					if (!string.IsNullOrEmpty(txtExternalAuxiliarsNumber.Text))
					{
						int externalAuxiliarsValue = Convert.ToInt32(txtExternalAuxiliarsNumber.Text);
						if (externalAuxiliarsValue > 40)
						{
							txtExternalAuxiliarsNumber.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
						if (externalAuxiliarsValue < 1)
						{
							txtExternalAuxiliarsNumber.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
							result = false;
						}
					}
				}
			}
			else
			{
				// When the service was not performed, both spinners must still be chosen and a
				// comment becomes mandatory in place of the weight and range checks.
				if (ddlServiceType.SelectedItemId.Equals(0))
				{
					ddlServiceType.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
					((TextView)ddlServiceType.SelectedView).Error = "Debe Seleccionar un tipo de servicio.";
					result = false;
				}
				if (ddlCustomerTripScale.SelectedItemId.Equals(0))
				{
					ddlCustomerTripScale.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
					((TextView)ddlCustomerTripScale.SelectedView).Error = "Debe Seleccionar un cliente.";
					result = false;
				}
				if (string.IsNullOrEmpty(txtComment.Text))
				{
					txtComment.Error = errorMessage;
					txtComment.SetBackgroundResource(Resource.Drawable.rounded_textbox_10_error);
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a FormDataInfo around the serialized form and stores it locally with status 0;
		/// any exception from building or saving is shown as an alert, and the activity stays open.
		/// </summary>
		private void SaveFormData()
		{
			string strMsgException = string.Empty;

			try
			{
				// The same local time gives both SaveDate and the RowKey, so the two stay
				// consistent.
				SaveDate = DateTimeUtil.GetLocalDateTime();
				FormDataInfo frmData = new FormDataInfo
				{
					FormId = FormId,
					Partitionkey = FormId.ToString(),
					RowKey = SaveDate.ToString(DATE_FORMAT),
					JsonFormData = BuildFormData(),
					SaveDate = SaveDate,
					StatusCode = 0,
					AuxValue1 = TripScaleName == null ? "Seleccione." : TripScaleName.ToString(),
					AuxValue2 = 0.ToString()
				};
				// Only the local repository write happens here; no network call is made.
				SaveFormDataInBuffer(frmData);
				// The alert's button runs AlertAction, which leaves this screen; strMsgException
				// is still empty at this point.
				LayoutHelper.ShowAlert(this, AlertAction, strMsgException, GetString(Resource.String.registerSaved));
			}
			catch (Exception ex)
			{
				// Shows the exception message; the form is not saved and the screen stays open so
				// the user can retry.
				LayoutHelper.ShowAlert(this, ex.Message, "");
			}
		}

		/// <summary>
		/// Reads every control at save time and serializes a ServiceTest to JSON. Empty numeric
		/// fields become 0, and the values from the session are read fresh here.
		/// </summary>
		private string BuildFormData()
		{
			// This is the CheckPointId of the customer chosen in the spinner, set by the
			// selection handler.
			TripScaleId = TripScalePointId;
			string strJson = string.Empty;
			// The service type key is looked up by position in the same list that backs the
			// adapter, so position 0 gives the placeholder key 0; the customer is stored by its
			// display text.
			ServiceTest serviceTestModel = new ServiceTest
			{
				DriverFullName = lblDriverNameValue.Text,
				VehiclePlate = lblVehiclePlateValue.Text,
				ServiceType = ServiceTypeDatasource[ddlServiceType.SelectedItemPosition].Key.ToString(),
				CustomerTripScale = ddlCustomerTripScale.SelectedItem.ToString(),
				ServicePerformed = swServicePerformed.Checked,
				RealWeight = txtRealWeight.Text != "" ? Convert.ToDouble(txtRealWeight.Text) : 0,
				NightService = swNightService.Checked,
				WeekendService = swWeekendService.Checked,
				LoadedVehicle = swLoadedVehicle.Checked,
				ServiceWaited = swServiceWaited.Checked,
				ServiceWaitedTime = txtServiceWaitedTime.Text !="" ? Convert.ToDouble(txtServiceWaitedTime.Text) : 0,
				ServiceWithStairs = swServiceWithStairs.Checked,
				ServiceStairsNumber = txtServiceStairsNumber.Text != "" ? Convert.ToInt32(txtServiceStairsNumber.Text) : 0,
				CashReceived = swCashReceived.Checked,
				CashQuantity = txtCashQuantity.Text != "" ? Convert.ToDouble(txtCashQuantity.Text.ToString().Replace(",", "").Replace(".", "")) : 0,
				ForkliftContracted = swForkliftContracted.Checked,
				ForkliftCost = txtForkliftCost.Text != "" ? Convert.ToDouble(txtForkliftCost.Text.ToString().Replace(",", "").Replace(".", "")) : 0,
				UseWrap = swUseWrap.Checked,
				UseWrapQuantity = txtUseWrapQuantity.Text != "" ? Convert.ToDouble(txtUseWrapQuantity.Text) : 0,
				ServiceWithAuxiliars = swServiceWithAuxiliars.Checked,
				AuxiliarsQuantity = txtAuxiliarsQuantity.Text != "" ? Convert.ToInt32(txtAuxiliarsQuantity.Text) : 0,
				ExternalAuxiliarsPayed = swExternalAuxiliarsPayed.Checked,
				ExternalAuxiliarsNumber = txtExternalAuxiliarsNumber.Text != "" ? Convert.ToInt32(txtExternalAuxiliarsNumber.Text) : 0,
				ExternalAuxiliarsCost = txtExternalAuxiliarsCost.Text != "" ? Convert.ToDouble(txtExternalAuxiliarsCost.Text.ToString().Replace(",", "").Replace(".", "")) : 0,
				ToolsAndTeamsUsed = swToolsAndTeamsUsed.Checked,
				ToolsAndTeamsUsedDetail = txtToolsAndTeamsUsedDetail.Text,
				AdditionalCosts = swAdditionalCosts.Checked,
				AdditionalCostsDetails = txtAdditionalCostsDetails.Text,
				AdditionalCostsValue = txtAdditionalCostsValue.Text != "" ? Convert.ToDouble(txtAdditionalCostsValue.Text.ToString().Replace(",", "").Replace(".", "")) : 0,
				Comments = txtComment.Text,
				TripId = Convert.ToInt32(SelectedTripId),
				TripExternalCode = TripExternalCode,
				TripScaleId = TripScaleId,
				OperationalNews = OperationalNewsSelected
			};
			// The returned JSON becomes FormDataInfo.JsonFormData.
			strJson = JsonHelper.Serialize<ServiceTest>(serviceTestModel);
			return strJson;
		}

		/// <summary>
		/// Writes one row through the lazily created FormDataRepository.
		/// </summary>
		public void SaveFormDataInBuffer(FormDataInfo formData)
		{
			FormDataRepository.Create(formData);
		}

		/// <summary>
		/// Opens the trip-scales activity, unregisters this listener from location updates, and
		/// finishes, so this form cannot be reached with Back.
		/// </summary>
		private void AlertAction(object sender, DialogClickEventArgs e)
		{
			Intent intent = new Intent(this, typeof(TripsScalesActivity));
			StartActivityForResult(intent, 0);
			GeoInfoHelper.RemoveUpdates(locationManager, this);
			Finish();
		}

		/// <summary>
		/// Handles the confirm dialogs opened by the send button.
		/// </summary>
		public void OnClick(IDialogInterface dialog, int which)
		{
			// -1 is Android's DialogInterface.BUTTON_POSITIVE, so only the accept or yes button
			// saves; the other button only closes the dialog.
			if (which.Equals(-1))
			{
				SaveFormData();
			}
		}

		/// <summary>
		/// Each switch handler below enables its own fields when checked, and on uncheck it
		/// disables and clears them, so BuildFormData sends 0 or empty text for that item.
		/// </summary>
		private void SwServiceWaited_Click(object sender, EventArgs e)
		{
			if (swServiceWaited.Checked)
			{
				txtServiceWaitedTime.Enabled = true;
			}
			else
			{
				txtServiceWaitedTime.Enabled = false;
				txtServiceWaitedTime.Text = string.Empty;
			}
		}

		private void SwServiceWithStairs_Click(object sender, EventArgs e)
		{
			if (swServiceWithStairs.Checked)
			{
				txtServiceStairsNumber.Enabled = true;
			}
			else
			{
				txtServiceStairsNumber.Enabled = false;
				txtServiceStairsNumber.Text = string.Empty;
			}
		}

		private void SwCashReceived_Click(object sender, EventArgs e)
		{
			if (swCashReceived.Checked)
			{
				txtCashQuantity.Enabled = true;
			}
			else
			{
				txtCashQuantity.Enabled = false;
				txtCashQuantity.Text = string.Empty;
			}
		}

		private void SwForkliftContracted_Click(object sender, EventArgs e)
		{
			if (swForkliftContracted.Checked)
			{
				txtForkliftCost.Enabled = true;
			}
			else
			{
				txtForkliftCost.Enabled = false;
				txtForkliftCost.Text = string.Empty;
			}
		}

		private void SwUseWrap_Click(object sender, EventArgs e)
		{
			if (swUseWrap.Checked)
			{
				txtUseWrapQuantity.Enabled = true;
			}
			else
			{
				txtUseWrapQuantity.Enabled = false;
				txtUseWrapQuantity.Text = string.Empty;
			}
		}

		private void SwServiceWithAuxiliars_Click(object sender, EventArgs e)
		{
			if (swServiceWithAuxiliars.Checked)
			{
				txtAuxiliarsQuantity.Enabled = true;
			}
			else
			{
				txtAuxiliarsQuantity.Enabled = false;
				txtAuxiliarsQuantity.Text = string.Empty;
			}
		}

		/// <summary>
		/// Both the count and the cost fields depend on this one switch.
		/// </summary>
		private void SwExternalAuxiliarsPayed_Click(object sender, EventArgs e)
		{
			if (swExternalAuxiliarsPayed.Checked)
			{
				txtExternalAuxiliarsNumber.Enabled = true;
				txtExternalAuxiliarsCost.Enabled = true;
			}
			else
			{
				txtExternalAuxiliarsNumber.Enabled = false;
				txtExternalAuxiliarsNumber.Text = string.Empty;
				txtExternalAuxiliarsCost.Enabled = false;
				txtExternalAuxiliarsCost.Text = string.Empty;
			}
		}

		private void SwToolsAndTeamsUsed_Click(object sender, EventArgs e)
		{
			if (swToolsAndTeamsUsed.Checked)
			{
				txtToolsAndTeamsUsedDetail.Enabled = true;
			}
			else
			{
				txtToolsAndTeamsUsedDetail.Enabled = false;
				txtToolsAndTeamsUsedDetail.Text = string.Empty;
			}
		}

		/// <summary>
		/// The details text and the value field are enabled and cleared together.
		/// </summary>
		private void SwAdditionalCosts_Click(object sender, EventArgs e)
		{
			if (swAdditionalCosts.Checked)
			{
				txtAdditionalCostsDetails.Enabled = true;
				txtAdditionalCostsValue.Enabled = true;
			}
			else
			{
				txtAdditionalCostsDetails.Enabled = false;
				txtAdditionalCostsDetails.Text = string.Empty;
				txtAdditionalCostsValue.Enabled = false;
				txtAdditionalCostsValue.Text = string.Empty;
			}
		}

		/// <summary>
		/// Stores only the latest fix; earlier coordinates are overwritten.
		/// </summary>
		public void OnLocationChanged(Android.Locations.Location location)
		{
			Latitude = location.Latitude;
			Longitude = location.Longitude;
		}

		/// <summary>
		/// The provider and status callbacks are required by ILocationListener and have no effect
		/// here.
		/// </summary>
		public void OnProviderDisabled(string provider)
		{
		}

		public void OnProviderEnabled(string provider)
		{
		}

		public void OnStatusChanged(string provider, [GeneratedEnum] Android.Locations.Availability status, Bundle extras)
		{
		}
	}
}
