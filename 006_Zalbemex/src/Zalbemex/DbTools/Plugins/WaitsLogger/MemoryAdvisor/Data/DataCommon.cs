/*
 * Collects memory samples for one run, storing each sample's memory relative to the first one and
 * reporting false once growth stalls. Samples enter through AddValuesToStatistic, either live or
 * replayed from a saved text file by LoadDataFromFile. The samples can be written as a
 * semicolon-separated file, an XML string, or a database row. SaveDataToDB stores the time range
 * stamped by StartCollect and StopCollect together with the XML. The constructor calls
 * ClearResults, so every new or deserialized instance starts empty.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using Zalbemex.Licensing;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data
{
    public class DataCommon
    {
        /// <summary>
        /// The %ZalbeMex% token is left in the text for Plugin.PrepareScript to process before the
        /// command is built.
        /// </summary>
        public const string SQL_INSERT_MALog = "INSERT INTO %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_MALog (BeginDT, EndDT, Result) VALUES (@BeginDT, @EndDT, @Result)";
        /// <summary>
        /// Saved mem values are divided by this and loaded ones multiplied, so 8005 is written as
        /// 1000 and read back as 8000; it also scales the 8000 growth threshold.
        /// </summary>
        public const int PAGE_SIZE = 8;
        private List<ServerData> _serverStatistic = new List<ServerData>();
        /// <summary>
        /// How far back in ph the stored sample used for the growth check must lie.
        /// </summary>
        private const int dPH = 2000;
        private const int dMEM = 1000;

        private AdditionalDataType _additionalData = new AdditionalDataType();
        private long memBase;

        private DateTime _startDT;
        private DateTime _endDT;

        public DataCommon.AdditionalDataType AdditionalData
        {
            get { return _additionalData; }
            set { _additionalData = value; }
        }
        public List<ServerData> ServerStatistic
        {
            get { return _serverStatistic; }
        }

        /// <summary>
        /// Server settings written into the file header; each number starts at -1 and StoppedBy
        /// empty until assigned, and ClearResults restores these.
        /// </summary>
        public class AdditionalDataType
        {
            public string StoppedBy = string.Empty;
            public int AweEnabled = -1;
            public int MaxServerMemory = -1;
            public int MinServerMemory = -1;
            public int SetWorkingSetSize = -1;
        }
        public DataCommon()
        {
            ClearResults();
        }
        /// <summary>
        /// The first sample fixes memBase and is stored with mem 0. Later samples are appended only
        /// when their ph exceeds the last stored ph, yet true is still returned when one is
        /// skipped. Example: the first sample (ph 100, mem 50000) is stored as 0. A sample at ph
        /// 2200 with mem 55000 becomes 5000 and is compared with the ph-100 sample. Because 5000 is
        /// below 8000, the method returns false and stores nothing.
        /// </summary>
        internal bool AddValuesToStatistic(long ph, long log, long mem)
        {
            if (_serverStatistic.Count == 0)
            {
                memBase = mem;
                _serverStatistic.Add(new ServerData(ph, log, mem - memBase));
            }
            else
            {
                mem = mem - memBase;
                // Searches back from the newest sample for the first one at least dPH older; if
                // none is that old, no growth check applies.
                for (int i = _serverStatistic.Count - 1; i >= 0; i--)
                {
                    ServerData existingStat = _serverStatistic[i];
                    if (existingStat.ph <= (ph - dPH))
                    {
                        if ((mem - existingStat.mem) < (PAGE_SIZE * 1000))
                            return false;
                        else
                            break;
                    }
                }
                ServerData existStat = _serverStatistic[_serverStatistic.Count - 1];
                if( (ph > existStat.ph) )
                {
                    _serverStatistic.Add(new ServerData(ph, log, mem));
                }
                
            }

            return true;
        }
        /// <summary>
        /// Skips the header line and replays each row through the same filter. It stops at the
        /// first rejected row but still returns true. A missing file returns false and keeps the
        /// current samples. A parse error, such as a row with fewer than three fields, clears the
        /// samples and returns false.
        /// </summary>
        internal bool LoadDataFromFile(string fileName)
        {
            if (!File.Exists(fileName)) return false;
            try
            {
                _serverStatistic.Clear();
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string header = sr.ReadLine();
                    string line;
                    long log_base = 0;
                    while ((line = sr.ReadLine()) != null)
                    {
                        string[] elements = line.Split(';');
                        bool result = AddValuesToStatistic(
                            long.Parse(elements[0]),
                            long.Parse(elements[1]) - log_base,
                            long.Parse(elements[2]) * PAGE_SIZE);
                        if (result == false)
                            break;
                    }
                }
                return true;
            }
            catch
            {
                _serverStatistic.Clear();
                return false;
            }
        }
        /// <summary>
        /// Writes a comma-separated key:value header, with a new GUID on each save, then one
        /// ph;log;mem line per sample in the layout LoadDataFromFile reads. Any exception yields
        /// false.
        /// </summary>
        internal bool SaveDataToFile(string fileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    sw.WriteLine(
                        Strings.PLUGIN_NAME + ",Version:" + Assembly.GetExecutingAssembly().GetName().Version.ToString()
                        + ",SN:" + LicenseManager.InstanceIdentity + ",FileGuid:" + Guid.NewGuid().ToString()
                        + ",StoppedBy:" + AdditionalData.StoppedBy 
                        + ",AweEnabled:" + AdditionalData.AweEnabled.ToString()
                        + ",MaxServerMemory:" + AdditionalData.MaxServerMemory.ToString()
                        + ",MinServerMemory:" + AdditionalData.MinServerMemory.ToString()
                        + ",SetWorkingSetSize:" + AdditionalData.SetWorkingSetSize.ToString());
                    foreach (ServerData serverData in _serverStatistic)
                    {
                        sw.WriteLine(serverData.ph + ";" + serverData.log + ";" + serverData.mem / PAGE_SIZE);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// If StartCollect or StopCollect was never called, that time stays DateTime.MinValue;
        /// exceptions reach the caller.
        /// </summary>
        internal void SaveDataToDB(PageControl pageControl)
        {
            using (SqlConnection connection = pageControl.Plugin.CreateNativeConnection())
            {
                using (SqlCommand command = new SqlCommand(pageControl.Plugin.PrepareScript(SQL_INSERT_MALog), connection))
                {
                    command.Parameters.AddWithValue("@BeginDT", _startDT);
                    command.Parameters.AddWithValue("@EndDT", _endDT);
                    command.Parameters.AddWithValue("Result", this.SerializeToXml());
                    command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// XmlSerializer writes AdditionalData and the ServerStatistic list; private state such as
        /// the time range and memBase is not included.
        /// </summary>
        internal string SerializeToXml()
        {
            XmlSerializer xSer = new XmlSerializer(this.GetType());
            StringWriter stWrt = new StringWriter();
            xSer.Serialize(stWrt, this);
            stWrt.Close();
            return stWrt.ToString();
        }
        /// <summary>
        /// Goes through the parameterless constructor, which clears the samples before the XML
        /// fills them.
        /// </summary>
        public static DataCommon DeserializeFromXml(string xml)
        {
            XmlSerializer xSer = new XmlSerializer(typeof(DataCommon));
            StringReader stRdr = new StringReader(xml);
            DataCommon result = (DataCommon)xSer.Deserialize(stRdr);
            stRdr.Close();
            return result;
        }
        /// <summary>
        /// memBase is not reset here; the next AddValuesToStatistic call on the emptied list sets
        /// it again.
        /// </summary>
        internal void ClearResults()
        {
            _serverStatistic.Clear();
            _additionalData = new AdditionalDataType();
        }
        internal void StartCollect()
        {
            _startDT = DateTime.Now;
        }
        internal void StopCollect()
        {
            _endDT = DateTime.Now;
        }
    }
}
