using Zalbemex.DbTools.Plugins.LockLogger.ProcNameParser;

namespace Zalbemex.DbTools.Plugins.LockLogger.LockSchema
{
    /// <summary>
    /// One frame of an execution stack: procedure name, line and statement offsets within the given
    /// text.
    /// </summary>
    public class FrameStack
    {
        #region Fields (5) 

        private int _line;
        private int _stmtEnd;
        private int _stmtStart;
        private string _text;
        private string _procName;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Takes the procedure name as given, with no parsing or "adhoc" fallback.
        /// </summary>
        public FrameStack(string procName, int line, int stmtStart, int stmtEnd, string text)
        {
            this._procName = procName;
            this._line = line;
            this._stmtStart = stmtStart;
            this._stmtEnd = stmtEnd;
            this._text = text;
        }
       
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameStack"/> class.
        /// </summary>
        /// <param name="stmtStart">The STMT start.</param>
        /// <param name="stmtEnd">The STMT end.</param>
        /// <param name="text">The text.</param>
        public FrameStack(int stmtStart, int stmtEnd, string text)
        {
            this._line = -1;
            this._stmtStart = stmtStart;
            this._stmtEnd = stmtEnd;
            this._text = text;
            this._procName = ProcNameParser.ProcNameParser.GetProcName(text);
            // An empty parse result is treated as an ad hoc batch and labelled "adhoc"; a null
            // result is kept as is.
            if (this._procName == string.Empty) 
            {
                this._procName = "adhoc";
            }
        }

        #endregion Constructors 

        #region Properties (5) 

        public string ProcName
        {
            get { return _procName; }
            set { _procName = value; }
        }

        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        /// <value>The line.</value>

        public int Line
        {
            get { return _line; }
            set { _line = value; }
        }

        /// <summary>
        /// Gets or sets the STMT start.
        /// </summary>
        /// <value>The STMT start.</value>
        public int StmtStart
        {
            get { return _stmtStart; }
            set { _stmtStart = value; }
        }

        /// <summary>
        /// Gets or sets the STMT end.
        /// </summary>
        /// <value>The STMT end.</value>
        public int StmtEnd
        {
            get { return _stmtEnd; }
            set { _stmtEnd = value; }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        #endregion Properties 
    }
}
