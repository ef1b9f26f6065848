// Stand-in for TheKiwiCoder's behaviour tree: BehaviourTree, Node and ActionNode, with a
// SequencerNode, the plainest way for scene data to chain nodes in order. A tree whose root has
// finished starts over on its next Update. The context type is the project's own (its Context).
using System.Collections.Generic;
using UnityEngine;

namespace TheKiwiCoder
{
    public abstract class Node : ScriptableObject
    {
        public enum State { Running, Failure, Success }
        public bool started;

        public State Update()
        {
            if (!started) { OnStart(); started = true; }
            State state = OnUpdate();
            if (state != State.Running) { OnStop(); started = false; }
            return state;
        }
        public virtual Node Clone() => (Node)MemberwiseClone();
        internal virtual void Bind(object context) { }
        protected abstract void OnStart();
        protected abstract void OnStop();
        protected abstract State OnUpdate();
    }

    public abstract class ActionNode<TContext> : Node
    {
        public TContext context;
        internal override void Bind(object context) { this.context = (TContext)context; }
    }

    /// <summary>Runs its children in order: fails with the first that fails, succeeds when all have.</summary>
    public class SequencerNode : Node
    {
        public List<Node> children = new List<Node>();
        int current;
        public override Node Clone()
        {
            SequencerNode node = (SequencerNode)MemberwiseClone();
            node.children = children.ConvertAll(c => c.Clone());
            return node;
        }
        internal override void Bind(object context) { foreach (Node child in children) child.Bind(context); }
        protected override void OnStart() { current = 0; }
        protected override void OnStop() { }
        protected override State OnUpdate()
        {
            State childState = children[current].Update();
            if (childState != State.Success) return childState;
            return ++current == children.Count ? State.Success : State.Running;
        }
    }

    public class BehaviourTree : ScriptableObject
    {
        public Node rootNode;
        public Node.State Update() => rootNode.Update();
        public BehaviourTree Clone()
        {
            BehaviourTree tree = (BehaviourTree)MemberwiseClone();
            tree.rootNode = rootNode.Clone();
            return tree;
        }
        public void Bind(object context) { rootNode.Bind(context); }
    }
}
