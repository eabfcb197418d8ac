using System.Collections.Generic;

namespace Zalbemex.DbTools.Common.Graph
{
	/// <summary>
	/// A graph of nodes joined by links.
	/// </summary>
	public class GraphBase
	{
		private List<GraphNode> _nodes = new List<GraphNode>();
		private List<GraphNodeLink> _links = new List<GraphNodeLink>();

		public List<GraphNode> Nodes
		{
			get { return _nodes; }
		}

		public List<GraphNodeLink> Links
		{
			get { return _links; }
		}
	}
}
