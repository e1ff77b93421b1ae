/*
 * Base for components that store a serializable cSaveData object in binary files under
 * Application.persistentDataPath and read it back. Subclasses supply ObjectToSaveData to turn a
 * deserialized object into their own data. They may also override the Before/After hooks, which
 * wrap each save, load and delete. Saving writes SaveData with BinaryFormatter, and loading
 * deserializes the file and passes the raw object to ObjectToSaveData. Helpers also round-trip
 * objects through Base64 strings and deep-clone them.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ElneRex.SaveData
{
    // Component to be placed on an object
    // you will want to save, either the game state or prefs etc.
    public abstract class cSaveDataComponent : MonoBehaviour
    {
        public enum eDataSyncType
        {
            NO_SYNC = 0,            //Don't care about sync
            SERIALIZE_WHOLE_CLASS,  //Sync (if selected) the whole save data
            MANUALLY_SELECT_DATA,   //Other save data syncs are manually selected
        }

        public enum eDataSyncReceivedAction
        {
            IGNORE = 0,                     //Don't check for synced data
            REPLACE_DATA_IMMEDIATLY,        //if cloud data exists, replace it straight away
            REPLACE_DATA_WHEN_REQUESTED,     //if cloud data exists, wait for the player the sync the data with another dialog
        }

        // The Key used when saving this component
        // default is the type name of the superclass
        public string m_SaveKey = string.Empty;
        public string SaveKey { get { return m_SaveKey; } }

        // Save Data instance
        protected cSaveData m_SaveData;
        public cSaveData SaveData { get { return m_SaveData; } set { m_SaveData = value; } }

        //Save data that has been synced and the game is waiting on approval to sync it
        protected cSaveData m_DownloadedSaveData;
        public cSaveData DownloadedSaveData { get { return m_DownloadedSaveData; } set { m_DownloadedSaveData = value; } }
        protected bool m_HasDownloadedSaveData = false;

        // Basic save data, serializable object, so can be exteneded if required
        [Serializable]
        public class cSaveData
        {
            /// <summary>
            /// Copies the whole object graph by serializing it to memory and reading it back, so
            /// every type reached from obj must be serializable or Serialize throws.
            /// </summary>
            public static T DeepClone<T>(T obj)
            {
                using (var ms = new MemoryStream())
                {
                    var formatter = new BinaryFormatter();
                    formatter.Serialize(ms, obj);
                    // Rewinds the stream after writing; without this, Deserialize would start
                    // reading at the end and fail.
                    ms.Position = 0;

                    return (T)formatter.Deserialize(ms);
                }
            }
        }

        void Awake()
        {
            // The component is only kept across scene loads when a cSaveDataManager instance
            // exists.
            if (cSaveDataManager.GetInstance() != null)
                DontDestroyOnLoad(gameObject);
        }

        // convert save data to object
        // using objects instead of enums to allow for other supported types.
        public abstract void ObjectToSaveData(object obj);

        // Serialise and save given components save data
        // filename so many save files can be made
        protected virtual void BeforeSave() { }
        protected virtual void AfterSave() { }
        public void SaveFile(string fileName)
        {
            BeforeSave();

            var formatter = new BinaryFormatter();
            // File.Create replaces any existing file of that name. If serialization throws,
            // AfterSave is not called.
            using (FileStream stream = File.Create(Application.persistentDataPath + "/" + fileName))
            {
                formatter.Serialize(stream, this.SaveData);
            }

            AfterSave();
        }

        // Deserialise save data from file, and give to component
        // filename so we can have multiple saves
        protected virtual void BeforeLoad() { }
        protected virtual void AfterLoad() { }
        public void LoadFile(string fileName)
        {
            BeforeLoad();
            // Any failure in opening or deserializing the file, such as a missing save, is
            // swallowed before ObjectToSaveData runs, which leaves SaveData as it was. AfterLoad
            // runs in every case.
            try
            {
                var formatter = new BinaryFormatter();
                using (FileStream stream = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open))
                {
                    // The object is passed on untyped, so ObjectToSaveData has to cast it to the
                    // subclass's own data type.
                    object savedata = formatter.Deserialize(stream);
                    ObjectToSaveData(savedata);
                }
            }
            catch { }

            AfterLoad();
        }

        // erase a save game
        protected virtual void BeforeDelete() { }
        protected virtual void AfterDelete() { }
        public void DeleteFile(string fileName)
        {
            BeforeDelete();
            // File.Delete does not throw when the file is absent, so deleting a save that was
            // never written still runs AfterDelete.
            File.Delete(Application.persistentDataPath + "/" + fileName);
            AfterDelete();
        }



        /// <summary>
        /// converts an object into a base64 encoded string
        /// can be used to take a serializable object and
        /// convert it into a string that can be used straight
        /// in JSON format
        /// </summary>
        /// <param name="o">object to convert (must be serialisable)</param>
        /// <returns>base 64 encoded string</returns>
        protected string SerializeObjectToString(object o)
        {
            // Only the top-level type's Serializable flag is checked. A null o throws here, and a
            // non-serializable field inside o still makes Serialize throw.
            if (o.GetType().IsSerializable == false)
                return null;

            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, o);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// convert serialized string back to an object
        /// </summary>
        /// <param name="str">input string</param>
        /// <returns>object (must be cast back to original)</returns>
        protected object DeserializeObjectFromString(string str)
        {
            // Throws FormatException when str is not valid Base64, for example text that did not
            // come from SerializeObjectToString.
            byte[] serialized = Convert.FromBase64String(str);
            using (var ms = new MemoryStream(serialized))
            {
                return new BinaryFormatter().Deserialize(ms);
            }
        }

        public string GetXMLSerialisationString()
        {
            // Always returns this fixed message rather than any serialization of the data.
            return "Can't get xml serialsation in non editor builds";
        }
    }
}
