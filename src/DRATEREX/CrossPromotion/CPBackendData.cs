/*
 * Keeps the cross-promotion JSON in a persistent singleton and mirrors it to CPBackendData.json
 * under the persistent data path. The first Init loads that file, marks the data as local and
 * subscribes to OnCPReceiveDataEvent. When that event fires, the data is marked as remote, saved
 * to the file and passed to OnCPReceiveDataFromBackEnd. Calling Initialize again replays the
 * cached JSON to that callback.
 */
namespace DRATEREX.CrossPromotion
{
    using System;
    using System.IO;
    using UnityEngine;
    using DRATEREX.Base.EventAggregator;

    public class CPBackendData : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Set either by the Instance getter, which builds a new persistent GameObject when needed,
        /// or by the first Initialize call.
        /// </summary>
        static CPBackendData instance;

        public Action<object> OnCPReceiveDataFromBackEnd;

        private string cpJsonData;

        private bool hasBeenInitialize;

        /// <summary>
        /// True while the cached JSON came from the file or is missing; it becomes false once the
        /// backend sends data.
        /// </summary>
        private bool isLocalBackendData;

        public static CPBackendData Instance
        {
            get
            {

                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(CPBackendData).Name);
                    instance = go.AddComponent<CPBackendData>();
                    DontDestroyOnLoad(instance.gameObject);
                }

                return instance;
            }
        }

        public string CpJsonDataFromJson
        {
            get
            {
                // Each get rereads the file when it exists and replaces the cache with its
                // contents. Without a file it returns the cache, which may be null.
                string filename = Application.persistentDataPath + "/CPBackendData.json";
                if (File.Exists(filename))
                {
                    this.cpJsonData = File.ReadAllText(filename);
                }

                return this.cpJsonData;
            }

            set
            {
                this.WriteDataToFile(value);
                this.cpJsonData = value;
            }
        }

        public bool IsLocalBackendData
        {
            get
            {
                return this.isLocalBackendData;
            }

            set
            {
                this.isLocalBackendData = value;
            }
        }

        public bool HasBeenInitialize
        {
            get
            {
                return this.hasBeenInitialize;
            }
        }

        public string CpJsonData
        {
            get
            {
                return this.cpJsonData;
            }
        }

        public void Initialize()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this);
                Init();
            }
            else if (instance != null)
            {
                Init();
            }
        }

        private void Init()
        {
            if (this.hasBeenInitialize == false)
            {
                this.isLocalBackendData = true;
                this.hasBeenInitialize = true;
                this.cpJsonData = this.CpJsonDataFromJson;
                DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Subscribe(this.OnCPReceiveData);
            }
            else if (this.hasBeenInitialize && this.cpJsonData != null && this.OnCPReceiveDataFromBackEnd != null)
            {
                this.OnCPReceiveDataFromBackEnd(this.cpJsonData);
            }
        }

        private void OnCPReceiveData(object args)
        {
            // This is cleared before the callback runs, so listeners already see the data as
            // remote. The setter below then overwrites the file.
            this.isLocalBackendData = false;
            this.cpJsonData = args.ToString();
            this.CpJsonDataFromJson = this.cpJsonData;

            if (this.OnCPReceiveDataFromBackEnd != null)
            {
                this.OnCPReceiveDataFromBackEnd(args);
            }
        }

        public void WriteDataToFile(string jsonString)
        {
            string filename = Application.persistentDataPath + "/CPBackendData.json";
            Debug.Log("AssetPath:" + filename);
            File.WriteAllText(filename, jsonString);
        }
    }
}
