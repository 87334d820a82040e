using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using Fenrevo.Prisarix.MobileApps.DeviceRepository;
using Fenrevo.Prisarix.MobileApps.Dto;

namespace Fenrevo.Prisarix.MobileApps.TripTracker.Fragments
{
    /// <summary>
    /// Ventana modal con las novedades operacionales de la prueba de servicio, una casilla por
    /// novedad. Al aceptar, los textos marcados se guardan, separados por coma, en la preferencia
    /// ServiceTestOperationalNews, de donde ServiceTestActivity los toma al guardar el formulario.
    /// </summary>
    public class _ServiceTestOperationalNews
    {
        private const string SEPARATOR = ", ";

        private Dialog OperationalNews;
        private LinearLayout llOperationalNews;
        private Button btnAgree;
        private Button btnCancel;

        private readonly List<CheckBox> NewsCheckBoxes = new List<CheckBox>();

        public Activity Context { get; private set; }

        /// <summary>
        /// Shares the store and key that ServiceTestActivity reads and clears.
        /// </summary>
        private string OperationalNewsSelected
        {
            get { return SharedPreferencesHelper.Get(SessionKeys.ServiceTestOperationalNews, "SessionData"); }
            set { SharedPreferencesHelper.Add(SessionKeys.ServiceTestOperationalNews, value, "SessionData"); }
        }

        public _ServiceTestOperationalNews(Activity activity, List<DropDownListItem> items)
        {
            Context = activity;
            InitializeComponents(items);
        }

        /// <summary>
        /// Inicializa los componentes; las novedades ya elegidas en este formulario aparecen
        /// marcadas.
        /// </summary>
        private void InitializeComponents(List<DropDownListItem> items)
        {
            OperationalNews = new Dialog(Context);
            OperationalNews.SetContentView(Resource.Layout.modal_operational_news);

            llOperationalNews = OperationalNews.FindViewById<LinearLayout>(Resource.Id.llOperationalNews);
            btnAgree = OperationalNews.FindViewById<Button>(Resource.Id.btnOperationalNewsAgree);
            btnCancel = OperationalNews.FindViewById<Button>(Resource.Id.btnOperationalNewsCancel);

            var selected = (OperationalNewsSelected ?? string.Empty).Split(new[] { SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in items)
            {
                // The item key becomes the view id, so each news can be found by its id.
                var checkBox = new CheckBox(Context) { Id = item.Key, Text = item.Value, Checked = selected.Contains(item.Value) };
                NewsCheckBoxes.Add(checkBox);
                llOperationalNews.AddView(checkBox);
            }

            btnAgree.Click += BtnAgree_Click;
            btnCancel.Click += BtnCancel_Click;

            OperationalNews.Show();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            OperationalNews.Dismiss();
        }

        /// <summary>
        /// Replaces the stored selection; with nothing checked it is stored empty.
        /// </summary>
        private void BtnAgree_Click(object sender, EventArgs e)
        {
            OperationalNewsSelected = string.Join(SEPARATOR, NewsCheckBoxes.Where(x => x.Checked).Select(x => x.Text));
            OperationalNews.Dismiss();
        }
    }
}
