using System.Drawing;

namespace LongGame
{
    public class CElevator
    {
        /// <summary>
        /// Loads a relative path when constructed; throws if the image file cannot be read.
        /// </summary>
        public Bitmap Elevator=new Bitmap("Elevator.png");
        public int X, Y, W, H, F, OX, OY;
    }
}
