/*
 * Plain data holder: public image and rectangle lists plus integer state fields, no methods, so
 * callers change everything directly.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 自己類別
    public class CActor
    {
        public List<Image>      HeroFrames = new List<Image>();
        public List<Rectangle>  rcS        = new List<Rectangle>();

        public int F, X, Y, isLeft, isRight, isJump, isUp, isDown, ithMap, OnGround, isFire, OldFlag;
        public Rectangle rcD;
    }
}
