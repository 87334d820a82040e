/*
 * Checks the validation rules of the vehicle, checkup, assignment, service, maintenance, delivery
 * and shift forms by typing into fields, pressing send and reading the printed screen. The
 * constructor gives each test a new database and writes its path, the driver and the list items
 * before any activity launches. Send presses a send button, captures the alert and closes it. View
 * waits for the main thread and then returns the typed view whose error or background is checked.
 * NothingSaved confirms that a refused or declined send wrote no form row. Tests that need a trip
 * call SelectTrip first, and without it the trip-bound forms close at launch.
 */
using System;
using System.Linq;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Xunit;
using Drawable = Fenrevo.Prisarix.MobileApps.TripTracker.Resource.Drawable;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The checks of the vehicle and service forms, on a device whose data is already loaded: the
    /// plate lists of the checkups and the assignment (ABC501, ABC502), the shifts, drivers, reasons,
    /// service types and operational news; trip 4 stops at farms A and B.
    /// </summary>
    [Collection("Device")]
    public class JobsVehicleFormsRulesTests : AppDevice
    {
        /// <summary>
        /// Set once per instance; xUnit builds a new instance for each test, so each test works on
        /// its own empty form table.
        /// </summary>
        readonly string database;

        public JobsVehicleFormsRulesTests()
        {
            database = CreateDatabase();
            // These preferences are written without the "SessionData" file name used by the trip
            // tests.
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, database);
            SharedPreferencesHelper.Add(SessionKeys.DriverName, "Ana Rojas");
            SharedPreferencesHelper.Add(SessionKeys.DriverId, "10");
            // Each tuple passes two numbers and a display text to AddListItems; ABC501 is seeded
            // with four different first numbers, and ABC502 with one.
            AddListItems((374, 501, "ABC501-Tractocamión"), (374, 502, "ABC502-Camión"), (607, 501, "ABC501-Tractocamión"), (1102, 501, "ABC501-Tractocamión"),
                (1099, 1, "Mañana-06:00 a 14:00"), (696, 501, "ABC501-Tractocamión"), (699, 10, "Ana Rojas-1010"), (703, 1, "Inicio de turno"),
                (477, 1, "Servicio completo"), (663, 1, "Sin novedad"));
        }

        static T View<T>(string id) where T : Android.Views.View
        {
            // Waiting first lets pending UI work, such as an error set after a send, reach the
            // view before its state is read; the cast throws if the id names a view of another
            // type.
            Device.MainThread.WaitIdle();
            return (T)Device.Screen.Find(id);
        }

        /// <summary>Taps the send button and returns the screen with the alert, which it closes.</summary>
        static string Send(string button)
        {
            // The screen is printed while the alert is still up, so the returned text includes the
            // dialog line; the caller's send must raise an alert with an OK button for the press
            // to succeed.
            Device.Screen.Tap(button);
            string screen = Screen();
            Device.Screen.PressDialogButton("OK");
            return screen;
        }

        /// <summary>
        /// Queries the form table again on each access, so it reflects rows written by the latest
        /// send.
        /// </summary>
        bool NothingSaved => !new FormDataRepository(database).GetAll().Any();

        [Fact]
        public void AVehicleCheckWithoutPlateOrMileageIsRefused()
        {
            Device.Activities.Launch(typeof(PreOperationalVehicleActivity));
            // Sending the empty check marks both fields and swaps the plate field's background to
            // the error drawable.
            string screen = Send("btnSend");
            Assert.Contains("dialog: \"Hay campos inválidos.\"", screen);
            Assert.Contains("[txtVehicle] EditText error=\"Valor de placa es requerido\"", screen);
            Assert.Contains("[txtMileage] EditText error=\"Valor de odometro inválido\"", screen);
            Assert.Equal(Drawable.edit_text_error_bg, View<TextView>("txtVehicle").BackgroundResource);

            // Typing a plate clears its error and restores the normal background at once, without
            // another send.
            Device.Screen.Type("txtVehicle", "ABC501");
            Assert.DoesNotContain("Valor de placa es requerido", Screen());
            Assert.Equal(Drawable.edit_text_background, View<TextView>("txtVehicle").BackgroundResource);
            Assert.True(NothingSaved);
        }

        [Fact]
        public void ACheckupT1WantsAListedPlateAndAMileageInRangeAndWarnsWithoutWheels()
        {
            Device.Activities.Launch(typeof(PreoperationalCheckupActivity));
            // An unlisted plate and an empty one get different messages: "does not exist" here,
            // "required" after the field is cleared.
            Device.Screen.Type("ddlVehiclePlate", "XYZ999");
            string screen = Send("btnSend");
            Assert.Contains("dialog: \"Falta información, revise los campos.\"", screen);
            Assert.Contains("error=\"La placa digitada no existe.\"", screen);
            Assert.Contains("[txtMileage] NumericEditText error=\"Valor de odometro es requerido\"", screen);

            Device.Screen.Type("ddlVehiclePlate", "");
            // The mileage bounds are exclusive on both ends: 1 is refused as not above 1 and
            // 99999999 as not below 99999999, while 2 passes.
            Device.Screen.Type("txtMileage", "1");
            screen = Send("btnSend");
            Assert.Contains("error=\"Valor de la placa es requerido.\"", screen);
            Assert.Contains("error=\"Valor de odometro inválido, debe ser mayor a 1\"", screen);
            Device.Screen.Type("txtMileage", "99999999");
            Assert.Contains("error=\"Valor de odometro inválido, debe ser menor a 99999999\"", Send("btnSend"));

            Device.Screen.Type("txtMileage", "2");
            // With a listed plate and a valid mileage the remaining prompt asks whether to
            // continue without a wheel; answering No saves nothing.
            Device.Screen.SelectItem("ddlVehiclePlate", 1);
            Device.Screen.Tap("btnSend");
            Assert.Contains("\"No ha seleccionado ninguna llanta. ¿Desea continuar?\"", Screen());
            Device.Screen.PressDialogButton("No");
            Assert.True(NothingSaved);

            // Long-pressing a checklist row opens a dialog titled with that row's text.
            Device.Screen.LongTap("Bicicleteros");
            Assert.Contains("dialog: \"Bicicleteros\"", Screen());
        }

        [Fact]
        public void ACheckupT2WantsAPlateAndAMileageAndShowsEachRowsHelp()
        {
            Device.Activities.Launch(typeof(PreoperationalCheckupT2Activity));
            Device.Screen.Type("pre_operational_checkup_vehicle_plate_T2", "XYZ999");
            // A mileage of 0 gets the same "mayor a 1" message that the T1 form gives for 1.
            Device.Screen.Type("pre_operational_checkup_txt_mileage_t2", "0");
            string screen = Send("pre_operational_checkup_T2_btn_send");
            Assert.Contains("dialog: \"Revise los campos del formulario.\"", screen);
            Assert.Contains("error=\"La placa digitada no existe.\"", screen);
            Assert.Contains("error=\"Valor de odometro inválido, debe ser mayor a 1\"", screen);
            Assert.True(NothingSaved);

            Device.Screen.LongTap("Cinturón de seguridad");
            Assert.Contains("dialog: \"Cinturón de seguridad\"", Screen());
        }

        [Fact]
        public void ACheckupT3WantsAShiftAHourmeterAboveZeroAndAListedPlate()
        {
            Device.Activities.Launch(typeof(PreoperationalCheckupT3Activity));
            // The shift spinner starts on its placeholder at index 0; its error is set on the
            // selected item's TextView, and the spinner itself takes the underline error
            // background.
            Assert.Contains("[ddlTurn] Spinner selected=0 \"Jornada.\"", Screen());
            Device.Screen.Type("ddlVehiclesT3", "XYZ999");
            string screen = Send("btnSendFormT3");
            Assert.Contains("dialog: \"Revise los datos ingresados.\"", screen);
            Assert.Contains("error=\"La placa digitada no existe.\"", screen);
            Assert.Contains("[txtHourmeter] EditText error=\"Valor de horómetro es requerido\"", screen);
            Assert.Equal("Debe seleccionar una jornada.", ((TextView)View<Spinner>("ddlTurn").SelectedView).Error);
            Assert.Equal(Drawable.error_udnerline_shape, View<Spinner>("ddlTurn").BackgroundResource);

            // Hourmeter 0 is refused as not above zero, and the field takes the focus.
            Device.Screen.Type("txtHourmeter", "0");
            Assert.Contains("focused error=\"Valor debe ser mayor a 0.\"", Send("btnSendFormT3"));
            Assert.True(NothingSaved);
        }

        [Fact]
        public void AVehicleAssignmentWantsStrapsFromOneToTenListedNamesAReasonAndEveryQuestionButWheel11()
        {
            Device.Activities.Launch(typeof(VehicleAssignmentActivity));
            // Fills several fields with invalid values at once: an unlisted driver, 0 straps and
            // 11 straps, with plate, comment, reason and radio answers left empty.
            Device.Screen.Type("ddlDriversT1", "Pedro");
            Device.Screen.Type("txtTieDownStrapsTwo", "0");
            Device.Screen.Type("txtTieDownStrapsFour", "11");
            string screen = Send("btnSendForm");
            Assert.Contains("dialog: \"Hay campos con errores.\"", screen);
            Assert.Contains("[txtTieDownStrapsTwo] EditText \"0\" error=\"Valor mínimo es de 1.\"", screen);
            Assert.Contains("[txtTieDownStrapsFour] EditText \"11\" focused error=\"Valor máximo es de 10.\"", screen);
            Assert.Contains("[txtComment] EditText error=\"Valor de Estado mecánico del vehículo es obligatorio.\"", screen);
            Assert.Contains("error=\"El conductor digitado no existe.\"", screen);
            Assert.Contains("[ddlVehiclesT1] AutoCompleteTextView error=\"Valor de la placa es requerido.\"", screen);
            Assert.Equal("Debe seleccionar un motivo de asignación.", ((TextView)View<Spinner>("ddlAssignmentReason").SelectedView).Error);
            // An unanswered question shows through its first radio button's tint turning red.
            Assert.Equal((int)Android.Graphics.Color.Red, ((RadioButton)View<RadioGroup>("#Wheel1").GetChildAt(0)).ButtonTintList.DefaultColor);

            // The strap counts 1 and 10 sit on the bounds and are accepted, so both ends are
            // inclusive.
            Device.Screen.SelectItem("ddlVehiclesT1", 0);
            Device.Screen.SelectItem("ddlDriversT1", 0);
            Device.Screen.SelectItem("ddlAssignmentReason", 1);
            Device.Screen.Type("txtTieDownStrapsTwo", "1");
            Device.Screen.Type("txtTieDownStrapsFour", "10");
            Device.Screen.Type("txtComment", "Bueno");
            // Leaving "#Wheel11" unanswered still reaches the confirmation, so that group is not
            // required.
            AnswerEveryRadioGroup(0, except: "#Wheel11");
            Device.Screen.Tap("btnSendForm");
            Assert.Contains("\"¿Desea enviar el formulario?\"", Screen());
        }

        [Fact]
        public void WithoutATripTheServiceMaintenanceAndDeliveryFormsClose()
        {
            // No trip was selected, so each form closes during launch and leaves the stack empty.
            foreach (var form in new[] { typeof(ServiceTestActivity), typeof(MaintenanceRegisterActivity), typeof(DeliveryTestActivity) })
            {
                Device.Activities.Launch(form);
                Device.MainThread.WaitIdle();
                Assert.Empty(Device.Activities.Stack);
            }
            // The toasts are compared in launch order; the first ends with one period and the
            // other two with three.
            Assert.Equal(new[] { "Debe seleccionar un viaje.", "Debe seleccionar un viaje...", "Debe seleccionar un viaje..." }, Device.Screen.Toasts);
        }

        [Fact]
        public void AServicePerformedEnablesItsSwitchesAndEachSwitchItsField()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(ServiceTestActivity));
            // Before "service performed" is on, its dependent switches are disabled, and each
            // switch then enables its own field.
            Assert.Contains("[swServiceTestUseWrap] SwitchCompat \"Uso de vinipel\" disabled", Screen());
            Device.Screen.Check("swServiceTestServicePerformed", true);
            Assert.Contains("[txtServiceTestUseWrapQuantity] EditText disabled", Screen());
            Device.Screen.Check("swServiceTestUseWrap", true);
            Device.Screen.Type("txtServiceTestUseWrapQuantity", "20");
            Device.Screen.Check("swServiceTestAdditionalCosts", true);
            string screen = Screen();
            Assert.DoesNotContain("[txtServiceTestAdditionalCostsDetails] EditText disabled", screen);
            Assert.DoesNotContain("[txtServiceTestAdditionalCostsValue] NumericEditText disabled", screen);

            Device.Screen.Check("swServiceTestUseWrap", false);
            Assert.Contains("[txtServiceTestUseWrapQuantity] EditText disabled", Screen());
            Device.Screen.Check("swServiceTestUseWrap", true);
            Device.Screen.Type("txtServiceTestUseWrapQuantity", "20");
            // Turning "service performed" off disables the switches again and clears the typed
            // quantity, so "20" no longer appears on screen.
            Device.Screen.Check("swServiceTestServicePerformed", false);
            screen = Screen();
            Assert.Contains("[swServiceTestUseWrap] SwitchCompat \"Uso de vinipel\" disabled", screen);
            Assert.DoesNotContain("\"20\"", screen);
        }

        [Fact]
        public void AServiceTestWantsATypeACustomerAndQuantitiesWithinTheirLimitsOrACommentWhenNotPerformed()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(ServiceTestActivity));
            // An empty send marks the type and customer spinners and the comment field.
            Assert.Contains("dialog: \"Complete todos los campos.\"", Send("btnServiceTestSendSaveData"));
            Assert.Equal("Debe Seleccionar un tipo de servicio.", ((TextView)View<Spinner>("ddlServiceType").SelectedView).Error);
            Assert.Equal("Debe Seleccionar un cliente.", ((TextView)View<Spinner>("ddlServiceTestCustomer").SelectedView).Error);
            Assert.Equal(Drawable.rounded_textbox_10_error, View<TextView>("txtServiceTestComment").BackgroundResource);

            Device.Screen.SelectItem("ddlServiceType", 1);
            Device.Screen.SelectItem("ddlServiceTestCustomer", 2);
            Device.Screen.Check("swServiceTestServicePerformed", true);
            // Each value here is just outside its limit: weight 0, waited time 73, stairs 0, wrap
            // 1001, auxiliaries 41, external auxiliaries 0.
            Device.Screen.Type("txtServiceTestRealWeight", "0");
            foreach (var (toggle, field, value) in new[] { ("swServiceTestServiceWaited", "txtServiceTestServiceWaitedTime", "73"), ("swServiceTestServiceWithStairs", "txtServiceTestServiceStairsNumber", "0"),
                ("swServiceTestUseWrap", "txtServiceTestUseWrapQuantity", "1001"), ("swServiceTestServiceWithAuxiliars", "txtServiceTestAuxiliarsQuantity", "41"),
                ("swServiceTestExternalAuxiliarsPayed", "txtServiceTestExternalAuxiliarsNumber", "0") })
            {
                Device.Screen.Check(toggle, true);
                Device.Screen.Type(field, value);
            }
            Send("btnServiceTestSendSaveData");
            foreach (var field in new[] { "txtServiceTestRealWeight", "txtServiceTestServiceWaitedTime", "txtServiceTestServiceStairsNumber", "txtServiceTestUseWrapQuantity", "txtServiceTestAuxiliarsQuantity", "txtServiceTestExternalAuxiliarsNumber" })
                Assert.Equal(Drawable.rounded_textbox_10_error, View<TextView>(field).BackgroundResource);

            // The accepted values sit on the limits: waited time 72, wrap 1000, auxiliaries 40,
            // stairs and external auxiliaries 1, and a decimal weight.
            foreach (var (field, value) in new[] { ("txtServiceTestRealWeight", "950.5"), ("txtServiceTestServiceWaitedTime", "72"), ("txtServiceTestServiceStairsNumber", "1"),
                ("txtServiceTestUseWrapQuantity", "1000"), ("txtServiceTestAuxiliarsQuantity", "40"), ("txtServiceTestExternalAuxiliarsNumber", "1") })
                Device.Screen.Type(field, value);
            Device.Screen.Tap("btnServiceTestSendSaveData");
            Assert.Contains("\"Los datos serán enviados. ¿Desea continuar?\"", Screen());
            Device.Screen.PressDialogButton("Si");
            // The customer picked at index 2 is saved as the stop name "Finca B" inside the JSON
            // of the single stored form.
            Assert.Contains("\"CustomerTripScale\":\"Finca B\"", new FormDataRepository(database).GetAll().Single().JsonFormData);
        }

        [Fact]
        public void AMaintenanceWantsAStopAMachineAStartBeforeItsEndAndSevenToTenSelectedPhotos()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(MaintenanceRegisterActivity));
            // An untouched send lists seven errors at once: the stop, machine id, both dates, both
            // times and the photo minimum.
            Device.Screen.Tap("btnSendForm");
            string screen = Screen();
            Assert.Contains("dialog: \"Complete los campos requeridos.\"", screen);
            foreach (var error in new[] { "Debe seleccionar una escala.", "Debe ingresar el Id de la máquina.", "Debe ingresar una fecha de inicio.", "Debe ingresar una hora de inicio.",
                "Debe ingresar una fecha de finalización.", "Debe ingresar una hora de finalización.", "Debe seleccionar mínimo 7 fotos" })
                Assert.Contains("TextView \"" + error + "\"", screen);
            Device.Screen.PressDialogButton("OK");

            Device.Screen.Tap("btnStartDate");
            Device.Screen.SetDate(DateTime.Today.Year - 1, 0, 1);
            Device.Screen.PressDialogButton("Aceptar");
            Device.Screen.Tap("btnStartTime");
            Device.Screen.SetTime(14, 35);
            Device.Screen.PressDialogButton("Aceptar");
            // The end date dialog is accepted unchanged, then an end time of 10:00 before the
            // 14:35 start makes the end earlier than the start.
            Device.Screen.Tap("btnEndDate");
            Device.Screen.PressDialogButton("Aceptar");
            Device.Screen.Tap("btnEndTime");
            Device.Screen.SetTime(10, 0);
            Device.Screen.PressDialogButton("Aceptar");
            // Eleven photos are taken and all eleven selected, one over the limit of ten.
            for (int photo = 0; photo < 11; photo++) Device.Screen.Tap("cr_btn_take_photos");
            Device.Screen.Tap("cr_btn_gallery");
            Device.MainThread.WaitIdle();
            for (int photo = 0; photo < 11; photo++) Device.Screen.SelectItem("gvPhotos", photo);
            Device.Screen.Tap("btnSendForm");
            screen = Screen();
            // The start date button shows today's date in "dd MMM yyyy" form even after the
            // earlier date was set.
            Assert.Contains("[btnStartDate] Button \"" + DateTime.Today.ToString("dd MMM yyyy") + "\"", screen);
            Assert.Contains("[btnStartTime] Button \"14:35\"", screen);
            Assert.Contains("TextView \"La fecha final debe ser mayor a la inicial.\"", screen);
            Assert.Contains("TextView \"Debe seleccionar máximo 10 fotos\"", screen);
            // No "Debe ingresar una" message remains, so each date and time counted as entered.
            Assert.DoesNotContain("Debe ingresar una", screen);
            Assert.True(NothingSaved);
        }

        [Fact]
        public void ADeliveryTestWantsOneToThreePhotosTheSelectionCounting()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(DeliveryTestActivity));
            // With no photo the send asks for one; with four taken and none selected it reports
            // the maximum of three.
            Assert.Contains("dialog: \"Debe tomar al menos una foto.\"", Send("btnSend"));
            for (int photo = 0; photo < 4; photo++) Device.Screen.Tap("btnPhoto");
            Assert.Contains("dialog: \"Máximo 3 fotos.\"", Send("btnSend"));

            // Selecting two photos in the gallery sets the count to 2, within one to three, so the
            // send reaches the confirmation.
            Device.Screen.Tap("btnGallery");
            Device.MainThread.WaitIdle();
            Device.Screen.SelectItem("gvPhotos", 1);
            Device.Screen.SelectItem("gvPhotos", 3);
            Assert.Contains("[txtSelectedPhotoCount] TextView \"2\"", Screen());
            Device.Screen.Tap("btnSend");
            Assert.Contains("\"¿Desea enviar la prueba de entrega?\"", Screen());
        }

        [Fact]
        public void AShiftIsStartedOnlyWhenNoneIsActiveAndEndedOnlyWhenOneIs()
        {
            // ActiveWork is rewritten between sends and takes effect without a relaunch, so one
            // screen is checked in each state.
            SharedPreferencesHelper.Add(SessionKeys.ActiveWork, "");
            Device.Activities.Launch(typeof(DriverWorkTimeActivity));
            Assert.Contains("dialog: \"Debe presionar Iniciar o Finalizar.\"", Send("btnSend"));

            SharedPreferencesHelper.Add(SessionKeys.ActiveWork, "True");
            // With a shift marked active, starting is refused, while stopping reaches the
            // confirmation, which is answered No.
            Device.Screen.Tap("btnStart");
            Assert.Contains("dialog: \"Posee una jornada de trabajo Activa, por favor cierre primero esta jornada para continuar.\"", Send("btnSend"));
            Device.Screen.Tap("btnStop");
            Device.Screen.Tap("btnSend");
            Assert.Contains("\"¿Desea enviar el formulario?\"", Screen());
            Device.Screen.PressDialogButton("No");

            // With the shift marked inactive, the stop still chosen is refused because there is no
            // shift to end.
            SharedPreferencesHelper.Add(SessionKeys.ActiveWork, "False");
            Assert.Contains("dialog: \"No posee una jornada de trabajo Activa para finalizar, por favor inicie primero una jornada para continuar.\"", Send("btnSend"));
            Assert.True(NothingSaved);
        }
    }
}
