/*
 * Builds a 2D view matrix that centres a followed player on screen at a zoom set by the mouse
 * wheel. UpdateCamera is the per-frame entry point. It first refreshes Bounds from the viewport
 * and rebuilds Transform and VisibleArea from the current Position and Zoom. Only then does it
 * apply wheel zoom and snap Position to the player. This call's zoom and movement therefore show
 * in Transform only on the next call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RolePlaying
{
    public class Camera
    {
        /// <summary>
        /// Wheel readings from this and the previous UpdateCamera call; their difference decides
        /// the zoom direction, and the first call compares against 0.
        /// </summary>
        private float currentMouseWheelValue;

        private float previousMouseWheelValue;

        /// <summary>
        /// Zoom after this and the previous call, compared only to log a change.
        /// </summary>
        private float currentZoom;

        private float previousZoom;

        public float Zoom
        {
            get;
            set;
        }

        public Vector2 Position
        {
            get;
            set;
        }

        public Rectangle Bounds
        {
            get;
            protected set;
        }

        public Rectangle VisibleArea
        {
            get;
            protected set;
        }

        public Matrix Transform
        {
            get;
            protected set;
        }

        public Camera(Viewport viewport)
        {
            Bounds = viewport.Bounds;
            Zoom = 2.0f;
            Position = Vector2.Zero;
        }

        /// <summary>
        /// Maps four screen-space points back into world space through the inverse of Transform and
        /// keeps the axis-aligned box around them, so VisibleArea is in world coordinates.
        /// </summary>
        private void UpdateVisibleArea()
        {
            Matrix inverseTransform = Matrix.Invert(Transform);

            Vector2 topLeft = Vector2.Transform(Vector2.Zero, inverseTransform);
            Vector2 topRight = Vector2.Transform(new Vector2(Bounds.X, 0.0f), inverseTransform);
            Vector2 bottomLeft = Vector2.Transform(new Vector2(0.0f, Bounds.Y), inverseTransform);
            Vector2 bottomRight = Vector2.Transform(new Vector2(Bounds.Width, Bounds.Height), inverseTransform);

            Vector2 min = new Vector2(
                MathHelper.Min(topLeft.X, MathHelper.Min(topRight.X, MathHelper.Min(bottomLeft.X, bottomRight.X))),
                MathHelper.Min(topLeft.Y, MathHelper.Min(topRight.Y, MathHelper.Min(bottomLeft.Y, bottomRight.Y))));
            Vector2 max = new Vector2(
                MathHelper.Max(topLeft.X, MathHelper.Max(topRight.X, MathHelper.Max(bottomLeft.X, bottomRight.X))),
                MathHelper.Max(topLeft.Y, MathHelper.Max(topRight.Y, MathHelper.Max(bottomLeft.Y, bottomRight.Y))));

            VisibleArea = new Rectangle((int)min.X, (int)min.Y, (int)(max.X - min.X), (int)(max.Y - min.Y));
        }

        /// <summary>
        /// Translate so Position becomes the origin, scale by Zoom, then move the origin to the
        /// viewport centre. Example: Position (100,50), Zoom 2, 800x600 viewport: world point
        /// (110,50) becomes (10,0), then (20,0), then (420,300).
        /// </summary>
        private void UpdateMatrix()
        {
            Transform = Matrix.CreateTranslation(new Vector3(-Position.X, -Position.Y, 0.0f)) *
                        Matrix.CreateScale(Zoom) *
                        Matrix.CreateTranslation(new Vector3(Bounds.Width * 0.5f, Bounds.Height * 0.5f, 0.0f));
            UpdateVisibleArea();
        }

        public void MoveCamera(Vector2 movePosition, Player _target)
        {
            Position = _target.Position;
        }

        /// <summary>
        /// Clamps after adding, so zoom set through this method stays between 1.5 and 2.0; e.g.
        /// 1.98 + 0.05 = 2.03 is cut back to 2.0.
        /// </summary>
        public void AdjustZoom(float zoomAmount)
        {
            Zoom += zoomAmount;

            if (Zoom < 1.5f)
            {
                Zoom = 1.5f;
            }

            if (Zoom > 2.0f)
            {
                Zoom = 2.0f;
            }
        }

        public void UpdateCamera(Viewport bounds, Player _player)
        {
            Bounds = bounds.Bounds;
            // Built before this call's zoom and movement changes, from the Bounds just read.
            UpdateMatrix();

            Vector2 cameraMovement = Vector2.Zero;
            int moveSpeed;

            // Speed band by zoom; at the constructor's zoom of 2.0 the first band gives 15.
            if (Zoom > 0.8f)
            {
                moveSpeed = 15;
            }
            else if (Zoom < 0.8f && Zoom >= 0.6f)
            {
                moveSpeed = 20;
            }
            else if (Zoom < 0.6f && Zoom > 0.35f)
            {
                moveSpeed = 25;
            }
            else if (Zoom <= 0.35f)
            {
                moveSpeed = 30;
            }
            else
            {
                moveSpeed = 10;
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Up))
            {
                cameraMovement.Y = -moveSpeed;
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Down))
            {
                cameraMovement.Y = moveSpeed;
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Left))
            {
                cameraMovement.X = -moveSpeed;
            }

            if (Keyboard.GetState().IsKeyDown(Keys.Right))
            {
                cameraMovement.X = moveSpeed;
            }

            // Any upward wheel change, however large, moves zoom by a single 0.05 step.
            previousMouseWheelValue = currentMouseWheelValue;
            currentMouseWheelValue = Mouse.GetState().ScrollWheelValue;

            if (currentMouseWheelValue > previousMouseWheelValue)
            {
                AdjustZoom(0.05f);
                Console.WriteLine(moveSpeed);
            }

            if (currentMouseWheelValue < previousMouseWheelValue)
            {
                AdjustZoom(-0.05f);
                Console.WriteLine(moveSpeed);
            }

            previousZoom = currentZoom;
            currentZoom = Zoom;

            if (previousZoom != currentZoom)
            {
                Console.WriteLine(currentZoom);
            }

            // Centres the camera on the player; the new Position reaches Transform at the next
            // UpdateMatrix.
            MoveCamera(cameraMovement, _player);
        }
    }
}
