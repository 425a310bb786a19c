/*
 * Checks that characters and rooms come out of the game's content as their data files and menus
 * define them, all on the one shared GameFixture game. A built Mitz supplies its stats, animation
 * frame lists and combos, and each playable or enemy type is rebuilt from DRM text. The
 * character-select test reaches the private select object by reflection and drives it through
 * picking, locking in and finalizing. The room tests build every numbered map and follow each exit
 * into the room it names.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using VelveRo;
using Xunit;

namespace VelveRo.Tests
{
    [Collection("Game")]
    public class ContentTests
    {
        /// <summary>
        /// This is the shared game from the "Game" collection, so state one test writes stays there
        /// for the next; each test sets the fields it relies on.
        /// </summary>
        readonly GameFixture fixture;
        public ContentTests(GameFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void CharacterTakesStatsFramesAndCombosFromItsDataFile()
        {
            Character mitz = new Mitz(fixture.Game.Content);
            Assert.Equal(("Mitz", 5f, 8f, true, 200f), (mitz.displayName, mitz.speed, mitz.jumpSpeed, mitz.isRanged, mitz.health));
            Assert.Equal((4, 2, 3), (mitz.WalkE.Count, mitz.fallE.Count, mitz.DeathE.Count));
            Assert.Equal((20, 20), (mitz.crouchXBulletOffset, mitz.crouchYBulletOffset));
            Assert.Equal(new[] { "dfa", "ffa", "dua" }, mitz.comboString);
            // Combo lines map to action kinds in file order, so comboString[i] and combo[i]
            // describe the same combo.
            Assert.Equal(new[] { "empty", "range", "close" }, mitz.combo.Select(a => a.type));
            Assert.IsType<MoveAction>(mitz.combo[0]);
            // A combo's number is its line's index, as ComboHandler.checkCombo returns it.
            Assert.Equal(new[] { 0, 1, 2 }, mitz.combo.Select(a => a.comboNumber));
            // A leading extra key does not stop "ffa" from matching, and the match reports its
            // index, 1.
            Assert.Equal(1, mitz.comboHandler.checkCombo("xffa"));
            Assert.Equal(new[] { "range", "empty" }, mitz.defaultAction.Select(a => a.type));
        }

        [Theory]
        [InlineData("Mitz", typeof(Mitz))] [InlineData("Black", typeof(Black))] [InlineData("Nodachi", typeof(Nodachi))]
        [InlineData("SaffronP", typeof(SaffronP))] [InlineData("SlimeG", typeof(SlimeG))]
        public void DrmTextBuildsEachCharacterFromItsDataFile(string name, System.Type type)
        {
            // parseDRMString is called on a throwaway SlimeG, but it returns a new character whose
            // class is chosen by the name after the "Character" prefix. The asserted type
            // therefore follows the text, not the receiver.
            Character c = new Character(fixture.Game.Content, "SlimeG").parseDRMString("Character" + name + ",1,2,0.3,255,255,255,255,W,1,0,2,|", fixture.Game.Content);
            Assert.IsType(type, c);
            Assert.Equal((name, 'W', 2), (c.name, c.facing, c.teamNumber));
            Assert.NotNull(c.image);
        }

        [Fact]
        public void CharacterSelectCyclesLocksInAndFinishesOnlyWhenEveryJoinedPlayerLockedIn()
        {
            // Clears selections left by earlier tests before the modes and the two joined flags
            // are set.
            fixture.Game.resetCharacterSelect();
            fixture.Set("gameMode", 2);
            fixture.Set("chosenMode", 3);
            Character[] player = new Character[4];
            fixture.Set("player", player);
            bool[] joined = fixture.Get<bool[]>("playerJoined");
            joined[0] = joined[1] = true;
            object select = fixture.Get<object>("charSelect");
            var content = fixture.Game.Content;
            // The select object's type is never referenced directly, so its methods are looked up
            // by reflection on its runtime type and invoked with the shared player array and
            // content.
            void change(int p, int by) => select.GetType().GetMethod("changeSelection").Invoke(select, new object[] { p, by, content });
            void lockIn(int p) => select.GetType().GetMethod("lockInSelection").Invoke(select, new object[] { player, p, content });

            lockIn(0);                       // nothing chosen yet: no lock-in
            Assert.Null(player[0]);
            change(0, 1); change(0, 1);      // Mitz, then Black
            lockIn(0);
            Assert.IsType<Black>(player[0]);
            change(1, -1);                   // up from nothing wraps to the last entry
            // Player 1 has joined but has not locked in, so finalizing leaves gameMode at 2.
            fixture.Game.finalizeCharacterSelect();
            Assert.Equal(2, fixture.Get<int>("gameMode"));
            lockIn(1);
            // Wrapping up from the empty choice lands on Saffron, the last entry.
            Assert.IsType<Saffron>(player[1]);
            fixture.Game.finalizeCharacterSelect();
            // With both joined players locked in, finalizing moves to mode 3, loads room 0 and
            // places the locked-in player at its start point.
            Assert.Equal(3, fixture.Get<int>("gameMode"));
            Map room0 = fixture.Get<Map>("map");
            Assert.Equal(0, room0.MapNumber);
            Assert.Equal(new Vector2(room0.startX, room0.startY), player[1].position);
        }

        [Fact]
        public void HiddenEntryPutsMitzAloneInTheTestRoom()
        {
            fixture.Set("gameMode", 1);
            fixture.Set("player", new Character[4]);
            // Menu choice -2 is the hidden entry; it needs no character select and goes straight
            // to play.
            fixture.Call("checkMenu", -2);
            Character[] player = fixture.Get<Character[]>("player");
            Map map = fixture.Get<Map>("map");
            Assert.IsType<Mitz>(player[0]);
            Assert.Null(player[1]);
            Assert.IsType<TestMap>(map);
            Assert.Equal((3, 3, 1, 1), (map.enemy.Count, map.item.Count, map.destructible.Count, map.zone.Count));
            Assert.IsType<SlimeG>(map.enemy[0]);
            Assert.Equal(3, fixture.Get<int>("gameMode"));
        }

        [Theory]
        [InlineData(-1)] [InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(100)] [InlineData(100000)]
        public void EveryNumberedRoomBuildsWithItsStartInside(int number)
        {
            Map map = new Map(fixture.Game.Content).GetMap(number);
            // Rectangle.Contains excludes the bottom edge, so the point one pixel above the start
            // is tested, and a start lying exactly on the floor line still passes. Numbers such as
            // -1 and 100000 must also yield a room with a valid start.
            Assert.True(map.BG.location.Contains(new Point((int)map.startX, (int)map.startY - 1)));
        }

        [Fact]
        public void EveryExitLandsInsideTheRoomItLeadsTo()
        {
            var content = fixture.Game.Content;
            foreach (int number in new[] { 0, 1, 2, 3, 4, 5 })
                foreach (Zone z in new Map(content).GetMap(number).zone)
                {
                    Map next = new Map(content).GetMap(z.nextMap);
                    // Each exit's landing point must lie inside the target room, again checked one
                    // pixel up because the bottom edge is excluded.
                    Assert.True(next.BG.location.Contains(new Point(z.x, z.y - 1)), $"room {number} exit to {z.nextMap} lands at {z.x},{z.y}");
                    // A 50-by-80 box standing on the landing point must overlap no exit in the
                    // target room, so arriving does not at once trigger another exit.
                    Assert.DoesNotContain(next.zone.Cast<Zone>(), n => n.location.Intersects(new Rectangle(z.x - 25, z.y - 80, 50, 80)));
                }
        }
    }
}
