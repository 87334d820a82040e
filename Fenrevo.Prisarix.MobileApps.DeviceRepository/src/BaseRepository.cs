using Android.Util;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository
{
    /// <summary>
    /// Repositorio EF Core sobre la base principal (PrisarixMobileContext); cada operacion abre su propio contexto.
    /// </summary>
    public abstract class BaseRepository<TEntity> : LocationRepository.BaseRepository<TEntity, PrisarixMobileContext> where TEntity : class
    {
        private const string TAG_LOG = "DeviceRepository";

        protected BaseRepository(string databasePath) : base(databasePath)
        {
        }

        protected override PrisarixMobileContext CreateContext()
        {
            return new PrisarixMobileContext(this.DatabasePath);
        }

        /// <summary>
        /// Guarda la lista; un error queda en el log. Las listas que llegan del servicio en cada actualizacion
        /// se guardan asi sin borrar antes.
        /// </summary>
        public override List<TEntity> Create(List<TEntity> listCreate)
        {
            try
            {
                Save(listCreate);
            }
            catch (Exception ex)
            {
                Log.Error(TAG_LOG, "Error : " + ex.Message + " : " + ex.StackTrace);
            }
            return listCreate;
        }

        /// <summary>
        /// Los registros cuya llave ya existe toman los valores nuevos, los demas se insertan.
        /// </summary>
        protected void Save(IEnumerable<TEntity> items)
        {
            using (var context = this.CreateContext())
            {
                var key = context.Model.FindEntityType(typeof(TEntity)).FindPrimaryKey().Properties;
                foreach (var item in items)
                {
                    var stored = context.Set<TEntity>().Find(key.Select(p => p.PropertyInfo.GetValue(item)).ToArray());
                    if (stored == null)
                    {
                        context.Set<TEntity>().Add(item);
                    }
                    else
                    {
                        context.Entry(stored).CurrentValues.SetValues(item);
                    }
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Elimina un registro.
        /// </summary>
        public virtual void Delete(TEntity item)
        {
            Delete(new[] { item });
        }

        /// <summary>
        /// Elimina todos los registros de la entidad.
        /// </summary>
        public virtual void Clear()
        {
            Delete(GetAll());
        }

        /// <summary>
        /// Busca un registro por su llave (en el orden de la llave); null si no existe.
        /// </summary>
        public virtual TEntity Find(params object[] keyValues)
        {
            using (var context = this.CreateContext())
            {
                return context.Set<TEntity>().Find(keyValues);
            }
        }
    }
}
