/*
 * Turns SQL text into HTML in which comments, string literals and keywords are wrapped in coloured
 * font tags, listed procedure names become links and given variable names are wrapped in named
 * SPAN elements. Parse first HTML-encodes the text and turns spaces into &nbsp;, then collects
 * [start, end) ranges over that encoded text: block and line comments by marker search, keywords,
 * procedure names and variables through GetSubstrings, and quoted literals. Comments and literals
 * are reconciled against each other, and any other match that starts inside either is dropped. The
 * ranges are then rendered in a fixed order (comments, literals, procedure links, keywords,
 * variables), and after each tag pair is inserted the pending ranges of later kinds are shifted by
 * the tags' length so their offsets stay valid.
 */
using System;
using System.Collections.Generic;

namespace Zalbemex.DbTools.Common.Sql2Html
{
	/// <summary>
	/// Converts SQL text to HTML
	/// </summary>
	internal class Sql2HtmlConverter
	{	
		#region Constructor

			/// <summary>
			/// The only field is the procedure-name list; Parse keeps its working ranges in locals,
			/// so calls on one instance do not affect each other.
			/// </summary>
			internal Sql2HtmlConverter()
			{
				
			}

		#endregion

		#region Abstract & virtual properties

			/// <summary>
			/// Parse searches for these markers in the already encoded text, so an override
			/// containing &amp;, &lt;, &gt;, a double quote or a space would not be found as
			/// written.
			/// </summary>
			internal virtual string BeginComment { get { return "/*"; } }
			internal virtual string EndComment { get { return "*/"; } }
			/// <summary>
			/// Apostrophes survive encoding, so the default delimiter is found as typed.
			/// </summary>
			internal virtual string BeginStringConst { get { return "'"; } }
			/// <summary>
			/// Starts a comment that runs up to the next Environment.NewLine.
			/// </summary>
			internal virtual string BeginSinleLineComment { get { return "--"; } }
			/// <summary>
			/// A doubled delimiter inside a literal; Parse treats it as an escaped quote and keeps
			/// the literal open.
			/// </summary>
			internal virtual string QuoteMark { get { return "''"; } }
			internal virtual string EndStringConst { get { return "'"; } }
			internal virtual bool SupportsInnerComments { get { return true; } }
			internal virtual string OwnerNameSeparator { get { return "."; } }

		#endregion

		#region Other properties	
			
