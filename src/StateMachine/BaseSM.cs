using UnityEngine;

namespace StateMachine {
  public interface IStateMachine { 
    // expose publicly in SM component
    MonoBehaviour Component { get; }
    StateMapping CurrentStateMap { get; }
    bool IsInTransition { get; }

  }


  // allow overriding transitions: SM impacted in update or next state impacted in update
  public enum StateTransition { Safe, Overwrite }

}
