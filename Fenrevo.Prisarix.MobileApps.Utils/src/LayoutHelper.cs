using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using System;
using System.Collections.Generic;
using System.Net;
using static Android.Content.DialogInterface;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    [Activity(Label = "", Theme = "@style/MyTheme")]
    public static class LayoutHelper
    {
        /// <summary>
        /// Cambio de página a la vista seleccionada a través del método setContentView del activity actual;
        /// </summary>
        /// <param name="sourceActivity">Activity actual donde se muestra la nueva página</param>
        /// <param name="targetActivityType">Activity de destino</param>
        /// <param name="finishCurrent">Si finaliza la actividad actual o no</param>
        public static void StartActivity(Activity sourceActivity, System.Type targetActivityType, bool finishCurrent = false)
        {
            Intent intent = new Intent(sourceActivity, targetActivityType);
            sourceActivity.StartActivity(intent);
            if (finishCurrent)
            {
                sourceActivity.Finish();
            }
        }

        /// <summary>
        /// Funciona parecido a <see cref="StartActivity(Activity, Type, bool)"/> solo que elemina el backstack
        /// </summary>
        /// <param name="sourceActivity"></param>
        /// <param name="targetActivityType"></param>
        public static void StartActivityWithClearStack(Activity sourceActivity, Type targetActivityType)
        {
            var intent = new Intent(sourceActivity, targetActivityType);
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.ClearTask);
            intent.AddFlags(ActivityFlags.NewTask);
            sourceActivity.StartActivity(intent);
            sourceActivity.Finish();
        }

        /// <summary>
        /// Cambio de página a la vista seleccionada a través del método setContentView del activity actual, con parámetros adicionales
        /// </summary>
        /// <param name="sourceActivity">Activity actual donde se muestra la nueva página</param>
        /// <param name="parameters">Parámetros adicionales para el activity de destino</param>
        /// <param name="targetActivityType">Tipo de activity que se quiere cambiar</param>
        /// <param name="finishCurrent">Si finaliza la actividad actual o no</param>
        public static void StartActivity(Activity sourceActivity, System.Type targetActivityType, IDictionary<string, string> parameters, bool finishCurrent = false)
        {
            var intent = new Intent(sourceActivity, targetActivityType);
            if (parameters != null)
            {
                foreach (var param in parameters)
                {
                    intent.PutExtra(param.Key, param.Value);
                }
            }
            sourceActivity.StartActivity(intent);
            if (finishCurrent)
            {
                sourceActivity.Finish();
            }
        }

        /// <summary>
        /// Inicia una actividad y devuelve el resutlado a la actividad actual.
        /// </summary>
        /// <param name="sourceActivity"></param>
        /// <param name="targetActivityType"></param>
        /// <param name="parameters"></param>
        /// <param name="requestCode"></param>
        public static void StartActivityForResult(Activity sourceActivity, System.Type targetActivityType, IDictionary<string, string> parameters, int requestCode)
        {
            var intent = new Intent(sourceActivity, targetActivityType);
            if (parameters != null)
            {
                foreach (var param in parameters)
                {
                    intent.PutExtra(param.Key, param.Value);
                }
            }
            sourceActivity.StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// Muestra una notificación en alerta y realiza un finish a la actividad.
        /// </summary>
        /// <param name="context">Contexto de la aplicación</param>
        /// <param name="message">Mensaje que se mostrará en el cuadro de alerta</param>
        /// <param name="title">Título que se mostrará en la notificación</param>
        /// <param name="activity">La actividad que quiere realizar el Finish.</param>
        public static void ShowAlertWithFinish(Context context, string message, string title = "", Activity activity = null)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetTitle(title);
                alert.SetMessage(message);
                alert.SetNeutralButton("OK", (sender, e) =>
                {
                    activity?.Finish();
                });
                alert.Show();
            }
        }

        /// <summary>
        /// Muestra una alerta informativa con un botón.
        /// </summary>
        /// <param name="context">Contexto de la aplicación</param>
        /// <param name="message">Mensaje que se mostrará en el cuadro de alerta</param>
        /// <param name="title">Título que se mostrará en la notificación</param>
        public static void ShowAlert(Context context, string message, string title = "")
        {
            if (!string.IsNullOrEmpty(message))
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetTitle(title);
                alert.SetMessage(message);
                alert.SetNeutralButton("OK", (sender, e) =>
                {
                    return;
                });
                alert.Show();
            }
        }

        /// <summary>
        /// Muestra una alerta con un evento al botón de aceptar.
        /// </summary>
        /// <param name="context">Contexto de la aplicación.</param>
        /// <param name="handler">Evento que se va ejecutar al dar click al botón de aceptar.</param>
        /// <param name="message">Mensaje que se mostrará en el cuadro de alerta.</param>
        /// <param name="title">Título que se mostrará en el cuadro de alerta</param>
        public static void ShowAlert(Context context, EventHandler<DialogClickEventArgs> handler, string message, string title = "")
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
            alert.SetTitle(title);
            alert.SetMessage(message);
            alert.SetPositiveButton("OK", handler);
            alert.Show();
        }

        /// <summary>
        /// Muestre una dialogo de confirmación con dos acciones y sus respectivos eventos
        /// </summary>
        /// <param name="context">Contexto de la aplicación.</param>
        /// <param name="message">Mensaje que se mostrará en el cuadro de alerta.</param>
        /// <param name="positiveButtonListener">Listener para evento de botón positivo de confrimación</param>
        /// <param name="negativeButtonListener">Listener para evento de botón negativo de confrimación</param>
        /// <param name="title">Título que se mostrará en el cuadro de alerta</param>
        /// <param name="positiveButtonText">Texto que se mostrará en el botón de confirmación positiva.</param>
        /// <param name="negativeButtonText">Texto que se mostrará en el botón de confirmación negativa.</param>
        public static void ShowConfirm(Context context, string message, IDialogInterfaceOnClickListener positiveButtonListener, IDialogInterfaceOnClickListener negativeButtonListener = null, string title = "", string positiveButtonText = "Si", string negativeButtonText = "No")
        {
            if (!string.IsNullOrEmpty(message))
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetTitle(title);
                alert.SetMessage(message);
                alert.SetPositiveButton(positiveButtonText, positiveButtonListener);
                alert.SetNegativeButton(negativeButtonText, negativeButtonListener);
                alert.Show();
            }
        }

        /// <summary>
        /// Despliega un mensaje Toast en la vista seleccionada.
        /// </summary>
        /// <param name="context">Contexto de la aplicación</param>
        /// <param name="message">Mensaje que se mostrará</param>
        /// <param name="toastLenght">Duración en la que se muestra el mensaje</param>
        private const ToastLength toastLengthShort = ToastLength.Short;
        public static void ShowToast(Context context, String message, ToastLength toastLenght = toastLengthShort)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Android.Widget.Toast.MakeText(context, message, toastLenght).Show();
            }
        }

        /// <summary>
        /// Muestra un dialog basado en un objeto view y un título seleccionados.
        /// </summary>
        /// <param name="context">Context actual</param>
        /// <param name="view">View que se mostrará en el dialog</param>
        /// <param name="title">Título que se mostrará en el objeto view</param>
        public static void ShowDialog(Context context, View view, String title)
        {
            if (view != null)
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetTitle(title);
                alert.SetView(view);
                alert.Show();
            }
        }

        /// <summary>
        /// Muestra un dialog con un mapa tipo view y el evento para el botón de este.
        /// </summary>
        /// <param name="context">Contexto de la aplicación</param>
        /// <param name="view">Vista que se cargará en el dialog</param>
        /// <param name="dialogInterface">Evento para el botón cancelar/cerrar</param>
        /// <param name="viewTitlePopUp">Título XML a mostrar</param>
        /// <param name="titlePopUp">El título del dialog en texto</param>
        /// <param name="cancelBtnText">El texto a mostrar en el botón negativo del dialog</param>
        public static void ShowMapDialog(Context context, View view, IDialogInterfaceOnClickListener dialogInterface, View viewTitlePopUp = null, string titlePopUp = "", string cancelBtnText = "")
        {
            if (view != null)
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetCustomTitle(viewTitlePopUp);
                alert.SetView(view);
                alert.SetTitle(titlePopUp);
                alert.SetNegativeButton(cancelBtnText, dialogInterface);
                alert.Show();
            }
        }

        /// <summary>
        /// Muestra una notificación de sistema.
        /// </summary>
        /// <param name="contex">Contexto actual</param>
        /// <param name="title">Título a mostrar en la notificación</param>
        /// <param name="message">Mensaje a mostrar en la notificación</param>
        /// <param name="icon">Ícono a mostrar en la notificación</param>
        public static void ShowNotification(Context contex, string title, string message, int icon)
        {
            if (AndroidHelper.IsGreaterAPI_15())
            {
                // From Android 8 a notification needs a channel; "0" goes with the notification id below.
                CreateNotificationChannel(contex, title, title, "0");
                NotificationCompat.Builder builder = new NotificationCompat.Builder(contex, "0")
               .SetContentTitle(title)
                .SetSmallIcon(icon)
                .SetContentText(message)
                .SetStyle(new NotificationCompat.BigTextStyle()
                    .BigText(message));
                // Build the notification:
                NotificationManager notificationManager = (NotificationManager)contex.GetSystemService(Context.NotificationService);
                notificationManager.Notify(0, builder.Build());
            }
            else
            {
                NotificationManager notificationManager = (NotificationManager)contex.GetSystemService(Context.NotificationService);
                Notification notificacion = new Notification(icon, title);
                PendingIntent newInt = PendingIntent.GetActivity(contex, 0, new Intent(contex, typeof(Activity)), 0);
                notificacion.SetLatestEventInfo(contex, title, message, newInt);
                notificationManager.Notify(0, notificacion);
            }
        }

        /// <summary>
        /// Muestra una notificación de sistema.
        /// </summary>
        /// <param name="contex">Contexto actual</param>
        /// <param name="title">Título a mostrar en la notificación</param>
        /// <param name="message">Mensaje a mostrar en la notificación</param>
        /// <param name="icon">Ícono a mostrar en la notificación</param>
        /// <param name="channelId">Id unico de la notificación</param>
        /// <param name="notify">Mostrar notificación en la bandeja</param>
        public static Notification ShowNotification(Context contex, string title, string message, int icon, int channelId, bool notify)
        {

            // Instantiate the builder and set notification elements:
            var notificationBuild = new NotificationCompat.Builder(contex, channelId.ToString())
                .SetSmallIcon(icon)
                .SetAutoCancel(false)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(message))
                .SetPriority(NotificationCompat.PriorityMax)
                .Build();

            NotificationManager notificationManager = (NotificationManager)contex.GetSystemService(Context.NotificationService);

            // Publish the notification:
            if (notify)
            {
                notificationManager.Notify(channelId, notificationBuild);
            }

            return notificationBuild;
        }

        /// <summary>
        /// Metodo para crear el estado(proceso de creación) del canal de notificaciones(API 26+)
        /// En API menores a 26, la api de notificaciones no requiere canales.
        /// </summary>
        /// <param name="context">contexto de la actividad</param>
        /// <param name="channelName">Nombre del canal de las notificaciones</param>
        /// <param name="channelDescription">Descripcion del canal de las notificaciones</param>
        /// <param name="channelId">Id del canal de las notificaciones</param>
        /// <param name="importance">Importacia de las notificaciones</param>
        public static void CreateNotificationChannel(Context context, string channelName, string channelDescription, string channelId, NotificationImportance importance = NotificationImportance.Default)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
            var channel = new NotificationChannel(channelId, channelName, importance)
            {
                Description = channelDescription
            };

            NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        /// <summary>
        /// Muestra disalogo de progreso con el texto que especifique el parametro label.
        /// </summary>
        /// <param name="context">Contexto del activity actual</param>
        /// <param name="resourceLayout">Identificador del layout a mostrar como dialog de progreso</param>
        /// <param name="resourceId">Identificador del TextView que funcionará como label de este dialog</param>
        /// <param name="labelText">Texto a mostrar como label</param>
        /// <returns></returns>
        public static AlertDialog ShowProgressDialog(Activity context, int resourceLayout, int resourceId, string labelText)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);
            View progressView = LayoutInflater.FromContext(context).Inflate(resourceLayout, null);
            progressView.FindViewById<TextView>(resourceId).Text = labelText;
            alert.SetView(progressView);
            return alert.Create();
        }

        /// <summary>
        /// Muestra disalogo de progreso con la vista especificada.
        /// </summary>
        /// <param name="context">Contexto del activity actual</param>
        /// <param name="view">Vista que será cargada en el dialog</param>
        /// <returns></returns>
        public static AlertDialog ShowProgressDialog(Activity context, View view)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetView(view);
            return alert.Create();
        }

        /// <summary>
        /// Muestra u oculta un componente visual de UI de Android
        /// </summary>
        /// <param name="control">Control actual</param>
        /// <param name="visible">Cambio de visible/invisible</param>
        public static void SetVisible(View control, bool visible)
        {
            if (control != null)
            {
                control.Visibility = (visible ? ViewStates.Visible : ViewStates.Invisible);
            }
        }

        /// <summary>
        /// Indica si un comnponente visual de UI de Android se encuentra visible u oculto.
        /// </summary>
        /// <param name="control">Componente visual a verificar</param>
        /// <returns>Visible</returns>
        public static bool IsVisible(View control)
        {
            bool visible = false;
            if (control != null)
            {
                visible = control.Visibility.Equals(ViewStates.Visible);
            }
            return visible;
        }

        /// <summary>
        /// Convierte la cantidad de pixeles utilizando la configuración de DisplayMetrics del control actual.
        /// </summary>
        /// <param name="dips">dpi del dispositivo</param>
        /// <param name="displayMetrics">Métricas diferentes de los dispositivos android</param>
        /// <returns>Cantidad de pixeles dependiendo de la densidad de pantalla del dispositivo</returns>
        public static int ConvertDIPsToPixels(int dips, DisplayMetrics displayMetrics)
        {
            var dpi = (int)displayMetrics.DensityDpi;
            var pixels = (dips * dpi) / 160;
            return pixels;
        }

        /// <summary>
        /// Obtiene el bitmap de la imagen cuando no está en internet
        /// </summary>
        /// <param name="path">Ruta de la imagen</param>
        /// <returns></returns>
        public static Bitmap GetImageBitmapFromPath(string path)
        {
            Bitmap imageBitmap = null;

            try
            {
                imageBitmap = BitmapFactory.DecodeFile(path);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return imageBitmap;
        }


        /// <summary>
        /// Obtiene el bitmap de la imagen cuando está en internet
        /// </summary>
        /// <param name="url">Ruta de la imagen</param>
        /// <returns></returns>
        public static Bitmap GetImageBitmapFromUrl(string url, Context context)
        {
            Bitmap imageBitmap = null;

            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = webClient.DownloadData(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }

            }
            catch (Exception)
            {
                imageBitmap = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.Error);
            }

            return imageBitmap;
        }
    }
}
