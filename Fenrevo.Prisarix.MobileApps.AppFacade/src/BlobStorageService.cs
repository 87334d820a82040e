using System.IO;
using System.Threading.Tasks;
using Microsoft.Azure.Storage;
using Microsoft.Azure.Storage.Auth;
using Microsoft.Azure.Storage.Blob;

namespace Fenrevo.Prisarix.MobileApps.AppFacade
{
    public class BlobStorageService
    {
        public string AccounName { get; private set; }
        public string AccounKey { get; private set; }
        public string ContainerName { get; private set; }
        public string CurrentUri { get; set; }

        public BlobStorageService(string accountName, string accounKey, string containerName) {
            AccounName = accountName;
            AccounKey = accounKey;
            ContainerName = containerName;
        }

        // Upload image file to blob
        public async Task UploadImageAsync(string path, string name) {
            var blockBlob = await GetCloudBlockAsync(name);
            // The stream is disposed whether the upload finishes or throws; an existing blob with
            // the same name is replaced.
            using (var fileStream = File.OpenRead(path)) {
                await blockBlob.UploadFromStreamAsync(fileStream);
            }
        }

        // Upload general file to blob
        public async Task UploadFileAsync(string path, string name) {
            var blockBlob = await GetCloudBlockAsync(name);
            await blockBlob.UploadFromFileAsync(path);
        }

        /// <summary>
        /// Every call checks for the container and creates it when missing, so uploads also work
        /// against an empty account.
        /// </summary>
        public async Task<CloudBlockBlob> GetCloudBlockAsync(string name) {
            var blobClient = GetClient();

            // Retrieve a reference to a container 
            var container = blobClient.GetContainerReference(ContainerName);

            // Create the container if it doesn't already exist.
            await container.CreateIfNotExistsAsync();
            // Retrieve reference to a blob
            CloudBlockBlob blockBlob = container.GetBlockBlobReference(name);

            return blockBlob;
        }

        /// <summary>
        /// A new account and client are built on each call; the true argument selects HTTPS
        /// endpoints.
        /// </summary>
        private CloudBlobClient GetClient() {
            // Build the storage account from the account credentials.
            var account = new CloudStorageAccount(new StorageCredentials(AccounName, AccounKey), true);

            // Create the blob client.
            return account.CreateCloudBlobClient();
        }
    }
}
