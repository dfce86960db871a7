/*
 * Same public fields as CExp: an empty rectangle list, five integers and one rectangle.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 火焰類別
    public class CFire
    {
        public List<Rectangle> rcS=new List<Rectangle>();
        public int F, X, Y, Distance, Direction;
        public Rectangle rcD;
    }
}
