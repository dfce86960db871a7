using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 敵人類別
    public class CEnemy
    {
        /// <summary>
        /// Each animation list starts empty and separate for each enemy; none of the state ints
        /// here selects a list.
        /// </summary>
        public List<Image> Walk=new List<Image>();
        public List<Image> Idle=new List<Image>();
        public List<Image> Attack=new List<Image>();
        public List<Image> Dead=new List<Image>();
        public List<Image> Hurt=new List<Image>();
        public int X, Y, F, Direction, isAttack, isDead, isHurt, isIdle, isWalk, isLive;
    }
}
