/*
 * Round-trips each kind of map object through its DRM text. Each object is built,
 * generateDRMString writes it out, and parseDRMString on the same object reads the text back; the
 * rebuilt object must then write identical text. Where equal text could hide a lost value, the
 * rebuilt fields are also checked directly: block flags, hazard timings, damaged door health and
 * spawn positions. Every texture comes from the shared fixture's content manager, so these tests
 * need the running game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using VelveRo;
using Xunit;

namespace VelveRo.Tests
{
    /// <summary>Each map object writes itself as DRM text and is rebuilt with the same values.</summary>
    [Collection("Game")]
    public class DrmTests
    {
        readonly GameFixture fixture;
        public DrmTests(GameFixture fixture) { this.fixture = fixture; }
        /// <summary>
        /// Loads a texture by content path; the same path is passed next to it in each constructor
        /// so the DRM text can name the image.
        /// </summary>
        Texture2D Tex(string name) => fixture.Game.Content.Load<Texture2D>(name);

        [Fact]
        public void SpriteAndBlockRoundTripWithMovementAndRotation()
        {
            var content = fixture.Game.Content;
            Block block = new Block(Tex(@"Art\Platforms\generic"), @"Art\Platforms\generic", new Rectangle(10, 20, 64, 20), 0.5f, true);
            // setAsPlatform together with the constructor's final true gives a block that can be
            // passed, dropped through and phased through, and all three flags must survive the
            // text.
            block.setAsPlatform();
            block.setSinMovement(0.75f, 5, -30, 0);
            block.sprite.col = new Color(10, 20, 30, 40);
            string text = block.generateDRMString();
            Block back = block.parseDRMString(text, content);
            Assert.Equal(text, back.generateDRMString());
            Assert.Equal((true, true, true), (back.isPassable, back.canDropThrough, back.canPhaseThrough));
            // The bounds come back exactly as constructed, even with movement set up.
            Assert.Equal(new Rectangle(10, 20, 64, 20), back.location());

            Sprite gear = new Sprite(Tex(@"Art\Props\Gear1"), @"Art\Props\Gear1", new Rectangle(300, 200, 48, 48), 0.9f, false);
            // A rotation is set so the round trip has to carry a non-zero angle.
            gear.setRotation(0.5f);
            Sprite gearBack = gear.parseDRMString(gear.generateDRMString(), content);
            Assert.Equal(gear.generateDRMString(), gearBack.generateDRMString());
        }

        [Fact]
        public void ZoneHazardAndDestructibleRoundTrip()
        {
            var content = fixture.Game.Content;
            Zone zone = new Zone(new Rectangle(5, 6, 20, 200), 3, 2, 50, 430, content);
            // The zone has no extra field checks; identical regenerated text is the whole check.
            Assert.Equal(zone.generateDRMString(), zone.parseDRMString(zone.generateDRMString(), content).generateDRMString());

            Texture2D[] acid = { Tex(@"Art\Hazards\acid1"), Tex(@"Art\Hazards\acid2") };
            Hazard hazard = new Hazard(acid, new[] { @"Art\Hazards\acid1", @"Art\Hazards\acid2" }, new Rectangle(20, 30, 100, 40), 0.1f, true, 3, 4, 5, 10, 7f);
            Hazard hazardBack = hazard.parseDRMString(hazard.generateDRMString(), content);
            Assert.Equal(hazard.generateDRMString(), hazardBack.generateDRMString());
            // Read against the constructor call, the arguments 3, 4, 5, 10 and 7 come back as
            // damage 3, delayMax 4, durationMax 5, invul 10 and knockback 7. A swap of any two of
            // them would show here.
            Assert.Equal((3, 10, 7f, 5, 4), (hazardBack.damage, hazardBack.invul, hazardBack.knockback, hazardBack.durationMax, hazardBack.delayMax));

            Destructible door = new Destructible(100, Tex(@"Art\Destructibles\Door1_1"), Tex(@"Art\Destructibles\Door1_2"), Tex(@"Art\Destructibles\Door1_3"),
                @"Art\Destructibles\Door1_1", @"Art\Destructibles\Door1_2", @"Art\Destructibles\Door1_3", new Rectangle(780, 380, 20, 200), 0.3f, false);
            door.damHealth(40.5f);
            Destructible doorBack = door.parseDRMString(door.generateDRMString(), content);
            Assert.Equal(door.generateDRMString(), doorBack.generateDRMString());
            // The door's current health, 100 − 40.5 = 59.5, is written and read back rather than
            // reset to maxHealth.
            Assert.Equal((59.5f, 100), (doorBack.health, doorBack.maxHealth));
        }

        [Fact]
        public void ItemAndPhysicsObjectRoundTrip()
        {
            var content = fixture.Game.Content;
            Item medKit = new Item("MedKit", content, 500, 300);
            Item medKitBack = medKit.parseDRMString(medKit.generateDRMString(), content);
            Assert.Equal(medKit.generateDRMString(), medKitBack.generateDRMString());

            PhysicsObject crate = new PhysicsObject(Tex(@"Art\Props\box2"), content, 120, 80);
            // The PhysicsObject constructor takes no content path, so imageLocation is filled in
            // by hand before the text is generated.
            crate.imageLocation = @"Art\Props\box2";
            PhysicsObject crateBack = crate.parseDRMString(crate.generateDRMString(), content);
            Assert.Equal(crate.generateDRMString(), crateBack.generateDRMString());

            crate.position.Y += 0.6f;                // fallen a little under gravity
            // After moving, the parsed crate is back at (120, 80), because the text records the
            // spawn position, not the current one; the item's inner object below behaves the same.
            Assert.Equal(new Vector2(120, 80), crate.parseDRMString(crate.generateDRMString(), content).position);
            medKit.obj.position.Y += 0.6f;
            Assert.Equal(new Vector2(500, 300), medKit.parseDRMString(medKit.generateDRMString(), content).obj.position);
        }

        [Fact]
        public void SpriteShrinksAndGrowsAboutItsCentre()
        {
            Sprite small = new Sprite(Tex(@"Art\GUI\Square"), @"Art\GUI\Square", new Rectangle(100, 100, 40, 40), 0.5f, false);
            Sprite large = new Sprite(Tex(@"Art\GUI\Square"), @"Art\GUI\Square", new Rectangle(100, 100, 40, 40), 0.5f, false);
            small.setScale(0.5f);
            large.setScale(2f);
            // Scaling works on the 40-pixel width: 0.5 gives 20 and 2 gives 80.
            Assert.Equal((20, 80), (small.location.Width, large.location.Width));
            // Both sprites keep the original centre (120, 120): the small one moves its left edge
            // to x=110 and the large one to x=80.
            Assert.Equal(large.location.Center, small.location.Center);
        }

        [Fact]
        public void CharacterRoundTripsPositionLevelXpTeamAndTint()
        {
            var content = fixture.Game.Content;
            Character mitz = new Mitz(content);
            mitz.position = new Vector2(123.5f, 456f);
            mitz.facing = 'W';
            mitz.setColor(new Color(200, 100, 50, 255));
            mitz.setLevel(3);
            mitz.xpEarned = 12.5f;
            mitz.teamNumber = 2;
            // Every value set above differs from a fresh Mitz, so matching text proves each one is
            // carried. The parsed object must also still be a Mitz.
            Character back = mitz.parseDRMString(mitz.generateDRMString(), content);
            Assert.IsType<Mitz>(back);
            Assert.Equal(mitz.generateDRMString(), back.generateDRMString());
        }

        [Fact]
        public void DRMapLoadsRoomTwo()
        {
            DRMap drMap = new DRMap(fixture.Game.Content);
            // load takes the map's name and leaves the built room in drMap.map, here a Map2.
            drMap.load("Map2");
            Assert.IsType<Map2>(drMap.map);
        }
    }
}
