using System.Collections.Generic;

namespace RenmeVia
{
    /// <summary>
    /// A quality setting and the rooms (scene states) in which it applies
    /// </summary>
    [System.Serializable]
    public class QualityProfileConditionsPair<T> where T : class
    {
        public T Setting;
        /// <summary>
        /// Starts empty rather than null, so it can be iterated without a check.
        /// </summary>
        public List<Room> Conditions = new List<Room>();
    }
}
