#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace VelveRo
{
    /// <summary>
    /// Encapsulates the 2d camera transformation and exposes properties
    /// and methods to control the camera position.
    /// </summary>
    public class Camera2d
    {
        /// <summary>
        /// Current transformation matrix.
        /// </summary>
        public Matrix transform;

        /// <summary>
        /// Current position.
        /// </summary>
        public Vector2 position;

        /// <summary>
        /// Current rotation.
        /// </summary>
        protected float rotation;

        /// <summary>
        /// Current zoom.
        /// </summary>
        public float zoom = 1.0f;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Camera2d()
        {
            zoom = 1.0f;
            rotation = 0.0f;
            position = Vector2.Zero;
        }

        /// <summary>
        /// Sets the camera zoom.
        /// </summary>
        /// <param name="z">Value of the zoom.</param>
        public void setZoom(float z)
        {
            zoom = z;
            // Zoom is clamped to at least 0.1, so the scale never reaches zero or goes negative
            // and flips the view.
            if (zoom < 0.1f) zoom = 0.1f;
        }

        /// <summary>
        /// Moves the camera position.
        /// </summary>
        /// <param name="amount">The value to displace the camera by.</param>
        public void Move(Vector2 amount)
        {
            position += amount;
        }

        /// <summary>
        /// Gets the camera position.
        /// </summary>
        /// <returns>The camera position.</returns>
        public Vector2 Position()
        {
            return position;
        }

        /// <summary>
        /// Sets the camera position.
        /// </summary>
        /// <param name="newPos">The new camera position.</param>
        public void setPosition(Vector2 newPos)
        {
            position = newPos;
        }

        /// <summary>
        /// Gets the transformation matrix based on the camera position, rotation
        /// and zoom.
        /// </summary>
        /// <param name="graphicsDevice">The GraphicsDevice.</param>
        /// <returns>The transformation matrix.</returns>
        public Matrix getTransformation(GraphicsDevice graphicsDevice)
        {
            // The order matters. Moving position to the origin first makes rotation and zoom pivot
            // around it, and the final translation puts it at the viewport centre. For example, on
            // an 800x600 viewport at zoom 2 with position (100,50), world point (110,50) becomes
            // (10,0), then (20,0), then screen point (420,300). The result is also stored in
            // transform.
            transform =
              Matrix.CreateTranslation(new Vector3(-position.X, -position.Y, 0)) *
              Matrix.CreateRotationZ(rotation) *
              Matrix.CreateScale(new Vector3(zoom, zoom, 0)) *
              Matrix.CreateTranslation(new Vector3(graphicsDevice.Viewport.Width * 0.5f, graphicsDevice.Viewport.Height * 0.5f, 0));
            return transform;
        }
    }
}
