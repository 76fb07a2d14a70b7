/*
 * Stores generic objects as text files. The abstract DataReader fixes the write, read and delete
 * contract, and JSONReader fulfils it by turning objects into indented JSON with Unity's
 * JsonUtility, then handing the text to the shared file helpers. A write creates the parent folder
 * if needed and replaces any existing file. A read reports success only when the file exists. A
 * delete removes either a single file or a whole folder tree.
 */
using System;
using System.IO;
using UnityEngine;

namespace SaveData
{

    public abstract class DataReader
    {

        public abstract void WriteData<T>(T t, String path);
        public abstract bool ReadData<T>(String path, out T t);
        public abstract void DeleteData(String path);

        /// <summary>
        /// Makes sure the parent folder exists and removes any old file at the path, so data
        /// becomes the file's entire new content.
        /// </summary>
        protected void CreateFile(String data, String path)
        {
            TryCreateFolder(path);
            StreamWriter sw;
            FileInfo fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }

            sw = fileInfo.CreateText();
            sw.Write(data);
            sw.Close();
        }
        /// <summary>
        /// The folder is everything before the last '/', so ".../SaveData/Map_01" gives
        /// ".../SaveData"; the path is expected to contain at least one '/'.
        /// </summary>
        private void TryCreateFolder(String path)
        {
            // To remove the filename at the end of string
            int pos = path.LastIndexOf('/');
            string folderPath = path.Remove(pos);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }

        /// <summary>
        /// A missing file gives false with null data; an existing empty file gives "" and true.
        /// </summary>
        protected bool LoadFile(String path, out String data)
        {
            data = null;
            if (File.Exists(path))
            {
                StreamReader sr = File.OpenText(path);
                data = sr.ReadToEnd();
                sr.Close();
            }

            return data != null;
        }

        /// <summary>
        /// The path is tried as a file first and treated as a folder only when no file exists
        /// there; a path that is neither is ignored.
        /// </summary>
        protected void DeleteFileOrDirectory(String path)
        {
            FileInfo fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                if (directoryInfo.Exists)
                {
                    //第二个参数为True指定删除子文件
                    directoryInfo.Delete(true);
                }
            }
        }
    }
    public class JSONReader : DataReader
    {
        public override void WriteData<T>(T t, String path)
        {
            String json = JsonUtility.ToJson(t, true);
            CreateFile(json, path);
        }

        /// <summary>
        /// When no file exists, t stays default, which is null for class types;
        /// TkDataManager.HasDataForMap relies on that.
        /// </summary>
        public override bool ReadData<T>(String path, out T t)
        {
            t = default(T);
            String json;
            if (LoadFile(path, out json))
            {
                t = JsonUtility.FromJson<T>(json);
            }

            return (json != null);
        }

        public override void DeleteData(String path)
        {
            DeleteFileOrDirectory(path);
        }
    }
}
