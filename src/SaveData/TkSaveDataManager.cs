/*
 * Puts a JSON reader in front of one working folder. Each file name is appended directly to the
 * working path, so that path needs a trailing '/', and the folder is recreated if missing before
 * every write. DeleteAll removes the folder with everything in it and then creates it again empty.
 */
using System;
using System.IO;
using UnityEngine;

namespace SaveData
{
    public class TkSaveDataManager
    {
        private DataReader dataReader;

        private String workingPath;

        private DirectoryInfo directory;

        /// <summary>
        /// The folder is created right away so that later reads and writes find it.
        /// </summary>
        public TkSaveDataManager(String dataPath)
        {
            this.workingPath = dataPath;
            this.directory = new DirectoryInfo(workingPath);

            CheckDirectory();

            InitilaizeReader();
        }

        void InitilaizeReader()
        {
            dataReader = new JSONReader();
        }

        void CheckDirectory()
        {
            if (!DirectoryExists())
            {
                this.directory.Create();
            }
        }

        bool DirectoryExists()
        {
            return this.directory.Exists;
        }

        // Write or Save
        public void WriteSaveData<T>(T t, string fileName)
        {
            CheckDirectory();
            // Plain concatenation: ".../SaveData/" + "Map_01" gives ".../SaveData/Map_01", with no
            // extension added.
            dataReader.WriteData<T>(t, this.workingPath + fileName);
        }

        /// <summary>
        /// Writes raw bytes, such as PNG thumbnails, without going through the JSON reader.
        /// </summary>
        public void WriteFile(string fileName, byte[] bytes)
        {
            CheckDirectory();

            File.WriteAllBytes(this.workingPath + fileName, bytes);
        }

        // Read
        public bool ReadSaveData<T>(String fileName, out T t)
        {
            return dataReader.ReadData<T>(this.workingPath + fileName, out t);
        }

        public void DeleteSaveData(string fileName)
        {
            dataReader.DeleteData(this.workingPath + fileName);
        }

        /// <summary>
        /// workingPath names a folder, so DeleteFileOrDirectory finds no file and deletes the
        /// folder recursively; Create then restores it empty.
        /// </summary>
        public void DeleteAll()
        {
            dataReader.DeleteData(this.workingPath);
            this.directory.Create();
        }
    }
}
