/*
 * Plays short scenes on the shared game by calling SW_Game's per-frame steps directly, in the
 * order Update runs them. It then checks where players, enemies, bullets, rooms and the camera end
 * up. StartIn puts up to four players into a room under a mode, and StartLanded then lets them
 * settle for 60 frames. Frame advances one update, and Type feeds combo keys. The game's private
 * fields are read and written through the fixture, so each scene first resets the player array,
 * mode, ally damage and game-over timer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using VelveRo;
using Xunit;

namespace VelveRo.Tests
{
    /// <summary>The play jobs, run through SW_Game's own per-frame steps on the shared game.</summary>
    [Collection("Game")]
    public class PlayTests
    {
        readonly GameFixture fixture;
        public PlayTests(GameFixture fixture) { this.fixture = fixture; }

        Character[] StartIn(int room, int mode, params Character[] players)
        {
            // The game always holds four slots; unused ones stay null, and the given players fill
            // them from slot 0.
            Character[] slots = new Character[4];
            players.CopyTo(slots, 0);
            fixture.Set("player", slots);
            fixture.Set("gameMode", mode);
            // Ally damage is on only in mode 4, the versus mode the arena test reaches.
            fixture.Set("allyDamage", mode == 4);
            // An earlier test on the shared game may have left a game-over countdown running, and
            // zeroing it keeps that countdown from ending this scene.
            fixture.Set("gameOverTime", 0);
            // The fields are set first so the room is loaded for this scene's players and mode.
            fixture.Game.loadMap(room);
            return slots;
        }
        /// <summary>Starts a campaign room and lets the players fall onto its floor.</summary>
        Character[] StartLanded(int room, params Character[] players)
        {
            Character[] slots = StartIn(room, 3, players);
            // Sixty frames give players placed at the start time to fall onto the floor before the
            // scene acts.
            Frames(slots, 60);
            return slots;
        }
        Map CurrentMap => fixture.Get<Map>("map");

        /// <summary>One simulated update of the world, in the order SW_Game.Update runs it.</summary>
        void Frame(Character[] player)
        {
            SW_Game g = fixture.Game;
            // These checks run before the map and the players act, so they see the positions left
            // by the previous frame.
            g.CheckBlock(); g.checkHazards(); g.checkZones(); g.checkAttacks(); g.checkAttacks(0); g.checkItems(); g.updateCamera();
            CurrentMap.act(player); g.checkGameStatus(); g.AI(); g.checkEnemies();
            // The player array is read again from the game because a step earlier in the frame can
            // clear it, as the game-over test shows. The mode and the ally flag are read fresh for
            // the same reason.
            foreach (Character p in fixture.Get<Character[]>("player"))
                if (p != null) p.act(fixture.Get<int>("gameMode"), fixture.Get<bool>("allyDamage"), CurrentMap.block, fixture.Get<ArrayList>("bullet"), fixture.Get<List<attackArea>>("attack"),
                    CurrentMap.destructible, fixture.Get<ArrayList>("mirage"), fixture.Get<ArrayList>("effect"), new[] { fixture.Game.Content.Load<Texture2D>(@"Art\Props\Star1") }, false, CurrentMap, player, 0f);
            // Bullets are checked and moved last, after every player has had the chance to fire
            // this frame.
            g.checkBullets(); g.moveBullets();
        }
        void Frames(Character[] player, int n) { for (int i = 0; i < n; i++) Frame(player); }
        /// <summary>
        /// Keys go into the handler one at a time, then whatever combo the whole typed string
        /// matches is run.
        /// </summary>
        void Type(Character c, string keys) { foreach (char k in keys) c.comboHandler.add(k); c.comboHandler.doCombo(c.comboHandler.checkCombo(c.comboHandler.comboString)); }

        [Fact]
        public void CampaignExitsLandOnTheNextRoomsFloorAndTheCameraFollows()
        {
            Character[] player = StartIn(0, 3, new Mitz(fixture.Game.Content));
            Frames(player, 120);
            Destructible door = (Destructible)CurrentMap.destructible[0];
            // Dealing the door its full remaining health breaks it at once.
            door.damHealth(door.health);
            Zone exit = (Zone)CurrentMap.zone[0];
            // Standing at the bottom centre of the exit zone puts the player inside it, and the
            // next frame switches to room 1.
            player[0].position = new Vector2(exit.location.Center.X, exit.location.Bottom);
            Frame(player);
            Assert.Equal(1, CurrentMap.MapNumber);
            Frames(player, 30);
            // After 30 frames the player rests on the ground at room 1's landing point (50, 430).
            Assert.Equal(new Vector2(50, 430), player[0].position);
            Assert.True(player[0].isLanded);
            for (int i = 0; i < 200; i++) { player[0].moveRight(); Frame(player); }
            fixture.Game.updateCamera();
            Rectangle view = fixture.Get<Rectangle>("viewportRect");
            // The camera centres on the player horizontally; for example, with an 800-wide view
            // and the player at x=900, the view starts at 500.
            Assert.Equal((int)player[0].position.X - view.Width / 2, view.X);
        }

        [Fact]
        public void VersusOpensTheArenaWithAllyDamage()
        {
            StartIn(-2, 1);
            // Room -2 under mode 1 is the menu, and menu choice 2 turns on ally damage.
            fixture.Call("checkMenu", 2);
            Assert.True(fixture.Get<bool>("allyDamage"));
            Character[] player = fixture.Get<Character[]>("player");
            player[0] = new Saffron(fixture.Game.Content);
            fixture.Game.finalizeCharacterSelect();
            Assert.IsType<BattMap1>(CurrentMap);
            // Finalizing from the versus menu opens the BattMap1 arena in mode 4.
            Assert.Equal(4, fixture.Get<int>("gameMode"));
            player[1] = new Mitz(fixture.Game.Content) { position = new Vector2(700, 600) };
            player[0].position = new Vector2(400, 600);
            Frames(player, 60);
            // The bullet belongs to player 0 and heads east from just above-left of player 1, so
            // it lands only because allyDamage is on. Mitz starts at 200 health, so the check
            // below expects a loss of 12.
            fixture.Get<ArrayList>("bullet").Add(new RAttack(player[1].position.X - 30, player[1].position.Y - 30, 'E', 8, player[1].image, 12, 0, 0, 0, player[0]));
            Frames(player, 5);
            Assert.Equal(188f, player[1].health);
        }

        [Fact]
        public void GameOverFadesBackToTheTitle()
        {
            Character[] player = StartIn(0, 3, new Mitz(fixture.Game.Content));
            // Damage far beyond the 200 health kills the player at once.
            player[0].damHealth(1000);
            Frames(player, 300);
            Assert.Equal(3, fixture.Get<int>("gameMode"));
            Frames(player, 215);
            // The game-over fade is still running after 300 frames and has finished by 515. By
            // then the mode is back at 1, every slot is empty and menu room -2 is loaded.
            Assert.Equal(1, fixture.Get<int>("gameMode"));
            Assert.All(fixture.Get<Character[]>("player"), Assert.Null);
            Assert.Equal(-2, CurrentMap.MapNumber);
        }

        [Fact]
        public void TypedCombosStartTheirAbilitiesAndSpendMana()
        {
            var content = fixture.Game.Content;
            Character mitz = new Mitz(content);
            Character[] player = StartLanded(100, mitz);
            Type(mitz, "dfa");                       // move
            // Mana drops to 180 as soon as the combo is typed, before any frame runs.
            Assert.Equal(180f, mitz.mana, 1);
            Frame(player);
            // The move combo sets a horizontal speed of 14 within one frame, and the 50 frames
            // after it let the move finish.
            Assert.Equal(14f, mitz.velocity.X);
            Frames(player, 50);
            Type(mitz, "ffa");                       // range: shots on frames 2 and 3
            Frames(player, 16);
            Assert.Equal(2, fixture.Get<ArrayList>("bullet").Count);
            Frames(player, 60);
            Type(mitz, "ffa");
            // After the second "ffa" is typed, the handler's typed string is empty.
            Assert.Equal(0, mitz.comboHandler.comboString.Length);

            Character black = new Black(content);
            player = StartLanded(100, black);
            Type(black, "dfa");                      // close
            Frame(player);
            // Black's "dfa" is a close combo: after one frame an attack area exists and combo 0 is
            // active, and it has ended within 20 more frames.
            Assert.NotEmpty(fixture.Get<List<attackArea>>("attack"));
            Assert.Contains(0, black.activeCombo);
            Frames(player, 20);
            Assert.Empty(black.activeCombo);
        }

        [Fact]
        public void MitzActionKeysFireAndShield()
        {
            Character mitz = new Mitz(fixture.Game.Content);
            Character[] player = StartLanded(100, mitz);
            mitz.ActionKeyOnePress();
            // Holding the first action key fires repeatedly; 30 held frames give at least two
            // bullets.
            for (int i = 0; i < 30; i++) { mitz.ActionKeyHold(fixture.Get<ArrayList>("bullet"), null, null); Frame(player); }
            Assert.True(fixture.Get<ArrayList>("bullet").Count >= 2);
            mitz.ActionKeyRelease();
            Assert.Empty(mitz.activeCombo);
            // spawnBullet is sampled 50 times so the random spread shows in the bullets'
            // rotations.
            float[] angles = Enumerable.Range(0, 50).Select(_ => ((RangedAction)mitz.defaultAction[0]).spawnBullet().rotation).ToArray();
            Assert.True(angles.Min() < 0 && angles.Max() > 0 && angles.Max() <= MathHelper.ToRadians(2));   // spread 4 scatters both ways

            Character slime = new SlimeG(fixture.Game.Content);
            mitz.SecondActionKeyOnePress();
            // The second key is held for 61 calls so the shield is up before the hit.
            for (int i = 0; i < 61; i++) mitz.SecondActionKeyHold(null, null, null);
            float mana = mitz.mana;
            mitz.damHealth(10);
            mitz.OnHit(new Attack(10, 0, 0, 0), slime);
            // With the shield up, health is back at 200 and mana is 10 lower, and the slime that
            // hit is left at 15 health.
            Assert.Equal((200f, mana - 10, 15f), (mitz.health, mitz.mana, slime.health));
            mitz.SecondActionKeyRelease();

            mitz.mana = 1;                           // the burst ends on low mana while the key stays held
            mitz.SecondActionKeyOnePress();
            for (int i = 0; i < 10; i++) mitz.SecondActionKeyHold(null, null, null);
            Assert.Equal(1f, mitz.mana);
            mitz.SecondActionKeyRelease();
        }

        [Fact]
        public void BlackTransformsIntoBlackAltAndBack()
        {
            Character black = new Black(fixture.Game.Content);
            Character[] player = StartLanded(0, black);
            foreach (System.Type form in new[] { typeof(BlackAlt), typeof(Black) })
            {
                player[0].animFrame = 0;             // idle on its first frame, timer still running
                player[0].animTimer = 3;
                // Typing "bdb" before the action key transforms the character. After 40 frames it
                // must be the other form, and the loop's second pass transforms it back.
                player[0].comboHandler.comboString = "bdb";
                player[0].ActionKeyOnePress();
                Frames(player, 40);
                Assert.IsType(form, player[0]);
            }
        }

        [Fact]
        public void JumpsDoubleJumpsCrouchesAndDropsThroughPlatforms()
        {
            var content = fixture.Game.Content;
            Character mitz = new Mitz(content), soldier = new IWSoldier_Jungle(content);
            Character[] player = StartIn(0, 3, mitz, soldier);
            mitz.position.X = 60;
            // Placed at x=60 in room 0, Mitz lands on a block that allows dropping through.
            Frames(player, 90);
            Block box = mitz.currBlock;
            Assert.True(box.canDropThrough && mitz.canDropThrough());
            mitz.dropthrough();
            Frames(player, 60);
            // After dropping, Mitz is below the block's top and standing on a different block.
            Assert.True(mitz.position.Y > box.location().Top && mitz.currBlock != box);

            foreach (Character c in player.Take(2))
            {
                // The second jump comes 10 frames after the first, while the character is still in
                // the air.
                c.jump(); Frames(player, 10); c.jump();
                // A character that can double-jump must get its full upward speed of jumpSpeed
                // back from the second jump.
                Assert.Equal(c.canDoubleJump ? -c.jumpSpeed : c.velocity.Y, c.velocity.Y);
                Frames(player, 120);
                // Each character lands again within 120 frames.
                Assert.True(c.isLanded);
            }
            mitz.crouch();
            Assert.True(mitz.isCrouch);
            mitz.moveRight();
            float x = mitz.position.X;
            Frame(player);
            // A crouching character does not move horizontally, even after moveRight.
            Assert.Equal(x, mitz.position.X);
        }

        [Fact]
        public void MeleeAndRangedAttacksHitEnemiesAndEarnXp()
        {
            var content = fixture.Game.Content;
            Character nodachi = new Nodachi(content);
            Character[] player = StartLanded(100, nodachi);
            // The slime is on the enemy team, 40 px in front of Nodachi, and stunned so it stays
            // put while the swing lands.
            Character slime = new SlimeG(content) { teamNumber = 2, position = nodachi.position + new Vector2(40, 0) };
            CurrentMap.enemy.Add(slime);
            slime.stun(100);
            nodachi.attack();
            Frames(player, 12);
            // Within 12 frames the swing has hurt the slime and earned Nodachi xp.
            Assert.True(slime.health < slime.maxHealth);
            Assert.True(nodachi.xpEarned > 0);

            Frames(player, 30);
            nodachi.facing = 'W';
            nodachi.atk[0].xMovement = 3;            // a lunging attack goes the way it faces
            float x = nodachi.position.X;
            nodachi.attack();
            Frames(player, 3);
            Assert.True(nodachi.position.X < x);

            Character mitz = new Mitz(content);
            player = StartLanded(100, mitz, new Saffron(content));
            player[1].position = mitz.position + new Vector2(100, 0);
            slime = new SlimeG(content) { teamNumber = 2, range = 0, position = mitz.position + new Vector2(200, 0) };
            CurrentMap.enemy.Add(slime);
            mitz.crouch();
            // A crouched Mitz fires for 30 frames past Saffron, 100 px ahead, toward the slime 200
            // px ahead.
            for (int i = 0; i < 30; i++) { mitz.attack(); Frame(player); }
            Assert.Equal(player[1].maxHealth, player[1].health);     // allies are passed in the campaign
            Assert.True(slime.health < slime.maxHealth);
        }

        [Fact]
        public void HazardsHurtAndMedKitsHealOnce()
        {
            Character mitz = new Mitz(fixture.Game.Content);
            // Room -1 supplies a hazard and med kits; its enemies are cleared so only the hazard
            // can hurt.
            Character[] player = StartIn(-1, 3, mitz);
            CurrentMap.enemy.Clear();
            Hazard arc = (Hazard)CurrentMap.hazard[0];
            mitz.position = new Vector2(arc.location.Center.X, arc.location.Bottom);
            fixture.Game.checkHazards();
            // One touch costs 10 of the 200 health and gives 10 frames of invulnerability, so a
            // second check right away does no harm.
            Assert.Equal(190f, mitz.health);
            Assert.Equal(10, mitz.invulTime);
            fixture.Game.checkHazards();
            Assert.Equal(190f, mitz.health);

            Item medKit = (Item)CurrentMap.item[0];
            int items = CurrentMap.item.Count;
            // A point 20 px below the kit's position counts as touching it.
            mitz.position = medKit.obj.position + new Vector2(0, 20);
            fixture.Game.checkItems();
            // The kit heals Mitz back to 200 and is removed from the room.
            Assert.Equal(200f, mitz.health);
            Assert.Equal(items - 1, CurrentMap.item.Count);
            Item next = (Item)CurrentMap.item[0];
            mitz.position = next.obj.position + new Vector2(0, 20);
            fixture.Game.checkItems();
            Assert.Equal(items - 1, CurrentMap.item.Count);       // full health: the kit stays
        }

        [Fact]
        public void MoveAreasScaleOnlyThePlayersInside()
        {
            Character mitz = new Mitz(fixture.Game.Content);
            Character[] player = StartLanded(100, mitz);
            // The move area starts 300 px right of Mitz, covers a tall strip and has a velocity
            // factor of 0.5.
            CurrentMap.area.Add(new Area("move", new Rectangle((int)mitz.position.X + 300, 0, 100, 5000), 0.5f, 1f));
            mitz.velocity.X = 4;
            CurrentMap.act(player);
            Assert.Equal(4f, mitz.velocity.X);
            mitz.position.X += 320;
            CurrentMap.act(player);
            // Inside the area the factor halves the speed from 4 to 2; outside it, the speed
            // stayed at 4.
            Assert.Equal(2f, mitz.velocity.X);
        }

        [Fact]
        public void BulletsBreakDoorsThenTheWayIsOpen()
        {
            Character mitz = new Mitz(fixture.Game.Content);
            Character[] player = StartIn(0, 3, mitz);
            Destructible door = (Destructible)CurrentMap.destructible[0];
            ArrayList bullet = fixture.Get<ArrayList>("bullet");
            for (int shot = 0; shot < 9; shot++)
            {
                // Each bullet starts 5 px left of the door at its middle height and flies east,
                // owned by Mitz.
                bullet.Add(new RAttack(door.location.X - 5, door.location.Center.Y, 'E', 8, door.image, 12, 0, 0, 0, mitz));
                Frames(player, 3);
            }
            // Nine hits, three frames apart, bring the door's health to 0.
            Assert.Equal(0f, door.health);
            mitz.position = new Vector2(door.location.X - 40, door.location.Bottom);
            for (int i = 0; i < 30; i++) { mitz.moveRight(); Frame(player); }
            // With the door gone, walking right from 40 px before it reaches the exit to room 1
            // within 30 frames.
            Assert.Equal(1, CurrentMap.MapNumber);
        }

        [Fact]
        public void StunKnockbackDeathXpAndLevelUp()
        {
            var content = fixture.Game.Content;
            Character saffron = new Saffron(content);
            Character[] player = StartLanded(100, saffron);
            float x = saffron.position.X;
            saffron.stun(20);
            saffron.knockback(30f, 'E');
            Frames(player, 10);
            // A knockback of 30 to the east moves Saffron 30 px within 10 frames, and the stun
            // image shows while she is stunned.
            Assert.Equal(x + 30, saffron.position.X, 1);
            Assert.True(saffron.stunTime > 0);
            Assert.Equal(saffron.StunE[0], saffron.image);
            Frames(player, 15);
            // The 20-frame stun is over by frame 25.
            Assert.Equal(0, saffron.stunTime);

            saffron.xpEarned = 99;
            saffron.gainXP(20, 1);
            Frame(player);
            // Xp of 99 plus the gain crosses the first threshold, giving level 2 and a next
            // threshold of 200.
            Assert.Equal((2, 200f), (saffron.charLevel, saffron.xpNeeded));

            saffron.damHealth(1000);
            Frame(player);
            // The death is seen on the first frame after the damage.
            Assert.True(saffron.isDead);
        }

        [Fact]
        public void EnemiesChaseAttackAndAreRemovedAfterDying()
        {
            var content = fixture.Game.Content;
            Character mitz = new Mitz(content);
            Character[] player = StartLanded(100, mitz);
            CurrentMap.enemy.Clear();
            Character slime = new SlimeG(content) { teamNumber = 2, position = mitz.position + new Vector2(500, -200) };
            CurrentMap.enemy.Add(slime);
            Frames(player, 60);
            // Within 60 frames the slime, placed 500 px right of Mitz and 200 px above, has closed
            // at least 20 px and turned west toward Mitz.
            Assert.True(slime.position.X < mitz.position.X + 480);
            Assert.Equal('W', slime.facing);
            Frames(player, 200);
            // After 200 more frames it has reached Mitz and hurt it.
            Assert.True(mitz.health < mitz.maxHealth);

            Character rival = new SlimeG(content) { teamNumber = 3, position = slime.position + new Vector2(300, 0) };
            CurrentMap.enemy.Add(rival);
            // AI is called with empty player slots, so its only possible target is the team-3
            // rival 300 px east.
            slime.AI(new Character[4], CurrentMap, CurrentMap.block, CurrentMap.destructible, CurrentMap.hazard);
            Assert.Equal('E', slime.facing);         // no player to target: the other team's enemy is chosen
            CurrentMap.enemy.Remove(rival);

            slime.damHealth(1000);
            Frames(player, 200);
            Assert.Contains(slime, CurrentMap.enemy.Cast<Character>());
            Frames(player, 50);
            // A dead enemy stays in the list for at least 200 frames and is gone by 250.
            Assert.DoesNotContain(slime, CurrentMap.enemy.Cast<Character>());
        }

        [Fact]
        public void PauseStopsTheWorldAndTheFrameRateCounterCountsDraws()
        {
            Character mitz = new Mitz(fixture.Game.Content);
            Character[] player = StartIn(100, 3, mitz);
            mitz.velocity.Y = 5;
            var update = typeof(SW_Game).GetMethod("Update", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            fixture.Set("isPaused", true);
            update.Invoke(fixture.Game, new object[] { new GameTime() });
            // A paused Update leaves Mitz at room 100's start point despite its downward speed;
            // after the unpaused Update it has fallen.
            Assert.Equal(new Vector2(400, 1750), mitz.position);
            fixture.Set("isPaused", false);
            update.Invoke(fixture.Game, new object[] { new GameTime() });
            Assert.True(mitz.position.Y > 1750);

            FrameRateCounter counter = fixture.Game.Components.OfType<FrameRateCounter>().Single();
            GameTime second = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(1.5));
            // Each Update reports 1.5 s elapsed, which is more than a second, so the 42 draws made
            // between the two Updates become the published rate.
            counter.Update(second);
            for (int i = 0; i < 42; i++) counter.Draw(new GameTime());
            counter.Update(second);
            Assert.Equal(42, counter.frameRate);
        }

        [Fact]
        public void DebugOverlayDrawsEveryFormMidAttack()
        {
            var content = fixture.Game.Content;
            var draw = typeof(SW_Game).GetMethod("Draw", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            fixture.Game.debug = true;
            try
            {
                // Every playable form, plus a clone of Nodachi, is drawn mid-attack and mid-fall
                // with the debug overlay on; the check passes if Draw does not throw.
                foreach (Character c in new Character[] { new Black(content), new BlackAlt(content), new Saffron(content), new Nodachi(content), new Mitz(content), new Nodachi(content).clone() })
                {
                    Character[] player = StartLanded(100, c);
                    c.attack();
                    c.isJump = true;
                    c.velocity.Y = 2;
                    draw.Invoke(fixture.Game, new object[] { new GameTime() });
                }
            }
            finally { fixture.Game.debug = false; }
        }
    }
}
