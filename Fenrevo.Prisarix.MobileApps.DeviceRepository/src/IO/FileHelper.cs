/*
 * Static helpers that download URLs with WebClient, do small text-file operations through a mix of
 * Java.IO and System.IO, read embedded assembly resources, and pack files into zip archives. The
 * methods share no state apart from the success message that CreateFile returns. The three
 * ZipCreate overloads differ in which files they collect and where they place the archive: the
 * first two write it inside the source directory, and the third writes it to app-specific external
 * storage.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading.Tasks;
using System.Net;
using Java.IO;
using Android.App;
using System.Collections.Generic;
using Android.OS;

namespace Fenrevo.Prisarix.MobileApps.DeviceRepository.IO
{
    public static class FileHelper
    {
        /// <summary>
        /// CreateFile returns this text on success, so a caller can tell it apart from an exception
        /// message or the empty string returned for empty content.
        /// </summary>
        static readonly string FILE_CREATED_SUSSESFULLY = "Archivo Creado Correctamente";
  
        ///<summary>
        /// Download from external URL
        ///</summary>
        public static Task<byte[]> TryDownloadData(string url)
        {
           // The task completes with the whole response body as a byte array. A malformed url
           // makes the Uri constructor throw before any task exists.
           return new WebClient().DownloadDataTaskAsync(new Uri(url));
        }

        ///<summary>
        /// Download from external URL and save the content
        ///</summary>
        public static void TryDownload(string url,string fileName)
        {
            try
            {
                // This call blocks until the file is written. A relative fileName resolves against
                // the process's current directory.
                new WebClient().DownloadFile(new Uri(url), fileName);
            }
            catch(Exception es)
            {
                throw es;
            }
        }

        ///<summary>   
        ///Async version from Download from external URL and save the content
        ///</summary>
        public static async Task TryDownloadAsync(string url, string fileName)
        {
           // Task.Run unwraps the inner task returned by the lambda, so awaiting it waits for the
           // download to finish, not just to start.
           await Task.Run(() => {
               return new WebClient().DownloadFileTaskAsync(new Uri(url), fileName);
            });          
        }

        public static string CreateFile(string filePath, string fileContent)
        {
            string status = string.Empty;
            try
            {
                // Null or empty content writes nothing and leaves the status empty, so no file is
                // created.
                if (!string.IsNullOrEmpty(fileContent))
                {                
                    // Java's FileWriter with only a path overwrites an existing file instead of
                    // appending to it.
                    FileWriter writer = new FileWriter(filePath);
                    writer.Write(fileContent);
                    writer.Close();
                    status = FILE_CREATED_SUSSESFULLY;
                }
            }
            catch(Exception ex)
            {
                // On failure, the exception message is returned instead of the exception
                // propagating.
                status = ex.Message.ToString(CultureInfo.InvariantCulture);
            }
            return status;
        }

        public static void DeleteFile(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
        }

        public static string ReadFile(string filePath)
        {
            string text = string.Empty;   
            if (System.IO.File.Exists(filePath))
            {
                // Only the first line is returned. ReadLine gives null for an empty file, so the
                // result can be null rather than empty.
                text = new BufferedReader(new FileReader(filePath)).ReadLine();
            }        
            return text;
        }

        public static async Task<bool> FileExitsAsync(string filePath)
        {              
            return await Task.Run(()=> {
                return  FileExits(filePath);
                });     
        }
        public static bool FileExits(string filePath)
        {
           return System.IO.File.Exists(filePath);
        }

        public static string ReadResourceFileContent(Assembly assembly, string fileName)
        {
            string result = string.Empty;        
            if (assembly != null)
            {
                // fileName must be the full manifest resource name. A missing resource gives null
                // here and so an empty result.
                Stream stream = assembly.GetManifestResourceStream(fileName);
                if (stream !=null)
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        result= sr.ReadToEnd();
                    }
                }              
            }
            return result;            
        }

        public static void AppendToFile(string filePath,string text)
        {
            // If the file is missing or the text is empty, nothing is written; this method never
            // creates the file.
            if (System.IO.File.Exists(filePath) && !string.IsNullOrEmpty(text))
            {
                using (StreamWriter sw = new StreamWriter(filePath, true))                
                {
                    sw.WriteLine(text);
                }                
            }
        } 

        public static string ZipCreate(string directoryPath)
        {
            // Example: "/sdcard/logs" splits to a last part of "logs", giving
            // "/sdcard/logs/logs.zip" in the same directory. A trailing slash would give just
            // ".zip".
            string[] dirParts = directoryPath.Split('/');            
            string zipShortName = dirParts[dirParts.Length - 1] + ".zip";
            string zipComplete = directoryPath + "/" + zipShortName;
            // The file list is taken before the archive is opened, so the new zip is not added as
            // an entry of itself.
            string[] files = Directory.GetFiles(directoryPath);
            // Create mode opens the file with CreateNew, so an existing zip of the same name makes
            // this throw an IOException.
            using (ZipArchive archive = ZipFile.Open(zipComplete, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                }                
            }
            return zipComplete;
        }
        public static string ZipCreate(string directoryPath, string zipName, string searchFilter)
        {
            string zipComplete = directoryPath + "/" + zipName;
            // searchFilter is a wildcard pattern such as "*.txt" and is matched only in the
            // top-level directory.
            string[] files = Directory.GetFiles(directoryPath, searchFilter);
            using (ZipArchive archive = ZipFile.Open(zipComplete, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                }
            }
            return zipComplete;
        }

        public static string ZipCreate(string directoryPath, string zipName, List<string> files)
        {
            string zipComplete= string.Empty;
            // The archive location comes from the app-specific external DCIM directory, not from
            // directoryPath.
            Java.IO.File contextDir = Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDcim);
            try
            {
                if (contextDir != null)
                {
                    // zipComplete is assigned inside the call, so the path is returned even if a
                    // later entry throws. Entries keep only file names, so two list items with the
                    // same name become duplicate entries.
                    using (ZipArchive archive = ZipFile.Open((zipComplete = Path.Combine(contextDir.AbsolutePath, zipName)), ZipArchiveMode.Create))
                    {
                        foreach (string file in files)
                        {
                            archive.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                        }
                    }
                    System.Console.WriteLine("Zip file created successfully.");
                }
                else
                {
                    System.Console.WriteLine("Private external storage directory is not available.");
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error creating zip file: " + ex.Message);
            }
            return zipComplete;
        }
    }
}
