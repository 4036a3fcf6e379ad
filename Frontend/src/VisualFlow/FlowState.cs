/*
 * Data describing one state of the visual flow, giving its id, its view type and the transitions
 * it allows to other states.
 */
namespace Frontend.VisualFlow
{
    using System;

    public class FlowState
    {
        public string Id { get; set; }

        public Type ViewType { get; set; }

        public FlowTransitionData[] Transitions { get; set; }
    }

    public class FlowTransitionData
    {
        /// <summary>
        /// Because args is declared with params, it can be omitted, and Args is then an empty
        /// array.
        /// </summary>
        public FlowTransitionData(StateTransition transitionId, string targetStateId, params object[] args)
        {
            TransitionId = transitionId;
            TargetStateId = targetStateId;
            Args = args;
        }

        public StateTransition TransitionId { get; set; }

        public string TargetStateId { get; set; }

        public object[] Args { get; set; }
    }
}
