/*
 * Shows a modal in which the user types a password split across four text boxes, with the estate's
 * tanks listed above them, and reports the result to the host activity through IDialog<string>.
 * Focus moves forward as a box is filled and back when it is emptied. On submit, the box texts are
 * read on the calling thread. A background task compares them with the expected password and posts
 * the result to the handler. A wrong password shows an alert, and the third wrong attempt shows an
 * alert whose action reports "False". A correct password reports "True" and closes the modal.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Utils;


using TripTracker = Fenrevo.Prisarix.MobileApps.TripTracker;
using Android.Runtime;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    public class _SignatureRegister
    {
        private string EstateName;
        private string Password;
        /// <summary>
        /// Counts failed submissions. Only the value 3 triggers the finishing alert, so later
        /// failures fall back to the plain alert.
        /// </summary>
        private int NumberAttempts;

        private List<Tank> Tanks;
        private Dialog SignatureRegister;
        private Activity Context;
        private IDialog<string> DialogSignature;

        private TextView Estatelbl;
        private ListView TanksList;
        private Button SignatureBtn;
        private EditText FirstSignatureTxt;
        private EditText SecondSignatureTxt;
        private EditText ThirdSignatureTxt;
        private EditText FourthSignatureTxt;
        private AlertDialog AlertDialog { get; set; }

        /// <summary>
        /// Holds the four boxes in order. The comparison joins their texts in this order.
        /// </summary>
        private List<EditText> PasswordEditTextList = new List<EditText>();

        /// <summary>
        /// Created together with the object, so it is bound to the looper of the constructing
        /// thread, and posted actions run there.
        /// </summary>
        Handler mHandler = new Handler();


        public _SignatureRegister(Activity context, List<Tank> tanks, string estateName, string password)
        {
            // If the activity does not implement IDialog<string>, nothing is built or shown.
            if (context is IDialog<string>)
            {
                Context = context;

                DialogSignature = (IDialog<string>)context;

                Tanks = tanks;
                EstateName = estateName;
                Password = password;
                InitializeContent();
            }
        }

        private void InitializeContent()
        {
            SignatureRegister = new Dialog(Context, Resource.Style.AppCompatAlertDialogStyle);

            SignatureRegister.SetContentView(Resource.Layout.modal_signature_registry);

            Estatelbl = SignatureRegister.FindViewById<TextView>(Resource.Id.estateNameLbl);
            TanksList = SignatureRegister.FindViewById<ListView>(Resource.Id.listView1);
            SignatureBtn = SignatureRegister.FindViewById<Button>(Resource.Id.signatureBtn);
            FirstSignatureTxt = SignatureRegister.FindViewById<EditText>(Resource.Id.signatureTxt1);
            SecondSignatureTxt = SignatureRegister.FindViewById<EditText>(Resource.Id.signatureTxt2);
            ThirdSignatureTxt = SignatureRegister.FindViewById<EditText>(Resource.Id.signatureTxt3);
            FourthSignatureTxt = SignatureRegister.FindViewById<EditText>(Resource.Id.signatureTxt4);



            // The tank list is shown through TankAdapter and plays no part in validation.
            TankAdapter tankAdapter = new TankAdapter(Context, Tanks);
            TanksList.Adapter = tankAdapter;

            SignatureBtn.Click += SignatureBtn_Click;

            PasswordEditTextList.Add(FirstSignatureTxt);
            PasswordEditTextList.Add(SecondSignatureTxt);
            PasswordEditTextList.Add(ThirdSignatureTxt);
            PasswordEditTextList.Add(FourthSignatureTxt);

            Estatelbl.Text = EstateName;

            // The progress dialog is built once and dismissed straight away, so ValidSignature can
            // reuse it with Show and Dismiss.
            View layout = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.modal_wait_for_load, null);
            TextView textView = layout.FindViewById<TextView>(Resource.Id.title);
            textView.Text = Context.GetString(Resource.String.Loading);

            AlertDialog = LayoutHelper.ShowProgressDialog(Context, layout);
            AlertDialog.Dismiss();

            FirstSignatureTxt.AfterTextChanged += FirstSignatureTxt_AfterTextChanged;
            SecondSignatureTxt.AfterTextChanged += SecondSignatureTxt_AfterTextChanged;
            ThirdSignatureTxt.AfterTextChanged += ThirdSignatureTxt_AfterTextChanged;
            FourthSignatureTxt.AfterTextChanged += FourthSignatureTxt_AfterTextChanged;

            SignatureRegister.Show();
        }

        /// <summary>
        /// Evento que permite mover el foco del teclado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstSignatureTxt_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Any edit clears the red error borders before focus moves.
            RemoveErrortoEditText();
            // An emptied first box keeps focus. A filled one passes focus to the second box.
            if (string.IsNullOrEmpty(((EditText)sender).Text))
                ((EditText)sender).RequestFocus();
            else
                SecondSignatureTxt.RequestFocus();
        }

        /// <summary>
        /// Evento que permite mover el foco del teclado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SecondSignatureTxt_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            RemoveErrortoEditText();
            // An emptied box sends focus back to the previous box, and a filled one moves it to
            // the next box.
            if (string.IsNullOrEmpty(((EditText)sender).Text))
                FirstSignatureTxt.RequestFocus();
            else
                ThirdSignatureTxt.RequestFocus();
        }

        /// <summary>
        /// Evento que permite mover el foco del teclado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThirdSignatureTxt_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            RemoveErrortoEditText();
            if (string.IsNullOrEmpty(((EditText)sender).Text))
                SecondSignatureTxt.RequestFocus();
            else
                FourthSignatureTxt.RequestFocus();
        }

        /// <summary>
        /// Evento que permite mover el foco del teclado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FourthSignatureTxt_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            RemoveErrortoEditText();
            // The request for the third box is followed by a request for the button in every case.
            if (string.IsNullOrEmpty(((EditText)sender).Text))
                ThirdSignatureTxt.RequestFocus();
            SignatureBtn.RequestFocus();
        }

        /// <summary>
        /// Evento que permite ejecutar la acción de continuar con un viaje a la base de datos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SignatureBtn_Click(object sender, EventArgs e)
        {
            ValidSignature();
        }

        /// <summary>
        /// Permite validar si la clave es valida para un estanque
        /// </summary>
        private void ValidSignature()
        {
            // The spinner is dismissed in the continuation, whatever the check's outcome.
            AlertDialog.Show();

            // The texts are copied on the calling thread because the views are not read inside the
            // background task.
            var editTextList = PasswordEditTextList.Select(x => x.Text).ToList();

            Task.Factory.StartNew(() =>
            {
                // This check runs on a background thread over the texts read beforehand and posts
                // the restyling to the handler, like the match branches.
                if (editTextList.Any(x => string.IsNullOrEmpty(x)))
                {
                    // Empty boxes are flagged without counting as a failed attempt.
                    mHandler.Post(() => SetErrorsToEditText());
                    return;
                }

                // Trailing whitespace on both sides is ignored. For example, boxes "1", "2", "3",
                // "4" match a password of "1234 ".
                if (string.Join("", editTextList).TrimEnd().Equals(Password.TrimEnd()))
                {
                    mHandler.Post(() =>
                    {
                        // The host receives "True", the string Convert.ToString gives for true.
                        DialogSignature.OnDialogAgree(Convert.ToString(true));
                        SignatureRegister.Dismiss();
                    });
                }
                else
                {
                    mHandler.Post(() =>
                    {
                        SetErrorsToEditText();
                        // The counter changes only inside posted actions, so it is updated on the
                        // handler's thread.
                        NumberAttempts++;
                        if (NumberAttempts == 3)
                        {
                            // On the third failure, the alert's action is AlertFinishAction, which
                            // reports failure and closes the modal.
                            LayoutHelper.ShowAlert(Context, AlertFinishAction, "Clave incorrecta", "");
                            return;
                        }
                        LayoutHelper.ShowAlert(Context, "Clave incorrecta", "");
                    });
                }
            }).ContinueWith(i =>
            {
                // The continuation is scheduled on the synchronization context captured when
                // ValidSignature runs, and it still posts the Dismiss through the handler.
                mHandler.Post(() =>
                {
                    AlertDialog.Dismiss();
                });
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Permite añadir errores a los campos de edición de la clave del estanque
        /// </summary>
        private void SetErrorsToEditText()
        {
            PasswordEditTextList.ForEach(x => x.SetBackgroundResource(Resource.Drawable.bg_rounded_border_red));
        }

        /// <summary>
        /// Permite remover errores a los campos de edición de la clave del estanque
        /// </summary>
        private void RemoveErrortoEditText()
        {
            PasswordEditTextList.ForEach(x => x.SetBackgroundResource(Resource.Drawable.bg_rounded_border));
        }

        /// <summary>
        /// Acción que se ejecuta cuando el usuario escoja la opcion para cancelar la operacion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AlertFinishAction(object sender, DialogClickEventArgs e)
        {
            // The host receives "False" when the user gives up after three wrong attempts.
            DialogSignature.OnDialogAgree(Convert.ToString(false));
            SignatureRegister.Dismiss();
        }
    }
}
