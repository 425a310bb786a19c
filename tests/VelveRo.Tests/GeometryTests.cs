/*
 * Checks the Geometry line and circle helpers on small hand-worked shapes. It covers segment
 * length and its sign, segment-segment crossing with the hit point, and segment-rectangle overlap.
 * It also covers reusing one line after its end moves, and circle containment and bounds.
 */
using Geometry;
using Microsoft.Xna.Framework;
using Xunit;

namespace VelveRo.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void LineLengthIsSignedOnlyForHorizontalLines()
        {
            Assert.Equal(5f, new Line(Vector2.Zero, new Vector2(3, 4)).length(), 3);
            // A leftward horizontal line reports -4, while the vertical line below, drawn upward,
            // still reports +5.
            Assert.Equal(-4f, new Line(Vector2.Zero, new Vector2(-4, 0)).length());
            Assert.Equal(5f, new Line(new Vector2(0, 5), Vector2.Zero).length());
        }

        [Fact]
        public void LinesCrossOnlyWithinBothSegments()
        {
            Point hit = Point.Zero;
            Line diagonal = new Line(Vector2.Zero, new Vector2(10, 10));
            Assert.True(diagonal.Intersects(new Line(new Vector2(0, 10), new Vector2(10, 0)), ref hit));
            Assert.Equal(new Point(5, 5), hit);
            // The lines carrying these segments meet at (10, 10), which lies outside the second
            // segment's x range of 20 to 30, so no crossing is reported.
            Assert.False(diagonal.Intersects(new Line(new Vector2(20, 0), new Vector2(30, -10)), ref hit));
            // Parallel lines one unit apart never meet.
            Assert.False(diagonal.Intersects(new Line(new Vector2(0, 1), new Vector2(10, 11)), ref hit));
        }

        [Fact]
        public void LineMeetsRectangleOnlyWhereItPassesThrough()
        {
            Assert.True(new Line(Vector2.Zero, new Vector2(100, 100)).Intersects(new Rectangle(40, 40, 10, 10)));
            // Where y = x passes the box's x range of 60 to 80, its y is also 60 to 80, while the
            // box only spans y 10 to 30.
            Assert.False(new Line(Vector2.Zero, new Vector2(100, 100)).Intersects(new Rectangle(60, 10, 20, 20)));
            // Vertical and horizontal lines drawn from high to low coordinates must still be
            // found.
            Assert.True(new Line(new Vector2(5, 50), new Vector2(5, 0)).Intersects(new Rectangle(0, 10, 10, 10)));
            Assert.True(new Line(new Vector2(50, 5), new Vector2(0, 5)).Intersects(new Rectangle(10, 0, 10, 10)));
        }

        [Fact]
        public void ReusedLineTestsAShallowCrossingAfterASteepOne()
        {
            // SW_Game moves its one debug line every frame and tests it again.
            Line line = new Line(Vector2.Zero, new Vector2(1, 100));
            Assert.True(line.Intersects(new Rectangle(0, 40, 2, 10)));
            line.endPt = new Vector2(100, 1);
            Assert.True(line.Intersects(new Rectangle(40, 0, 20, 2)));
        }

        [Fact]
        public void CircleContainsPointsWithinItsRadius()
        {
            Circle circle = new Circle(new Vector2(10, 10), 5);
            Assert.True(circle.Contains(new Point(13, 13)));
            // (13, 13) is about 4.24 from the centre and inside; (14, 14) is about 5.66 away and
            // outside.
            Assert.False(circle.Contains(new Point(14, 14)));
            Assert.True(circle.Contains(new Vector2(10, 14.5f)));
            // The bounds are the square around the circle: the centre minus the radius, with a
            // width of twice the radius.
            Assert.Equal(new Rectangle(5, 5, 10, 10), circle.location());
        }
    }
}
