using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 自己類別
    public class CActor
    {
        public List<Image>      HeroFrames = new List<Image>();
        public List<Rectangle>  rcS        = new List<Rectangle>();

        /// <summary>
        /// These are plain ints that start at zero; nothing here limits them to 0 or 1.
        /// </summary>
        public int F, X, Y, isLeft, isRight, isJump, isUp, isDown, ithMap, OnGround, isFire, OldFlag;
        public Rectangle rcD;
    }
}
