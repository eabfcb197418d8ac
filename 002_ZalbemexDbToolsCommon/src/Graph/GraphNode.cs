using System.Collections.Generic;
using System.Drawing;

namespace Zalbemex.DbTools.Common.Graph
{
	/// <summary>
	/// A node of a graph. Creating a node adds it to its graph's Nodes.
	/// </summary>
	public class GraphNode
	{
		private GraphBase _graph;
		private PointF _location = PointF.Empty;
		private string _text = string.Empty;
		private Dictionary<string, object> _properties = new Dictionary<string, object>();

		public GraphNode(GraphBase graph)
		{
			_graph = graph;
			graph.Nodes.Add(this);
		}

		public GraphBase Graph
		{
			get { return _graph; }
			set { _graph = value; }
		}

		/// <summary>
		/// Centre of the node.
		/// </summary>
		public PointF Location
		{
			get { return _location; }
			set { _location = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public Dictionary<string, object> Properties
		{
			get { return _properties; }
		}

		/// <summary>
		/// Adds the property or replaces its value.
		/// </summary>
		public void AddProperty(string name, object value)
		{
			_properties[name] = value;
		}
	}
}
