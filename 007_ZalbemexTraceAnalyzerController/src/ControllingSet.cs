/*
 * Holds a set of trace-controlling conditions and a flag mask of the kinds of control that apply,
 * and converts the set to and from an XML string with XmlSerializer. Serialize and Deserialize
 * form a round trip: the string one returns is the input the other parses.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace Zalbemex.TraceAnalyzer.Controller
{
    /// <summary>
    /// Kinds combine bitwise, so Lock | Transaction is 0x0005, and Unknown (zero) means no kind is
    /// set.
    /// </summary>
    [Flags]
    public enum ControllingKind
    {
        Unknown = 0x000,
        Lock = 0x0001,
        Deadlock = 0x0002,
        Transaction = 0x0004,
        Positioning = 0x0008,
        ExactSql = 0x0010
    }

    [Serializable]
    public class ControllingSet
    {
        private ControllingConditionCollection _conditions = new ControllingConditionCollection();
        private ControllingKind _kind = ControllingKind.Unknown;

        public ControllingSet()
        {
        }

        /// <summary>
        /// Each condition is written as its own repeated element directly under the set, with no
        /// wrapping element, and the getter-only collection is filled in place on deserialization.
        /// </summary>
        [XmlElement(typeof(ControllingCondition))]
        public ControllingConditionCollection Conditions
        {
            get
            {
                return _conditions;
            }
        }

        public ControllingKind Kind
        {
            get
            {
                return _kind;
            }
            set
            {
                _kind = value;
            }
        }

        /// <summary>
        /// Returns an empty string if serialization throws.
        /// </summary>
        public string Serialize()
        {
            string result = String.Empty;
            StreamReader sr = null;
            try
            {
                XmlSerializer xs = new XmlSerializer(this.GetType());
                MemoryStream ms = new MemoryStream();
                xs.Serialize(ms, this);
                // Rewind after writing, or ReadToEnd would start at the end and return nothing.
                ms.Position = 0;
                sr = new StreamReader(ms);
                result = sr.ReadToEnd().Trim();

            }
            catch { }
            finally
            {
                if (sr != null) sr.Close();
            }
            return result;
        }

        public static ControllingSet Deserialize(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Parsing first makes malformed XML throw here, and unlike Serialize, failures reach
            // the caller.
            doc.LoadXml(xml);
            XmlSerializer xs = new XmlSerializer(typeof(ControllingSet));
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            ms.Position = 0;
            ControllingSet result = (ControllingSet)xs.Deserialize(ms);
            ms.Close();
            return result;
        }
    }
}
