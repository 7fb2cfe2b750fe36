using System.Collections.Generic;

namespace ParkingGame.Levels
{
    /// <summary>
    /// A level's data file, "Levels/&lt;mode&gt;/&lt;level&gt;" in Resources: the time to beat, where the
    /// vehicle starts and the level's elements.
    /// </summary>
    public class LevelData
    {
        public LevelData()
        {
            Start = new TransformValue();
            Elements = new List<ElementData>();
        }

        public float BestTime { get; set; }
        public TransformValue Start { get; set; }
        public List<ElementData> Elements { get; set; }

        /// <summary>
        /// One element: a trigger zone the size of its scale, with the component that acts on it
        /// (none for a plain tagged zone), its tag, its placement and its parameters. Nested elements
        /// are placed relative to it.
        /// </summary>
        public class ElementData
        {
            public ElementData()
            {
                Transform = new TransformValue();
            }

            public string Component { get; set; }
            public string Tag { get; set; }
            public TransformValue Transform { get; set; }
            public Dictionary<string, object> Parameters { get; set; }
            public List<ElementData> Nested { get; set; }
        }
    }
}
