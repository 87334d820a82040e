using Android.App;
using Android.Content;

namespace Fenrevo.Prisarix.MobileApps.Utils
{
    public class AlarmManagerHelper
    {
        Context Context { get; set; }
        AlarmManager AlarmManager { get; set; }

        public AlarmManagerHelper(Context context)
        {
            Context = context;
            // With a null context the manager stays null and CancelAlarm would throw.
            AlarmManager = (AlarmManager)context?.GetSystemService(Context.AlarmService);
        }

        /// <summary>
        /// Retornar el estado de la programacion de alarma.
        /// </summary>
        /// <param name="alarmRequestId">Identificador de la alarma.</param>
        /// <param name="packageName">Intent del action.</param>
        /// <returns> True si la alarma ha sido programada. False si no existe o fue cancelada.</returns>
        public bool IsAlarmProgrammed(int alarmRequestId, string packageName)
        {
            bool isAlarmProgrammed = false;

            // The action string must match the one used when the alarm was scheduled, or the
            // lookup finds nothing.
            Intent alarmIntent = new Intent(packageName);
            // NoCreate makes GetBroadcast return null instead of creating the PendingIntent, so a
            // non-null result means one with this request code and action already exists.
            PendingIntent pendingAlarmIntent = PendingIntent.GetBroadcast(Context, alarmRequestId, alarmIntent, PendingIntentFlags.NoCreate | PendingIntentFlags.Immutable);

            if (pendingAlarmIntent != null)
            {
                isAlarmProgrammed = true;
            }

            return isAlarmProgrammed;
        }

        public void ProgrammedAlarm()
        {

        }

        /// <summary>
        /// Cancelar la programacion de la alarma. No hay ninguna razon para llamar al metodo Cancel del AlarmManager desde la clase
        /// que hereda de BroadcastReceiver.
        /// </summary>
        /// <param name="pendingIntent">Instancia de la clase Intent</param>
        /// <param name="alarmRequestId">Codigo de request de la alarma</param>
        public void CancelAlarm(PendingIntent pendingIntent, int alarmRequestId, string packageName)
        {
            // The alarm is cancelled only when a matching PendingIntent exists; the passed
            // pendingIntent is what gets cancelled, not the one found by the check.
            if (IsAlarmProgrammed(alarmRequestId, packageName))
            {
                AlarmManager.Cancel(pendingIntent);
                pendingIntent.Cancel();
            }
        }
    }
}
