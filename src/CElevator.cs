/*
 * Each instance loads its own copy of Elevator.png when constructed and carries seven public
 * integers.
 */
using System.Drawing;

namespace LongGame
{
    public class CElevator
    {
        public Bitmap Elevator=new Bitmap("Elevator.png");
        public int X, Y, W, H, F, OX, OY;
    }
}