			/// <summary>
			/// Builds a fresh array on each get. Entries are upper case, but GetSubstrings
			/// lowercases both sides, so matching ignores case while the output keeps the text's
			/// own casing.
			/// </summary>
			internal virtual string[] Keywords
			{
				get
				{
					string[] keywordCollection = new string[] 
					{
					"ABSOLUTE", "ACTION", "ADA", "ADD", "ALL", "ALLOCATE", "ALTER", "AND", "ANY", "ARE",
					"AS", "ASC", "ASSERTION", "AT", "AUTHORIZATION", "AVG", "BEGIN", "BETWEEN", "BIT", 
					"BIT_LENGTH", "BOTH", "BY", "CASCADE", "CASCADED", "CASE", "CAST", "CATALOG", "CHAR", 
					"CHAR_LENGTH", "CHARACTER", "CHARACTER_LENGTH", "CHECK", "CLOSE", "COALENSE", "COLLATE",
					"COLLATION", "COLUMN", "COMMIT", "CONNECT", "CONNECTION", "CONSTRAINT", "CONSTRAINTS", 
					"CONTINUE", "CONVERT", "CORRESPONDING", "COUNT", "CREATE", "CROSS", "CURRENT", 
					"CURRENT_DATE", "CURRENT_TIME", "CURRENT_TIMESTAMP", "CURRENT_USER", "CURSOR", "DATE",
					"DAY", "DEALLOCATE", "DEC", "DECIMAL", "DECLARE", "DEFAULT", "DEFERRABLE", "DEFRRED",
					"DELETE", "DESC", "DESCRIBE", "DESCRIPTOR", "DIAGNOSTICS", "DISCONNECT", "DISTINCT", 
					"DOMAIN", "DOUBLE", "DROP", "ELSE", "END", "END-EXEC", "ESCAPE", "EXCEPT", "EXCEPTION", 
					"EXEC", "EXECUTE", "EXISTS", "EXTERNAL", "EXTRACT", "FALSE", "FETCH", "FIRST", "FLOAT",
					"FOR", "FOREIGN", "FONRTRAN", "FOUND", "FROM", "FULL", "GET", "GLOBAL", "GO", "GOTO", 
					"GRANT", "GROUP", "HAVING", "HOUR", "IDENTITY", "IMMEDIATE", "IN", "INCLUDE", "INDEX", 
					"INDICATOR", "INITIALLY", "INNER", "INPUT", "INTENSIVE", "INSERT", "INT", "INTEGER", 
					"INTERSECT", "INTERVAL", "INTO", "IS", "ISOLATION", "JOIN", "KEY", "LANGUAGE", "LAST", 
					"LEADING", "LEFT", "LEVEL", "LIKE", "LOCAL", "MATCH", "MAX", "MINUTE", "MODULE", "MONTH",
					"NAMES", "NATIONAL", "NATURAL", "NCHAR", "NEXT", "NO", "NONE", "NOT", "NULL", "NULLIF",
					"NUMERIC", "OCTET_LENGTH", "OF", "ON", "ONLY", "OPEN", "OPTION", "OR", "ORDER", "OUTER", 
					"OUTPUT", "OVERLAPS", "PAD", "PARTIAL", "PASCAL", "POSITION", "PRECISION", "PREPARE", 
					"PRESERVE", "PRIMARY", "PRIOR", "PRIVILEGES", "PROCEDURE", "PUBLIC", "READ", "REAL", 
					"REFERENCES", "RELATIVE", "RESTRICT", "REVOKE", "RIGHT", "ROLLBACK", "ROWS", "SCHEMA",
					"SCROLL", "SECOND", "SECTION", "SELECT", "SESSION", "SESSION_USER", "SET", "SIZE", 
					"SMALLINT", "SOME", "SPACE", "SQL", "SQLCA", "SQLCODE", "SQLERROR", "SQLSTATE", 
					"SQLWARNING", "SUBSTRING", "SUM", "SYSTEM_USER", "TABLE", "TEMPORARY", "THEN", "TIME", 
					"TIMESTAMP", "TIMEZONE_HOUR", "TIMEZONE_MINUTE", "TO", "TRAILING", "TRANSACTION", "TRANSLATE", 
					"TRANSLATION", "TRIM", "TRUE", "UNION", "UNIQUE", "UNKNOWN", "UPDATE", "UPPER", "USAGE", "USER", 
					"USING", "VALUE", "VALUES", "VARCHAR", "VARYING", "VIEW", "WHEN", "WHENEVER", "WHERE", "WITH",
					"WORK", "WRITE", "YEAR", "ZONE"
					};

					return keywordCollection;
				}
			}

			/// <summary>
			/// Names that Parse turns into links. It starts empty, and with no entries
			/// GetSubstrings returns no ranges and no links are made.
			/// </summary>
			private string[] _procNames = new string[0];
			internal string[] ProcNames 
			{
				get 
				{
					return _procNames;
				}
			}
		

		#endregion		
		
		#region Methods

			// Markup characters are written as entities; apostrophes are left for string detection
			private static string EncodeHtmlText(string text)
			{
				// Null and empty are returned unchanged; Parse then calls Replace on the result,
				// so Parse needs non-null code.
				if (string.IsNullOrEmpty(text))
					return text;
				// & is replaced first; doing it later would turn the & of the new entities into
				// &amp;, e.g. < would end up as &amp;lt;.
				return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
			}

			// Keyword or procname cannot be neighboured by these chars
			internal bool AllowedCharNearKeywordOrProcName(char ch)
			{
				// Letters, digits and _ # $ [ ] @ can belong to an identifier, so a match next to
				// one is rejected: ORDER inside [Order] or id inside @id is not highlighted.
				// Anything else is allowed, including the ; that ends &nbsp;, so words separated
				// by spaces still match.
				if ((char.IsLetterOrDigit(ch)) || (ch == '_') || 
					(ch == '#') || (ch == '$') || (ch == '[') || 
					(ch == ']') || (ch == '@'))
					return false;
				else
					return true;
			}

