/*
 * Checks the TableLayoutHelper, LayoutHelper and AndroidHelper rules against a live activity
 * inflated from the utils_checklist test layout. Each test launches a fresh ChecklistActivity,
 * changes the screen through Device.Screen taps and checks, and reads the views back inside
 * Device.MainThread.Invoke, because Android views are accessed on the UI thread. Permission state
 * is changed through Device.State and restored afterwards, so later tests in the collection start
 * with the permissions granted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.Utils;
using Xunit;

namespace Fenrevo.Prisarix.MobileApps.Tests
{
    /// <summary>The Utils rules the forms and screens rest on, run on the device's main thread with views inflated from a test layout.</summary>
    [Collection("Device")]
    public class UtilsUiTests
    {
        const string Camera = "android.permission.CAMERA", PhoneState = "android.permission.READ_PHONE_STATE", Internet = "android.permission.INTERNET";

        public class ChecklistActivity : Activity
        {
            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.utils_checklist);
            }
        }

        /// <summary>
        /// Records the button id of each click, so a test can tell which listener ran and for which
        /// button.
        /// </summary>
        sealed class ButtonListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            public readonly List<int> Pressed = new List<int>();

            public void OnClick(IDialogInterface dialog, int which) => Pressed.Add(which);
        }

        static ChecklistActivity Launch()
        {
            // Creates the application context only when none exists, so repeated launches reuse
            // it.
            if (Application.Context == null) Application.Context = new Application("com.triptracker");
            Device.Resources.RegisterApp(typeof(UtilsUiTests).Assembly);
            return (ChecklistActivity)Device.Activities.Launch(typeof(ChecklistActivity));
        }

        static TableLayout Checklist(Activity activity) => activity.FindViewById<TableLayout>(Resource.Id.tlChecklist);

        [Fact]
        public void RadioGroupsOfInputRowsAreReadByTagAndByThePositionOfTheCheckedButton()
        {
            var activity = Launch();
            // Looks up the radio group by tag among all the groups of the checklist table. A tag
            // that has no group gives null.
            Func<string, RadioGroup> group = tag => Device.MainThread.Invoke(() =>
                TableLayoutHelper.GetValueByTagForRadioButton(activity, tag, TableLayoutHelper.GetRadioGroups(Checklist(activity))));

            Device.Screen.Tap("rbBrakesFailed");
            Assert.Equal("Falla", TableLayoutHelper.RadioButtonIsChecked(group("Frenos")));
            Device.Screen.Tap("rbBrakesOk");
            Assert.Equal("Ok", TableLayoutHelper.RadioButtonIsChecked(group("Frenos")));
            // A group with no checked button reads as an empty string.
            Assert.Equal("", TableLayoutHelper.RadioButtonIsChecked(group("Luces")));
            Assert.Null(group("Notas"));
        }

        [Fact]
        public void SwitchesOfInputRowsAreReadByTag()
        {
            var activity = Launch();
            Func<string, bool> value = tag => Device.MainThread.Invoke(() =>
                TableLayoutHelper.GetValueByTagForSwitchs(tag, TableLayoutHelper.GetSwitches(Checklist(activity))));

            // The lights switch starts on in the layout, and an unknown tag reads as false instead
            // of failing.
            Assert.True(value("Luces"));
            Device.Screen.Check("swLights", false);
            Assert.False(value("Luces"));
            Assert.False(value("Notas"));
        }

        [Fact]
        public void ShowConfirmCallsBackTheListenerOfThePressedButton()
        {
            var activity = Launch();
            var yes = new ButtonListener();
            var no = new ButtonListener();

            // An empty message shows no dialog at all.
            Device.MainThread.Invoke(() => LayoutHelper.ShowConfirm(activity, "", yes, no));
            Assert.Null(Device.Screen.Dialog);

            Device.MainThread.Invoke(() => LayoutHelper.ShowConfirm(activity, "¿Enviar el formulario?", yes, no, "Formulario"));
            Device.Screen.PressDialogButton("No");

            // Pressing No calls only the negative listener, once, with ButtonNegative, and it
            // closes the dialog.
            Assert.Equal(new[] { DialogInterface.ButtonNegative }, no.Pressed);
            Assert.Empty(yes.Pressed);
            Assert.Null(Device.Screen.Dialog);
        }

        [Fact]
        public void ValidatedPermissionAsksOnlyForThePermissionsNotGranted()
        {
            var activity = Launch();
            Device.State.SetPermission(Camera, false);
            Device.State.SetPermission(PhoneState, false);
            // Counts the earlier requests so that only the ones made by this call are compared.
            int before = Device.State.RequestedPermissions.Count;
            try
            {
                Device.MainThread.Invoke(() => AndroidHelper.ValidatedPermission(new[] { Internet, Camera, PhoneState }, activity));
                // Internet, left granted, is skipped, and the two denied permissions are requested
                // in order, each paired with 0.
                Assert.Equal(new[] { (Camera, 0), (PhoneState, 0) }, Device.State.RequestedPermissions.Skip(before));
                // An empty list is rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => AndroidHelper.ValidatedPermission(new string[0], activity));
            }
            finally
            {
                // Restores the grants even when an assertion fails, so later tests see them
                // allowed.
                Device.State.SetPermission(Camera, true);
                Device.State.SetPermission(PhoneState, true);
            }
        }
    }
}
