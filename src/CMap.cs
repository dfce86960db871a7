using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 地圖類別
    public class CMap
    {
        /// <summary>
        /// Every list starts empty for each instance; nothing here keeps these lists the same
        /// length.
        /// </summary>
        public List<Image>     MapFrames = new List<Image>();
        public List<Rectangle> rcS       = new List<Rectangle>();
        public List<Rectangle> rcD       = new List<Rectangle>();
        public List<int>       GroundEdge= new List<int>();
        public List<int>       FlagFrames= new List<int>();
    }
}
