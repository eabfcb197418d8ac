/*
 * Base for builders that turn deadlock data into DeadlockGraph lists, either from a live
 * connection or from a saved XML file. With a connection it looks up database and object names by
 * running SQL through IDatabaseServices; with a file it preloads a database id to name map from
 * the file and leaves the connection and services null. Both lookups cache every answer, including
 * fallbacks and errors, so each id is queried at most once per builder.
 */
using System;
using System.Data;
using System.Xml;
using System.Data.SqlClient;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Plugin.Framework;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalbemex.DbTools.Plugins.LockLogger.LockSchema;

namespace Zalbemex.DbTools.Plugins.LockLogger.DeadlockGraphBuilder
{
    public abstract class DeadlockGraphBuilderBase : IDeadlockGraphBuilder
    {
        private RecentConnection _conn;
        private IDatabaseServices _services;
        private Plugin _plugin;
        private Dictionary<int, string> _dbNames = new Dictionary<int, string>();
        private Dictionary<string, string> _dbObjectNames = new Dictionary<string, string>();
        private string _fileName = string.Empty;

        public DeadlockGraphBuilderBase(RecentConnection conn, Plugin plugin)
        {
            this._conn = conn;
            this._plugin = plugin;
            this._services = (IDatabaseServices)ApplicationServices.GetService(typeof(IDatabaseServices));
        }

        /// <summary>
        /// Reads every Database element in the file; each must hold a dbid element followed by a
        /// name element. For example, a Database element with dbid 5 and name Sales sets DbNames[5]
        /// to "Sales". A dbid that is not an integer makes int.Parse throw, and a repeated dbid
        /// overwrites the earlier name.
        /// </summary>
        public DeadlockGraphBuilderBase(string fileName, Plugin plugin)
        {
            this._plugin = plugin;
            this._fileName = fileName;
            using (XmlReader reader = XmlReader.Create(fileName))
            {
                if (reader.ReadToFollowing("Database"))
                {
                    do
                    {
                        // Moves past the Database start tag so the next read lands on its dbid
                        // child.
                        reader.Read();
                        int dbid = int.Parse(reader.ReadElementContentAsString("dbid", ""));
                        string name = reader.ReadElementContentAsString("name", "");
                        this.DbNames[dbid] = name;
                    }
                    while (reader.ReadToNextSibling("Database"));
                }
            }
        }

        public abstract List<DeadlockGraph> GenerateFromErrorLog(IDataReader reader, DateTime minTime, DateTime maxTime);
        public abstract List<DeadlockGraph> GenerateFromFile(DateTime minValue, DateTime maxValue);

        /// <summary>
        /// Without services, which is the case for a builder made from a file, an id not found in
        /// the file maps to its own digits, such as 7 to "7".
        /// </summary>
        public string GetDatabaseName(int dbId)
        {
            if (this._dbNames.ContainsKey(dbId))
                return this._dbNames[dbId];
            if (this.Services == null)
            {
                this._dbNames.Add(dbId, dbId.ToString());
                return dbId.ToString();
            }
            string strSql = "SELECT DB_NAME(" + dbId.ToString() + ")";
            DataTable dt = this.Services.ExecuteSql(this.Connection, strSql);
            // Takes the first column of the first row; a NULL from DB_NAME for an unknown id
            // becomes an empty string through DBNull.ToString.
            string dbName = dt.Rows[0][0].ToString();
            this._dbNames.Add(dbId, dbName);
            return dbName;
        }

        /// <summary>
        /// Keys the cache by both ids, so database 5 and object 117 use the key "5_117".
        /// </summary>
        public string GetDatabaseObjectName(int dbId, int objId)
        {
            string key = dbId.ToString() + "_" + objId.ToString();
            if (this._dbObjectNames.ContainsKey(key))
                return this._dbObjectNames[key];
            if (this.Services == null)
            {
                this._dbObjectNames.Add(key, objId.ToString());
                return objId.ToString();
            }
            // Doubling any closing bracket keeps the database name inside the bracketed
            // identifier; OBJECT_NAME is then run in that database.
            string strSql = @"USE [" + this.GetDatabaseName(dbId).Replace("]", "]]") + @"] SELECT OBJECT_NAME(" + objId.ToString() + ")";
            string objName = null;
            try
            {
                DataTable dt = this.Services.ExecuteSql(this.Connection, strSql);
                objName = dt.Rows[0][0].ToString();
            }
            catch (SqlException ex)
            {
                // A SqlException's message is cached as the name, so the failing lookup is not
                // repeated; other exception types propagate and nothing is cached.
                objName = ex.Message;
            }
            this._dbObjectNames.Add(key, objName);
            return objName;
        }

        /// <summary>
        /// Null when the builder was created from a file.
        /// </summary>
        public RecentConnection Connection
        {
            get
            {
                return this._conn;
            }
        }

        protected IDatabaseServices Services
        {
            get
            {
                return this._services;
            }
        }

        protected Plugin Plugin
        {
            get
            {
                return this._plugin;
            }
        }

        protected string FileName
        {
            get
            {
                return this._fileName;
            }
        }

        protected Dictionary<int, string> DbNames
        {
            get
            {
                return this._dbNames;
            }
        }

        /// <summary>
        /// Exposes the live cache, so callers can read or change the names that later lookups
        /// return.
        /// </summary>
        public Dictionary<string, string> DbObjectNames
        {
            get
            {
                return this._dbObjectNames;
            }
        }
    }
}
