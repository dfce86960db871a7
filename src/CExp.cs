using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 爆炸類別
    public class CExp
    {
        /// <summary>
        /// The fields mirror CFire; each instance begins with an empty rectangle list.
        /// </summary>
        public List<Rectangle> rcS=new List<Rectangle>();
        public int F, X, Y, Distance, Direction;
        public Rectangle rcD;
    }
}
