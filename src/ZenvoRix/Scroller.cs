using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Inertial scrolling of a content area behind a window, in whatever units its caller uses
    /// (world units or screen pixels): while touched the content follows the finger, once let go it
    /// glides on and slows down. The content never uncovers the window (a content smaller than the
    /// window stays inside it).
    /// </summary>
    public class Scroller
    {
        private readonly Bounds window;
        private readonly float maxSpeed;
        private readonly float deceleration;

        private Bounds content;
        private bool touching;
        private Vector2 lastPosition;
        private Vector2 velocity;

        /// <param name="windowBounds">The visible area.</param>
        /// <param name="contentBounds">The area that scrolls, where it starts.</param>
        /// <param name="maxSpeed">The fastest glide after release, in units per second.</param>
        /// <param name="deceleration">How fast the glide slows, in units per second per second.</param>
        public Scroller(Bounds windowBounds, Bounds contentBounds, float maxSpeed, float deceleration)
        {
            this.window = windowBounds;
            this.content = contentBounds;
            this.maxSpeed = maxSpeed;
            this.deceleration = deceleration;
        }

        /// <summary>
        /// A finger comes down at the position: the content stops and follows it from now on.
        /// </summary>
        public void DoTouch(Vector2 position)
        {
            this.touching = true;
            this.lastPosition = position;
            this.velocity = Vector2.zero;
        }

        /// <summary>
        /// The finger leaves: the content glides on with the finger's last speed.
        /// </summary>
        public void DoUntouch()
        {
            this.touching = false;
        }

        /// <summary>
        /// One frame: returns how far to move the content (the finger's move while touched, else the
        /// glide), held so that the window stays covered.
        /// </summary>
        public Vector2 DoUpdate(Vector2 position, float deltaTime)
        {
            Vector2 delta;
            if (this.touching)
            {
                delta = position - this.lastPosition;
                this.lastPosition = position;
                if (deltaTime > 0f)
                {
                    this.velocity = Vector3.ClampMagnitude(delta / deltaTime, this.maxSpeed);
                }
            }
            else
            {
                delta = this.velocity * deltaTime;
                this.velocity = Vector3.MoveTowards(this.velocity, Vector3.zero, this.deceleration * deltaTime);
            }

            delta.x = this.Hold(delta.x, this.window.min.x - this.content.min.x, this.window.max.x - this.content.max.x, ref this.velocity.x);
            delta.y = this.Hold(delta.y, this.window.min.y - this.content.min.y, this.window.max.y - this.content.max.y, ref this.velocity.y);
            this.content.center += (Vector3)delta;
            return delta;
        }

        /// <summary>
        /// Keeps a move on one axis between the two edge offsets; the glide on that axis stops at an
        /// edge.
        /// </summary>
        private float Hold(float move, float toLowEdge, float toHighEdge, ref float speed)
        {
            float held = Mathf.Clamp(move, Mathf.Min(toLowEdge, toHighEdge), Mathf.Max(toLowEdge, toHighEdge));
            if (held != move)
            {
                speed = 0f;
            }
            return held;
        }
    }
}
