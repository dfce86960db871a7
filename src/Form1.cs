/*
 * Runs a side-scrolling game on a maximized WinForms form, with a 60 ms timer driving every step.
 * The key handlers only set flags and frame numbers on pHero, and the next ticks act on them. Each
 * tick updates enemies on every fourth tick, hero walking, sliding, firing and jumping on every
 * second tick, and lifts, falling, explosions and projectiles on every tick, then draws the scene
 * into an off-screen bitmap and copies it to the form. Animation state is the frame index F, which
 * DrawScene uses to index the source-rectangle list rcS built by StartGame, so the frame ranges
 * used throughout must match that list. Scrolling happens in drawing: ScrollX is added to map,
 * lift and enemy X on every draw, so the world slides while ScrollX is nonzero. The loop counters
 * i and j are shared fields, so a method that loops on one of them must not be called from inside
 * another loop on the same counter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace LongGame
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Subscribes the handlers and starts the timer before the form has loaded. The tick and
        /// key handlers read pHero, pEnemy and off, and only Form1_Load creates them.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            //пускаем во весь экран
            this.WindowState = FormWindowState.Maximized;
            this.Load         += new EventHandler(Form1_Load);
            this.Paint        += new PaintEventHandler(Form1_Paint);
            this.KeyDown      += new KeyEventHandler(Form1_KeyDown);
            this.KeyUp        += new KeyEventHandler(Form1_KeyUp);
            //создаем новый таймер, настраиваем и запускаем
            t.Tick           += new EventHandler(t_Tick);
            // At 60 ms, the every-second-tick hero steps come about every 120 ms and the
            // every-fourth-tick enemy steps about every 240 ms.
            t.Interval        = 60;
            t.Start();
        }
        //создаем изображения
        Bitmap im = new Bitmap("Hero.png");
        /// <summary>
        /// Same sheet as im, but StartGame flips it horizontally and measures the left-facing
        /// frames back from its right edge.
        /// </summary>
        Bitmap im2 = new Bitmap("Hero.png");
        Bitmap imFire = new Bitmap("Fire1.png");
        /// <summary>
        /// Flipped in Form1_Load. CreateFire takes the left-moving source rects from its right
        /// edge.
        /// </summary>
        Bitmap imFire2 = new Bitmap("Fire1.png");
        Bitmap imE = new Bitmap("E1.png");
        /// <summary>
        /// Back buffer, assigned only in Form1_Load at the client size of that moment.
        /// DrawDoubleBuffer renders into it.
        /// </summary>
        Bitmap off;
        //список огня
        List<CFire> NFire = new List<CFire>();
        //список взрывов
        List<CExp> Exps = new List<CExp>();
        //позиция земли
        int Ground = 0;
        //список лифтов
        List<CElevator> Elevators = new List<CElevator>();
        //создаем объекты классов
        CActor pHero;
        CFire pFire;
        CExp pExp;
        CMap pMap;
        CElevator pElevator = new CElevator();
        /// <summary>
        /// After CreateEnemy1 this holds the last enemy it built, which the Up and Down keys edit.
        /// Edits stop showing once that enemy has been removed from Enemy.
        /// </summary>
        CEnemy pEnemy;
        //список монстров
        List<CEnemy> Enemy = new List<CEnemy>();
        //переменные циклов
        int i = 0, j = 0;
        //смещение по горизонтали
        int ScrollX = 0;
        //ускорение
        int Acc = 5;
        //счетчик тиков
        int TickCounter = 0;
        //создаем игровой таймер
        Timer t = new Timer();

        
        void Form1_KeyUp(Object sender, KeyEventArgs e)
        {
            // Releasing after walking right. If ScrollX is -10 or lower (HeroMoveRight takes it
            // down to -25), the hero enters the slide state isRight -1 from frame 26, and the tick
            // then steps ScrollX back to 0 through the slide frames. Otherwise the hero stops at
            // once on standing frame 0.
            if (pHero.isRight == 1)
            {
                //если датчик РНа смещения == true и вышли за пределы игрового экрана, то ставим героя возвращаем исходную позицию, иначе пусть стоит на месте, и возвращаем в исходную
                if (ScrollX < -5)
                {
                    pHero.F = 26;
                    pHero.isRight = -1;
                }
                else
                {
                    ScrollX = 0;
                    pHero.F = 0;
                    pHero.isRight = -1;
                }
            }
            // Mirror of the right case. ScrollX of 10 or more starts the left slide from frame 30.
            // Otherwise the scroll is cut to 0 on standing frame 9.
            if (pHero.isLeft == 1)
                if (ScrollX > 5)
                {
                    pHero.F = 30;
                    pHero.isLeft = -1;
                }
                else
                {
                    ScrollX = 0;
                    pHero.F = 9;
                    pHero.isLeft = -1;
                }
            // Ends firing and starts the recoil run, 36-40 facing right or 42-46 facing left,
            // which t_Tick plays one frame per tick before returning to OldFlag.
            if (pHero.isFire == 1)
            {
                pHero.isFire = 0;
                if (pHero.OldFlag == 0)
                    pHero.F = 36;
                if (pHero.OldFlag == 9)
                    pHero.F = 42;
            }
        }
        //считывание нажатой клавиши
        void Form1_KeyDown(Object sender, KeyEventArgs e)
        {
            //считаем, что герой в воздухе
            pHero.OnGround = 0;
            //если нажата клавиша вправо, ставим флаг на - вправо перемещения, в исходное сохраняем положение и перемещения
            if (e.KeyCode == Keys.Right)
            {
                // OldFlag records facing: 0 is the right standing frame and 9 the left one. Jump,
                // fall, fire and recoil sequences all end by copying it into F.
                pHero.isRight = 1;
                pHero.OldFlag = 0;
            }
            if (e.KeyCode == Keys.Left)
            {
                pHero.isLeft = 1;
                pHero.OldFlag = 9;
            }
            // Up and Down act only on pEnemy. Up restarts its walk-left state, and Down steps its
            // walk frame, capped at the last Walk index so DrawScene stays in range.
            if (e.KeyCode == Keys.Up)
            {
                pEnemy.F = 0;
                pEnemy.isWalk = 0;
            }
            if (e.KeyCode == Keys.Down)
            {
                if (pEnemy.isWalk < pEnemy.Walk.Count - 1)
                    pEnemy.isWalk += 1;
            }
            // A jump starts only when none is running. Frame 17 is the first step HeroJumpUp
            // accepts.
            if (e.KeyCode == Keys.Space)
                if (pHero.isJump == 0)
                {
                    pHero.isJump = 1;
                    pHero.F = 17;
                }
            // 35 (right) or 41 (left) is the only frame at which the tick fires. So each F KeyDown
            // followed by an even tick spawns one projectile, and the fire methods then move F off
            // that frame.
            if (e.KeyCode == Keys.F)
            {
                pHero.isFire = 1;
                if (pHero.OldFlag == 0)
                    pHero.F = 35;
                if (pHero.OldFlag == 9)
                    pHero.F = 41;
            }
        }
        /// <summary>
        /// Each tick clears OnGround, so CheckGround runs on every tick with no jump in progress.
        /// MoveElevator runs before CheckGround, so a rider carried by a lift still has its feet
        /// exactly on the lift top when the landing test runs. MoveFire1 runs after firing, so a
        /// new projectile's F is already 0 at the draw that ends the tick.
        /// </summary>
        void t_Tick(object sender, EventArgs e)
        {
            pHero.OnGround = 0;
            // Every fourth tick, hurt and death timing runs first and the patrol step comes after.
            if (TickCounter % 4 == 0)
            {
                for (i = 0; i < Enemy.Count; i++)
                {
                    // A hit sets F to 4, and each pass advances isHurt, so each of the four Hurt
                    // frames lasts four ticks. When isHurt reaches Hurt.Count a life is lost.
                    // isLive starts at 2, so the first hit sends the enemy back to walking in its
                    // current Direction and the second puts it in the dead state 5.
                    if (Enemy[i].F == 4)
                    {
                        Enemy[i].isHurt += 1;
                        if (Enemy[i].isHurt == Enemy[i].Hurt.Count)
                        {
                            Enemy[i].isLive -= 1;
                            if (Enemy[i].isLive == 0)
                                Enemy[i].F = 5;
                            else
                            {
                                if (Enemy[i].Direction == -1)
                                    Enemy[i].F = 0;
                                else
                                    Enemy[i].F = 2;
                                Enemy[i].isIdle = 0;
                                Enemy[i].isWalk = 0;
                                Enemy[i].isHurt = 0;
                            }
                        }
                    }
                    // This runs in the same pass that may have just set F to 5, so isDead goes
                    // from its start value -1 to 0 before the first draw. With one Dead frame, the
                    // body shows for one pass and is removed on the next.
                    if (Enemy[i].F == 5)
                    {
                        Enemy[i].isDead += 1;
                        if (Enemy[i].Dead.Count == Enemy[i].isDead)
                        {
                            // Stepping i back keeps the element that shifts into the freed slot
                            // from being skipped.
                            Enemy.RemoveAt(i);
                            i--;
                        }
                    }
                }
                // MoveEnemy1 reuses i, so it is called only after this loop has finished.
                MoveEnemy1();
            }

            
            MoveElevator();
            // Recoil after releasing F advances one frame every tick. For example, right recoil
            // shows 36, 37, 38, 39 and 40, and on the fifth tick 41 is replaced by OldFlag 0. Left
            // recoil runs 42-46 and then back to OldFlag 9.
            if (pHero.isFire == 0 && (pHero.F >= 41 && pHero.F <= 46))
            {
                pHero.F += 1;
                if (pHero.F == 47)
                {
                    pHero.F = pHero.OldFlag;
                }
            }
            if (pHero.isFire == 0 && (pHero.F >= 36 && pHero.F <= 40))
            {
                pHero.F += 1;
                if (pHero.F == 41)
                {
                    pHero.F = pHero.OldFlag;
                }
            }
            if (TickCounter % 2 == 0)
            {
                //если герой стреляет
                if (pHero.isFire == 1)
                {
                    // The fire methods run only from the exact start frame. They move F to 36 or
                    // 42, where the hero rests until another KeyDown for F sets 35 or 41 again.
                    if (pHero.F == 35)
                        HeroIsFireRight();
                    if (pHero.F == 41)
                        HeroIsFireLeft();
                }
                //если перемещение влево + шаг перемещений
                if(pHero.isLeft == -1)
                    if (ScrollX > 0)
                    {
                        // Slide after releasing Left: each step moves ScrollX 5 toward 0 and
                        // advances the frame. From 25 this takes five steps showing 31 to 34, and
                        // the fifth step puts the hero on standing frame 9 and clears the flag.
                        ScrollX -= Acc;
                        pHero.X -= Acc;
                        pHero.F += 1;
                        if (ScrollX == 0)
                        {
                            pHero.F = 9;
                            pHero.isLeft = 0;
                        }
                    }
                if (pHero.isRight == -1)
                    if (ScrollX < 0)
                    {
                        // Mirror for Right: from -25, frames 27 to 30 show, then standing frame 0
                        // with isRight cleared.
                        ScrollX += Acc;
                        pHero.X += Acc;
                        pHero.F += 1;
                        if (ScrollX == 0)
                        {
                            pHero.F = 0;
                            pHero.isRight = 0;
                        }
                    }
                //если перемещение вправо + шаг перемещений
                if (pHero.isRight == 1)
                {
                    HeroMoveRight();
                }
                //если перемещение влево + шаг перемещений
                if (pHero.isLeft == 1)
                {       
                
                    HeroMoveLeft();
                }
                //если перемещение вверх + шаг прыжка
                if (pHero.isJump == 1)
                    HeroJumpUp();

            }
            //если герой не в прыжке и не на земле
            if (pHero.isJump == 0 && pHero.OnGround == 0)
                CheckGround();
            //если список взрывов не пустой, выполняем метод
            if (Exps.Count != 0)
                DoExp();
            MoveFire1();
            TickCounter++;
            DrawDoubleBuffer();
        }
        /// <summary>
        /// Repaints also go through DrawScene, which adds ScrollX to world positions. So each
        /// repaint moves the world once more while ScrollX is nonzero.
        /// </summary>
        void Form1_Paint(object sender, PaintEventArgs e)
        {
            DrawDoubleBuffer();
        }
        void Form1_Load(object sender, EventArgs e)
        {
            //сoздаем буферную пустую графику
            off = new Bitmap(ClientSize.Width, ClientSize.Height);
            //позиция земли
            Ground = ClientSize.Height - 380;
            //делаем фон прозрачным
            imFire.MakeTransparent(imFire.GetPixel(0, 0));
            imFire2.MakeTransparent(imFire2.GetPixel(0, 0));
            //отражаем по горизонтали
            imFire2.RotateFlip(RotateFlipType.RotateNoneFlipX);
            imE.MakeTransparent(imE.GetPixel(0, 0));
            // CreateEnemy1 must come after Ground is set, since it places each enemy at Ground
            // minus its first walk frame's height.
            CreateMap();
            CreateElevator();
            CreateEnemy1();
            //запускаем начало игры
            StartGame();
        }
        #region СоздаемКарту
        /// <summary>
        /// Builds two full-screen background panels side by side, the second one client width to
        /// the right. DrawScene slides both by ScrollX on each draw and stretches each source rect
        /// to the client size.
        /// </summary>
        void CreateMap()
        {
            int X = 0, Y = 0;
            //создаем новый объект карты
            pMap = new CMap();
            //добавляем кадр карты
            pMap.MapFrames.Add(new Bitmap("1.png"));
            //задаем области вывода и источника
            pMap.rcD.Add(new Rectangle(X, Y, ClientSize.Width, ClientSize.Height));
            pMap.rcS.Add(new Rectangle(0, 0, pMap.MapFrames[0].Width, pMap.MapFrames[0].Height));
            //устанавливаем флаг 1
            pMap.FlagFrames.Add(1);
            //перемещаем позиции переменной X на ширину игрового экрана
            X += ClientSize.Width;
            //добавляем кадр карты
            pMap.MapFrames.Add(new Bitmap("2.png"));
            //задаем область источника со смещением 44 по вертикали и область вывода
            pMap.rcS.Add(new Rectangle(0, 44, pMap.MapFrames[1].Width, pMap.MapFrames[1].Height));
            pMap.rcD.Add(new Rectangle(X, Y, ClientSize.Width, ClientSize.Height));
            //устанавливаем флаг 1
            pMap.FlagFrames.Add(1);
        }
        #endregion
        /// <summary>
        /// Builds the hero and its 47 source rects, indices 0-46, which DrawScene picks by pHero.F.
        /// 0 is stand right, 1-8 walk right, 9 stand left and 10-17 walk left. 18-26 are the jump
        /// frames, 27-30 and 31-34 slide right and left, and 35-40 and 41-46 fire right and left.
        /// </summary>
        void StartGame()
        {
            pHero = new CActor();
            pHero.X = 300; //Начальное положение по горизонтали
            pHero.Y = 0; //Начальное положение по вертикали (ближе к 0 - выше к стене, ближе к земле - ниже)
            pHero.OnGround = 0; //Начальное положение - В воздухе (0-падаем, 1-на земле)
            im.MakeTransparent(im.GetPixel(0, 0));
            im2.MakeTransparent(im2.GetPixel(0, 0));
            // Every frame is stretched into this 72x100 box, so a 36x50 source is drawn at twice
            // its size. Lift, floor and spawn positions all use rcD, and pHero.Y is moved in step
            // with rcD.Y.
            pHero.rcD = new Rectangle(300, 0, 72, 100);
            //покадровая раскадровка
            pHero.rcS.Add(new Rectangle(0, 12, 36, 50));
            int X = 0;
            //раскладываем и отрисовываем кадры анимации, нумеруя каждый кадр
            for (i = 0; i < 8; i++)
            {
                pHero.rcS.Add(new Rectangle(X, 795, 57, 42));
                X += 57;
            }
            
            // The flip comes after the right-facing rects are built. Left rects are then measured
            // back from im2.Width, which the flip does not change.
            im2.RotateFlip(RotateFlipType.RotateNoneFlipX);

            pHero.rcS.Add(new Rectangle(im2.Width - 36, 12, 36, 50));
            X = -57;
            for (i = 0; i < 8; i++)
            {
                pHero.rcS.Add(new Rectangle(im2.Width + X, 795, 57, 42));
                X -= 57;
            }

            // Indices 18-26 are the jump frames, with hand-measured widths and offsets. HeroJumpUp
            // and CheckGround depend on 25 and 26 being the last two.
            X = 149;
            pHero.rcS.Add(new Rectangle(X, 1128, 51, 50));
            X += 50;
            pHero.rcS.Add(new Rectangle(X, 1128, 42, 50));
            X += 40;
            pHero.rcS.Add(new Rectangle(X, 1128, 42, 50));
            X += 43;
            pHero.rcS.Add(new Rectangle(X, 1128, 47, 50));
            X += 50;
            pHero.rcS.Add(new Rectangle(X, 1128, 52, 50));
            X += 55;
            pHero.rcS.Add(new Rectangle(X, 1128, 55, 50));
            X += 55;
            pHero.rcS.Add(new Rectangle(X, 1124, 56, 50));
            X += 57;
            pHero.rcS.Add(new Rectangle(X, 1124, 60, 50));
            X += 60;
            pHero.rcS.Add(new Rectangle(X, 1123, 60, 50));

            // Frames 27-30 on im, the right slide played after releasing Right.
            X = 0;
            for (i = 0; i < 2; i++)
            {
                pHero.rcS.Add(new Rectangle(X, 1065, 57, 38));
                X += 57;
            }
            X -= 3;
            for (i = 0; i < 1; i++)
            {
                pHero.rcS.Add(new Rectangle(X, 1065, 52, 38));
                X += 52;
            }
            for (i = 0; i < 1; i++)
            {
                pHero.rcS.Add(new Rectangle(X, 1065, 62, 38));
                X += 57;
            }

            // Frames 31-34, the same row taken from the flipped im2 for the left slide.
            X = 57;
            for (i = 0; i < 2; i++)
            {
                pHero.rcS.Add(new Rectangle(im2.Width - X, 1065, 57, 38));
                X += 57;
            }
            X -= 9;
            for (i = 0; i < 1; i++)
            {
                pHero.rcS.Add(new Rectangle(im2.Width - X, 1065, 48, 38));
                X += 63;
            }
            for (i = 0; i < 1; i++)
            {
                pHero.rcS.Add(new Rectangle(im2.Width - X, 1065, 65, 38));
                X += 57;
            }
            // Frames 35-40: 35 and 36 are the shot, and 37-40 are the recoil after F is released.
            X = 0;
            for (i = 0; i < 2; i++)
            {
                pHero.rcS.Add(new Rectangle(X, 570, 50, 43));
                X += 50;
            }
            for (i = 0; i < 4; i++)
            {
                pHero.rcS.Add(new Rectangle(X, 557, 45, 57));
                X += 40;
            }

            // Frames 41-46, the firing row taken from the flipped im2.
            X = 50;
            for (i = 0; i < 2; i++)
            {
                pHero.rcS.Add(new Rectangle(im2.Width - X, 570, 50, 43));
                X += 50;
            }
            X -= 5;
            for (i = 0; i < 4; i++)
            {
                pHero.rcS.Add(new Rectangle(im2.Width - X, 557, 45, 57));
                X += 40;
            }
        }
        #region Actions
        /// <summary>
        /// Spawns one projectile at the hero's front, 30 px below the top of rcD. Facing comes from
        /// OldFlag: 0 fires right, 9 fires left, and other values spawn nothing. The sheet is split
        /// into six columns with hand-tuned trims, and the drawn box is one column wide and the
        /// full height, doubled. For a 300 px sheet, right rects are 47 wide at 0, 50 and 100, then
        /// 50 wide at 151, 203 and 255, and the box is 100 wide.
        /// </summary>
        void CreateFire()
        {
            //создаем и устанавливаем начальную позицию огня
            int X, Y;
            if (pHero.OldFlag == 0)
            {
                pFire = new CFire();
                pFire.rcD = new Rectangle(pHero.rcD.X + pHero.rcD.Width - 15, pHero.rcD.Y + 30, imFire.Width / 6 * 2, imFire.Height * 2);
                // F starts at -1 because MoveFire1, later in the same tick, advances it to 0
                // before DrawScene indexes rcS.
                pFire.F = -1;
                pFire.Distance = 0;
                pFire.Direction = 1;
                X = 0; Y = 0;
                for (i = 0; i < 3; i++)
                {
                    pFire.rcS.Add(new Rectangle(X, Y, imFire.Width / 6 - 3, imFire.Height));
                    X += imFire.Width / 6;
                }
                X += 1;
                for (i = 0; i < 3; i++)
                {
                    pFire.rcS.Add(new Rectangle(X, Y, imFire.Width / 6, imFire.Height));
                    X += imFire.Width / 6 + 2;
                }
                NFire.Add(pFire);
            }
            if (pHero.OldFlag == 9)
            {
                pFire = new CFire();
                // Left-moving shots start at the hero's left edge rather than its right.
                pFire.rcD = new Rectangle(pHero.rcD.X , pHero.rcD.Y + 30, imFire2.Width / 6 * 2, imFire2.Height * 2);
                pFire.F = -1;
                pFire.Distance = 0;
                pFire.Direction = -1;
                // Mirrors the right-facing offsets, measured back from the flipped sheet's right
                // edge.
                X = imFire2.Width / 6 - 2;
                Y = 0;
                for (i = 0; i < 3; i++)
                {
                    pFire.rcS.Add(new Rectangle(imFire2.Width - X, Y, imFire2.Width / 6 - 3, imFire2.Height));
                    X += imFire2.Width / 6;
                }
                X += 3;
                for (i = 0; i < 3; i++)
                {
                    pFire.rcS.Add(new Rectangle(imFire2.Width - X, Y, imFire2.Width / 6, imFire2.Height));
                    X += imFire2.Width / 6 + 2;
                }
                NFire.Add(pFire);
            }
        }
        #endregion
        #region CreateBang
        /// <summary>
        /// Adds an explosion at projectile Take's position, 15 px above it, so callers must call
        /// this before removing that projectile from NFire. The eight rects are 10, 20, 20, 20, 30,
        /// 30, 30 and 30 wide, with a 2 px gap after the first. All are drawn into the same 30 px
        /// box.
        /// </summary>
        void CreateExp(int Take)
        {
            pExp = new CExp();
            // DrawScene skips F -1, and DoExp runs before MoveFire1 in a tick, so a new explosion
            // first shows frame 0 on the next tick.
            pExp.F = -1;
            pExp.Direction = -1;
            pExp.rcD = new Rectangle(NFire[Take].rcD.X, NFire[Take].rcD.Y - 15, 30, imE.Height * 2);
            int X = 0, Y = 0;
            pExp.rcS.Add(new Rectangle(X, Y, 10, imE.Height));
            X += 12;
            pExp.rcS.Add(new Rectangle(X, Y, 20, imE.Height));
            X += 20;
            pExp.rcS.Add(new Rectangle(X, Y, 20, imE.Height));
            X += 20;
            pExp.rcS.Add(new Rectangle(X, Y, 20, imE.Height));
            X += 20;
            pExp.rcS.Add(new Rectangle(X, Y, 30, imE.Height));
            X += 30;
            pExp.rcS.Add(new Rectangle(X, Y, 30, imE.Height));
            X += 30;
            pExp.rcS.Add(new Rectangle(X, Y, 30, imE.Height));
            X += 30;
            pExp.rcS.Add(new Rectangle(X, Y, 30, imE.Height));
            Exps.Add(pExp);
        }
        #endregion
        #region ЗапускПриРассчетеВзрывов
        /// <summary>
        /// Advances every explosion one frame per tick and removes it on the tick after frame 7, so
        /// frames 0 to 7 each show once.
        /// </summary>
        void DoExp()
        {
            for (i = 0; i < Exps.Count; i++)
            {
                if (Exps[i].F == 7)
                {
                    Exps.RemoveAt(i);
                    i--;
                }
                else Exps[i].F += 1;

            }
        }
        #endregion
        #region Передвижения
        //если шаг перемещения равен нулю, то устанавливаем оффсет в ноль
        //шаг перемещения
        //если позиция на игровом поле меньше
        void HeroMoveRight()
        {
            // Walk cycle 1-8: from frame 8, or any frame of another sequence, it wraps to 1
            // without scrolling that step. Starting from frame 0 resets ScrollX, then each step
            // takes it 5 lower until it holds at -25, after five steps. rcD does not move, because
            // the world moves under the hero.
            if (pHero.F < 8)
            {
                if (pHero.F == 0)
                {
                    ScrollX = 0;
                }
                pHero.F += 1;
                if (ScrollX > -25)
                    ScrollX -= Acc;
            }
            else pHero.F = 1;
        }
        void HeroMoveLeft()
        {
            // Walk cycle 10-17: from 17 or a foreign frame it wraps to 10. ScrollX climbs 5 per
            // step to 25, and pHero.X follows it.
            if ((pHero.F >= 9 && pHero.F < 17))
            {
                if (pHero.F == 9)
                {
                    ScrollX = 0;
                }
                pHero.F += 1;
                if (ScrollX < 25)
                {
                    ScrollX += Acc;
                    pHero.X += Acc;
                }
            }
            else pHero.F = 10;
        }
        /// <summary>
        /// Runs on even ticks while isJump is 1. Frames 17-22 raise rcD 30 px each (180 px), and
        /// 23-25 lower it 30 px each (90 px). Reaching 26 restores OldFlag and ends the jump,
        /// leaving the remaining 90 px to CheckGround's fall. Any F outside 17-25, as after
        /// pressing F mid-jump, ends the jump at once.
        /// </summary>
        void HeroJumpUp()
        {
            pHero.OnGround = 0; //Заняты прыжком
            if (pHero.F >= 17 && pHero.F < 26) //(17-26) - Кадры прыжка
            {   //(17-22) - Взлет, (23-25) - Посадка
                if (pHero.F >= 17 && pHero.F < 23)
                {
                    pHero.rcD.Y -= 30;
                    pHero.Y -= 30;
                }
                else
                {
                    pHero.rcD.Y += 30;
                    pHero.Y += 30;
                }
                pHero.F += 1;
            } 
            else 
            {
                pHero.F = pHero.OldFlag;
                pHero.isJump = 0; //Вышли из прыжка
            }
        }
        /// <summary>
        /// Called only at frame 35: steps to 36 and spawns one projectile. The left version does
        /// the same from 41 to 42.
        /// </summary>
        void HeroIsFireRight()
        {
            pHero.F++;
            if (pHero.F == 36)
            {
                CreateFire();
            }
            if (pHero.F == 37)
                pHero.F = 35;
        }
        void HeroIsFireLeft()
        {
            pHero.F++;
            if (pHero.F == 42)
            {
                CreateFire();
            }
            if (pHero.F == 43)
                pHero.F = 41;
        }
        #endregion
        #region ПередвижениеОгня
        /// <summary>
        /// Each tick, every projectile moves 20 px in its Direction and cycles frames 0-5. At
        /// Distance 800, after forty moves, it becomes an explosion and is removed. The hit test
        /// checks only the right-bottom corner of rcD, whichever way the shot flies. That corner is
        /// tested against a box at the enemy's X and Y sized by its first walk frame.
        /// </summary>
        void MoveFire1()
        {
            for (i = 0; i < NFire.Count; i++)
            {
                // Equality is reached because Distance starts at 0 and grows only in steps of 20.
                if (NFire[i].Distance == 800)
                {
                    CreateExp(i);
                    NFire.RemoveAt(i);
                    i--;
                }
                else
                {
                    NFire[i].Distance += 20;
                    //если огонь летит вправо( в суем направлении) = 1
                    if (NFire[i].Direction == 1)
                    {
                        NFire[i].rcD.X += 20;
                    }
                    //переходим к следующему кадру.6 кадр - мигание
                    else
                    {
                        NFire[i].rcD.X -= 20;
                    }
                    NFire[i].F += 1;
                    if (NFire[i].F == 6)
                    {
                        NFire[i].F = 0;
                    }

                    for (j = 0; j < Enemy.Count; j++)
                    {
                        // Enemies already in the hurt state (F 4) cannot be hit again until the
                        // hurt sequence ends, nor can a dying enemy (F 5).
                        if (Enemy[j].F != 4 && Enemy[j].F != 5)
                        {
                            if (NFire[i].rcD.X + NFire[i].rcD.Width >= Enemy[j].X && NFire[i].rcD.X + NFire[i].rcD.Width <= Enemy[j].X + Enemy[j].Walk[0].Width &&
                            NFire[i].rcD.Y + NFire[i].rcD.Height >= Enemy[j].Y && NFire[i].rcD.Y + NFire[i].rcD.Height <= Enemy[j].Y + Enemy[j].Walk[0].Height)
                            {
                                // The explosion is made before RemoveAt, since CreateExp reads
                                // NFire[i]. The break is needed because NFire[i] now names another
                                // projectile or none, so one shot hurts at most one enemy.
                                CreateExp(i);
                                NFire.RemoveAt(i);
                                i--;
                                Enemy[j].F = 4;
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region СозданиеЛифта
        /// <summary>
        /// Creates two lifts that MoveElevator swings between OY - 200 and OY. The first starts at
        /// the bottom (Y 400) rising, and the second at the top (Y 200) descending, so they move in
        /// opposite phase. W and H draw the bitmap at twice its size, with the pixel at (1, 1)
        /// keyed transparent.
        /// </summary>
        void CreateElevator()
        {
            //создаем новый объект для лифта
            pElevator = new CElevator();
            //устанавливаем прозрачность
            pElevator.Elevator.MakeTransparent(pElevator.Elevator.GetPixel(1, 1));
            //устанавливаем позицю начального положения
            pElevator.X = 600;
            pElevator.Y = 400;
            pElevator.W = pElevator.Elevator.Width * 2;
            pElevator.H = pElevator.Elevator.Height * 2;
            //устанавливаем позиции для движения вверх
            pElevator.OX = 1000;
            pElevator.OY = 400;
            //ставим режим движения вверх
            pElevator.F = 0;
            //включаем лифт в список лифтов
            Elevators.Add(pElevator);
            //добавляем еще один лифт, чтобы он был позади 1 и конец его движения был в позиции начала перового лифта
            pElevator = new CElevator();
            pElevator.Elevator.MakeTransparent(pElevator.Elevator.GetPixel(1, 1));
            pElevator.X = 900;
            pElevator.Y = 200;
            pElevator.W = pElevator.Elevator.Width * 2;
            pElevator.H = pElevator.Elevator.Height * 2;
            pElevator.OX = 1000;
            pElevator.OY = 400;
            pElevator.F = 1;
            Elevators.Add(pElevator);
        }
        #endregion
        #region ДвижениеЛифта
        /// <summary>
        /// Moves every lift 5 px per tick, so each 200 px leg takes 40 ticks. Turning needs Y - OY
        /// to hit exactly -200 or 0, so Y must start within that range at a multiple of 5 from OY.
        /// A hero whose feet are exactly on a lift top and who overlaps it horizontally moves the
        /// same 5 px first, keeping the feet on the top for CheckGround.
        /// </summary>
        void MoveElevator()
        {
            for (i = 0; i < Elevators.Count; i++)
            {
                //если флаг == 0 - вверх
                if (Elevators[i].F == 0)
                {
                    //если лифт поднялся на 200 от начальной позиции, переключаем движение вниз
                    if (Elevators[i].Y - Elevators[i].OY == -200)
                    {
                        Elevators[i].F = 1;
                    }
                    //если позиция героя равна разнице верхушки лифта с высотой героя, и если положение героя выше места положения 
                    //ставим героя в положение лифта - высота героя

                    else
                    {
                        // Together the two X tests accept any overlap between the hero's rcD and
                        // the span X to X + W.
                        if (pHero.rcD.Y == (Elevators[i].Y - pHero.rcD.Height) &&
                            (((pHero.rcD.X >= Elevators[i].X) && (pHero.rcD.X <= (Elevators[i].X + Elevators[i].W))) ||
                             (((pHero.rcD.X + pHero.rcD.Width) >= Elevators[i].X) && (pHero.rcD.X <= (Elevators[i].X + Elevators[i].W))))
                            )
                        {
                            pHero.rcD.Y -= 5;
                            pHero.Y -= 5;
                        }
                        Elevators[i].Y -= 5;
                    }
                }

                else
                {
                    // Back at OY, the lift only turns this tick and starts rising on the next.
                    if ((Elevators[i].Y - Elevators[i].OY) == 0)
                    {
                        Elevators[i].F = 0;
                    }
                    else
                    {
                        if ((pHero.rcD.Y == (Elevators[i].Y - pHero.rcD.Height)) &&
                           ((((pHero.rcD.X >= Elevators[i].X) && (pHero.rcD.X <= (Elevators[i].X + Elevators[i].W))) ||
                             (((pHero.rcD.X + pHero.rcD.Width) >= Elevators[i].X) && (pHero.rcD.X <= (Elevators[i].X + Elevators[i].W))))))
                        {
                            pHero.rcD.Y += 5;
                            pHero.Y += 5;
                        }
                        Elevators[i].Y += 5;
                    }
                }
            }
        }
        #endregion
        #region ОпределениеНахожденияНаЗемле
        /// <summary>
        /// The lift search stops at the first lift that overlaps the hero horizontally and whose
        /// top is at or above the feet. A falling hero (frame 25 or 26) is snapped onto that top
        /// and stood on OldFlag. Without support, the hero drops 20 px per tick, alternating 25 and
        /// 26, until the feet reach ClientSize.Height - 400. The test comes before the move, so the
        /// feet can end up to 19 px past it. With a 1000 px client, the starting feet at 100 need
        /// 25 drops to reach 600.
        /// </summary>
        void CheckGround()
        {
            // Set to 1 when a lift supports the hero, which blocks the fall below.
            int ex = 0;
            //Проверка если герой мог быть на подъемнике
            if (ex == 0)
            {
                for (i = 0; i < Elevators.Count; i++)
                {
                    // Landing on a lift happens only while falling (frames 25 or 26) and snaps the
                    // hero's feet to the lift top. A hero already standing on the top stays there.
                    // The first overlapping lift ends the search either way.
                    if ((pHero.rcD.Y + pHero.rcD.Height >= Elevators[i].Y) &&
                        ((((pHero.rcD.X >= Elevators[i].X) && (pHero.rcD.X <= (Elevators[i].X +  Elevators[i].W))) ||
                         (((pHero.rcD.X + pHero.rcD.Width) >= Elevators[i].X) && (pHero.rcD.X <= (Elevators[i].X + Elevators[i].W))))))
                    {
                        if (pHero.OnGround == 0 && (pHero.F == 26 || pHero.F == 25))
                        {
                            pHero.rcD.Y = Elevators[i].Y - pHero.rcD.Height;
                            pHero.Y = Elevators[i].Y - pHero.rcD.Height;
                            pHero.OnGround = 1;
                            pHero.F = pHero.OldFlag;
                            ex = 1;
                        }
                        // Feet exactly on the top also count as support. This keeps a rider
                        // carried by MoveElevator up even though it is not in a falling frame.
                        if (pHero.rcD.Y + pHero.rcD.Height == Elevators[i].Y)
                            ex = 1;
                        break;
                    }
                }
            }
            //Если герой выше земли и не стоит на подъемнике, он падает
            if ((pHero.rcD.Y + pHero.rcD.Height < ClientSize.Height - 400) && (ex == 0))
            {
                pHero.rcD.Y += 20;
                pHero.Y += 20;
                if (pHero.F == 25)
                {
                    pHero.F = 26;
                }
                else
                    pHero.F = 25;
            }
            else
                //если находится на земле и флаг на позиция в прыжке истина игрокк на земле
                if (pHero.OnGround == 0 && (pHero.F == 26 || pHero.F == 25))
                {
                    // Only a falling frame is replaced on landing, so a hero walking along the
                    // floor keeps its walk frame.
                    pHero.OnGround = 1;
                    pHero.F = pHero.OldFlag;
                }
        }
        #endregion
        #region СозданиеМонстра
        /// <summary>
        /// Builds two enemies 300 px apart from X 1000. Each loads its own copy of every frame
        /// file, so MoveEnemy1's in-place flips turn only that enemy's frames. The counts set
        /// timing elsewhere: 5 Idle, 9 Attack (a1-a5 then a4 back to a1), 1 Dead, 4 Hurt and 11
        /// Walk. The local im in these loops shadows the hero sheet field.
        /// </summary>
        void CreateEnemy1()
        {
            int X = 1000;
            for (j = 0; j < 2; j++)
            {
                pEnemy = new CEnemy();
                pEnemy.F = 0;
                pEnemy.Direction = -1;
                pEnemy.isAttack = 0;
                pEnemy.isDead = -1;
                pEnemy.isHurt = 0;
                pEnemy.isIdle = 0;
                pEnemy.isWalk = 0;
                // Lives: the hurt handling in t_Tick takes one per hit, so two hits kill.
                pEnemy.isLive = 2;
                pEnemy.X = X;
                for (i = 0; i < 5; i++)
                {
                    Bitmap im = new Bitmap("i" + (i + 1) + ".png");
                    im.MakeTransparent(im.GetPixel(0, 0));
                    pEnemy.Idle.Add(im);
                }
                for (i = 0; i < 5; i++)
                {
                    Bitmap im = new Bitmap("a" + (i + 1) + ".png");
                    im.MakeTransparent(im.GetPixel(0, 0));
                    pEnemy.Attack.Add(im);
                }
                for (i = 4; i > 0; i--)
                {
                    Bitmap im = new Bitmap("a" + i + ".png");
                    im.MakeTransparent(im.GetPixel(0, 0));
                    pEnemy.Attack.Add(im);
                }
                Bitmap im1 = new Bitmap("d.png");
                im1.MakeTransparent(im1.GetPixel(0, 0));
                pEnemy.Dead.Add(im1);
                for (i = 0; i < 4; i++)
                {
                    Bitmap im = new Bitmap("h" + (i + 1) + ".png");
                    im.MakeTransparent(im.GetPixel(0, 0));
                    pEnemy.Hurt.Add(im);
                }
                for (i = 0; i < 11; i++)
                {
                    Bitmap im = new Bitmap("w" + (i + 1) + ".png");
                    im.MakeTransparent(im.GetPixel(0, 0));
                    pEnemy.Walk.Add(im);
                }
                // Feet on the Ground line. Walk[0]'s size is also the hit box MoveFire1 tests
                // against.
                pEnemy.Y = Ground - pEnemy.Walk[0].Height;
                Enemy.Add(pEnemy);
                X += 300;
            }
        }
        #endregion
        #region ДвижениеМонстра
        /// <summary>
        /// Patrol cycle per pass: 0 walks left, 1 idles, 2 walks right and 3 idles, then back to 0.
        /// Each walk leg is ten 10 px steps, 100 px, since the turn comes when isWalk reaches 10 of
        /// 11 frames. Each idle lasts until isIdle reaches 4.
        /// </summary>
        void MoveEnemy1()
        {
            for (i = 0; i < Enemy.Count; i++)
            {
                if (Enemy[i].F == 0 && Enemy[i].Direction == -1)
                {
                    if (Enemy[i].isWalk == Enemy[i].Walk.Count - 1)
                    {
                        Enemy[i].isWalk = 0;
                        Enemy[i].F += 1;
                        Enemy[i].Direction = 1;
                        // RotateFlip changes the bitmaps in place, so they stay flipped through
                        // later states until the next turn flips them back.
                        for (j = 0; j < Enemy[i].Walk.Count; j++)
                        {
                            Enemy[i].Walk[j].RotateFlip(RotateFlipType.RotateNoneFlipX);
                        }
                    }
                    else
                    {
                        Enemy[i].X -= 10;
                        Enemy[i].isWalk += 1;
                    }
                }
                // These are separate ifs, so a state entered above is advanced in the same pass.
                // Entering 1 shows Idle[1] first, and entering 2 or 3 already takes its first
                // step. Only the move from 3 to 0 waits a pass, since the 0 block comes first.
                if (Enemy[i].F == 1)
                {
                    if (Enemy[i].isIdle == Enemy[i].Idle.Count - 1)
                    {
                        Enemy[i].isIdle = 0;
                        Enemy[i].F += 1;
                        for (j = 0; j < Enemy[i].Idle.Count; j++)
                        {
                            Enemy[i].Idle[j].RotateFlip(RotateFlipType.RotateNoneFlipX);
                        }
                    }
                    else
                    {
                        Enemy[i].isIdle += 1;
                    }
                }
                if (Enemy[i].F == 2 && Enemy[i].Direction == 1)
                {
                    if (Enemy[i].isWalk == Enemy[i].Walk.Count - 1)
                    {
                        Enemy[i].isWalk = 0;
                        Enemy[i].F += 1;
                        Enemy[i].Direction = -1;
                        for (j = 0; j < Enemy[i].Walk.Count; j++)
                        {
                            Enemy[i].Walk[j].RotateFlip(RotateFlipType.RotateNoneFlipX);
                        }
                    }
                    else
                    {
                        Enemy[i].X += 10;
                        Enemy[i].isWalk += 1;
                    }
                }
                if (Enemy[i].F == 3)
                {
                    if (Enemy[i].isIdle == Enemy[i].Idle.Count - 1)
                    {
                        Enemy[i].isIdle = 0;
                        Enemy[i].F = 0;
                        for (j = 0; j < Enemy[i].Idle.Count; j++)
                        {
                            Enemy[i].Idle[j].RotateFlip(RotateFlipType.RotateNoneFlipX);
                        }
                    }
                    else
                    {
                        Enemy[i].isIdle += 1;
                    }
                }
            }
        }
        #endregion
        #region ОтрисовкаСцены
        /// <summary>
        /// Draws back to front: map, lifts, hero, projectiles, explosions, enemies. Map panels,
        /// lift X and enemy X keep the value with ScrollX added, so they hold screen positions that
        /// shift on every draw. The hero, projectiles and explosions are not shifted.
        /// </summary>
        void DrawScene(Graphics g2)
        {
            g2.Clear(Color.LightGray);
            //Отрисовка Uder карты
            for (i = 0; i < pMap.MapFrames.Count; i++)
            {
                if (pMap.FlagFrames[i] == 1)
                {
                    // Only X carries the scroll. Y and size are reset to the client area on every
                    // draw.
                    pMap.rcD[i] = new Rectangle(pMap.rcD[i].X + ScrollX, 0, ClientSize.Width, ClientSize.Height);
                    g2.DrawImage(pMap.MapFrames[i], pMap.rcD[i], pMap.rcS[i], GraphicsUnit.Pixel);
                }

            }
            for (i = 0; i < Elevators.Count; i++)
            {
                g2.DrawImage(Elevators[i].Elevator, Elevators[i].X += ScrollX, Elevators[i].Y, Elevators[i].W, Elevators[i].H);
            }
            //Отрисовка героя который смотрит вправо (0-8, 18-30, 35-40)
            if ((pHero.F >= 0 && pHero.F <= 8) || (pHero.F >= 18 && pHero.F <= 30) || (pHero.F >= 35 && pHero.F <= 40))
            {
                g2.DrawImage(im, pHero.rcD, pHero.rcS[pHero.F], GraphicsUnit.Pixel);
            }

            //Отрисовка героя который смотрит  влево (9-17, 31-34, 41-46)
            if ((pHero.F >= 9 && pHero.F <= 17) || (pHero.F >= 31 && pHero.F <= 34) || (pHero.F >= 41 && pHero.F <= 46))
            {
                g2.DrawImage(im2, pHero.rcD, pHero.rcS[pHero.F], GraphicsUnit.Pixel);
            }
            for (i = 0; i < NFire.Count; i++)
            {
                if (NFire[i].Direction == 1)
                {
                    g2.DrawImage(imFire, NFire[i].rcD, NFire[i].rcS[NFire[i].F], GraphicsUnit.Pixel);
                }
                else
                {
                    g2.DrawImage(imFire2, NFire[i].rcD, NFire[i].rcS[NFire[i].F], GraphicsUnit.Pixel);
                }
            }
            for (i = 0; i < Exps.Count; i++)
            {
                if (Exps[i].F != -1)
                    g2.DrawImage(imE, Exps[i].rcD, Exps[i].rcS[Exps[i].F], GraphicsUnit.Pixel);
            }
            // Each state draws its own list at its own counter. State 6 uses Attack at isAttack.
            for (i = 0; i < Enemy.Count; i++)
            {
                if (Enemy[i].F == 0)
                {
                    g2.DrawImage(Enemy[i].Walk[Enemy[i].isWalk], Enemy[i].X += ScrollX, Enemy[i].Y);
                }
                if (Enemy[i].F == 1)
                {
                    g2.DrawImage(Enemy[i].Idle[Enemy[i].isIdle], Enemy[i].X += ScrollX, Enemy[i].Y);
                }
                if (Enemy[i].F == 2)
                {
                    g2.DrawImage(Enemy[i].Walk[Enemy[i].isWalk], Enemy[i].X += ScrollX, Enemy[i].Y);
                }
                if (Enemy[i].F == 3)
                {
                    g2.DrawImage(Enemy[i].Idle[Enemy[i].isIdle], Enemy[i].X += ScrollX, Enemy[i].Y);
                }
                if (Enemy[i].F == 4)
                {
                    g2.DrawImage(Enemy[i].Hurt[Enemy[i].isHurt], Enemy[i].X += ScrollX, Enemy[i].Y);
                }
                if (Enemy[i].F == 5)
                {
                    g2.DrawImage(Enemy[i].Dead[Enemy[i].isDead], Enemy[i].X += ScrollX, Enemy[i].Y);
                }
                if (Enemy[i].F == 6)
                {
                    g2.DrawImage(Enemy[i].Attack[Enemy[i].isAttack], Enemy[i].X += ScrollX, Enemy[i].Y);
                }
            }
        }
        #endregion
        #region Дабл буферизация
        /// <summary>
        /// Renders the whole scene into off, then copies it to the form with one DrawImage, so the
        /// form receives a finished frame. Both Graphics objects are disposed on every call.
        /// </summary>
        void DrawDoubleBuffer()
        {
            //создаем графику с загрузкой пустой буферной графики
            Graphics g = Graphics.FromImage(off);
            //вызываем событие отрисовки сцен
            DrawScene(g);
            g.Dispose();
            Graphics g1 = this.CreateGraphics();
            g1.DrawImage(off, 0, 0);
            g1.Dispose();
        }
        #endregion
    }
}
