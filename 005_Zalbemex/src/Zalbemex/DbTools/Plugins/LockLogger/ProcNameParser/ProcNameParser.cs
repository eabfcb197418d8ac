/*
 * Extracts a module name from T-SQL text in two passes. Tokenize splits the text into names,
 * strings, comments and one-character delimiters. GetProcName then scans that token list for
 * CREATE or ALTER followed by a module kind and a name. Strings and comments become tokens of
 * their own kinds, so words inside them never count as keywords. The first match in the text wins.
 */
using System;
using System.Collections.Generic;
using Zalbemex.TraceAnalyzer.Parser;

namespace Zalbemex.DbTools.Plugins.LockLogger.ProcNameParser
{
    /// <summary>
    /// Finds the name of the module an execution stack text defines: the name after CREATE or
    /// ALTER PROC[EDURE], FUNCTION or TRIGGER, with comments and strings skipped. Text that
    /// defines no module (an ad hoc batch) gives an empty string.
    /// </summary>
    internal static class ProcNameParser
    {
        /// <summary>
        /// Compared after ToUpperInvariant, so lower- or mixed-case keywords match.
        /// </summary>
        private static readonly string[] _moduleKinds = new string[] { "PROC", "PROCEDURE", "FUNCTION", "TRIGGER" };

        public static string GetProcName(string text)
        {
            if (text == null)
                return string.Empty;

            List<Token> tokens = Tokenize(text);
            // The condition i + 2 < Count keeps the three-token look-ahead in range. Text with
            // fewer than three tokens returns empty.
            for (int i = 0; i + 2 < tokens.Count; i++)
            {
                if (tokens[i].Kind != TokenKind.Entity)
                    continue;

                string word = tokens[i].Value.ToUpperInvariant();
                if (word != "CREATE" && word != "ALTER")
                    continue;

                // The three tokens must be adjacent in the list. Example: "create proc [dbo].[Get
                // Orders] as" gives the Entity tokens create, proc and [dbo].[Get Orders], so the
                // name is returned with its brackets.
                if (tokens[i + 1].Kind == TokenKind.Entity
                    && Array.IndexOf(_moduleKinds, tokens[i + 1].Value.ToUpperInvariant()) >= 0
                    && tokens[i + 2].Kind == TokenKind.Entity)
                {
                    return tokens[i + 2].Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Splits the text into names (with their [bracketed] and dotted parts), quoted strings,
        /// comments and single delimiter characters. Whitespace is dropped.
        /// </summary>
        private static List<Token> Tokenize(string text)
        {
            List<Token> tokens = new List<Token>();
            int pos = 0;
            while (pos < text.Length)
            {
                char c = text[pos];
                int start = pos;

                if (char.IsWhiteSpace(c))
                {
                    pos++;
                    continue;
                }

                // A line comment stops before the newline, which the whitespace branch then drops.
                // Without a newline it runs to the end of the text.
                if (c == '-' && pos + 1 < text.Length && text[pos + 1] == '-')
                {
                    pos = text.IndexOf('\n', pos);
                    if (pos < 0)
                        pos = text.Length;
                    tokens.Add(new Token(text.Substring(start, pos - start), TokenKind.Comment, start, pos));
                }
                else if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '*')
                {
                    pos = text.IndexOf("*/", pos + 2);
                    pos = pos < 0 ? text.Length : pos + 2;
                    tokens.Add(new Token(text.Substring(start, pos - start), TokenKind.Comment, start, pos));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && pos + 1 < text.Length && text[pos + 1] == '\''))
                {
                    // Jumps past the opening quote, which for an N prefix is one character
                    // further. This branch is tested before the name branch, so N' starts a
                    // string, not a name. For example, N'it''s' is one String token that ends
                    // after its last quote.
                    pos = text.IndexOf('\'', pos) + 1;
                    // '' inside a string is an escaped quote, not its end.
                    while (pos < text.Length)
                    {
                        if (text[pos] == '\'')
                        {
                            if (pos + 1 < text.Length && text[pos + 1] == '\'')
                                pos += 2;
                            else
                            {
                                pos++;
                                break;
                            }
                        }
                        else
                            pos++;
                    }
                    tokens.Add(new Token(text.Substring(start, pos - start), TokenKind.String, start, pos));
                }
                else if (IsNameChar(c) || c == '[' || c == '"')
                {
                    // Brackets and double quotes jump to their closing character, so spaces and
                    // dots inside them stay in the one name. An unclosed one runs to the end of
                    // the text.
                    while (pos < text.Length && (IsNameChar(text[pos]) || text[pos] == '[' || text[pos] == '"'))
                    {
                        if (text[pos] == '[' || text[pos] == '"')
                        {
                            int close = text.IndexOf(text[pos] == '[' ? ']' : '"', pos + 1);
                            pos = close < 0 ? text.Length : close + 1;
                        }
                        else
                            pos++;
                    }
                    tokens.Add(new Token(text.Substring(start, pos - start), TokenKind.Entity, start, pos));
                }
                else
                {
                    pos++;
                    // Every other character, such as ( , or ;, becomes its own token.
                    tokens.Add(new Token(c.ToString(), TokenKind.Delimiter, start, pos));
                }
            }
            return tokens;
        }

        private static bool IsNameChar(char c)
        {
            // The dot keeps a qualified name such as dbo.Orders in one token, and @, # and $ keep
            // variables and temp names whole.
            return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$' || c == '.';
        }
    }
}
