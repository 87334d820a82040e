/*
 * Declares an async client whose four methods each take a URL and yield a caller-chosen T;
 * PostAsync and PutAsync also take a payload.
 */
using System.Threading.Tasks;

namespace Fenrevo.Prisarix.MobileApps.Utils.Interfaces
{
    public interface IRestClient
    {
        Task<T> GetAsync<T>(string url);

        Task<T> PostAsync<T>(string url, object payload);

        Task<T> PutAsync<T>(string url, object payload);

        Task<T> DeleteAsync<T>(string url);
    }
}
