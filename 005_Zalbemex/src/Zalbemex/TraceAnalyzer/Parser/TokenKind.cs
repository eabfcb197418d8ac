namespace Zalbemex.TraceAnalyzer.Parser
{
    /// <summary>
    /// Kind of a Token: a name or word, a quoted string, a comment, or a delimiter.
    /// </summary>
    public enum TokenKind
    {
        Entity,
        String,
        Comment,
        Delimiter
    }
}
