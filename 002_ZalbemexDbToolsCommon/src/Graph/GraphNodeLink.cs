using System.Collections.Generic;
using System.Drawing;

namespace Zalbemex.DbTools.Common.Graph
{
	/// <summary>
	/// A link drawn as an arrow from ParentNode to ChildNode, with its text on the line.
	/// </summary>
	public class GraphNodeLink
	{
		private GraphNode _parentNode;
		private GraphNode _childNode;
		private string _text = string.Empty;
		private RectangleF _textLocation = RectangleF.Empty;
		private Dictionary<string, object> _extendedProperties = new Dictionary<string, object>();

		public GraphNodeLink(GraphNode parentNode, GraphNode childNode)
		{
			_parentNode = parentNode;
			_childNode = childNode;
		}

		public GraphNode ParentNode
		{
			get { return _parentNode; }
			set { _parentNode = value; }
		}

		public GraphNode ChildNode
		{
			get { return _childNode; }
			set { _childNode = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// Where the text was last drawn.
		/// </summary>
		public RectangleF TextLocation
		{
			get { return _textLocation; }
			set { _textLocation = value; }
		}

		public Dictionary<string, object> ExtendedProperties
		{
			get { return _extendedProperties; }
		}
	}
}