			/// <summary>
			/// Returns [start, end) ranges, sorted by start, of every whole-word, case-insensitive
			/// occurrence of each value, with ranges lying inside another range removed. Example:
			/// for END and END-EXEC on end-exec, END gives [0,3) (the - after it is allowed) and
			/// END-EXEC gives [0,8); the first lies inside the second and is dropped. values must
			/// not be null, since its Length is read.
			/// </summary>
			internal List<int[]> GetSubstrings(string code, string[] values)
			{
				code = code.ToLower(); //whole text has to be all lower when looking for words
				List<int[]> allStrings = new List<int[]>();

				int i = 0;
				for (; i < values.Length; i++)
				{
					bool run = true;
					int index = 0;
					string findS = values[i];

					while(run)
					{
						run=false;
						// Each search resumes at the end of the previous hit, so overlapping
						// occurrences of one value are not found: aa in aaa is found only at 0.
						int keyIndex = code.IndexOf(findS.ToLower(), index);
						if(keyIndex>-1)
						{
							// The end is exclusive: SELECT found at 4 gives [4,10).
							int indexEnd = keyIndex+findS.Length;
                            bool additionalKeywordCheck = true;
							if (keyIndex > 0 && !AllowedCharNearKeywordOrProcName(code[keyIndex-1])) //check if the previous char is a bad char
                                 additionalKeywordCheck=false;
							// A match touching either end of the text has no neighbour on that
							// side and passes that side's check.
							if (indexEnd <= code.Length-1 && !AllowedCharNearKeywordOrProcName(code[indexEnd])) //check if the next char is a bad char
								additionalKeywordCheck=false;

							if (additionalKeywordCheck)
							{
								bool found=false;
								// Insertion keeps the list ordered by start; a hit with the same
								// start as an existing one goes after it.
								for (int k = 0; k < allStrings.Count; k++)
								{
									if (allStrings[k][0] > keyIndex)
									{
										allStrings.Insert(k,new int[2]{keyIndex, indexEnd});
										found = true;
										break;
									}
								}
								if (!found)
									allStrings.Add(new int[2]{keyIndex, indexEnd});
							}
							// Rejected hits still advance the search, so the scan for this value
							// continues past them.
							run = true;
							index=indexEnd;
						}
					}
				}

				// Drops every range that lies inside another, equal ranges included, checking
				// against the list as it shrinks. Of two identical ranges from a value listed
				// twice, the first is removed; the second then has no container left and stays.
				int j = 0;
				bool searchForRestricted = true;
				while (j < allStrings.Count)
				{
					searchForRestricted = false;
					int start = allStrings[j][0];
					int end = allStrings[j][1];

					for (int k = 0; k < allStrings.Count; k++)
					{
						if (start >= allStrings[k][0] && end <= allStrings[k][1] && j != k)
						{
							searchForRestricted = true;
							break;
						}
					}
					if (searchForRestricted)
					{
						// No increment after RemoveAt, because the next range has moved into slot
						// j.
						allStrings.RemoveAt(j);
						continue;
					}
					j++;
				}
					
				return allStrings;
			}

