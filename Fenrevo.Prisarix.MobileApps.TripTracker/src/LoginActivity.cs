/*
 * Drives the sign-in screen as a fragment. When the view is created, a stored user name means an
 * earlier session exists; if it is still active the user goes straight to SplashActivity,
 * otherwise local data and preferences are cleared. Tapping login checks connectivity on the UI
 * thread, then validates the fields and calls the service client off the UI thread. On success a
 * new key encrypts the password and the session is registered before moving to SplashActivity. The
 * fragment is reused through Instance, and NewInstance must set ActivityContext before the view is
 * created, because the progress dialog and LocalDBHelper are built from it.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Security;
using Fenrevo.Prisarix.MobileApps.TripTracker.App_Helper;
using Fenrevo.Prisarix.MobileApps.Utils;
using Xamarin.Essentials;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{

    public class LoginActivity : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Posts run on the looper of the thread that constructed this fragment. btnLogin_Click
        /// uses it to run its network check and sign-in back on that thread.
        /// </summary>
        Handler mHandler = new Handler();

        EditText _txtUserName, _txtPassword;
        Button _btnLogin;
        TextView _lblForgotPassword, _lblPolicyPrivaty, _lblError;
        private Android.App.AlertDialog AlertDialog { get; set; }
        AppCompatActivity ActivityContext;

        [ThreadStatic]
        static LoginActivity _Instance;

        public static LoginActivity Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new LoginActivity() { Arguments = new Bundle() };
                }

                return _Instance;
            }
        }

        PrisarixServiceClient _PrisarixServiceClient;

        LocalDBHelper _LocalDBHelper;

        /// <summary>
        /// Reads and writes the text field directly, trimming both ways, so it is only usable after
        /// OnCreateView has bound the fields.
        /// </summary>
        public string UserName
        {
            get { return _txtUserName.Text.Trim(); }
            set { _txtUserName.Text = value.Trim(); }
        }

        public string Password
        {
            get { return _txtPassword.Text.Trim(); }
            set { _txtPassword.Text = value.Trim(); }
        }

        private PrisarixServiceClient PrisarixServiceClient
        {
            get
            {
                if (_PrisarixServiceClient == null)
                {
                    _PrisarixServiceClient = new PrisarixServiceClient();
                }

                return _PrisarixServiceClient;
            }
        }

        public LocalDBHelper LocalDBHelper
        {
            get
            {
                if (_LocalDBHelper == null)
                {
                    // Built from ActivityContext on first use, so NewInstance must have been
                    // called before this runs.
                    _LocalDBHelper = new LocalDBHelper(ActivityContext);
                }

                return _LocalDBHelper;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var rootView = inflater.Inflate(Resource.Layout.activity_login, container, false);

            try
            {
                _txtUserName = rootView.FindViewById<EditText>(Resource.Id.txtUserName);
                _txtPassword = rootView.FindViewById<EditText>(Resource.Id.txtPassword);



                _lblForgotPassword = rootView.FindViewById<TextView>(Resource.Id.lblForgotPassword);
                _lblPolicyPrivaty = rootView.FindViewById<TextView>(Resource.Id.lblPolicyPrivacy);
                _btnLogin = rootView.FindViewById<Button>(Resource.Id.btnLogin);
                _lblError = rootView.FindViewById<TextView>(Resource.Id.lblError);

                _btnLogin.Click += btnLogin_Click;
                _lblForgotPassword.Click += lblForgotPassword_Click;
                _lblPolicyPrivaty.Click += lblPolicyPrivaty_Click;

                _txtUserName.AfterTextChanged += TxtUserName_AfterTextChanged;
                // Both fields share one handler, which clears only the error of the field being
                // edited.
                _txtPassword.AfterTextChanged += TxtUserName_AfterTextChanged;

                // The progress dialog is prepared once per view creation. btnLogin_Click shows it,
                // and every ending of a login attempt dismisses it.
                var layout = LayoutInflater.FromContext(ActivityContext).Inflate(Resource.Layout.dialog_progress, container, false);
                var loadingMessageText = layout.FindViewById<TextView>(Resource.Id.LoadingMessage);
                loadingMessageText.Text = GetString(Resource.String.validating_credentials_message);
                AlertDialog = LayoutHelper.ShowProgressDialog(ActivityContext, layout);



                // Runs last because it writes to _lblError, which must already be bound.
                ValidateSession();
            }
            catch (System.Exception Exception)
            {

                // Setup failures are only logged, and the view is still returned.
                Log.Error("LogingActivity ", Exception.Message);
            }
            return rootView;
        }

        public static LoginActivity NewInstance(AppCompatActivity context)
        {
            var fragment = LoginActivity.Instance;
            fragment.ActivityContext = context;
            return fragment;
        }

        async void AuthenticateUser()
        {
            // Stores a fixed application id in preferences on every login attempt.
            SharedPreferencesHelper.AddInt(SessionKeys.ApplicationId, 11);

            string exceptionMsg = string.Empty;
            _btnLogin.Text = GetString(Resource.String.logging_action);

            try
            {
                // Despite its name, becomes true when a required field is empty. Both checks run,
                // so both fields can show their errors at once.
                bool validTags = false;

                if (string.IsNullOrEmpty(_txtUserName.Text))
                {

                    _txtUserName.Error = GetString(Resource.String.username_is_required);
                    validTags = true;

                }

                if (string.IsNullOrEmpty(_txtPassword.Text))
                {
                    _txtPassword.Error = GetString(Resource.String.password_is_required);
                    validTags = true;

                }

                if (validTags)
                {
                    AlertDialog.Dismiss();
                    _btnLogin.Text = GetString(Resource.String.logging_btn);
                    return;
                }

                // The values are copied on the UI thread because the lambda runs on a pool thread,
                // and Android views must only be touched from the UI thread.
                string userName = UserName, password = Password;
                var userToken = await Task.Run(() => PrisarixServiceClient.AuthenticateUser(userName, password, out exceptionMsg));

                // A non-empty message means failure. Only the text before "Tipo:" is shown, so
                // "Invalid user. Tipo: Auth" is displayed as "Invalid user. ".
                if (!string.IsNullOrEmpty(exceptionMsg))
                {
                    _lblError.Visibility = ViewStates.Visible;
                    int tipeIndex = exceptionMsg.IndexOf("Tipo:");
                    _lblError.Text = tipeIndex >= 0 ? exceptionMsg.Substring(0, tipeIndex) : exceptionMsg;
                    _btnLogin.Text = GetString(Resource.String.logging_btn);
                }
                else
                {
                    // A new key is generated on each successful login. Both the key and the
                    // encrypted password go into the session with the token.
                    var key = PrisarixSecurityManager.BuildSymmetricEncryptionKey();
                    var encryptedPassword = PrisarixSecurityManager.EncryptText(Password, key);
                    SessionHelper.SessionRegister(UserName, userToken, key, encryptedPassword);
                    SendToSplashActivity();
                }
            }
            catch (Exception)
            {
                _lblError.Visibility = ViewStates.Visible;
                // exceptionMsg holds whatever the service call set before failing, and may still
                // be empty. The helper turns it into a connection error text.
                string lnFriendlyExceptionMessage = BackEndHelper.GetFriendlyConnectionErrorMessage(ActivityContext, exceptionMsg);
                _lblError.Text = lnFriendlyExceptionMessage;
                _btnLogin.Text = GetString(Resource.String.logging_btn);
            }

            // Covers both the success and the failure path. The early return for empty fields
            // dismisses the dialog itself.
            AlertDialog.Dismiss();
        }

        private void SendToSplashActivity()
        {
            LayoutHelper.StartActivity(ActivityContext, typeof(SplashActivity), true);
        }

        private void ValidateSession()
        {
            // A stored user name is what marks an earlier session.
            var sessionController = SharedPreferencesHelper.Get(SessionKeys.UserName);

            if (!string.IsNullOrEmpty(sessionController))
            {
                var sessionActive = SessionHelper.ValidateSessionActive();
                if (!sessionActive)
                {
                    // An expired session clears local user data and every stored setting, then
                    // keeps the user on this screen with a message.
                    LocalDBHelper.ClearUserData();
                    SharedPreferencesHelper.DeleteAllSettings();
                    _lblError.Text = GetString(Resource.String.session_expired);
                    _lblError.Visibility = ViewStates.Visible;
                    return;
                }

                SendToSplashActivity();
            }
        }

        void btnLogin_Click(object sender, EventArgs e)
        {
            // Looked up before the task starts, using ActivityContext.
            var connectivityManager = (Android.Net.ConnectivityManager)ActivityContext.GetSystemService(Android.Content.Context.ConnectivityService);
            AlertDialog.Show();

            // The background task only posts back to the UI thread, so the network check runs on
            // the UI thread; the sign-in call itself is awaited off it.
            Task.Factory.StartNew(() =>
            {
                mHandler.Post(() =>
                {
                    var isAvailableNetwork = AndroidHelper.IsAvailableNetwork(connectivityManager);
                    switch (isAvailableNetwork)
                    {
                        case true:
                            // AuthenticateUser is async void, so it returns at its first await,
                            // and its own catch handles failures from the service call.
                            AuthenticateUser();
                            break;

                        default:
                            _lblError.Text = GetString(Resource.String.inet_is_not_available);
                            _lblError.Visibility = ViewStates.Visible;
                            AlertDialog.Dismiss();
                            break;
                    }
                });
            });
        }

        void lblForgotPassword_Click(object sender, EventArgs e)
        {

            // Only shows an alert with the contact text; no reset request is made.
            LayoutHelper.ShowAlert(ActivityContext, Resources.GetString(Resource.String.contact_admin), string.Empty);
        }

        void lblPolicyPrivaty_Click(object sender, EventArgs e)
        {
            Browser.OpenAsync("https://terms.example/privacy/terms.html");
        }

        /// <summary>
        /// Hides the general error label as soon as either field changes, so a stale message does
        /// not stay visible.
        /// </summary>
        void TxtUserName_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            ((EditText)sender).Error = null;
            _lblError.Visibility = ViewStates.Gone;
        }
    }
}
