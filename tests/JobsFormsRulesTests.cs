/*
 * Checks the validation rules of the forms menu and of the three milk forms: the collection, the
 * tank picking and the Wz picking. Each test drives the device screen, then reads the screen text,
 * field backgrounds and the local form store. The constructor gives each test a fresh database and
 * stores its path, the driver name, one app setting and the farm and tank list items before any
 * activity starts. Most tests call SelectTrip before launching a form, since without a trip the
 * forms refuse to work. The helpers fill and submit a collection, open the tank dialog or type a
 * four-digit signature, and leave any resulting dialog for the test to answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Dto.TripModel;
using Fenrevo.Prisarix.MobileApps.TripTracker;
using Xunit;
using Drawable = Fenrevo.Prisarix.MobileApps.TripTracker.Resource.Drawable;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>
    /// The checks of the forms menu and the milk forms, on a device whose data is already loaded:
    /// farms A (average 1000 L, signature code 4821, two tanks), B (average 0) and C (off the trip);
    /// trip 4 stops at A and B.
    /// </summary>
    [Collection("Device")]
    public class JobsFormsRulesTests : AppDevice
    {
        /// <summary>
        /// Path of this test's database; xUnit builds a new instance for each fact, so no two tests
        /// share stored forms.
        /// </summary>
        readonly string database;

        public JobsFormsRulesTests()
        {
            database = CreateDatabase();
            // The activities open the database named under DatabasePath, so storing it here makes
            // them write to the same file that Forms reads.
            SharedPreferencesHelper.Add(SessionKeys.DatabasePath, database);
            SharedPreferencesHelper.Add(SessionKeys.DriverName, "Ana Rojas");
            new AppSettingsRepository(database).Create(new List<AppSettings> { new AppSettings { SettingId = 13, SettingName = "ApplicationDateTimeOffset", SettingValue = "-5" } });
            // In the first group, the text after the first dash gives each farm's average: A is
            // 1000 L, B is 0 and C is 500. The second group carries farm A's signature code 4821,
            // the third holds farm A's two tanks, and the last lists only A and B, the farms of
            // the trip.
            AddListItems((167, 3001, "Finca A-1000"), (167, 3002, "Finca B-0"), (167, 3003, "Finca C-500"), (515, 3001, "Finca A-4821-101"),
                (516, 1, "Tanque 1*2000 L-Finca A"), (516, 2, "Tanque 2*1500 L-Finca A"), (107, 3001, "Finca A"), (107, 3002, "Finca B"));
        }

        /// <summary>
        /// Waits for the main thread to go idle so the error styling set by the last tap is
        /// applied, then returns the view's background resource id for comparison with the Drawable
        /// constants.
        /// </summary>
        static int Background(string id)
        {
            Device.MainThread.WaitIdle();
            return Device.Screen.Find(id).BackgroundResource;
        }

        /// <summary>
        /// Reads every stored form and keeps those with one form id; the tests use 1 for the milk
        /// collection, 9 for the tank picking and 10 for the Wz picking. A new repository on each
        /// call reads the store as it is now.
        /// </summary>
        List<FormDataInfo> Forms(int formId) => new FormDataRepository(database).GetAll().Where(f => f.FormId == formId).ToList();

        /// <summary>
        /// Selects a farm by spinner position, where 1 is farm A and 2 is farm B, then types the
        /// three measures and submits. The default temperature 4 and rule 30 pass their checks, so
        /// a caller that passes only a quantity tests only the quantity rules. Any dialog the
        /// submit opens stays open for the caller.
        /// </summary>
        void FillMilkCollection(int farmPosition, string quantity, string temperature = "4", string rule = "30")
        {
            Device.Screen.SelectItem("ddlEstate", farmPosition);
            Device.Screen.Type("txtQuantityMilk", quantity);
            Device.Screen.Type("txtTemperature", temperature);
            Device.Screen.Type("txtRuleMeasure", rule);
            Device.Screen.Tap("btnSendData");
        }

        /// <summary>Chooses farm A and its first tank and opens the tank dialog.</summary>
        static void OpenTankDialog()
        {
            Device.Screen.SelectItem("ddlEstates", 1);
            Device.Screen.SelectItem("ddlTank", 1);
            Device.Screen.Tap("btnAddTank");
        }

        /// <summary>
        /// Types one digit of the code into each of the four signature boxes and confirms, then
        /// waits up to five seconds until either the wrong-code message shows or the signature
        /// dialog has closed. The code needs at least four characters, or Substring throws.
        /// </summary>
        static void Sign(string code)
        {
            // Box indexes run from 0 to 3 while the field ids run from signatureTxt1 to
            // signatureTxt4, hence box + 1.
            for (int box = 0; box < 4; box++) Device.Screen.Type("signatureTxt" + (box + 1), code.Substring(box, 1));
            Device.Screen.Tap("signatureBtn");
            WaitFor(() => Screen().Contains("Clave incorrecta") || !Screen().Contains("signatureBtn"), 5000);
        }

        [Fact]
        public void TheMenuShowsOnlyTheUsersFormsAndOpensATripFormOnceATripIsChosen()
        {
            // Only forms 1 and 9 are granted, so the menu shows exactly their two buttons, with
            // the titles stored here, and no pre-trip button.
            new UserFormsRepository(database).Create(new List<UsersPermissionForms> { new UsersPermissionForms { FormId = 1, Title = "Leche" }, new UsersPermissionForms { FormId = 9, Title = "Tanques" } });
            Device.Activities.Launch(typeof(FormsModuleActivity));

            string screen = Screen();
            Assert.Contains("[btnFormMilkCollect] Button \"Leche\"", screen);
            Assert.Contains("[btn_Form_PickingMilk] Button \"Tanques\"", screen);
            Assert.DoesNotContain("btn_PreTripPreview", screen);
            Assert.DoesNotContain("optionMenuBar", screen);
            // With no trip selected, the tap opens a dialog instead of the form.
            Device.Screen.Tap("btn_Form_PickingMilk");
            Assert.Contains("\"Debe seleccionar un viaje.\"", Screen());
            Device.Screen.PressDialogButton("OK");

            // Once a trip is selected, the same tap opens the tank picking activity directly.
            SelectTrip();
            Device.Screen.Tap("btn_Form_PickingMilk");
            Assert.IsType<PickingMilkActivity>(Device.Activities.Current);
        }

        [Fact]
        public void WithoutATripTheMilkFormsLeaveNothingToFill()
        {
            // The collection form reports the missing trip with a toast and finishes, leaving no
            // activity on the stack; the two picking forms instead stay open behind a dialog.
            Device.Activities.Launch(typeof(MilkCollectActivity));
            Device.MainThread.WaitIdle();
            Assert.Contains("Debe seleccionar un viaje...", Device.Screen.Toasts);
            Assert.Empty(Device.Activities.Stack);

            Device.Activities.Launch(typeof(PickingMilkActivity));
            Assert.Contains("dialog: \"Debe seleccionar un viaje...\"", Screen());
            Device.Activities.Launch(typeof(WzPickingMilkActivity));
            Assert.Contains("dialog: \"Debe seleccionar un viaje...\"", Screen());
        }

        [Fact]
        public void AMilkCollectionIsCheckedFieldByFieldAndWithinItsRanges()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(MilkCollectActivity));
            // Submitting an empty form reports every field at once: a general dialog plus an error
            // on each text field.
            Device.Screen.Tap("btnSendData");
            string screen = Screen();
            Assert.Contains("dialog: \"Por favor verifique los datos.\"", screen);
            Assert.Contains("[txtQuantityMilk] EditText error=\"Debe ingresar la cantidad de leche.\"", screen);
            Assert.Contains("[txtTemperature] EditText error=\"Debe ingresar la temperatura.\"", screen);
            Assert.Contains("[txtRuleMeasure] EditText error=\"Debe ingresa una medida de regla valida.\"", screen);
            Device.Screen.PressDialogButton("OK");
            // The farm error is set on the spinner's selected view, not on the spinner itself, so
            // it is read there after the dialog is closed.
            Assert.Equal("Debe Seleccionar una finca.", ((Android.Widget.TextView)((Android.Widget.Spinner)Device.Screen.Find("ddlEstate")).SelectedView).Error);

            // A zero quantity and a zero rule are refused, so both lower limits exclude 0, and
            // 20.5 is above the temperature limit.
            FillMilkCollection(1, "0", "20.5", "0");
            screen = Screen();
            Assert.Contains("error=\"La cantidad de leche mínima debe ser mayor 0", screen);
            Assert.Contains("error=\"La temperatura minima es 0 y la maxima es 20\"", screen);
            Assert.Contains("error=\"La medida de la regla mínima debe ser mayor 0", screen);
            Device.Screen.PressDialogButton("OK");

            // Here 20 passes as the temperature and 0.5 as the rule, so the temperature limit
            // includes 20, while 12.5 is refused as a quantity.
            FillMilkCollection(1, "12.5", "20", "0.5");
            Assert.Contains("[txtQuantityMilk] EditText \"12.5\" error=\"Debe ingresar una cantidad de leche valida.\"", Screen());
            Device.Screen.PressDialogButton("OK");

            // 850 L is 15 % under farm A's average: no warning; 20 degrees is still in range.
            FillMilkCollection(1, "850", "20", "0.5");
            // Every check passed, so the app asks before saving; answering No stores nothing.
            Assert.Contains("dialog: \"Mensaje\" \"¿Desea guardar la recolección?\"", Screen());
            Device.Screen.PressDialogButton("No");
            Assert.Empty(Forms(1));
        }

        [Fact]
        public void AQuantityFarFromTheFarmAverageIsCorrectedOrConfirmed()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(MilkCollectActivity));
            // 1160 L is 16 % above farm A's 1000 L average and draws the warning, while 850 L, 15
            // % under it, did not; Corregir returns to the form without saving.
            FillMilkCollection(1, "1160");
            Assert.Contains("\"Verificar Cantidad: 1,160 Litros no corresponde a una cantidad normal para esta finca, por favor verificar.", Screen());
            Device.Screen.PressDialogButton("Corregir");
            Assert.Empty(Forms(1));

            // Farm B has an average of 0, which gives a different message asking for the average
            // to be configured; Aceptar saves anyway.
            FillMilkCollection(2, "300");
            Assert.Contains("informar a Torre de Control para configurar el promedio", Screen());
            Device.Screen.PressDialogButton("Aceptar");
            Assert.Contains("dialog: \"Datos guardados correctamente\"", Screen());

            // The stored collection is pending with status 0. It keeps the farm name in AuxValue1
            // and the quantity as text in AuxValue2, and its JSON carries the farm's average.
            var form = Forms(1).Single();
            Assert.Equal(0, form.StatusCode);
            Assert.Equal("Finca B", form.AuxValue1);
            Assert.Equal("300", form.AuxValue2);
            Assert.Contains("\"FarmMilkQuantityAvg\":0", form.JsonFormData);
        }

        [Fact]
        public void TheQrScanRestartsOnAnUnknownCodeAndFindsAFarmOffTheTrip()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(MilkCollectActivity));
            Device.Screen.Tap("btnQRCode");
            // A scan that is not JSON, and then one whose key matches no farm, both reopen the
            // scanner instead of changing the form.
            Device.Scanner.Scan("Finca C");
            Assert.Contains("scanner: open", Screen());
            Device.Scanner.Scan("{\"Key\":9999,\"Value\":\"Finca Z\"}");
            Assert.Contains("scanner: open", Screen());

            // Key 3003 is farm C, which is not on the trip. The app turns off the route-only
            // switch so the spinner lists every farm, and it selects C at position 3.
            Device.Scanner.Scan("{\"Key\":3003,\"Value\":\"Finca C\"}");
            string screen = Screen();
            Assert.DoesNotContain("scanner: open", screen);
            Assert.DoesNotContain("\"Solo fincas de la ruta\" checked", screen);
            Assert.Contains("[ddlEstate] Spinner selected=3 \"Finca C\"", screen);
        }

        [Fact]
        public void TheHistoryAndTheCollectedMilkAreThoseOfTheTrip()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(MilkCollectActivity));
            Device.Screen.Tap("btnShowLog");
            // The history starts empty for this trip.
            Assert.Contains("\"No hay recolecciones registradas.\"", Screen());
            Device.Screen.PressDialogButton("OK");
            // Saves 900 L for farm A: Si confirms the save and OK closes the success dialog.
            FillMilkCollection(1, "900");
            Device.Screen.PressDialogButton("Si");
            Device.Screen.PressDialogButton("OK");

            // Reopening the form sums the trip's collections and lists the saved one as pending,
            // since it has not been sent.
            Device.Activities.Launch(typeof(MilkCollectActivity));
            Assert.Contains("[lblQuantityMilkAmount] TextView \"Leche recolectada: 900 Litros\"", Screen());
            Device.Screen.Tap("btnShowLog");
            string screen = Screen();
            Assert.Contains("[txtNumber] TextView \"Finca A\"", screen);
            Assert.Contains("[txtGenericOne] TextView \"900\"", screen);
            Assert.Contains("[txtGenericFive] TextView \"Pendiente\"", screen);

            // Switching to another trip shows a total of 0, so both the total and the history are
            // counted per trip.
            SharedPreferencesHelper.Add(SessionKeys.SelectedTripId, "5");
            Device.Activities.Launch(typeof(MilkCollectActivity));
            Assert.Contains("\"Leche recolectada: 0 Litros\"", Screen());
        }

        [Fact]
        public void TheTankDialogChecksEachMeasureAndATankIsAddedOnce()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(PickingMilkActivity));
            OpenTankDialog();
            // Temperature 0, measure 0 and leftover -1 each break their rule: the temperature must
            // be above 0 and at most 20, the measure above 0 and the leftover 0 or more. With no
            // unit chosen, the unit spinner gets the error underline.
            Device.Screen.Type("txtTemperature", "0");
            Device.Screen.Type("txtMeasureMount", "0");
            Device.Screen.Type("txtLeftover", "-1");
            Device.Screen.Tap("btnRegister");
            string screen = Screen();
            Assert.Contains("error=\"La temperatura debe ser mayor que cero y menor o igual que veinte\"", screen);
            Assert.Contains("error=\"La medida debe ser mayor que cero\"", screen);
            Assert.Contains("error=\"El resto debe ser cero o mayor que cero\"", screen);
            Assert.Equal(Drawable.bottom_line_error_edittext, Background("ddlMeasureUnit"));

            // With rejection switched on, the measure, leftover and unit are no longer checked;
            // after a valid temperature only the reason is required.
            Device.Screen.Type("txtTemperature", "20");
            Device.Screen.Check("swRejection", true);
            Device.Screen.Tap("btnRegister");
            Assert.Equal(Drawable.bottom_line_error_edittext, Background("ddlReason"));
            // Once a reason is chosen, the tank is registered and the farm spinner is disabled, so
            // further tanks stay on farm A.
            Device.Screen.SelectItem("ddlReason", 2);
            Device.Screen.Tap("btnRegister");
            Assert.Contains("[ddlEstates] Spinner selected=1 \"Finca A\" disabled", Screen());

            // The tank spinner still points at tank 1, so adding it again is refused.
            Device.Screen.Tap("btnAddTank");
            Assert.Contains("dialog: \"Este Tanque ya ha sido añadido.\"", Screen());
        }

        [Fact]
        public void ARecordIsSentOnlySignedOrAfterThreeWrongFarmCodes()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(PickingMilkActivity));
            // 151 characters is one over the 150 limit; a single tap checks both the limit and the
            // missing signature.
            Device.Screen.Type("txtSeals", new string('S', 151));
            Device.Screen.Tap("btnSend");
            string screen = Screen();
            Assert.Contains("dialog: \"Este registro no puede ser enviado sin firmar\"", screen);
            Assert.Contains("error=\"Máximo permitido, 150 caracteres\"", screen);
            Device.Screen.PressDialogButton("OK");
            // No farm is chosen yet, so the farm spinner is marked too.
            Assert.Equal(Drawable.combo_container_error, Background("ddlEstates"));
            // Shortens the seals so they pass before the record is signed and sent.
            Device.Screen.Type("txtSeals", "S-1");

            OpenTankDialog();
            // A dialog that is opened and cancelled adds no tank, so the signature is refused
            // until a tank is registered.
            Device.Screen.Tap("btnCancel");
            Device.Screen.Tap("btnSignature");
            Assert.Contains("\"Debe registrar previamente la información de los tanques.\"", Screen());
            Device.Screen.PressDialogButton("OK");
            // A tank with a temperature, unit and measure is enough; the leftover is left empty.
            Device.Screen.Tap("btnAddTank");
            Device.Screen.Type("txtTemperature", "4");
            Device.Screen.SelectItem("ddlMeasureUnit", 4);
            Device.Screen.Type("txtMeasureMount", "80");
            Device.Screen.Tap("btnRegister");

            Device.Screen.Tap("btnSignature");
            // Confirming with empty boxes marks the first box red and keeps the dialog open.
            Device.Screen.Tap("signatureBtn");
            Assert.Equal(Drawable.bg_rounded_border_red, Background("signatureTxt1"));
            // Three wrong codes for farm A, whose code is 4821; after the third, the record can be
            // sent unsigned and is stored with Signature false.
            for (int attempt = 1; attempt <= 3; attempt++)
            {
                Sign("1234");
                Device.Screen.PressDialogButton("OK");
            }
            Device.Screen.Tap("btnSend");
            Device.Screen.PressDialogButton("Aceptar");
            Assert.Contains("\"Signature\":false", Forms(9).Single().JsonFormData);
        }

        [Fact]
        public void AFarmIsPickedOncePerTrip()
        {
            SelectTrip();
            // A tank form already stored for farm A on this trip, with the farm name in AuxValue1
            // and the trip in AuxValue2, as the picking form stores them.
            new FormDataRepository(database).Create(new FormDataInfo { FormId = 9, Partitionkey = "9", RowKey = "20260101080000", JsonFormData = "{}", SaveDate = DateTime.Today, AuxValue1 = "Finca A", AuxValue2 = "4" });
            Device.Activities.Launch(typeof(PickingMilkActivity));
            // The sent list shows the stored record.
            Device.Screen.Tap("btnSent");
            Assert.Contains("[txtNumber] TextView \"Finca A\"", Screen());
            Device.Screen.Back();

            OpenTankDialog();
            Device.Screen.Type("txtTemperature", "4");
            Device.Screen.Check("swRejection", true);
            Device.Screen.SelectItem("ddlReason", 1);
            Device.Screen.Tap("btnRegister");
            Device.Screen.Tap("btnSignature");
            // The correct code signs, so the send reaches the check for a record already saved.
            Sign("4821");
            Device.Screen.Tap("btnSend");
            Device.Screen.PressDialogButton("Aceptar");
            // The second record for farm A is refused, the app moves to the trip's scales screen,
            // and the store still holds only the first form.
            Assert.Contains("dialog: \"Este registro ya fue guardado.\"", Screen());
            Device.Screen.PressDialogButton("OK");
            Device.MainThread.WaitIdle();
            Assert.IsType<TripsScalesActivity>(Device.Activities.Current);
            Assert.Single(Forms(9));
        }

        [Fact]
        public void AWzEntryIsCheckedAndTheTemperatureLimitsAreOutOfRange()
        {
            SelectTrip();
            Device.Activities.Launch(typeof(WzPickingMilkActivity));
            // This form marks empty fields by their background only and opens no dialog.
            Device.Screen.Tap("btnSendData");
            Assert.Null(Device.Screen.Dialog);
            Assert.Equal(Drawable.edittext_design_error, Background("txtQuantity"));
            Assert.Equal(Drawable.edittext_design_error, Background("txtTemperature"));
            Assert.Equal(Drawable.edittext_design_error, Background("txtRuleMasure"));

            Device.Screen.Type("txtQuantity", "500");
            Device.Screen.Type("txtRuleMasure", "30");
            // Here a temperature of 20 is refused with an error dialog, even though the message
            // gives 20 as the maximum; the collection form accepted 20. The form stays open.
            Device.Screen.Type("txtTemperature", "20");
            Device.Screen.Tap("btnSendData");
            Assert.Contains("dialog: \"Error\" \"La temperatura minima es 0 y la maxima es 20\"", Screen());
            Device.Screen.PressDialogButton("OK");
            Assert.Equal(Drawable.edittext_design_error, Background("txtTemperature"));
            Assert.IsType<WzPickingMilkActivity>(Device.Activities.Current);
        }

        [Fact]
        public void AWzEntryTheBackEndRefusesIsKeptForTheDispatcherAndTheLogKeepsTheLast32()
        {
            SelectTrip();
            // Thirty-two log entries, one per earlier day, fill the log to its size before this
            // entry is added.
            var older = Enumerable.Range(1, 32).Select(day => new MilkCollectLog { TripScaleName = "Finca A", MilkQuantity = "100L", SaveDate = DateTime.Today.AddDays(-day), LogState = "Enviado" });
            SharedPreferencesHelper.Add(SessionKeys.LogsQuantityMilk, Utils.JsonHelper.Serialize(older.ToList()));
            Device.Activities.Launch(typeof(WzPickingMilkActivity));
            // Position 1 of this form's farm spinner is farm B, not A as in the collection form.
            Device.Screen.SelectItem("ddlFarms", 1);
            Device.Screen.Type("txtQuantity", "500");
            Device.Screen.Type("txtTemperature", "5");
            Device.Screen.Type("txtRuleMasure", "30");
            Device.Screen.Tap("btnSendData");
            Device.MainThread.WaitIdle();

            // The entry does not go through, so it is kept as form 10 with status 0 for the
            // dispatcher to send later.
            var form = Forms(10).Single();
            Assert.Equal(0, form.StatusCode);
            Assert.Contains("\"TripScaleName\":\"Finca B\"", form.JsonFormData);
            var log = Utils.JsonHelper.Deserialize<List<MilkCollectLog>>(SharedPreferencesHelper.Get(SessionKeys.LogsQuantityMilk));
            // The new entry comes first and the log still holds 32 entries: 32 old entries plus 1
            // new one are trimmed back to 32.
            Assert.Equal(32, log.Count);
            Assert.Equal("Finca B", log[0].TripScaleName);
            Assert.Equal("Pendiente", log[0].LogState);
            Assert.IsType<TripsScalesActivity>(Device.Activities.Current);
        }
    }
}
