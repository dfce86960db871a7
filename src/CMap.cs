/*
 * Holds five public lists of images, rectangles and integers, all created empty; nothing here
 * keeps their lengths matched.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 地圖類別
    public class CMap
    {
        public List<Image>     MapFrames = new List<Image>();
        public List<Rectangle> rcS       = new List<Rectangle>();
        public List<Rectangle> rcD       = new List<Rectangle>();
        public List<int>       GroundEdge= new List<int>();
        public List<int>       FlagFrames= new List<int>();
    }
}
