using Android.Util;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using Fenrevo.Prisarix.MobileApps.Dto.Location;
using System.Linq; 

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.LocationRepository
{
    /// <summary>
    /// Generic EF Core repository; each write opens a fresh context (TContext) on DatabasePath and
    /// disposes it after saving.
    /// </summary>
    public abstract class BaseRepository<TEntity, TContext> where TEntity : class where TContext : DbContext
    {
        //Tag de LOG

        private const string TAG_LOG_LOCATION = "LocationService";

        protected string DatabasePath { get; set; }

        public BaseRepository(string databasePath)
        {
            this.DatabasePath = databasePath;
        }

        /// <summary>
        /// Metodo para crear entorno de base de datos
        /// </summary>
        /// <returns></returns>
        protected abstract TContext CreateContext();

        /// <summary>
        /// Busca en la base de datos sqlite y retorna los registros encontrados por el predicado <paramref name="predicate"/>
        /// </summary>
        public IQueryable<TEntity> Search(System.Linq.Expressions.Expression<Func<TEntity, bool>> predicate, TContext context)
        {
            IQueryable<TEntity> list = null;
            try
            {
                list = context.Set<TEntity>().Where(predicate);
            }
            catch (Exception ex)
            {
                var erorrInfo = ex.Message.ToString() + " : " + ex.StackTrace;
                Log.Error(TAG_LOG_LOCATION, "Error : " + erorrInfo);
            }
            // EF Core 3 no evalua en el cliente: un predicado que no se traduce a SQL se evalua en memoria.
            try
            {
                return list.ToList().AsQueryable();
            }
            catch (InvalidOperationException)
            {
                return context.Set<TEntity>().AsEnumerable().Where(predicate.Compile()).AsQueryable();
            }
        }

        /// <summary>
        /// Inserta una lista de registros en la entidad de la base local.
        /// </summary>
        /// <param name="listCreate">registro de Lista a crear</param>
        /// <returns></returns>
        public virtual List<TEntity> Create(List<TEntity> listCreate)
        {
            try
            {
                using (var context = this.CreateContext())
                {
                    context.Set<TEntity>().AddRange(listCreate);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                var erorrInfo = ex.Message.ToString() + " : " + ex.StackTrace;
                Log.Error(TAG_LOG_LOCATION, "Error : " + erorrInfo);
            }
            return listCreate;
        }

        /// <summary>
        /// Crea un nuevo registro en la base de datos
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual TEntity Create(TEntity item)
        {
            try
            {
                using (var context = this.CreateContext())
                {
                    // AddRange on a single item marks it Added, so this always inserts and never
                    // updates.
                    context.Set<TEntity>().AddRange(item);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                var erorrInfo = ex.Message.ToString() + " : " + ex.StackTrace;
                Log.Error(TAG_LOG_LOCATION, "Error : " + erorrInfo);
            }
            return item;
        }

        /// <summary>
        /// Actualiza en bloque una coleccion de entidades en base local 
        /// </summary>
        /// <param name="listUpdate">lista de registros </param>
        /// <returns></returns>
        public virtual List<TEntity> Update(List<TEntity> listUpdate)
        {           
            try
            {
                using (var context = this.CreateContext())
                {
                    context.Set<TEntity>().UpdateRange(listUpdate);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                var erorrInfo = ex.Message.ToString() + " : " + ex.StackTrace;
                Log.Error(TAG_LOG_LOCATION, "Error : " + erorrInfo);
            }
            return listUpdate;
        }
 
        /// <summary>
        /// Actualziar el objeto en la base sqlite.
        /// </summary>
        public virtual TEntity Update(TEntity entityUpdate)
        {
            TEntity result = default(TEntity);
            try
            {
                using (var context = this.CreateContext())
                {
                    context.Entry(entityUpdate).State = EntityState.Modified;
                    context.SaveChanges();
                    result = entityUpdate;
                }
            }
            catch (Exception ex)
            {

                var erorrInfo = ex.Message.ToString() + " : " + ex.StackTrace;
                Log.Error(TAG_LOG_LOCATION, "Error : " + erorrInfo);
            }
            return result;
        }

        /// <summary>
        /// Retorna todos los registros de la base de datos
        /// </summary>
        public virtual IEnumerable<TEntity> GetAll()
        {
            IEnumerable<TEntity> resul = new List<TEntity>();
            using (var context = this.CreateContext())
            {
                resul = context.Set<TEntity>().ToList();
            }
            return resul;
        }

        /// <summary>
        /// Elimina una coleccion de Entidad.
        /// </summary>
        /// <param name="query"></param>
        public virtual void Delete(IEnumerable<TEntity> query)
        {
            using (var context = this.CreateContext())
            {
                context.Set<TEntity>().RemoveRange(query);
                context.SaveChanges();
            }
        }
    }

    /// <summary>
    /// Repositorio sobre la base de ubicaciones (PrisarixLocationContext).
    /// </summary>
    public abstract class BaseRepository<TEntity> : BaseRepository<TEntity, PrisarixLocationContext> where TEntity : class
    {
        public BaseRepository(string databasePath) : base(databasePath)
        {
        }

        protected override PrisarixLocationContext CreateContext()
        {
            return new PrisarixLocationContext(this.DatabasePath);
        }
    }
}
