/*
 * Shows a modal form for recording one tank's pickup: milk quality checkboxes, a temperature, and
 * either a measured quantity with unit and leftover or, when the rejection switch is on, a
 * rejection reason. Spinner handlers record the selected values as display text in fields. The
 * switch handler toggles which inputs are enabled. On confirm, ValidateInfo marks every invalid
 * field. Only when all rules pass does BuildTank assemble a Tank and hand it to the hosting
 * activity through its IDialog<Tank> callback before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.Dto;
using WDto = Fenrevo.Prisarix.MobileApps.Dto.FormDataModel;
using Fenrevo.Prisarix.MobileApps.Utils;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    public class _TankRegister
    {
        Dialog RegisterTank;
        private CheckBox chQualityColor;
        private CheckBox chQualityOdor;
        private CheckBox chQualityFlavor;
        private EditText txtTemperature;
        private Switch swRejection;

        private Spinner ddlReason;
        private Spinner ddlMeasureUnit;
        private EditText txtMeasure;
        private EditText txtLeftover;

        private Button btnAgree;
        private Button btnCancel;

        List<DropDownListItem> RejectionRason;
        List<DropDownListItem> MeasureList;

        public Activity Context { get; private set; }
        public IDialog<WDto.Tank> DialogTank { get; private set; }

        /// <summary>
        /// These hold the display text of the current spinner choices, not their keys. They start
        /// empty until an ItemSelected event fires.
        /// </summary>
        string RejectionSelected = string.Empty;
        string MeasureUnitSelected = string.Empty;

        public int IdTank;
        string _tankName;

        bool QualityColor => chQualityColor.Checked;
        bool QualityOdor => chQualityOdor.Checked;
        bool QualityFlavor => chQualityFlavor.Checked;
        /// <summary>
        /// Empty or unparseable input reads as 0. For example, a blank temperature gives 0, which
        /// ValidateInfo then rejects. Measure and Leftover are nullable but never null here,
        /// because ParseOrZero always returns a number.
        /// </summary>
        double Temperature => ParseOrZero(txtTemperature.Text);
        double? Measure => ParseOrZero(txtMeasure.Text);
        double? Leftover => ParseOrZero(txtLeftover.Text);

        private static double ParseOrZero(string text) => double.TryParse(text, out var value) ? value : 0;
    

        /// <param name="context"></param>
        /// <param name="idTank"></param>
        /// <param name="tankName"></param>
        public _TankRegister(Activity context, int idTank, string tankName)
        {
            // The host activity must implement IDialog<Tank>. Otherwise nothing is assigned and no
            // dialog is built or shown.
            if (context is IDialog<WDto.Tank>)
            {
                Context= context;
                DialogTank = (IDialog<WDto.Tank>)context;
                IdTank = idTank;
                _tankName = tankName;
                InitializeComponents();

            }
        }

        /// <summary>
        /// Views are looked up and handlers attached before the lists and adapters are built. The
        /// lists exist before Show, so selection events that index them by position find them
        /// populated.
        /// </summary>
        void InitializeComponents()
        {
         
            RegisterTank = new Dialog(Context, Resource.Style.PositiveButtonStyle);
            RegisterTank.SetContentView(Resource.Layout.custom_dialog_register_tank);

            chQualityColor = RegisterTank.FindViewById<CheckBox>(Resource.Id.chQualityColor);
            chQualityOdor = RegisterTank.FindViewById<CheckBox>(Resource.Id.chQualityOdor);
            chQualityFlavor = RegisterTank.FindViewById<CheckBox>(Resource.Id.chQualityFlavor);
            txtTemperature = RegisterTank.FindViewById<EditText>(Resource.Id.txtTemperature);
            swRejection = RegisterTank.FindViewById<Switch>(Resource.Id.swRejection);

            ddlReason = RegisterTank.FindViewById<Spinner>(Resource.Id.ddlReason);
            ddlMeasureUnit = RegisterTank.FindViewById<Spinner>(Resource.Id.ddlMeasureUnit);
            txtMeasure = RegisterTank.FindViewById<EditText>(Resource.Id.txtMeasureMount);
            txtLeftover = RegisterTank.FindViewById<EditText>(Resource.Id.txtLeftover);

            btnAgree = RegisterTank.FindViewById<Button>(Resource.Id.btnRegister);
            btnCancel = RegisterTank.FindViewById<Button>(Resource.Id.btnCancel);

            btnAgree.Click += BtnAgree_Click;
            btnCancel.Click += BtnCancel_Click;

            ddlReason.ItemSelected += DdlReason_ItemSelected;
            swRejection.CheckedChange += SwRejection_CheckedChange;
            ddlMeasureUnit.ItemSelected += DdlMeasureUnit_ItemSelected;
            txtLeftover.TextChanged += Txt_TextChanged;
            txtMeasure.TextChanged += Txt_TextChanged;
            txtTemperature.TextChanged += Txt_TextChanged;
      

            BuildRejectList();
            BuildMeasureList();

            RegisterTank.Show();

        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DdlMeasureUnit_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            spinner.SetBackgroundResource(Resource.Drawable.bottom_line_default_spinner);

            // Position 0 is the placeholder. It is ignored here, so MeasureUnitSelected keeps its
            // previous value, or stays empty if no real unit was ever picked. Resetting the
            // background first clears any error highlight left by ValidateInfo.
            if (e.Position > 0)
            {
                string result = MeasureList[e.Position].Value;
                MeasureUnitSelected = result;
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DdlReason_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            spinner.SetBackgroundResource(Resource.Drawable.bottom_line_default_spinner);

            // Unlike the unit spinner, position 0 is stored here as the placeholder text.
            // ValidateInfo treats that text as "no reason chosen" when the switch is on.
            string result = RejectionRason[e.Position].Value;
            RejectionSelected = result;
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SwRejection_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Rejection and measurement are mutually exclusive. Turning the switch on enables only
            // the reason spinner and blanks the measure and leftover texts, so stale numbers are
            // not shown. Turning it off re-enables the measurement inputs without restoring
            // anything.
            ddlReason.Enabled = e.IsChecked;
            ddlReason.Clickable = e.IsChecked;
            txtMeasure.Enabled = !e.IsChecked;
            txtLeftover.Enabled = !e.IsChecked;
            ddlMeasureUnit.Enabled = !e.IsChecked;

            if (swRejection.Checked)
            {
                txtMeasure.Text = "";
                txtLeftover.Text = "";
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BtnCancel_Click(object sender, EventArgs e)
        {
            RegisterTank.Dismiss();
        }

        /// <returns></returns>
        private WDto.Tank BuildTank()
        {
            WDto.Tank tank = new WDto.Tank()
            {
                TankId = IdTank,
                TankName = _tankName,
                MilkColor = QualityColor,
                MilkOdor = QualityOdor,
                MilkFlavor = QualityFlavor,
                MilkTemperature = Temperature,
                IsRejection = swRejection.Checked
            };

            // Fields belonging to the inactive mode are blanked. A rejection carries a reason with
            // a null measure, null leftover and empty unit. A normal pickup carries an empty
            // reason.
            tank.ReasonRejection = swRejection.Checked ? RejectionSelected : string.Empty;
            tank.MeasureUnit = swRejection.Checked ? string.Empty : MeasureUnitSelected;
            tank.Measure = swRejection.Checked ? (double?)null : Measure;
            tank.Leftover = swRejection.Checked ? (double?)null : Leftover;
          

            return tank;
        }

        private void BuildRejectList()
        {
            // Keys are not used by the handlers. Selection maps by list position to Value, so the
            // order of entries must match the adapter order.
            RejectionRason = new List<DropDownListItem>();
            RejectionRason.Add(new DropDownListItem { Key = 0, Value = $"Seleccione..." });
            RejectionRason.Add(new DropDownListItem { Key = 1, Value = "Alta Temperatura" });
            RejectionRason.Add(new DropDownListItem { Key = 2, Value = "No hay leche" });
            RejectionRason.Add(new DropDownListItem { Key = 3, Value = "Llego otra pipa por error" });
            RejectionRason.Add(new DropDownListItem { Key = 4, Value = "Condiciones para cargar no adecuadas" });

            var adapter = new ArrayAdapter(Context, Android.Resource.Layout.SimpleSpinnerItem,
                RejectionRason.Select(x => x.Value).ToList());
            ddlReason.Adapter = adapter;
            // The reason spinner starts disabled and only becomes usable when the rejection switch
            // is turned on.
            ddlReason.Activated = false;
            ddlReason.Clickable = false;
            ddlReason.Enabled = false;
        }

        private void BuildMeasureList()
        {
            MeasureList = new List<DropDownListItem>();
            MeasureList.Add(new DropDownListItem { Key = 0, Value = $"Seleccione..." });
            MeasureList.Add(new DropDownListItem { Key = 1, Value = $"Kg" });
            MeasureList.Add(new DropDownListItem { Key = 2, Value = $"Lb" });
            MeasureList.Add(new DropDownListItem { Key = 3, Value = $"L" });
            MeasureList.Add(new DropDownListItem { Key = 4, Value = $"Regla" });

            var adapter = new ArrayAdapter(Context, Android.Resource.Layout.SimpleSpinnerItem,
                MeasureList.Select(x => x.Value).ToList());
            ddlMeasureUnit.Adapter = adapter;
        }

        /// <summary>
        /// Every rule is checked without returning early, so all invalid fields get marked in one
        /// pass. Temperature must lie in (0, 20]. For example, 20 passes, while 0 and 20.5 fail.
        /// Measure must be above zero and leftover zero or more, so a blank leftover (read as 0)
        /// passes.
        /// </summary>
        private bool ValidateInfo()
        {
            bool Result = true;

            if (Temperature <= 0 || Temperature > 20)
            {
                Result = false;
                txtTemperature.SetBackgroundResource(Resource.Drawable.bottom_line_error_edittext);
                txtTemperature.Error = "La temperatura debe ser mayor que cero y menor o igual que veinte";
            }

            if (!swRejection.Checked)
            {
                if (string.IsNullOrEmpty(MeasureUnitSelected) || MeasureUnitSelected.Equals("Seleccione..."))
                {
                    Result = false;
                    ddlMeasureUnit.SetBackgroundResource(Resource.Drawable.bottom_line_error_edittext);
                }

                if (Measure <= 0)
                {
                    Result = false;
                    txtMeasure.Error = "La medida debe ser mayor que cero";
                    txtMeasure.SetBackgroundResource(Resource.Drawable.bottom_line_error_edittext);
                }

                if (Leftover < 0)
                {
                    Result = false;
                    txtLeftover.Error = "El resto debe ser cero o mayor que cero";
                    txtLeftover.SetBackgroundResource(Resource.Drawable.bottom_line_error_edittext);
                }
            }
            else
            {
                // In rejection mode any previously chosen unit is discarded. BuildTank would
                // ignore it anyway.
                MeasureUnitSelected = string.Empty;
            }

            if (swRejection.Checked)
            {
                if (RejectionSelected.Equals("Seleccione..."))
                {
                    Result = false;
                    ddlReason.SetBackgroundResource(Resource.Drawable.bottom_line_error_edittext);
                }
            }

            return Result;
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAgree_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open with the errors shown. On success the host receives
            // the tank before the dialog is dismissed.
            if (!ValidateInfo())
                return;

            DialogTank.OnDialogAgree(BuildTank());
            RegisterTank.Dismiss();
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            ((EditText)sender).SetBackgroundResource(Resource.Drawable.bottom_line_default_spinner);
        }
    }
}
