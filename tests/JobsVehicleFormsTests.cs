/*
 * Walks a driver through each vehicle or service form on a simulated device. It starts by opening
 * the forms menu with or without a trip. It ends at the JSON each form stores locally and, for
 * forms sent at once, what the back end receives. Each test fills the form by screen element ids
 * and confirms through the app's dialogs. It then reads the single local record of that form id;
 * photo forms also check the zip written under the data folder. Every test ends by requiring no
 * error on the main thread.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The vehicle and service forms a driver fills from the forms menu (checks, assignment, service
    /// test, maintenance, delivery test, work time), from the app's start to what they store and send.
    /// </summary>
    [Collection("Device")]
    public class JobsVehicleFormsTests : AppDevice
    {
        /// <summary>The local form of that id, as the form saved it.</summary>
        static string Saved(int formId) => LocalForms.GetAll().Single(f => f.FormId == formId).JsonFormData;

        /// <summary>The zip of the form's photos in the app's external pictures folder, with its file names.</summary>
        string[] ZippedPhotos(string zipPrefix)
        {
            // Searches the data folder and all its subfolders; Single fails unless exactly one zip
            // starts with the prefix, which is the form id joined to the record's RowKey.
            string zip = Directory.GetFiles(DataFolder, zipPrefix + "*.zip", SearchOption.AllDirectories).Single();
            // Only entry names are read, and the archive is closed before they are returned.
            using (var archive = ZipFile.OpenRead(zip)) return archive.Entries.Select(e => e.Name).ToArray();
        }

        [Fact]
        public void AVehicleCheckWithThePlateAndMileageFromTheBackEndIsSentByTheDispatcher()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btn_Form_PreOperational");
            // Plate and mileage are on screen before anything is typed, the mileage as digits
            // only.
            string screen = Device.Screen.Print();
            Assert.Contains("[txtVehicle] EditText \"ABC501\"", screen);
            Assert.Matches("\\[txtMileage\\] EditText \"\\d+\"", screen);
            // Option 0 is stored as true and option 1 as false, as the EngineOil and
            // EngineRefrigerant asserts below show.
            Device.Screen.SelectItem("rgEngineOil", 0);
            Device.Screen.SelectItem("rgEngineRefrigerant", 1);
            // Quotes in the comment must reach the back end escaped inside the JSON string.
            Device.Screen.Type("txtComment", "Refrigerante \"bajo\"");
            Device.Screen.Tap("btnSend");
            ConfirmSaved<FormsModuleActivity>("\"Guardado completado.\"");

            // Waits up to 45 seconds for the back end to hold form 11.
            WaitFor(() => SentForm(11) != null, 45000);
            string sent = SentForm(11);
            Assert.Contains("\"EngineOil\":true", sent);
            Assert.Contains("\"EngineRefrigerant\":false", sent);
            Assert.Contains("\"VehiclePlate\":\"ABC501\"", sent);
            Assert.Contains("\"Comments\":\"Refrigerante \\\"bajo\\\"\"", sent);
            Assert.Contains("\"ContactFullName\":\"Ana Rojas\"", sent);
            // The local copy turns to status 1 once the back end has it.
            WaitFor(() => LocalForms.GetAll().Single().StatusCode == 1);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void ACheckupT1OnTheTripsVehicleIsStored()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btnFormPreoperationalCheckup");
            // The plate list starts on the trip's vehicle.
            Assert.Contains("[ddlVehiclePlate] AutoCompleteTextView \"ABC501\"", Device.Screen.Print());
            Device.Screen.SelectItem("txtTrailerPlate", 1);
            // Index 0 answers are stored as "Ok"; the two items set after it change their own
            // answers.
            AnswerEveryRadioGroup(0);
            Device.Screen.SelectItem("#BrakesTest", 1);
            // A checked wheel is stored as "Ok" and an unchecked one, Wheel4, as "Falla".
            Device.Screen.Check("#Wheel3", true);
            Device.Screen.Tap("btnSend");
            // Sending asks for confirmation first, then shows a second dialog closed with OK.
            Assert.Contains("\"¿Desea enviar el formulario?\"", Device.Screen.Print());
            Device.Screen.PressDialogButton("Si");
            Device.Screen.PressDialogButton("OK");
            Device.MainThread.WaitIdle();
            Assert.IsType<FormsModuleActivity>(Device.Activities.Current);

            string saved = Saved(15);
            Assert.Contains("\"VehiclePlate\":\"ABC501\"", saved);
            // The plate also brings the vehicle's description into SummaryFilterField1.
            Assert.Contains("\"SummaryFilterField1\":\"Tractocamión 501\"", saved);
            Assert.Contains("\"TrailerPlate\":\"RMQ802\"", saved);
            Assert.Contains("\"Batteries\":\"Ok\"", saved);
            Assert.Contains("\"BrakesTest\":\"Falla\"", saved);
            Assert.Contains("\"Wheel3\":\"Ok\"", saved);
            Assert.Contains("\"Wheel4\":\"Falla\"", saved);
            Assert.Matches("\"Mileage\":\\d+,", saved);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void ACheckupT2WithoutWheelsIsConfirmedAndStoredForTheTripsVehicle()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btnFormPreoperationalCheckupT2");
            Assert.Contains("[pre_operational_checkup_vehicle_plate_T2] AutoCompleteTextView \"ABC501\"", Device.Screen.Print());
            Device.Screen.Type("pre_operational_checkup_txt_mileage_t2", "120450");
            AnswerEveryRadioGroup(0);
            Device.Screen.SelectItem("#Soat", 1);
            Device.Screen.Tap("pre_operational_checkup_T2_btn_send");
            // With no wheel checked, the form asks whether to go on before saving.
            Assert.Contains("\"No ha seleccionado ninguna llanta. ¿Desea continuar?\"", Device.Screen.Print());
            ConfirmSaved<FormsModuleActivity>("\"Formulario guardado correctamente.\"");

            string saved = Saved(17);
            Assert.Contains("\"VehiclePlate\":\"ABC501\"", saved);
            // Typed mileage is stored as a number, unquoted.
            Assert.Contains("\"Mileage\":120450", saved);
            Assert.Contains("\"Soat\":\"Falla\"", saved);
            Assert.Contains("\"SeatBelt\":\"Ok\"", saved);
            // Unchecked wheels are stored as "Falla".
            Assert.Contains("\"Wheel1\":\"Falla\"", saved);
            Assert.Contains("\"DriverFullName\":\"Ana Rojas\"", saved);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void ACheckupT3OnAShiftIsStored()
        {
            OpenForms(withTrip: false);
            Device.Screen.Tap("btnFormPreoperationalCheckupT3");
            // Without a trip the vehicle is picked from a list; item 2 gives vehicle 503.
            Device.Screen.SelectItem("ddlVehiclesT3", 2);
            Device.Screen.SelectItem("ddlTurn", 2);
            Device.Screen.Type("txtHourmeter", "350");
            AnswerEveryRadioGroup(0);
            Device.Screen.Tap("btnSendFormT3");
            ConfirmSaved<FormsModuleActivity>("\"Datos guardados correctamente.\"");

            string saved = Saved(21);
            Assert.Contains("\"VehicleId\":503", saved);
            Assert.Contains("\"VehiclePlate\":\"ABC503\"", saved);
            Assert.Contains("\"Turn\":\"Tarde - 14:00 a 22:00\"", saved);
            // The hourmeter is stored as a quoted string, unlike the T2 mileage.
            Assert.Contains("\"Hourmeter\":\"350\"", saved);
            Assert.Contains("\"DriverId\":10", saved);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AVehicleAssignmentWithEveryQuestionAnsweredIsStored()
        {
            OpenForms(withTrip: false);
            Device.Screen.Tap("btnVehicleAssignment");
            Device.Screen.SelectItem("ddlVehiclesT1", 1);
            Device.Screen.SelectItem("ddlDriversT1", 1);
            Device.Screen.SelectItem("ddlAssignmentReason", 2);
            Device.Screen.Type("txtTieDownStrapsTwo", "2");
            Device.Screen.Type("txtTieDownStrapsFour", "4");
            Device.Screen.Type("txtComment", "Sin golpes");
            // Option 1 for every question; the asserts below find that choice's labels in the
            // stored JSON.
            AnswerEveryRadioGroup(1);
            Device.Screen.Tap("btnSendForm");
            ConfirmSaved<FormsModuleActivity>("\"Formulario enviado correctamente.\"");

            string saved = Saved(19);
            Assert.Contains("\"ABC502\"", saved);
            Assert.Contains("\"Luis Gómez\"", saved);
            Assert.Contains("\"Cambio de vehículo\"", saved);
            Assert.Contains("\"Sin golpes\"", saved);
            Assert.Contains("\"Reencauchada\"", saved);
            Assert.Contains("\"Regular\"", saved);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AServiceTestWithOperationalNewsIsStoredForTheTripsCustomer()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btnFormServiceTest");
            string screen = Device.Screen.Print();
            // The header shows driver, plate and trip before any input.
            Assert.Contains("[lblServiceTestDriverNameValue] TextView \"Ana Rojas-1010\"", screen);
            Assert.Contains("[lblServiceTestVehiclePlateValue] TextView \"ABC501\"", screen);
            Assert.Contains("[lblServiceTestTripIdValue] TextView \"RN-1001\"", screen);
            Device.Screen.Tap("btnServiceTestOperationalNews");
            // Operational news items are checked by their label text.
            Device.Screen.Check("Cliente ausente", true);
            Device.Screen.Tap("btnOperationalNewsAgree");
            Device.Screen.SelectItem("ddlServiceType", 1);
            Device.Screen.SelectItem("ddlServiceTestCustomer", 1);
            Device.Screen.Check("swServiceTestServicePerformed", true);
            Device.Screen.Type("txtServiceTestRealWeight", "800");
            Device.Screen.Check("swServiceTestServiceWaited", true);
            Device.Screen.Type("txtServiceTestServiceWaitedTime", "2");
            Device.Screen.Tap("btnServiceTestSendSaveData");
            // Saving returns to the trips and scales screen rather than the forms menu.
            ConfirmSaved<TripsScalesActivity>("dialog: \"Registro guardado\"");

            var form = LocalForms.GetAll().Single(f => f.FormId == 16);
            // The chosen customer is kept both in AuxValue1 and in the JSON.
            Assert.Equal("Finca El Roble", form.AuxValue1);
            Assert.Contains("\"CustomerTripScale\":\"Finca El Roble\"", form.JsonFormData);
            Assert.Contains("\"TripScaleId\":3002", form.JsonFormData);
            Assert.Contains("\"OperationalNews\":\"Cliente ausente\"", form.JsonFormData);
            // Weight and waited time are stored as decimals, 800.0 and 2.0, though typed as whole
            // numbers.
            Assert.Contains("\"RealWeight\":800.0", form.JsonFormData);
            Assert.Contains("\"ServiceWaitedTime\":2.0", form.JsonFormData);
            Assert.Contains("\"TripId\":1001", form.JsonFormData);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AMaintenanceWithSevenPhotosIsStoredAndItsZipUploadEndsInTheCodesMessage()
        {
            OpenForms(withTrip: true);
            Device.State.SetGpsFix(5.3, -73.8);
            Device.Screen.Tap("btnFormMaintenanceRegister");
            // Eight photos are taken, then the gallery opens to pick from them.
            for (int photo = 0; photo < 8; photo++) Device.Screen.Tap("cr_btn_take_photos");
            Device.Screen.Tap("cr_btn_gallery");
            Device.MainThread.WaitIdle();
            for (int photo = 0; photo < 7; photo++) Device.Screen.SelectItem("gvPhotos", photo);
            Device.Screen.SelectItem("ddlScales", 2);
            Device.Screen.Type("txtMachine", "M-7");
            Device.Screen.Tap("btnStartDate");
            // Dates are accepted as the picker offers them; only the times are set, 06:00 and
            // 07:30.
            Device.Screen.PressDialogButton("Aceptar");
            Device.Screen.Tap("btnStartTime");
            Device.Screen.SetTime(6, 0);
            Device.Screen.PressDialogButton("Aceptar");
            Device.Screen.Tap("btnEndDate");
            Device.Screen.PressDialogButton("Aceptar");
            Device.Screen.Tap("btnEndTime");
            Device.Screen.SetTime(7, 30);
            Device.Screen.PressDialogButton("Aceptar");
            AnswerEveryRadioGroup(0);
            Device.Screen.SelectItem("#AddSugar", 1);
            Device.Screen.Tap("btnSendForm");
            Device.Screen.PressDialogButton("Si");
            // The zip upload fails and offers a retry; No leads to a not-sent message, yet the
            // form stays stored.
            WaitFor(() => Device.Screen.Print().Contains("\"No se pudo enviar el archivo. ¿Desea reintentar?\""));
            Device.Screen.PressDialogButton("No");
            WaitFor(() => Device.Screen.Print().Contains("dialog: \"La información no pudo ser enviada.\""));
            Device.Screen.PressDialogButton("OK");
            Device.MainThread.WaitIdle();
            Assert.IsType<FormsModuleActivity>(Device.Activities.Current);

            var form = LocalForms.GetAll().Single(f => f.FormId == 23);
            Assert.Contains("\"ScaleName\":\"Finca El Roble\"", form.JsonFormData);
            Assert.Contains("\"DeviceId\":\"M-7\"", form.JsonFormData);
            // The start time is stored with its time of day, 06:00:00, directly followed by the
            // end time.
            Assert.Contains("T06:00:00\",\"EndTime\":\"", form.JsonFormData);
            Assert.Contains("\"Latitude\":5.3", form.JsonFormData);
            // Item 1 of AddSugar is stored under the key SuggarRefill as "Falla".
            Assert.Contains("\"SuggarRefill\":\"Falla\",", form.JsonFormData);
            Assert.Contains("\"RobotCleaning\":\"Ok\",", form.JsonFormData);
            // The photos URL names the same zip as the local file: form id 23 and the record's
            // RowKey.
            Assert.Contains($"\"PhotosFileUrl\":\"https://files-storage.example/maintenance-register-files/23-{form.RowKey}.zip\"", form.JsonFormData);
            Assert.Equal(7, ZippedPhotos("23-" + form.RowKey).Length); // the seven selected of the eight taken
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void ADeliveryTestWithTwoPhotosIsStoredAndItsZipUploadEndsInTheCodesMessage()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btnFormDeliveryTest");
            string screen = Device.Screen.Print();
            // Departure and arrival names come from the trip and are filled in before any input.
            Assert.Contains("[txtDeparture] EditText \"Finca La Esperanza\"", screen);
            Assert.Contains("[txtArrival] EditText \"Planta Ubaté\"", screen);
            Device.Screen.Tap("btnPhoto");
            Device.Screen.Tap("btnPhoto");
            // Each photo tap adds one to the counter.
            Assert.Contains("[txtTakenPhotoCount] TextView \"2\"", Device.Screen.Print());
            Device.Screen.Tap("btnSend");
            Device.Screen.PressDialogButton("Si");
            // Declining the retry discards the send and returns to the trips and scales screen;
            // the form and its two-photo zip stay stored.
            WaitFor(() => Device.Screen.Print().Contains("\"No se pudo enviar. ¿Desea reintentar?\""));
            Device.Screen.PressDialogButton("No");
            WaitFor(() => Device.Screen.Print().Contains("dialog: \"Envío descartado.\""));
            Device.Screen.PressDialogButton("OK");
            Device.MainThread.WaitIdle();
            Assert.IsType<TripsScalesActivity>(Device.Activities.Current);

            var form = LocalForms.GetAll().Single(f => f.FormId == 13);
            Assert.Contains("\"PhotosNumber\":2", form.JsonFormData);
            Assert.Contains("\"TripArrivalName\":\"Planta Ubaté\"", form.JsonFormData);
            Assert.Contains("\"VehicleId\":501", form.JsonFormData);
            Assert.Equal(2, ZippedPhotos("13-" + form.RowKey).Length);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AShiftStartIsSentToTheBackEndAndRemembered()
        {
            OpenForms(withTrip: false);
            Device.State.SetGpsFix(5.3, -73.8);
            Device.Screen.Tap("btnFormDriverWorkTime");
            Device.Screen.Tap("btnStart");
            Device.Screen.Type("txtComment", "Inicio en planta");
            Device.Screen.Tap("btnSend");
            ConfirmSaved<FormsModuleActivity>("\"Formulario enviado.\"");

            // The back end row is found by driver 10 and the typed comment; the latitude is
            // compared to 4 decimal places.
            var sent = RemoteBackend.Store.Query("SELECT action_type, comment, latitude FROM driver_work_time WHERE driver_id = 10 AND comment = 'Inicio en planta'",
                r => (Action: r.GetInt32(0), Latitude: r.GetDouble(2))).Single();
            Assert.Equal(1, sent.Action);
            Assert.Equal(5.3, sent.Latitude, 4);
            // The open shift is remembered in preferences as "True".
            Assert.Equal("True", SharedPreferencesHelper.Get(SessionKeys.ActiveWork));
            // Locally the start is stored as ActionType true, matching action type 1 on the back
            // end.
            Assert.Contains("\"ActionType\":true", Saved(22));
            Assert.Empty(Device.MainThread.Errors);
        }
    }
}
