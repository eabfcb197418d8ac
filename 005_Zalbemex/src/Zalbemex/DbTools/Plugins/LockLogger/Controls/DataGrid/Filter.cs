/*
 * Carries a column filter in one of two forms, a minimum/maximum pair or a set of values to match.
 * The constructor used decides which form is filled.
 */
namespace Zalbemex.DbTools.Plugins.LockLogger.Controls.DataGrid
{
    public class Filter
    {
        private object _minValue;
        private object _maxValue;
        /// <summary>
        /// Starts as an empty array rather than null, so a filter built with the range constructor
        /// still returns a usable EqualValues.
        /// </summary>
        private object[] _equalValues = new object[0];

        public object MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public object MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }
    
        public object[] EqualValues
        {
            get { return _equalValues; }
            set { _equalValues = value; }
        }

        public Filter(object minValue, object maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
        }
        /// <summary>
        /// Leaves MinValue and MaxValue null, so this form carries only the value list.
        /// </summary>
        public Filter(object[] equalValues)
        {
            _equalValues = equalValues;
        }
    }
}
