/*
 * Tests drive the game's Form1 by hand, without a message loop. Each test builds a fresh form,
 * stops its timer, and then advances the game one tick at a time by invoking the timer's protected
 * OnTick. Keys are sent through Control's protected OnKeyDown and OnKeyUp, and game state is read
 * from private fields by name through reflection. The ticks counter holds the parity that Step
 * relies on, because the hero only moves on every second tick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LongGame.Tests
{
    // One class only: Mono's Windows Forms must not run these tests in parallel.
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Reaches the private and protected instance members of Form1, Timer and Control.
        /// </summary>
        const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly Form1 form;
        readonly CActor hero;
        /// <summary>
        /// Counts every tick sent through Tick since this form was built; Step reads its parity to
        /// find the ticks on which the hero moves.
        /// </summary>
        int ticks = 0;

        public Form1Tests()
        {
            // xunit shadow-copies the test assembly; the pictures lie beside the original.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            form = new Form1();
            // The timer is stopped before Show, so the game advances only when a test calls Tick.
            Get<Timer>("t").Stop();
            // Height 1000 makes Floor 600; the size is set before Show, in the same order Program
            // uses before Application.Run.
            form.ClientSize = new Size(1280, 1000);
            form.Show();
            hero = Get<CActor>("pHero");
        }

        public void Dispose()
        {
            form.Dispose();
        }

        T Get<T>(string name)
        {
            // A misspelt name makes GetField return null and this line throw; a value-type field
            // such as ScrollX comes back as a copy, so read it again after every tick.
            return (T)typeof(Form1).GetField(name, Hidden).GetValue(form);
        }

        int ScrollX
        {
            get { return Get<int>("ScrollX"); }
        }

        int Floor
        {
            get { return form.ClientSize.Height - 400; }
        }

        void Tick(int count = 1)
        {
            for (int n = 0; n < count; n++)
            {
                // OnTick raises the timer's Tick event on this thread, so each call is exactly one
                // game tick.
                typeof(Timer).GetMethod("OnTick", Hidden).Invoke(Get<Timer>("t"), new object[] { EventArgs.Empty });
                ticks++;
            }
        }

        // Ticks through the next even tick, the one on which the hero moves.
        void Step()
        {
            // After Step, ticks is always odd: from 4 it runs tick 4 and ends at 5; from 5 it runs
            // ticks 5 and 6 and ends at 7.
            Tick(ticks % 2 == 0 ? 1 : 2);
        }

        void TickUntil(Func<bool> done)
        {
            // The condition is checked before each tick, so no tick runs if it already holds; the
            // 100-tick cap turns a stuck game into a failure instead of a hang.
            for (int n = 0; !done(); n++)
            {
                Assert.True(n < 100, "the game never got there");
                Tick();
            }
        }

        void Key(Keys key, bool down)
        {
            // Calling this twice with down set sends two key-downs, as auto-repeat would; the Down
            // test counts on that.
            typeof(Control).GetMethod(down ? "OnKeyDown" : "OnKeyUp", Hidden).Invoke(form, new object[] { new KeyEventArgs(key) });
        }

        void Land()
        {
            TickUntil(() => hero.F == 0 && hero.rcD.Bottom >= Floor);
        }

        // Fires one shot and puts it just short of the enemy, so that the next tick's move
        // reaches it.
        void ShootAt(CEnemy enemy)
        {
            Key(Keys.F, true);
            Step();
            Key(Keys.F, false);
            // Index 0 assumes the new shot is the only one in flight; it then moves 20 px per
            // tick, as the fire test shows.
            Get<List<CFire>>("NFire")[0].rcD.X = enemy.X - 40;
            Tick();
        }

        [Fact]
        public void StartBuildsTheLevelAndDropsTheHeroOntoTheFloor()
        {
            Assert.Equal(2, Get<CMap>("pMap").MapFrames.Count);
            Assert.Equal(2, Get<List<CElevator>>("Elevators").Count);
            Assert.Equal(2, Get<List<CEnemy>>("Enemy").Count);
            Assert.Equal(47, hero.rcS.Count);
            // The hero falls 20 px on every tick, starting from Y 0, and shows a non-zero frame
            // until it is down. This loop stops before the tick that would take its bottom past
            // Floor.
            for (int y = 20; y + hero.rcD.Height <= Floor; y += 20)
            {
                Tick();
                Assert.Equal(y, hero.rcD.Y);
                Assert.NotEqual(0, hero.F);
            }
            // That last tick sets the bottom exactly on Floor instead of dropping a full 20 px.
            Tick();
            Assert.Equal(Floor, hero.rcD.Bottom);
            Assert.Equal(0, hero.F);
        }

        [Fact]
        public void RunRightScrollsTheLevelAndSlidesToAStop()
        {
            CEnemy enemy = Get<List<CEnemy>>("Enemy")[0];
            CElevator lift = Get<List<CElevator>>("Elevators")[0];
            Land();
            Key(Keys.Right, true);
            for (int step = 1; step <= 10; step++)
            {
                Step();
                // The run frames cycle from 1 to 8, so step 9 gives (9-1)%8+1 = 1. The scroll is
                // -5 per step and stops at -25 from step 5 on.
                Assert.Equal((step - 1) % 8 + 1, hero.F);
                Assert.Equal(Math.Max(-5 * step, -25), ScrollX);
                // On the odd tick between two steps nothing but the draw moves them.
                int enemyX = enemy.X, liftX = lift.X;
                Tick();
                // The odd tick shifts each enemy and lift by the whole ScrollX; with a scroll of
                // -25, an X of 300 becomes 275.
                Assert.Equal(enemyX + ScrollX, enemy.X);
                Assert.Equal(liftX + ScrollX, lift.X);
            }
            Key(Keys.Right, false);
            // Releasing the key after a long run starts a slide on frame 26. The next steps show
            // frames 27 to 30 and then 0, while the scroll climbs back by 5 per step, from -25 to
            // 0.
            Assert.Equal(26, hero.F);
            for (int step = 1; step <= 5; step++)
            {
                Step();
                Assert.Equal(-25 + 5 * step, ScrollX);
                Assert.Equal(step < 5 ? 26 + step : 0, hero.F);
            }
            Assert.Equal(0, hero.isRight);
        }

        [Fact]
        public void RunLeftScrollsTheOtherWayAndSlidesToAStop()
        {
            Land();
            Key(Keys.Left, true);
            // The first step only turns the hero from frame 0 to the run; the scroll follows.
            for (int step = 1; step <= 10; step++)
            {
                Step();
                Assert.Equal((step - 1) % 8 + 10, hero.F);
                // Because the first step only turns the hero, the scroll runs 0, 5, 10 and so on,
                // reaching the cap of 25 at step 6.
                Assert.Equal(Math.Min(5 * (step - 1), 25), ScrollX);
            }
            Key(Keys.Left, false);
            Assert.Equal(30, hero.F);
            for (int step = 1; step <= 5; step++)
            {
                Step();
                Assert.Equal(25 - 5 * step, ScrollX);
                // The left slide shows frames 31 to 34 and then stops on 9, which is the
                // left-facing stand.
                Assert.Equal(step < 5 ? 30 + step : 9, hero.F);
            }
            Assert.Equal(0, hero.isLeft);
        }

        [Fact]
        public void ReleasingAShortRunStandsTheHeroAtOnce()
        {
            Land();
            Key(Keys.Right, true);
            Step();
            Assert.Equal(-5, ScrollX);
            Key(Keys.Right, false);
            // A release after a single step skips the slide, and the frame and scroll reset before
            // any tick runs.
            Assert.Equal(0, hero.F);
            Assert.Equal(0, ScrollX);

            Key(Keys.Left, true);
            Step();
            Step();
            Assert.Equal(5, ScrollX);
            Key(Keys.Left, false);
            // Two steps left give a scroll of 5; the release drops it to 0 and stands the hero on
            // frame 9.
            Assert.Equal(9, hero.F);
            Assert.Equal(0, ScrollX);
        }

        [Fact]
        public void JumpRisesComesPartWayDownThenFallsToTheFloor()
        {
            Land();
            int y = hero.rcD.Y;
            Key(Keys.Space, true);
            // Frame 17 is set by the key-down itself, before any tick.
            Assert.Equal(17, hero.F);
            for (int step = 1; step <= 6; step++)
            {
                Step();
                // The hero rises 30 px per step, so six steps take it to y-180; the next three
                // steps bring it down 30 px each, to y-90.
                Assert.Equal(y - 30 * step, hero.rcD.Y);
            }
            Step();
            Step();
            Step();
            Assert.Equal(y - 90, hero.rcD.Y);
            // The next step leaves the jump, and the fall starts on the same tick.
            Step();
            Assert.Equal(0, hero.isJump);
            Assert.Equal(y - 70, hero.rcD.Y);
            Assert.Equal(25, hero.F);
            while (hero.rcD.Bottom < Floor)
            {
                int fallY = hero.rcD.Y, frame = hero.F;
                Tick();
                Assert.Equal(fallY + 20, hero.rcD.Y);
                // A fall moves 20 px on every tick, not only the hero's even ticks, and the frame
                // alternates between 25 and 26.
                Assert.Equal(frame == 25 ? 26 : 25, hero.F);
            }
            Tick();
            Assert.Equal(0, hero.F);
            // This landing can end up to 19 px below Floor, unlike the start-up fall.
            Assert.InRange(hero.rcD.Bottom, Floor, Floor + 19);
        }

        [Fact]
        public void FireSendsAFireballThatExplodesAfter800Pixels()
        {
            List<CFire> fires = Get<List<CFire>>("NFire");
            List<CExp> exps = Get<List<CExp>>("Exps");
            Land();
            // Nothing in the way of the shot.
            Get<List<CEnemy>>("Enemy").Clear();
            // The shot appears at start+20 after one step; 39 more moves of 20 px take it to
            // start+800, where its Distance reaches 800.
            int start = hero.rcD.Right - 15;
            Key(Keys.F, true);
            Assert.Equal(35, hero.F);
            Step();
            CFire fire = Assert.Single(fires);
            Assert.Equal(1, fire.Direction);
            Assert.Equal(start + 20, fire.rcD.X);
            Key(Keys.F, false);
            // The throw frames run from 35 on the key-down, through 36 on the step, then 37 to 40
            // one per tick, and back to 0.
            for (int frame = 37; frame <= 40; frame++)
            {
                Tick();
                Assert.Equal(frame, hero.F);
            }
            Tick();
            Assert.Equal(0, hero.F);
            while (fire.Distance < 800)
            {
                int x = fire.rcD.X;
                Tick();
                Assert.Equal(x + 20, fire.rcD.X);
            }
            Assert.Equal(start + 800, fire.rcD.X);
            // On this tick the shot leaves the list and one explosion appears; the explosion shows
            // frames 0 to 7 and goes away on the ninth tick.
            Tick();
            Assert.Empty(fires);
            CExp exp = Assert.Single(exps);
            for (int frame = 0; frame <= 7; frame++)
            {
                Tick();
                Assert.Equal(frame, exp.F);
            }
            Tick();
            Assert.Empty(exps);

            // Facing left, the shot goes left.
            Key(Keys.Left, true);
            Key(Keys.Left, false);
            Key(Keys.F, true);
            Assert.Equal(41, hero.F);
            Step();
            fire = Assert.Single(fires);
            Assert.Equal(-1, fire.Direction);
            Assert.Equal(hero.rcD.X - 20, fire.rcD.X);
        }

        [Fact]
        public void AnEnemyShotTwiceIsHurtThenDies()
        {
            List<CFire> fires = Get<List<CFire>>("NFire");
            List<CEnemy> enemies = Get<List<CEnemy>>("Enemy");
            CEnemy enemy = enemies[0];
            Land();
            Key(Keys.F, true);
            Step();
            Key(Keys.F, false);
            // The first shot is used up on enemy 0, leaving one explosion and that enemy on frame
            // 4.
            TickUntil(() => fires.Count == 0);
            Assert.Single(Get<List<CExp>>("Exps"));
            Assert.Equal(4, enemy.F);

            // A hurt enemy lets the next shot pass.
            ShootAt(enemy);
            Assert.Single(fires);
            Assert.Equal(4, enemy.F);
            // Clearing the shots keeps index 0 in ShootAt pointing at the new shot.
            fires.Clear();

            TickUntil(() => enemy.F != 4);
            Assert.Equal(1, enemy.isLive);
            // Once recovered, the enemy is alive again and faces its patrol direction: frame 0
            // when moving left, 2 when moving right.
            Assert.Equal(enemy.Direction == -1 ? 0 : 2, enemy.F);

            ShootAt(enemy);
            Assert.Equal(4, enemy.F);
            TickUntil(() => enemy.F != 4);
            // The second hit goes through frame 4 to frame 5, and the enemy stays in the list
            // until the dying frame finishes.
            Assert.Equal(5, enemy.F);
            Assert.Contains(enemy, enemies);

            // A dying enemy lets the next shot pass too.
            ShootAt(enemy);
            Assert.Single(fires);
            Assert.Equal(5, enemy.F);
            TickUntil(() => !enemies.Contains(enemy));
        }

        [Fact]
        public void LiftsMoveInOppositePhaseAndCarryTheHero()
        {
            List<CElevator> lifts = Get<List<CElevator>>("Elevators");
            // The first lift under the falling hero, whose feet meet it on tick 13.
            lifts[0].X = hero.rcD.X - 20;
            for (int n = 1; n <= 81; n++)
            {
                Tick();
                // Lift 0 goes up 5 px a tick, from 400 to 200 over 40 ticks, holds at 200 on tick
                // 41, then goes back down to 400 on tick 81; lift 1 mirrors it as 600-y.
                int y = n <= 40 ? 400 - 5 * n : n == 41 ? 200 : 200 + 5 * (n - 41);
                Assert.Equal(y, lifts[0].Y);
                Assert.Equal(600 - y, lifts[1].Y);
                // From then on the hero stands on the lift's top and rides it.
                if (n >= 13)
                {
                    Assert.Equal(0, hero.F);
                    Assert.Equal(y, hero.rcD.Bottom);
                }
            }
        }

        [Fact]
        public void EnemiesPatrolLeftAndRightWithIdlesBetween()
        {
            CEnemy enemy = Get<List<CEnemy>>("Enemy")[0];
            // One enemy step every fourth tick: L and R walk 10 px, a dot idles; the second line
            // is the enemy's state after the step.
            string walk = "LLLLLLLLLL....RRRRRRRRRR.....L";
            // The digits are patrol states: 0 walking left, 1 idle, 2 walking right, 3 idle. Ten
            // steps left and ten right cancel out, so the final L ends 10 px left of the start.
            string state = "000000000011112222222222333300";
            for (int step = 0; step < walk.Length; step++)
            {
                int x = enemy.X;
                Tick(4);
                Assert.Equal(x + (walk[step] == 'L' ? -10 : walk[step] == 'R' ? 10 : 0), enemy.X);
                Assert.Equal(state[step] - '0', enemy.F);
            }
        }

        [Fact]
        public void DownStepsTheLastEnemysWalkAndUpResetsIt()
        {
            CEnemy last = Get<List<CEnemy>>("Enemy")[1];
            // pEnemy is the same object as the last enemy in the list, so the keys act on that
            // enemy.
            Assert.Same(last, Get<CEnemy>("pEnemy"));
            Key(Keys.Down, true);
            Key(Keys.Down, true);
            Assert.Equal(2, last.isWalk);
            last.F = 2;
            Key(Keys.Up, true);
            // Up resets both the frame and the walk counter of pEnemy.
            Assert.Equal(0, last.F);
            Assert.Equal(0, last.isWalk);

            // The walk stops at its last frame, where the next enemy step turns the patrol.
            for (int n = 0; n < 12; n++)
            {
                Key(Keys.Down, true);
            }
            // Twelve more presses stop the walk counter at 10, and one tick later the enemy stands
            // on idle frame 1.
            Assert.Equal(10, last.isWalk);
            Tick();
            Assert.Equal(1, last.F);
        }
    }
}
