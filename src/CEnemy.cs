/*
 * Groups five image lists, one for each named animation, with integer fields; all lists start
 * empty and stay public for direct filling.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LongGame
{
    // 敵人類別
    public class CEnemy
    {
        public List<Image> Walk=new List<Image>();
        public List<Image> Idle=new List<Image>();
        public List<Image> Attack=new List<Image>();
        public List<Image> Dead=new List<Image>();
        public List<Image> Hurt=new List<Image>();
        public int X, Y, F, Direction, isAttack, isDead, isHurt, isIdle, isWalk, isLive;
    }
}
