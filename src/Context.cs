using UnityEngine;

namespace TheKiwiCoder
{
    /// <summary>
    /// What the tree's nodes work on: the enemy and its transform.
    /// </summary>
    public class Context
    {
        public GameObject gameObject;
        public Transform transform;
        public Man man;
        public static Context CreateFromGameObject_Man(GameObject gameObject, Man man)
        {
            Context context = new Context();
            context.gameObject = gameObject;
            context.transform = gameObject.transform;
            context.man = man;
            return context;
        }
    }
    /// <summary>
    /// The package's action node, bound to this project's Context.
    /// </summary>
    public abstract class ActionNode : ActionNode<Context>
    {
    }
}
