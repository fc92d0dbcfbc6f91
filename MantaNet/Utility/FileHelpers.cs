/*
 * Small file-system and XML helpers for reading export configurations and preparing output paths:
 * deleting a file even when it is read-only, creating a missing directory, deserializing an XML
 * file into a given type with XmlSerializer, and probing whether a file can be created.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace MantaNet.Utility
{
    class FileHelpers
    {
        internal static void ZapFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                // Clearing the read-only attribute lets the delete succeed on a read-only file.
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
            }
        }

        internal static void EnsureDirectoryExists(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
        internal static string EnsureDirectoryExistsForFilePath(string filePath)
        {
            EnsureDirectoryExists(Path.GetDirectoryName(filePath));
            return filePath;
        }

        internal static T Deserialize<T>(string filePath) where T: class
        {
            return Deserialize(filePath, typeof(T)) as T;
        }

        internal static object Deserialize(string filePath, Type type)
        {
            using (StreamReader reader = new StreamReader(filePath))
            {
                XmlSerializer deserial = new XmlSerializer(type);

                object helperObj = deserial.Deserialize(reader);
                reader.Close();
                return helperObj;
            }
        }

        internal static bool CanCreate(string filePath)
        {
            if (File.Exists(filePath))
                return false;

            try
            {
                // The probe file is removed when closed, so a true result leaves nothing behind.
                // Any failure, such as a denied path, returns false.
                using (var f = File.Create(filePath, 1, FileOptions.DeleteOnClose)) { return true; }
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
