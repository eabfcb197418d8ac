/*
 * Holds one parsed token: its raw text, a trimmed copy, its kind, its source span, and a count of
 * the leading characters that were trimmed. The single constructor sets every field, and the
 * properties only read them afterwards.
 */
using System;

namespace Zalbemex.TraceAnalyzer.Parser
{
	public class Token
	{
		#region Fields
		string		_value = "";
		TokenKind	_kind = TokenKind.Entity;
		string		_originalValue = "";
		int			_startPos = -1;
		int			_endPos = -1;
		int			_padding = 0;
		#endregion

		#region Constructors
		/// <summary>
		/// A null value throws at TrimStart. The original text is kept untrimmed in OriginalValue.
		/// </summary>
		public Token(string value, TokenKind kind, int startPos, int endPos)
		{
			_originalValue = value;
			_value = value.TrimStart('\n', '\r', '\0', '\t', ' ', (char) 8);
			// This is computed after TrimStart but before TrimEnd, so trailing characters are not
			// counted. For example, "  ab " with start 10 and end 15 leaves "ab ", giving a
			// padding of 15-10-3 = 2.
			_padding = endPos-startPos-_value.Length;
			// Value is trimmed at both ends; its leading whitespace is counted in the padding.
			_value = _value.TrimEnd('\n', '\r', '\0', '\t', ' ', (char) 8);
			_kind = kind;
			_startPos = startPos;
			_endPos = endPos;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the trimmed text, not OriginalValue.
		/// </summary>
		public override string ToString()
		{
			return _value;
		}
		#endregion

		#region Properties
		public int StartPadding
		{
			get
			{
				return _padding;
			}
		}

		public string Value
		{
			get
			{
				return _value;
			}
		}

		public string OriginalValue
		{
			get
			{
				return _originalValue;
			}
		}

		public TokenKind Kind
		{
			get
			{
				return _kind;
			}
		}

		public int StartPos
		{
			get
			{
				return _startPos;
			}
		}

		public int EndPos
		{
			get
			{
				return _endPos;
			}
		}
		#endregion
	}
}
