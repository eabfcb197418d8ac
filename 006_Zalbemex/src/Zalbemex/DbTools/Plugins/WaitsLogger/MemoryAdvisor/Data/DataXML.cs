/*
 * Defines the per-sample record used by DataCommon and a container that groups stored runs with
 * metadata about the save. DataXML round-trips through XmlSerializer to a file. Its constructor
 * stamps the assembly version, the licence instance identity, a fresh GUID and the current time.
 * On deserialization, the values read from the file replace these, because all four are public
 * read/write properties.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using Zalbemex.Licensing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data
{
    /// <summary>
    /// Three values per sample; in DataCommon, mem is relative to the first sample's memory.
    /// </summary>
    public struct ServerData
    {
        public long ph;
        public long log;
        public long mem;

        public ServerData(long _ph, long _log, long _mem)
        {
            ph = _ph;
            log = _log;
            mem = _mem;
        }
    }

    public class DataXML
    {
        private List<DataDB> _experiments = new List<DataDB>();

        private string _versionPlugin;
        private string _licenseSN;
        private string _fileGUID;
        private DateTime _savedDT;

        public List<DataDB> Experiments
        {
            get { return _experiments; }
            set { _experiments = value; }
        }

        public string VersionPlugin
        {
            get { return _versionPlugin; }
            set { _versionPlugin = value; }
        }
        public string LicenseSN
        {
            get { return _licenseSN; }
            set { _licenseSN = value; }
        }
        public string FileGUID
        {
            get { return _fileGUID; }
            set { _fileGUID = value; }
        }
        public DateTime SavedDT
        {
            get { return _savedDT; }
            set { _savedDT = value; }
        }
        public DataXML()
        {
            VersionPlugin = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            LicenseSN = LicenseManager.InstanceIdentity.ToString();
            FileGUID = Guid.NewGuid().ToString();
            SavedDT = DateTime.Now;
        }

        /// <summary>
        /// Creates the file or overwrites it.
        /// </summary>
        public void SerializeToFile( string fileName )
        {
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            TextWriter writer = new StreamWriter(fileName);
            serializer.Serialize(writer, this);
            writer.Close();
        }
        /// <summary>
        /// Throws if the file is missing or its XML does not match this type.
        /// </summary>
        public static DataXML DeserializeFromFile(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(DataXML));
            using (TextReader reader = new StreamReader(fileName))
            {
                return (DataXML)serializer.Deserialize(reader);
            }
        }
    }
}
