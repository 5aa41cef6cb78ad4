// Stand-in for Unity's 2D colliders: shapes kept as state, no physics simulation.
namespace UnityEngine
{
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }
    public class PolygonCollider2D : Collider2D { }
    public class Collision2D { }
}