			/// <summary>
			/// Converts SQL text to HTML-marked text 
			/// </summary>
			/// <param name="code">SQL text to convert</param>
			/// <param name="codeFragmentParam">SQL text to look for in links</param>
			/// <returns>HTML-colored text</returns>
			internal virtual string Parse(string code,string codeFragmentParam, string[] variables)
			{
				// code and variables must both be non-null: code is encoded and then Replace is
				// called on it, and variables goes to GetSubstrings, which reads its Length. All
				// ranges collected below are [start, end) offsets into the encoded text, not the
				// input.
				int i = 0;

				// Holds block comments first; line comments are merged in later, so it ends up
				// holding every comment range ordered by start.
				List<int[]> comments = new List<int[]>(); //coords of comments
				List<int[]> SLcomments = new List<int[]>(); //coords of comments
				List<int[]> procFinds = new List<int[]>();

				List<int[]> keywordFinds = new List<int[]>();
				List<int[]> stringFinds = new List<int[]>();
				List<int[]> variableFinds = new List<int[]>();
					
				//spaces are replaced with &nbsp; so that the browser does not collapse them
				code = EncodeHtmlText(code).Replace(" ", "&nbsp;");

/************* COMMENTS ****************/
			int indexer = 0;
			//find all comments in the code
			bool runCommentSearch=true;
			while(runCommentSearch)
			{
				runCommentSearch=false;
				int keyIndex1 = code.IndexOf(BeginComment, indexer);
				if(keyIndex1>-1)
				{
					int indexEnd = code.IndexOf(EndComment, keyIndex1);
					if (keyIndex1 != -1 && indexEnd > keyIndex1)
					{
						if (SupportsInnerComments)
						{
							bool searchForInnerComments=true;
							int index=keyIndex1+1;
							int innerCommentsCount = 0;
							// Counts the openers after this one that come before the first closer;
							// each of them needs one more closer.
							while (searchForInnerComments)
							{
								searchForInnerComments=false;
								int keyIndex11 = code.IndexOf(BeginComment, index);
								if (keyIndex11 < indexEnd && keyIndex11 != -1)
								{
									searchForInnerComments=true;		
									index = keyIndex11 +1;							
									innerCommentsCount++;
								}
							}
							// For each inner opener the end moves to the next closer. If the text
							// has fewer closers, the loop stops at -1 and the end stays at the
							// last closer found.
							for (int j = 0; j < innerCommentsCount; j++)
							{
								int lastIndexEnd = code.IndexOf(EndComment, indexEnd+1);
								if (lastIndexEnd < indexEnd)
									break;
								if (lastIndexEnd > indexEnd)
									indexEnd = lastIndexEnd;
							}
						}

						bool placedAndSorted=false;
						for (int j = 0; j < comments.Count; j++)
						{
							if (comments[j][0] > keyIndex1)
							{
								// The stored end is exclusive and includes the closing marker.
								comments.Insert(j,new int[2]{keyIndex1, indexEnd+EndComment.Length});
								placedAndSorted=true;
								break;
							}
						}
						if (!placedAndSorted)
							comments.Add(new int[2]{keyIndex1, indexEnd+EndComment.Length});
					
						indexer=indexEnd+1;
						//loop for another
						runCommentSearch=true;
					}
					else
					{
						// No closing marker: the range ends EndComment.Length characters before
						// the text's end, and the search stops, since everything after the opener
						// is taken as comment.
						bool placedAndSorted=false;
						for (int j = 0; j < comments.Count; j++)
						{
							if (comments[j][0] > keyIndex1)
							{
								comments.Insert(j,new int[2]{keyIndex1, code.Length-EndComment.Length});
								placedAndSorted=true;
								break;
							}
						}
						if (!placedAndSorted)
							comments.Add(new int[2]{keyIndex1, code.Length-EndComment.Length});
						break;
					}
				}
			}
/************* END OF COMMENTS ****************/
/************* SINGLE LINE COMMENTS ****************/
			indexer = 0;
			//find all comments in the code
			runCommentSearch=true;
			while(runCommentSearch)
			{
				runCommentSearch=false;
				int keyIndex1 = code.IndexOf(BeginSinleLineComment, indexer);
				if(keyIndex1>-1)
				{
					// The range ends before the line break, which stays uncoloured. Only the exact
					// Environment.NewLine sequence ends the comment, so text whose breaks differ
					// from it makes the comment run to the end.
					int indexEnd = code.IndexOf(Environment.NewLine, keyIndex1);
					if (keyIndex1 != -1 && indexEnd > keyIndex1)
					{
						bool placedAndSorted=false;
						for (int j = 0; j < SLcomments.Count; j++)
						{
							if (SLcomments[j][0] > keyIndex1)
							{
								SLcomments.Insert(j,new int[2]{keyIndex1, indexEnd});
								placedAndSorted=true;
								break;
							}
						}
						if (!placedAndSorted)
							SLcomments.Add(new int[2]{keyIndex1, indexEnd});
					
						indexer=indexEnd+1;
						//loop for another
						runCommentSearch=true;
					}
					else
					{
						// With no line break after it, the comment runs to the end of the text and
						// no more line comments are looked for.
						bool placedAndSorted=false;
						for (int j = 0; j < SLcomments.Count; j++)
						{
							if (SLcomments[j][0] > keyIndex1)
							{
								SLcomments.Insert(j,new int[2]{keyIndex1, code.Length});
								placedAndSorted=true;
								break;
							}
						}
						if (!placedAndSorted)
							SLcomments.Add(new int[2]{keyIndex1, code.Length});
						break;
					}
				}
			}
/************* END OF COMMENTS ****************/

			//sort comments and single line comments
			for (int i1 = 0; i1 < SLcomments.Count; i1++)
			{
				// Each line comment goes before the first block comment that starts later, which
				// keeps the merged list ordered by start, as the pass below needs.
				bool placedAndSorted=false;
				for (int j = 0; j < comments.Count; j++)
				{
					if (SLcomments[i1][0] < comments[j][0])
					{
						comments.Insert(j,SLcomments[i1]);
						placedAndSorted=true;
						break;
					}
				}
				if (!placedAndSorted)
					comments.Add(SLcomments[i1]);
			}

			//remove nested comments
			for (int i1 = 0; i1 < comments.Count; i1++)
			{
				// Because the list is ordered by start, only later entries can lie inside
				// comments[i1], and those are removed, e.g. a line comment that starts and ends
				// inside a block comment.
				int j = i1+1;
				while (j < comments.Count)
				{
					if (comments[i1][0] <= comments[j][0] && comments[i1][1] >= comments[j][1])
						comments.RemoveAt(j);
					else
						j++;
				}
			}

			//find metalinks
			procFinds = GetSubstrings(code,ProcNames);

			//find keywords
			keywordFinds = GetSubstrings(code,Keywords);

			//find variables
			variableFinds = GetSubstrings(code,variables);
/************* STRINGS ****************/
			indexer=0;
			bool runStringSearch=true;
			while(runStringSearch)
			{
				runStringSearch=false;
				int keyIndex1 = code.IndexOf(BeginStringConst, indexer);
				// A quote inside a comment opens no literal; the search goes on after the comment.
				foreach (int[] comment in comments)
					if (keyIndex1 > comment[0] && keyIndex1 < comment[1])
						keyIndex1 = code.IndexOf(BeginStringConst, comment[1]);
				if(keyIndex1>-1)
				{
					bool run=true;
					// A closer directly followed by another delimiter is the QuoteMark escape, so
					// both are skipped and the search repeats. Example: in 'it''s' the quote at 3
					// starts '' and the search resumes at 5, finding the closer at 6.
					int keyIndex2 = code.IndexOf(EndStringConst, keyIndex1+1);
					while (run)
					{
						run = (keyIndex2>-1 && (keyIndex2+QuoteMark.Length < code.Length) && code.Substring(keyIndex2,QuoteMark.Length)==QuoteMark);
						if (run)
						{
							int nextQ = code.IndexOf(EndStringConst, keyIndex2+QuoteMark.Length);
							if (nextQ != -1)
								keyIndex2 = nextQ;
							else
							{
								// An escape with no later delimiter leaves the literal
								// unterminated, and no range is added for it.
								keyIndex2 = -1;
								break;
							}
						}
					}

					// If no closer was found, runStringSearch stays false, so no later literal is
					// looked for.
					if (keyIndex1 != -1 && keyIndex2 > keyIndex1)
					{
						// With the default markers EndComment.Length-1 is 1, so 'it''s' at 0
						// becomes [0,7), taking in the closing quote.
						stringFinds.Add(new int[2]{keyIndex1, keyIndex2+EndComment.Length-1});
					
						indexer=keyIndex2+1;
						//loop for another
						runStringSearch=true;
					}
				}
			}
/************* END OF STRINGS ****************/

/************* END INDEXES INTERSECTIONS *************/
			int comCounter = 0;
			int stringCounter = 0;
			// Walks comments and literals together in start order. Whichever range starts first
			// drops the ranges of the other kind that lie inside it (a comment already when it starts
			// inside a literal), so a quote within a comment, or a comment marker within a literal,
			// is not highlighted.
			while(true)
			{
				// The walk ends as soon as either list has been fully visited.
				if (stringCounter == stringFinds.Count || comCounter == comments.Count)
					break;

				int commentBeginIndex = comments[comCounter][0];
				int stringBeginIndex = stringFinds[stringCounter][0];
				if (commentBeginIndex < stringBeginIndex)
				{
					int j = 0;
					int start = comments[comCounter][0];
					int end = comments[comCounter][1];
					while (j < stringFinds.Count)
					{
						// Only literals that start after the comment's start and end within it are
						// removed; one that runs past the comment's end stays.
						if (stringFinds[j][0] > start && stringFinds[j][1] <=end)
							stringFinds.RemoveAt(j);
						else
							j++;
					}
					comCounter++;
				}
				else if (commentBeginIndex > stringBeginIndex)
				{
					int j = 0;
					int start = stringFinds[stringCounter][0];
					int end = stringFinds[stringCounter][1];
					while (j < comments.Count)
					{
						if (comments[j][0] > start && comments[j][0] < end)
							comments.RemoveAt(j);
						else
							j++;
					}
					stringCounter++;
				}
			}

			// Drops each procedure, keyword and variable match whose start lies strictly inside a
			// comment; the same is then done against literals. Only the start is tested, so a
			// match that begins before a range and runs into it is kept.
			int i2=0;
			//comments
			while (i2 < procFinds.Count)
			{
				int start = procFinds[i2][0];
				int end = procFinds[i2][1];
				bool changed=false;
				for (int j = 0; j < comments.Count; j++)
				{
					int compareStart = comments[j][0];
					int compareEnd = comments[j][1];

					if ((start > compareStart) && (start < compareEnd))
					{
						changed=true;
						break;
					}
				}
				if (changed)
					procFinds.RemoveAt(i2);
				else
					i2++;
			}

			i2=0;
			while (i2 < keywordFinds.Count)
			{
				int start = keywordFinds[i2][0];
				int end = keywordFinds[i2][1];
				bool changed=false;
				for (int j = 0; j < comments.Count; j++)
				{
					int compareStart = comments[j][0];
					int compareEnd = comments[j][1];

					if ((start > compareStart) && (start < compareEnd))
					{	
						changed=true;
						break;
					}
				}
				if (changed)
					keywordFinds.RemoveAt(i2);
				else
					i2++;
			}
			
			i2=0;
			while (i2 < variableFinds.Count)
			{
				int start = variableFinds[i2][0];
				int end = variableFinds[i2][1];
				bool changed=false;
				for (int j = 0; j < comments.Count; j++)
				{
					int compareStart = comments[j][0];
					int compareEnd = comments[j][1];

					if ((start > compareStart) && (start < compareEnd))
					{
						changed=true;
						break;
					}
				}
				if (changed)
					variableFinds.RemoveAt(i2);
				else
					i2++;
			}



			//strings
			i2=0;
			while (i2 < procFinds.Count)
			{
				int start = procFinds[i2][0];
				int end = procFinds[i2][1];
				bool changed=false;
				for (int j = 0; j < stringFinds.Count; j++)
				{
					int compareStart = stringFinds[j][0];
					int compareEnd = stringFinds[j][1];

					if ((start > compareStart) && (start < compareEnd))
					{
						changed=true;
						break;
					}
				}
				if (changed)
					procFinds.RemoveAt(i2);
				else
					i2++;
			}

			i2=0;
			while (i2 < keywordFinds.Count)
			{
				int start = keywordFinds[i2][0];
				int end = keywordFinds[i2][1];
				bool changed=false;
				for (int j = 0; j < stringFinds.Count; j++)
				{
					int compareStart = stringFinds[j][0];
					int compareEnd = stringFinds[j][1];

					if ((start > compareStart) && (start < compareEnd))
					{	
						changed=true;
						break;
					}
				}
				if (changed)
					keywordFinds.RemoveAt(i2);
				else
					i2++;
			}
			
			i2=0;
			while (i2 < variableFinds.Count)
			{
				int start = variableFinds[i2][0];
				int end = variableFinds[i2][1];
				bool changed=false;
				for (int j = 0; j < stringFinds.Count; j++)
				{
					int compareStart = stringFinds[j][0];
					int compareEnd = stringFinds[j][1];

					if ((start > compareStart) && (start < compareEnd))
					{
						changed=true;
						break;
					}
				}
				if (changed)
					variableFinds.RemoveAt(i2);
				else
					i2++;
			}
			
/************* END OF INDEXES INTERSECTIONS *************/
	
/************* COLOURS FORMING ****************/
			string htmlCommentColour = Utils.ColorToString(AppSettings.DefaultColorSettings.Default.CommentColor);
			// Each colour is read once per call from the default colour settings and put into the
			// tags below.
			string htmlKeywordsColour = Utils.ColorToString(AppSettings.DefaultColorSettings.Default.KeywordColor);
			string htmlObjectLinkColour = Utils.ColorToString(AppSettings.DefaultColorSettings.Default.ObjectLinkColor);
			string htmlStringColour = Utils.ColorToString(AppSettings.DefaultColorSettings.Default.StringColor);

			// Rebuilds the text in five passes, one per kind. Each pass copies the gap before a
			// range, then the range wrapped in tags, and at the end the tail after the last range.
			// It relies on that kind's ranges being ordered and not overlapping, since each gap
			// length is the next start minus the last end.
			string newCode = "";
			int lastIndex = 0;
			for (i = 0; i < comments.Count; i++)
			{
				// Formatting for comments
				string begintagString = "<font color=\"" + htmlCommentColour + "\">";
				string endtagString = "</font>";
				
				// code stays the text from before this pass, so the comment offsets need no
				// shifting inside the pass.
				newCode += code.Substring(lastIndex, comments[i][0] - lastIndex);
				newCode += begintagString;
				newCode += code.Substring(comments[i][0], comments[i][1]-comments[i][0]);
				newCode += endtagString;

				lastIndex = comments[i][1];

				// shift searchIndexes to the number of comment begin and end FONT tags inserted
				int opentagshift = endtagString.Length + begintagString.Length;

				// Example: the first comment is [5,20) and the tag pair is 30 characters, so
				// newCode now has length 5+15+30=50. A keyword at 25 passes 25+30>=50 and moves to
				// 55; one at 2 fails 32>=50 and stays. Only kinds rendered in later passes are
				// shifted.
				for (int j = 0; j < procFinds.Count; j++)
				{
					if (procFinds[j][0]+opentagshift >= newCode.Length)
					{
						procFinds[j][0] += opentagshift;
						procFinds[j][1] += opentagshift;
					}
				}
				for (int j = 0; j < stringFinds.Count; j++)
				{
					if (stringFinds[j][0]+opentagshift >= newCode.Length)
					{
						stringFinds[j][0] += opentagshift;
						stringFinds[j][1] += opentagshift;
					}
				}
				for (int j = 0; j < keywordFinds.Count; j++)
				{
					if (keywordFinds[j][0]+opentagshift >= newCode.Length)
					{
						keywordFinds[j][0] += opentagshift;
						keywordFinds[j][1] += opentagshift;
					}
				}
				for (int j = 0; j < variableFinds.Count; j++)
				{
					if (variableFinds[j][0]+opentagshift >= newCode.Length)
					{
						variableFinds[j][0] += opentagshift;
						variableFinds[j][1] += opentagshift;
					}
				}

				comments[i][1] += endtagString.Length + begintagString.Length;
				
			}
			// Appending the last part of the modified code
			newCode += code.Substring(lastIndex);
			// From here on code holds the comment-tagged text, and the offsets of literals,
			// procedure names, keywords and variables already match it.
			code = newCode;
			
			//find strings
			lastIndex = 0;
			newCode = "";
			// Same rebuild for literals; comments are already rendered and are not shifted.
			for (i = 0; i < stringFinds.Count; i++)
			{
				// Formatting for strings
				string begintagString = "<font color=\"" + htmlStringColour + "\">";
				string endtagString = "</font>";

				newCode += code.Substring(lastIndex, stringFinds[i][0] - lastIndex);
				newCode += begintagString;
				newCode += code.Substring(stringFinds[i][0], stringFinds[i][1]-stringFinds[i][0]);
				newCode += endtagString;

				lastIndex = stringFinds[i][1];

				// shift searchIndexes to the number of comment begin and end FONT tags inserted
				int opentagshift = endtagString.Length + begintagString.Length;
				for (int j = 0; j < procFinds.Count; j++)
				{
					if (procFinds[j][0]+opentagshift >= newCode.Length)
					{
						procFinds[j][0] += opentagshift;
						procFinds[j][1] += opentagshift;
					}
				}
				for (int j = 0; j < keywordFinds.Count; j++)
				{
					if (keywordFinds[j][0]+opentagshift >= newCode.Length)
					{
						keywordFinds[j][0] += opentagshift;
						keywordFinds[j][1] += opentagshift;
					}
				}
				for (int j = 0; j < variableFinds.Count; j++)
				{
					if (variableFinds[j][0]+opentagshift >= newCode.Length)
					{
						variableFinds[j][0] += opentagshift;
						variableFinds[j][1] += opentagshift;
					}
				}
				stringFinds[i][1] += endtagString.Length + begintagString.Length;
			}
			// Appending the last part of the modified code
			newCode += code.Substring(lastIndex);
			code = newCode;

			//find procNames
			lastIndex = 0;
			newCode = "";
			for (i = 0; i < procFinds.Count; i++)
			{
				// procText is taken from the already tagged text, so it keeps the casing as
				// written and any entity encoding.
				string procText = code.Substring(procFinds[i][0], procFinds[i][1]-procFinds[i][0]);
				string builded = string.Format("procedure {0}",procText);
				
				// Formatting for procs
				string begintagString = "<a style=\"color: "+htmlObjectLinkColour+"\" title=\""+builded+"\" href=\"dtf://" + procText + "/" + EncodeHtmlText(codeFragmentParam) + "\">";
				string endtagString = "</a>";

				newCode += code.Substring(lastIndex, procFinds[i][0] - lastIndex);
				newCode += begintagString;
				newCode += procText;
				newCode += endtagString;

				lastIndex = procFinds[i][1];

				// shift searchIndexes to the number of link begin and end tags inserted
				int opentagshift = endtagString.Length + begintagString.Length;
				// Only keywords and variables are shifted here; comments and literals are already
				// in the text.
				for (int j = 0; j < keywordFinds.Count; j++)
				{
					if (keywordFinds[j][0]+opentagshift >= newCode.Length)
					{
						keywordFinds[j][0] += opentagshift;
						keywordFinds[j][1] += opentagshift;
					}
				}
				for (int j = 0; j < variableFinds.Count; j++)
				{
					if (variableFinds[j][0]+opentagshift >= newCode.Length)
					{
						variableFinds[j][0] += opentagshift;
						variableFinds[j][1] += opentagshift;
					}
				}
				procFinds[i][1] += endtagString.Length + begintagString.Length;
			}
			// Appending the last part of the modified code
			newCode += code.Substring(lastIndex);
			code = newCode;
			
			//find keywords
			lastIndex = 0;
			newCode = "";
			// Only the variable ranges are left to shift after each keyword.
			for (i = 0; i < keywordFinds.Count; i++)
			{
				// Formatting for keywords
				string begintagString = "<font color=\"" + htmlKeywordsColour + "\">";
				string endtagString = "</font>";

				newCode += code.Substring(lastIndex, keywordFinds[i][0] - lastIndex);
				newCode += begintagString;
				newCode += code.Substring(keywordFinds[i][0], keywordFinds[i][1]-keywordFinds[i][0]);
				newCode += endtagString;

				lastIndex = keywordFinds[i][1];

				// Shift searchIndexes to the number of keyword begin and end FONT tags inserted
				int opentagshift = endtagString.Length + begintagString.Length;
				for (int j = 0; j < variableFinds.Count; j++)
				{
					if (variableFinds[j][0]+opentagshift >= newCode.Length)
					{
						variableFinds[j][0] += opentagshift;
						variableFinds[j][1] += opentagshift;
					}
				}
			}
			// Appending the last part of the modified code
			newCode += code.Substring(lastIndex);
			code = newCode;

			//find variables
			lastIndex = 0;
			newCode = "";
			// Last pass, so no offsets need shifting. The name attribute repeats the matched text,
			// which was encoded at the start and so holds no raw double quote.
			for (i = 0; i < variableFinds.Count; i++)
			{
				string builded = code.Substring(variableFinds[i][0], variableFinds[i][1]-variableFinds[i][0]);
				
				// Formatting for names
				string begintagString = "<SPAN name=\""+builded+"\">";
				string endtagString = "</SPAN>";
				
				newCode += code.Substring(lastIndex, variableFinds[i][0] - lastIndex);
				newCode += begintagString;
				newCode += builded;
				newCode += endtagString;

				lastIndex = variableFinds[i][1];
			}
			// Appending the last part of the modified code
			newCode += code.Substring(lastIndex);
			
			// For an empty input every search finds nothing and this returns an empty string.
			return newCode;
		}
		
		#endregion
	}
}
