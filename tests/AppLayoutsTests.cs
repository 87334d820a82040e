/*
 * Checks that each layout the app inflates still holds every view id its screens look up. The
 * table pairs a layout resource with a space-separated list of id names. The one test inflates
 * each layout on the device's main thread and resolves each name through reflection on the app's
 * Resource.Id class. It then searches the inflated tree for that id. Every miss is gathered as a
 * "layout: id" string and checked once at the end, so one run reports all missing views instead of
 * stopping at the first.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Layout = Fenrevo.Prisarix.MobileApps.TripTracker.Resource.Layout;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>The app's layouts as its code inflates them, with the views its code looks up in each.</summary>
    [Collection("Device")]
    public class AppLayoutsTests : DataDevice
    {
        /// <summary>Each layout the code names, with the ids the code looks up in it (header ids where the screen calls them).</summary>
        static readonly (int Layout, string Ids)[] Lookups =
        {
            (Layout.LoadingActivity, "lblVersion mainContent mainRoot"),
            (Layout.upadate_app_dialog_activity, "btnDialogUpdateCancel btnDialogUpdateAccept"),
            (Layout.activity_login, "txtUserName txtPassword lblForgotPassword lblPolicyPrivacy btnLogin lblError"),
            (Layout.dialog_progress, "LoadingMessage"),
            (Layout.activity_splash, ""),
            (Layout.layout_habeas_data, "wvHabeasData btnHabeasDataAgree btnHabeasDataCancel"),
            (Layout.activity_request_permission, "txtBattery txtStorage txtPhone txtCamera txt_ubication txt_ubication_Background btn_battery_active btn_storage_active btn_phone_active btn_camera_active btn_Ubication_active btn_Ubication_Background_active battery_icon storage_icon phone_icon camera_icon ubication_icon ubication_icon_2 btnRefreshPermission btnContinue"),
            (Layout.AppDiagnostic, "txtBattery txtStorage txtPhone txtCamera txtUbication txtUbicationBackground txtBatteryActive txtStorageActive txtPhoneActive txtCameraActive txtUbicationActive txtUbicationBackgroundActive battery_icon storage_icon phone_icon camera_icon ubication_icon ubication_icon_2 btnRefreshPermission"),
            (Layout.content_with_header, "action_bar rlMainActivity btnTrips btnCaptureData"),
            (Layout.layout_menu_bar_forms, "action_bar optionMenuBar rlFormsModule btnFormMilkCollect btn_PreTripPreview btn_Form_PickingMilk btn_Form_ProwizenzPickingMilk btn_Form_PreOperational btnFormDeliveryTest btnFormPreoperationalCheckup btnFormServiceTest btnFormPreoperationalCheckupT2 btnFormPreoperationalCheckupT3 btnVehicleAssignment btnFormDriverWorkTime btnFormMaintenanceRegister"),
            (Layout.driver_trips, "action_bar lstTrips btnRefresh clDriverTrips lblDriverName"),
            (Layout.progress_indicator, "progress_textview"),
            (Layout.upcoming_trips_item_view, "ucoming_curren_day_month ucoming_departure_date ucoming_departure_hour ucoming_trip_current_state"),
            (Layout.activity_trips_scales, "action_bar optionMenuBar mListView lblTripName swipeContainer btnManageStatus ivtTripInfo clTripScales controlTripSumamryViewer"),
            (Layout.last_activity_view_item, "la_scale_item_name la_scale_item_hour la_current_state la_scale_item_difference"),
            (Layout.fragment_trip_summary_viewer, "btnFloating layoutAnim horizontalScroll lblTraveledDistanceTitle lblTraveledDistanceValue lblTripTimeTitle lblTripTimeValue lblAbruptAccelerationsTitle lblAbruptAccelerationsValue lblAbruptBrakingsTitle lblAbruptBrakingsValue lblSpeedingsTitle lblSpeedingsValue lblIdleLogsTitle lblIdleLogsValue lyContent"),
            (Layout.modal_manage_status, "lblManageStatusTrip lblManageStatusCurrent ddlOperatingStatus btnManageStatusAgree btnManageStatusCancel"),
            (Layout.modal_trip_extended_info, "lblTripExtendedInfoTrip llTripExtendedInfo btnTripExtendedInfoClose"),
            (Layout.ActivityGoogleMaps, "action_bar optionMenuBar map tripSummaryViewer swShowCheckPoints btnRoadCenter btnMyPosition"),
            (Layout.activity_trip_news, "action_bar optionMenuBar logistic_events_frame_holder incidents_frame_holder"),
            (Layout.incident, "lly_general_container"),
            (Layout.modal_register_incident, "lblIncidentName txtIncidentDetail btnIncidentAgree btnIncidentCancel"),
            (Layout.logisticEvents_fragment, "svContainer"),
            (Layout.modal_register_logistic_events, "logisticEventName modalAccessYes modalAccessCancel txtComment count"),
            (Layout.MilkCollect, "action_bar lblTemplate lblQuantityMilkAmount txtQuantityMilk txtTemperature txtRuleMeasure txtObservations chkOwnRoute chkMilkPaymentSample rblAlcoholTestOn rblAlcoholTestOff rblEbullitionTestOn rblEbullitionTestOff rblUnitRuleMeasure rblUnitRuleMeasurePul ddlEstate ddlRoutes btnQRCode btnSendData btnShowLog"),
            (Layout.QR_scanner, "btnFlash txtError"),
            (Layout.MilkCollectLogs, "milkCollectLogGridView"),
            (Layout.ListItemOTStatus, "txtNumber txtGenericOne txtDate txtGenericFive"),
            (Layout.ListItemOTStatus2, "txtNumber txtDate txtGenericFive"),
            (Layout.picking_milk, "action_bar lblRouteTemplateName ddlEstates ddlTank txtSeals btnAddTank txtComments btnSend btnSent btnSignature chAdditionalEstate"),
            (Layout.popup_log_sent, "grdLogs"),
            (Layout.custom_dialog_register_tank, "chQualityColor chQualityOdor chQualityFlavor txtTemperature swRejection ddlReason ddlMeasureUnit txtMeasureMount txtLeftover btnRegister btnCancel"),
            (Layout.third_form_revision_tank_item, "fr_trf_tank_item_name fr_trf_tank_item_measure fr_trf_tank_item_measure_unit"),
            (Layout.modal_signature_registry, "estateNameLbl listView1 signatureBtn signatureTxt1 signatureTxt2 signatureTxt3 signatureTxt4"),
            (Layout.modal_wait_for_load, "title"),
            (Layout.WzPickingMilkPage, "action_bar lblDriverName lblVehicleName lblTripScaleName ddlFarms swAgitator swQuality txtQuantity txtTemperature txtRuleMasure btnSendData btnQRCode"),
            (Layout.activity_pre_trip_preview, "action_bar tlSwitchs txtComment btnSend"),
            (Layout.activity_preoperational_vehicle, "action_bar rgEngineOil rgEngineRefrigerant btnSend tlContent txtMileage txtVehicle txtComment"),
            (Layout.activity_preoperational_checkup, "action_bar btnSend tlContent tlSwitchs txtMileage ddlVehiclePlate txtTrailerPlate txtComment"),
            (Layout.activity_pre_operational_checkup_T2, "pre_operational_checkup_txt_mileage_t2 pre_operational_checkup_txt_comment_t2 pre_operational_checkup_vehicle_plate_T2 pre_operational_checkup_T2_btn_send tableLayoutSwitch_preoperational_T2_form tableLayout_pre_operational_checkup_T2_form"),
            (Layout.layout_preoperational_check_t3, "ddlVehiclesT3 ddlTurn txtHourmeter tlContent btnSendFormT3 txtCommentT3"),
            (Layout.activity_delivery_test, "action_bar txtDriver txtVehicle txtDeparture txtArrival txtArrivalDate btnPhoto btnGallery btnSend gvPhotos txtSelectedPhotoCount txtTakenPhotoCount"),
            (Layout.progress_horizontal, "txtTitle"),
            (Layout.fragment_serviceTest, "lblServiceTestDriverNameValue lblServiceTestVehiclePlateValue lblServiceTestTripIdValue ddlServiceType ddlServiceTestCustomer swServiceTestServicePerformed swServiceTestNightService swServiceTestWeekendService swServiceTestLoadedVehicle swServiceTestServiceWaited swServiceTestServiceWithStairs swServiceTestCashReceived swServiceTestForkliftContracted swServiceTestUseWrap swServiceTestServiceWithAuxiliars swServiceTestExternalAuxiliarsPayed swServiceTestToolsAndTeamsUsed swServiceTestAdditionalCosts txtServiceTestRealWeight txtServiceTestServiceWaitedTime txtServiceTestServiceStairsNumber txtServiceTestCashQuantity txtServiceTestForkliftCost txtServiceTestUseWrapQuantity txtServiceTestAuxiliarsQuantity txtServiceTestExternalAuxiliarsNumber txtServiceTestExternalAuxiliarsCost txtServiceTestToolsAndTeamsUsedDetail txtServiceTestAdditionalCostsDetails txtServiceTestAdditionalCostsValue txtServiceTestComment btnServiceTestOperationalNews btnServiceTestSendSaveData"),
            (Layout.modal_operational_news, "llOperationalNews btnOperationalNewsAgree btnOperationalNewsCancel"),
            (Layout.VehicleAssignment_Layout, "ddlVehiclesT1 ddlAssignmentReason ddlDriversT1 btnSendForm txtComment txtTieDownStrapsTwo txtTieDownStrapsFour tlContent"),
            (Layout.FormWorkTime, "action_bar btnSend btnStart btnStop txtComment"),
            (Layout.ProgressDialog, "dialogCaption"),
            (Layout.maintenance_register, "action_bar txtTechnical txtMachine txtComment txtSelectedPhotoCount txtTakenPhotoCount errorSpinnerTextView errorDateTimeTextView errorPhotosTextView errorMachineTextView errorStartDateTextView errorStartTimeTextView errorEndDateTextView errorEndTimeTextView ddlScales tlContent optYesExternalClean optNoExternalClean optYesInternalClean optNoInternalClean optYesRobotClean optNoRobotClean optYesDischargeWater optNoDischargeWater optYesLoadCleanWater optNoLoadCleanWater optYesAddSugar optNoAddSugar btnStartDate btnStartTime btnEndDate btnEndTime cr_btn_take_photos cr_btn_gallery gvPhotos btnSendForm"),
            (Layout.progress_alert, ""),
        };

        /// <summary>
        /// Covers every row of the table in a single fact, so one failing layout does not hide
        /// problems in the ones listed after it.
        /// </summary>
        [Fact]
        public void EveryLayoutInflatesWithTheViewsTheCodeLooksUp()
        {
            // Registers the app assembly's resources before anything is inflated or named in the
            // loop. The layout ids in the table and the names used in the failure text are looked
            // up through the device's resources.
            Device.Resources.RegisterApp(typeof(ApplicationStartActivity).Assembly);
            // All inflation runs inside the delegate on the device's main thread. The list of
            // misses comes back as the delegate's result, so the assertion below runs on the test
            // thread with the finished list.
            var missing = Device.MainThread.Invoke(() =>
            {
                // One plain Activity serves only as the context the inflater is built from. It is
                // not launched, and it is shared by every layout in the table.
                var activity = new Activity();
                // Misses from all layouts go into one list, each entry prefixed with its layout's
                // name. For example, a renamed button would appear as that layout's name, then a
                // colon, then the old id.
                var notFound = new List<string>();
                // Rows whose id string is empty, such as activity_splash and progress_alert, are
                // still inflated. For those rows the only check is that the layout inflates at
                // all.
                foreach (var (layout, ids) in Lookups)
                {
                    // Inflating with a null parent returns the layout's own root view, detached
                    // from any window. FindViewById below searches that root and all its
                    // descendants.
                    var root = LayoutInflater.From(activity).Inflate(layout, null);
                    // Splitting on spaces with RemoveEmptyEntries gives no ids for an empty string
                    // and ignores doubled spaces. "btnTrips btnCaptureData" gives two names; ""
                    // gives none.
                    foreach (var id in ids.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Each name is matched to a public static field of the Id class by exact,
                        // case-sensitive spelling. A name with no such field gives null.
                        var field = typeof(TripTracker.Resource.Id).GetField(id);
                        // Two cases count as a miss: the name has no id field, or the id exists
                        // but this layout's tree does not contain it. The null test comes first,
                        // so GetValue is never called on a missing field. The boxed int value is
                        // unboxed for FindViewById.
                        if (field == null || root.FindViewById((int)field.GetValue(null)) == null)
                            notFound.Add(Device.Resources.Name("Layout", layout) + ": " + id);
                    }
                }
                return notFound;
            });
            // On failure, Assert.Empty shows the collected entries, naming every missing layout
            // and id pair in the message.
            Assert.Empty(missing);
        }
    }
}
