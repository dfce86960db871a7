/*
 * Data holder with an empty rectangle list, five integers and one rectangle; its layout matches
 * CFire.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 爆炸類別
    public class CExp
    {
        public List<Rectangle> rcS=new List<Rectangle>();
        public int F, X, Y, Distance, Direction;
        public Rectangle rcD;
    }
}
