/*
 * Offers an app update in a fragment with two buttons: one opens the store listing through the
 * update helper, the other puts the login fragment into mainRoot. NewInstance hands back a single
 * instance per thread and sets the hosting activity. That must happen before the fragment starts,
 * because OnStart and both buttons use the activity.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Fenrevo.Prisarix.MobileApps.AppFacade;
using Fenrevo.Prisarix.MobileApps.Utils;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Fenrevo.Prisarix.MobileApps.TripTracker
{
	/// <summary>
	/// Fragmento donde se ofrece actualizar la aplicación
	/// </summary>
	public class UpdateAppActivity : Fragment
	{

		private readonly string PACKAGE_NAME = global::Android.App.Application.Context.PackageName;
		/// <summary>
		/// Hosting activity set by NewInstance; used for the display size, the store call and the
		/// fragment swap.
		/// </summary>
		AppCompatActivity ActivityContext;

		/// <summary>
		/// One instance per thread: repeated NewInstance calls on a thread return the same fragment
		/// with its activity replaced.
		/// </summary>
		[System.ThreadStatic]
		private static UpdateAppActivity _Instance;

		#region Controls
		private Button btnUpdate;
		private Button btnSkip;
		private View view;
		#endregion

		/// <summary>
		/// Created lazily with an empty Arguments bundle.
		/// </summary>
		public static UpdateAppActivity Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new UpdateAppActivity();
					_Instance.Arguments = new Bundle();
				}

				return _Instance;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.view = inflater.Inflate(Resource.Layout.upadate_app_dialog_activity, container, false);

			this.btnSkip = this.view.FindViewById<Button>(Resource.Id.btnDialogUpdateCancel);
			this.btnUpdate = this.view.FindViewById<Button>(Resource.Id.btnDialogUpdateAccept);

			btnSkip.Click += this.BtnSkip_Click;
			btnUpdate.Click += BtnUpdate_Click;

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();

			// Each button gets half the real display width, for example 540 pixels each on a
			// screen 1080 pixels wide.
			Point size = new Point();
			ActivityContext.WindowManager.DefaultDisplay.GetRealSize(size);
			int width = size.X / 2;

			btnSkip.SetWidth(width);
			btnUpdate.SetWidth(width);

		}

		private void BtnUpdate_Click(object sender, System.EventArgs e)
		{
            GooglePlayServiceClient.TryUpdateAppPlayStore(this.ActivityContext, PACKAGE_NAME);
		}

		private void BtnSkip_Click(object sender, System.EventArgs e)
		{
			SendToMainActivity();
		}

		public static UpdateAppActivity NewInstance(AppCompatActivity context)
		{
			UpdateAppActivity updateAppActivity = UpdateAppActivity.Instance;
			updateAppActivity.ActivityContext = context;
			return updateAppActivity;
		}

		private void SendToMainActivity()
		{
			try
			{
                // Any failure is shown as a long toast with the message, type name and stack trace
                // instead of being thrown.
                FragmentUtil.AddFragment(this.ActivityContext, LoginActivity.NewInstance(this.ActivityContext), Resource.Id.mainRoot); 
            }
			catch (System.Exception ex)
			{
				System.Text.StringBuilder errorMessage = new System.Text.StringBuilder();
				errorMessage.Append("Ha ocurrido un error al intentar iniciar la aplciación: ");
				errorMessage.AppendLine(ex.Message);
				errorMessage.AppendLine("Tipo: " + ex.GetType().Name);
				errorMessage.AppendLine("StackTrace: " + ex.StackTrace);

				LayoutHelper.ShowToast(this.ActivityContext, errorMessage.ToString(), ToastLength.Long);
			}

		}
	}
}
