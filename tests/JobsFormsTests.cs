/*
 * Runs the forms end to end on a device signed in with the back end's data. OpenForms opens the
 * forms menu with or without a trip selected, each test fills one form, and the assertions read
 * the screen, the local form store and, through SentForm, what reached the back end. The
 * dispatcher sends the stored collection later, the tank form stays pending, the pre-trip review
 * is stored, and the Wz picking is sent at once without being stored. Each test also checks that
 * the main thread recorded no errors.
 */
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>The forms a driver fills from the forms menu, from the app's start to what it stores and sends.</summary>
    [Collection("Device")]
    public class JobsFormsTests : AppDevice
    {
        [Fact]
        public void TheFormsMenuShowsTheUsersFormsAndAsksForATripFirst()
        {
            // Without a trip the menu still lists every form of the user, but the collection form
            // answers with a dialog and the app stays in the menu.
            OpenForms(withTrip: false);

            string screen = Device.Screen.Print();
            Assert.Contains("[btnFormMilkCollect] Button \"Recolección de leche\"", screen);
            Assert.Contains("[btn_Form_ProwizenzPickingMilk] Button \"Recolección de leche en finca\"", screen);
            Assert.Contains("[btnFormMaintenanceRegister] Button \"Registro de mantenimiento\"", screen);
            Assert.DoesNotContain("optionMenuBar", screen);

            Device.Screen.Tap("btnFormMilkCollect");
            Assert.Contains("dialog: \"Debe seleccionar un viaje.\" \"Atención\"", Device.Screen.Print());
            Device.Screen.PressDialogButton("OK");
            Assert.IsType<FormsModuleActivity>(Device.Activities.Current);

            // The pre-trip review opens without a trip.
            Device.Screen.Tap("btn_PreTripPreview");
            Assert.IsType<PreTripPreviewActivity>(Device.Activities.Current);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AMilkCollectionScannedAtAFarmIsSavedAndTheDispatcherSendsIt()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btnFormMilkCollect");
            Device.Screen.Tap("btnQRCode");
            // The QR code carries the farm's key and name as JSON; key 3002 selects the farm at
            // position 1.
            Device.Scanner.Scan("{\"Key\":3002,\"Value\":\"Finca El Roble\"}");
            Device.MainThread.WaitIdle();
            Assert.Contains("[ddlEstate] Spinner selected=1 \"Finca El Roble\"", Device.Screen.Print());
            Device.Screen.Type("txtQuantityMilk", "640");
            Device.Screen.Type("txtTemperature", "4");
            Device.Screen.Type("txtRuleMeasure", "35.5");
            Device.Screen.Tap("btnSendData");
            // The saved dialog is shown and the app lands on the trip's scales screen.
            ConfirmSaved<TripsScalesActivity>("dialog: \"Datos guardados correctamente\"");

            // The dispatcher sends in the background, so the test waits up to 45 seconds for the
            // back end's copy.
            WaitFor(() => SentForm(1) != null, 45000);
            string sent = SentForm(1);
            Assert.Contains("\"TripScalePointId\":3002", sent);
            Assert.Contains("\"MilkQuantity\":640", sent);
            Assert.Contains("\"RuleMeasure\":35.5", sent);
            Assert.Contains("\"TripId\":1001", sent);
            // The farm's average of 620 L is sent with the collection; 640 L is about 3 % above
            // it, so no warning stopped the save.
            Assert.Contains("\"FarmMilkQuantityAvg\":620", sent);
            // After the send, the local row's status turns from 0, pending, to 1.
            WaitFor(() => LocalForms.GetAll().Single().StatusCode == 1);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void APreTripReviewIsStoredForTheDispatcher()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btn_PreTripPreview");
            Device.Screen.Check("swSOAT", true);
            Device.Screen.Check("swEstinguisher", true);
            Device.Screen.Type("txtComment", "Llanta delantera gastada");
            Device.Screen.Tap("btnSend");
            // The app returns to the forms menu after the stored confirmation.
            ConfirmSaved<FormsModuleActivity>("\"Información guardada.\"");

            // Form 7 is kept with its id as the partition key. Unchecked switches are stored as
            // false, and the driver, vehicle and comment go into the JSON.
            var form = LocalForms.GetAll().Single(f => f.FormId == 7);
            Assert.Equal("7", form.Partitionkey);
            Assert.Contains("\"SOAT\":true", form.JsonFormData);
            Assert.Contains("\"TransitLicence\":false", form.JsonFormData);
            Assert.Contains("\"Estinguisher\":true", form.JsonFormData);
            Assert.Contains("\"DriverName\":\"Ana Rojas\"", form.JsonFormData);
            Assert.Contains("\"VehicleId\":501", form.JsonFormData);
            Assert.Contains("Llanta delantera gastada", form.JsonFormData);
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AFarmsTanksArePickedSignedWithTheFarmCodeAndStored()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btn_Form_PickingMilk");
            Device.Screen.SelectItem("ddlEstates", 2);
            Device.Screen.SelectItem("ddlTank", 1);
            Device.Screen.Tap("btnAddTank");
            Device.Screen.Type("txtTemperature", "4");
            // Position 2 is the farm; unit position 3 with a measure of 1800 registers the tank,
            // which locks the farm spinner.
            Device.Screen.SelectItem("ddlMeasureUnit", 3);
            Device.Screen.Type("txtMeasureMount", "1800");
            Device.Screen.Tap("btnRegister");
            Assert.Contains("[ddlEstates] Spinner selected=2 \"Finca La Esperanza\" disabled", Device.Screen.Print());
            Device.Screen.Tap("btnSignature");
            Assert.Contains("[fr_trf_tank_item_measure] TextView \"1800\"", Device.Screen.Print());
            // Each digit goes into its own box; 4821 is the right code, so the signature dialog
            // closes.
            Device.Screen.Type("signatureTxt1", "4");
            Device.Screen.Type("signatureTxt2", "8");
            Device.Screen.Type("signatureTxt3", "2");
            Device.Screen.Type("signatureTxt4", "1");
            Device.Screen.Tap("signatureBtn");
            WaitFor(() => !Device.Screen.Print().Contains("signatureBtn"), 5000);
            Device.Screen.Type("txtSeals", "S-17 S-18");
            Device.Screen.Tap("btnSend");
            Device.Screen.PressDialogButton("Aceptar");
            Assert.Contains("dialog: \"Formulario guardado.\"", Device.Screen.Print());
            Device.Screen.PressDialogButton("OK");

            // The tank form stays pending with status 0 and keeps the farm name and trip id in its
            // aux values. It also records the signed state, the farm code, the seals and the tank.
            var form = LocalForms.GetAll().Single(f => f.FormId == 9);
            Assert.Equal(0, form.StatusCode);
            Assert.Equal("Finca La Esperanza", form.AuxValue1);
            Assert.Equal("1001", form.AuxValue2);
            Assert.Contains("\"Signature\":true", form.JsonFormData);
            Assert.Contains("\"FarmCode\":101", form.JsonFormData);
            Assert.Contains("\"Seals\":\"S-17 S-18\"", form.JsonFormData);
            Assert.Contains("Tanque 1-2000 L", form.JsonFormData);
            // The sent list shows the record as pending.
            Device.Screen.Tap("btnSent");
            Assert.Contains("[txtGenericFive] TextView \"Pendiente\"", Device.Screen.Print());
            Assert.Empty(Device.MainThread.Errors);
        }

        [Fact]
        public void AWzPickingIsSentAtOnceAndLogged()
        {
            OpenForms(withTrip: true);
            Device.Screen.Tap("btn_Form_ProwizenzPickingMilk");
            Device.Screen.SelectItem("ddlFarms", 1);
            Device.Screen.Check("swAgitator", true);
            Device.Screen.Type("txtQuantity", "700");
            Device.Screen.Type("txtTemperature", "3.5");
            Device.Screen.Type("txtRuleMasure", "41.5");
            // The Wz picking is sent on submit, and the app moves to the scales screen.
            Device.Screen.Tap("btnSendData");
            Device.MainThread.WaitIdle();
            Assert.IsType<TripsScalesActivity>(Device.Activities.Current);

            string sent = SentForm(10);
            Assert.Contains("\"TripScaleName\":\"Finca El Roble\"", sent);
            Assert.Contains("\"AgitatorOn\":true", sent);
            Assert.Contains("\"MilkQuantity\":700", sent);
            Assert.Contains("\"DriverDocument\":1010", sent);
            // A sent entry is not kept in the local store; only the log in preferences records it,
            // as sent.
            Assert.DoesNotContain(LocalForms.GetAll(), f => f.FormId == 10);
            Assert.Contains("\"LogState\":\"Enviado\"", SharedPreferencesHelper.Get(SessionKeys.LogsQuantityMilk));
            Assert.Empty(Device.MainThread.Errors);
        }
    }
}
