using System;
using Android.App;
using Android.Content;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Valores de la aplicacion guardados en las preferencias compartidas de Android, un almacen por nombre.
    /// Sin nombre se usa el almacen de sesion.
    /// </summary>
    public static class SharedPreferencesHelper
    {
        private static ISharedPreferences GetPreferences(string fileName)
        {
            return Application.Context.GetSharedPreferences(fileName, FileCreationMode.Private);
        }

        private static void Save(string fileName, Action<ISharedPreferencesEditor> change)
        {
            using (var editor = GetPreferences(fileName).Edit())
            {
                change(editor);
                editor.Apply();
            }
        }

        public static void Add(string key, string value, string fileName = DataPersistenceType.SessionData)
        {
            Save(fileName, editor => editor.PutString(key, value));
        }

        public static void AddInt(string key, int value, string fileName = DataPersistenceType.SessionData)
        {
            Save(fileName, editor => editor.PutInt(key, value));
        }

        /// <summary>
        /// Android no guarda double: se guardan sus bits en un long para no perder precision.
        /// </summary>
        public static void AddDouble(string key, double value, string fileName = DataPersistenceType.SessionData)
        {
            Save(fileName, editor => editor.PutLong(key, BitConverter.DoubleToInt64Bits(value)));
        }

        /// <summary>
        /// Retorna null si la llave no existe.
        /// </summary>
        public static string Get(string key, string fileName = DataPersistenceType.SessionData)
        {
            return GetPreferences(fileName).GetString(key, null);
        }

        public static int GetInt(string key, string fileName = DataPersistenceType.SessionData)
        {
            return GetPreferences(fileName).GetInt(key, 0);
        }

        public static double GetDouble(string key, string fileName = DataPersistenceType.SessionData)
        {
            return BitConverter.Int64BitsToDouble(GetPreferences(fileName).GetLong(key, 0));
        }

        /// <summary>
        /// Elimina todos los valores del almacen.
        /// </summary>
        public static void DeleteAllSettings(string fileName = DataPersistenceType.SessionData)
        {
            Save(fileName, editor => editor.Clear());
        }
    }
}
