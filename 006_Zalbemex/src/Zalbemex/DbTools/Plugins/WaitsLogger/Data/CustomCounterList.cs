namespace Zalbemex.DbTools.Plugins.WaitsLogger.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Xml;
    using Zalbemex.DbTools.Common;
    using Zalbemex.DbTools.Plugin.Framework;

    /// <summary>
    /// This class contains all methods for manipulating custom counter's IO.
    /// </summary>
    internal class CustomCounterList
    {
        /// <summary>
        /// Keyed by file name followed by counter Id. The IsShowGraph choices made for file-based
        /// data live only here, for the whole process. Once a key exists, the value from the file
        /// is no longer read.
        /// </summary>
        private static Dictionary<string, bool> _fileAndCounterToIsShowGraph
            = new Dictionary<string, bool>();

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomCounterList()
        {
        }

        /// <summary>
        /// Create instance and prepare list of counters.
        /// </summary>
        /// <param name="plugin">Waits logger plugin.</param>
        public CustomCounterList(Plugin plugin)
            : this()
        {
            LoadList(plugin);
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Load list of custom counters.
        /// </summary>
        /// <param name="plugin">Waits logger plugin.</param>
        public void LoadList(Plugin plugin)
        {
            // A non-empty FileName selects file data. Otherwise the counters come from the
            // database.
            if (plugin.FileName != string.Empty)
                LoadListFromXML(plugin.FileName);
            else
            {
                _counters = new List<CustomCounter>();
                DataTable dt = plugin.DatabaseServices.ExecuteSql(
                    plugin.DatabaseConnection,
                    plugin.PrepareScript(SQL_GetCustomCounterList));
                foreach (DataRow row in dt.Rows)
                {
                    // The byte casts need tinyint columns. Type must be a non-empty string,
                    // otherwise [0] throws.
                    _counters.Add(new CustomCounter((int)row["Id"], (string)row["Name"], (string)row["Tooltip"],
                        (string)row["Sqlbody"], (byte)row["IsActive"] == 1, (byte)row["IsShowGraph"] == 1, ((string)row["Type"])[0],
                        (byte)row["DailyCalculate"], (string)row["Flags"]));
                }
            }
        }

        /// <summary>
        /// Load list of custom counters.
        /// </summary>
        /// <param name="fileName">Name of file that contains custom counters.</param>
        public void LoadListFromXML(string fileName)
        {
            _counters = new List<CustomCounter>();
            // ReadElementContentAsString reads elements in the exact order below. A Counter whose
            // children are in another order, or that lacks one of them, throws.
            using (XmlReader reader = XmlReader.Create(fileName))
            {
                if (reader.ReadToFollowing("Counter"))
                {
                    do
                    {
                        // Moves from the Counter start tag into its children.
                        reader.Read();
                        // Id        
                        int counterId = int.Parse(reader.ReadElementContentAsString("Id", ""));
                        // Name
                        string Name = reader.ReadElementContentAsString("Name", "");
                        // Tooltip
                        string Tooltip = reader.ReadElementContentAsString("Tooltip", "");
                        // DailyCalculate
                        Byte DailyCalculate = Byte.Parse(reader.ReadElementContentAsString("DailyCalculate", ""));
                        // Flags
                        String Flags = reader.ReadElementContentAsString("Flags", "");
                        // Sqlbody
                        string Sqlbody = reader.ReadElementContentAsString("Sqlbody", "");
                        // Type
                        char cType = reader.ReadElementContentAsString("Type", "")[0];
                        // IsActive
                        bool IsActive = byte.Parse(reader.ReadElementContentAsString("IsActive", "")) == 1;

                        bool showGraph;
                        string key = fileName + counterId.ToString();
                        // When the value is cached, the IsShowGraph element is left unread. The
                        // next ReadToFollowing skips past it.
                        if (!_fileAndCounterToIsShowGraph.TryGetValue(key, out showGraph))
                        {
                            showGraph = byte.Parse(reader.ReadElementContentAsString("IsShowGraph", "")) == 1;
                            _fileAndCounterToIsShowGraph[key] = showGraph;
                        }

                        _counters.Add(new CustomCounter(counterId, Name, Tooltip, Sqlbody, IsActive,
                            showGraph, cType, DailyCalculate, Flags));
                    } while (reader.ReadToFollowing("Counter"));
                }
            }
        }

        /// <summary>
        /// Add new empty counter to list.
        /// </summary>
        /// <param name="plugin">Waits logger plugin.</param>
        /// <returns>Added counter.</returns>
        public CustomCounter AddCounter(Plugin plugin)
        {
            // Inserts a blank row first, so the database assigns the Id. SCOPE_IDENTITY returns a
            // numeric, hence Convert rather than a cast.
            DataTable dt = plugin.DatabaseServices.ExecuteSql(
                plugin.DatabaseConnection,
                plugin.PrepareScript(SQL_NewCustomCounter));
            // The in-memory defaults in CustomCounter(int) match the values the insert writes.
            return new CustomCounter(Convert.ToInt32(dt.Rows[0][0]));

        }

        /// <summary>
        /// Delete counter from list.
        /// </summary>
        /// <param name="plugin">Waits logger plugin.</param>
        /// <param name="counter">Counter to remove.</param>
        public void DeleteCounter(Plugin plugin, CustomCounter counter)
        {
            // Deletes the counter and its logged values in one batch.
            DataTable dt = plugin.DatabaseServices.ExecuteSql(plugin.DatabaseConnection,
                plugin.PrepareScript(SQL_DeleteCustomCounter),
                new string[] { "@Id" }, new object[] { counter.Id });
        }

        public static void UpdateCounter(Plugin plugin, CustomCounter counter)
        {
            // For file data, only IsShowGraph is kept, in the static cache. The file and other
            // fields are left as they are.
            if (plugin.IsDataXML)
            {
                string key = plugin.FileName + counter.Id.ToString();
                _fileAndCounterToIsShowGraph[key] = counter.IsShowGraph;
                return;
            }

            // Update data in database;
            DataTable dt = plugin.DatabaseServices.ExecuteSql(
                plugin.DatabaseConnection,
                plugin.PrepareScript(SQL_UpdateCustomCounter),
                new string[] { "@Id", "@Name", "@Tooltip", "@Sqlbody", "@IsActive", "@IsShowGraph", "@Type", "@DailyCalculate", "@Flags" },
                new object[] { counter.Id, counter.Name, counter.Tooltip, counter.Sqlbody, counter.IsActive ? 1 : 0, counter.IsShowGraph ? 1 : 0, 
                    new string(counter.Type, 1), counter.DailyCalculate, counter.Flags });
        }
        #endregion

        #region Import/Export

        /// <summary>
        /// Import counter from file.
        /// </summary>
        /// <param name="plugin">Waits lofger plugin.</param>
        /// <param name="fileName">File to import.</param>
        /// <returns>Created counter.</returns>
        internal CustomCounter ImportCounterFromFile(Plugin plugin, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // Only the first Counter element of the package is imported. A missing element gives
            // null and then a NullReferenceException.
            XmlElement node = doc["IOPackage"]["Counters"]["Counter"];

            // Create new counter
            CustomCounter counter = AddCounter(plugin);

            // Name
            counter.Name = node["Name"].InnerText;
            //Tooltip
            counter.Tooltip = node["Tooltip"].InnerText;
            // Sqlbody
            counter.Sqlbody = node["Sqlbody"].InnerText;
            // UnitType
            counter.Type = node["Type"].InnerText[0];
            // DailyCalculate
            counter.DailyCalculate = Byte.Parse(node["DailyCalculate"].InnerText);
            // Flags
            counter.Flags = node["Flags"].InnerText;

            // set inactive flag for imported counter
            counter.IsActive = false;

            return counter;
        }

        /// <summary>
        /// Export counter to file.
        /// </summary>
        /// <param name="counter">Counter to export.</param>
        /// <param name="fileName">File to save data to.</param>
        internal void ExportCounterToFile(CustomCounter counter, string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // The file holds a single counter without Id, IsActive or IsShowGraph. Those are
            // assigned on import.
            doc.LoadXml("<IOPackage><Counters><Counter></Counter></Counters></IOPackage>");
            XmlElement node = doc["IOPackage"]["Counters"]["Counter"];
            XmlElement subnode;
            // Name
            subnode = doc.CreateElement("Name");
            subnode.InnerText = counter.Name;
            node.AppendChild(subnode);
            //Tooltip
            subnode = doc.CreateElement("Tooltip");
            subnode.InnerText = counter.Tooltip;
            node.AppendChild(subnode);
            // DailyCalculate
            subnode = doc.CreateElement("DailyCalculate");
            subnode.InnerText = counter.DailyCalculate.ToString();
            node.AppendChild(subnode);
            // Flags
            subnode = doc.CreateElement("Flags");
            subnode.InnerText = counter.Flags;
            node.AppendChild(subnode);
            // Sqlbody
            subnode = doc.CreateElement("Sqlbody");
            subnode.InnerText = counter.Sqlbody;
            node.AppendChild(subnode);
            // Type
            subnode = doc.CreateElement("Type");
            subnode.InnerText = counter.Type.ToString();
            node.AppendChild(subnode);

            doc.Save(fileName);
        }
        #endregion

        /// <summary>
        /// List of custom counters.
        /// </summary>
        public List<CustomCounter> Counters
        {
            get { return _counters; }
            set { _counters = value; }
        }
        /// <summary>
        /// List of custom counters.
        /// </summary>
        private List<CustomCounter> _counters = new List<CustomCounter>();

        #region SQL Scripts
        /// <summary>
        /// Name of sql script that retrive list of custom counters from database.
        /// </summary>
        private const string SQL_GetCustomCounterList =
            "USE msdb SELECT * FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomCounters ORDER BY Name";
        /// <summary>
        /// Name of sql script that create new counter.
        /// </summary>
        private const string SQL_NewCustomCounter =
            "USE msdb INSERT INTO %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomCounters " +
            "(Name, Tooltip, Sqlbody, IsActive, IsShowGraph, Type, DailyCalculate, Flags) " +
            "VALUES ('', '', '', 0, 1, ' ', 0, '') " +
            "SELECT SCOPE_IDENTITY()";
        /// <summary>
        /// Name of sql script that delete counter from database.
        /// </summary>
        private const string SQL_DeleteCustomCounter =
            "USE msdb DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomCounters " +
            "WHERE Id = @Id " +
            "DELETE FROM %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomLog WHERE CounterId = @Id";
        /// <summary>
        /// Name of sql script that update counter.
        /// </summary>
        private const string SQL_UpdateCustomCounter =
            "USE msdb UPDATE %ZalbeMex%_ZalbeMex_DbTools_WaitsLogger_CustomCounters " +
            "SET Name=@Name, Tooltip = @Tooltip, Sqlbody = @Sqlbody, IsActive = @IsActive, IsShowGraph = @IsShowGraph, " +
            "Type = @Type, DailyCalculate = @DailyCalculate, Flags = @Flags " +
            "WHERE Id = @Id";
        #endregion
    }

    /// <summary>
    /// This class contains description of sigle counter.
    /// </summary>
    public class CustomCounter
    {
        #region Private Fields
        /// <summary>
        /// Id.
        /// </summary>
        private int _id;
        /// <summary>
        /// Name.
        /// </summary>
        private string _name;
        /// <summary>
        /// Tooltip.
        /// </summary>
        private string _tooltip;
        /// <summary>
        /// Sql intrusction for data retriving.
        /// </summary>
        private string _sqlbody;
        /// <summary>
        /// Active flag.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// Show graph flag.
        /// </summary>
        private bool _isShowGraph;
        /// <summary>
        /// Type.
        /// </summary>
        private char _type;
        /// <summary>
        /// Daily calculation type.
        /// </summary>
        private byte _dailyCalculate;
        /// <summary>
        /// Different flags in string representation.
        /// </summary>
        private string _flags;
        #endregion

        #region Constructors

        /// <summary>
        /// Create empty counter.
        /// </summary>
        /// <param name="id">Counter's id.</param>
        public CustomCounter(int id)
        {
            // These defaults mirror the values SQL_NewCustomCounter inserts.
            _id = id;
            _name = "";
            _tooltip = "";
            _sqlbody = "";
            _type = ' ';
            _dailyCalculate = 0;
            _flags = "";
            _isShowGraph = true;
        }

        /// <summary>
        /// Create full counter.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="name">Name.</param>
        /// <param name="tooltip">Tooltip.</param>
        /// <param name="sqlbody">Sql instructions for data retrieving.</param>
        /// <param name="isActive">Active flag.</param>
        /// <param name="isShowGraph">Show graph flag.</param>
        /// <param name="type">Type of counter.</param>
        /// <param name="dailyCalculate">Daily calculation type.</param>
        /// <param name="flags">Counter flags in string representation.</param>
        public CustomCounter(int id, string name, string tooltip, string sqlbody,
            bool isActive, bool isShowGraph, char type, byte dailyCalculate, string flags)
        {
            _id = id;
            _name = name;
            _tooltip = tooltip;
            _sqlbody = sqlbody;
            _isActive = isActive;
            _isShowGraph = isShowGraph;
            _type = type;
            _dailyCalculate = dailyCalculate;
            _flags = flags;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Id.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }
        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Tooltip.
        /// </summary>
        public string Tooltip
        {
            get { return _tooltip; }
            set { _tooltip = value; }
        }
        /// <summary>
        /// Sql instructions for data retriving.
        /// </summary>
        public string Sqlbody
        {
            get { return _sqlbody; }
            set { _sqlbody = value; }
        }
        /// <summary>
        /// Active flag.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }
        /// <summary>
        /// Show graph flag.
        /// </summary>
        public bool IsShowGraph
        {
            get { return _isShowGraph; }
            set { _isShowGraph = value; }
        }
        /// <summary>
        /// Type.
        /// </summary>
        public char Type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Daily calculation type.
        /// </summary>
        public byte DailyCalculate
        {
            get { return _dailyCalculate; }
            set { _dailyCalculate = value; }
        }
        /// <summary>
        /// Flags in string representation.
        /// </summary>
        public string Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }
        #endregion

        /// <summary>
        /// Over-reload ToString for better list representation.
        /// </summary>
        /// <returns>String representation of conter's name.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Stored inside Flags as "S=value". '=' and ';' are replaced because they delimit the
        /// entries. Example: "a=b" is stored as "S=a_b".
        /// </summary>
        public string ScaleGroup
        {
            get { return GetFlagProperty("S"); }
            set { SetFlagProperty("S", value.Replace('=', '_').Replace(';', '_')); }
        }

        private void SetFlagProperty(string id, string value)
        {
            // Removes an existing entry together with its trailing ';' (the last entry with the
            // one before it) and then appends the new one at the end. Example: "S=a;X=1" set to
            // "b" gives "X=1;S=b". An empty value only removes the entry.
            int pos = _flags.IndexOf(id + "=");
            if (pos >= 0)
            {
                int posEnd = _flags.IndexOf(';', pos + 1);
                if (posEnd > pos)
                    _flags = _flags.Remove(pos, posEnd - pos + 1);
                else
                    _flags = _flags.Remove(pos).TrimEnd(';');
            }
            if (value != string.Empty)
            {
                _flags += (_flags.Length == 0 ? string.Empty : ";") + id + "=" + value;
            }
        }

        /// <summary>
        /// Returns the text after "id=" up to the next ';' or the end of Flags. Example:
        /// "X=1;S=cpu" gives "cpu". Returns an empty string when there is no entry.
        /// </summary>
        private string GetFlagProperty(string id)
        {
            int pos = _flags.IndexOf(id + "=");
            if (pos >= 0)
            {
                int posEnd = _flags.IndexOf(';', pos + 1);
                if (posEnd > pos)
                    return _flags.Substring(pos + id.Length + 1, posEnd - pos - id.Length - 1);
                else
                    return _flags.Substring(pos + id.Length + 1);
            }
            return string.Empty;
        }
    }
}
