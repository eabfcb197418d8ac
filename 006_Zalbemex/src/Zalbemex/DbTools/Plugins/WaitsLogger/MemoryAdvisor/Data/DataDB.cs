/*
 * Holds one stored run: an identifier, begin and end times, and result text, with properties named
 * like the columns in DataCommon's insert statement. ToString shows only the two times.
 */
using System;

namespace Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data
{
    public class DataDB
    {
        private int _id;
        private DateTime _beginDT;
        private DateTime _endDT;
        private string _result;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public DateTime BeginDT
        {
            get { return _beginDT; }
            set { _beginDT = value; }
        }
        public DateTime EndDT
        {
            get { return _endDT; }
            set { _endDT = value; }
        }
        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }
        public DataDB()
        { }
        public DataDB(DateTime beginDT, DateTime endDT, string result)
        {
            _beginDT = beginDT;
            _endDT = endDT;
            _result = result;
        }
        /// <summary>
        /// Chains to the three-argument constructor, then sets the identifier.
        /// </summary>
        public DataDB(int id, DateTime beginDT, DateTime endDT, string result)
            : this(beginDT, endDT, result)
        {
            _id = id;
        }

        /// <summary>
        /// Both times use the current culture's default DateTime format.
        /// </summary>
        public override string ToString()
        {
            return string.Concat("Start: ", this.BeginDT.ToString(), "     Finish: ", this.EndDT.ToString());
        }
    }
}
