// Survival editor: where a screen point's ray meets the ground, if it does.
using UnityEngine;

namespace SurvivalEditor {
    public struct ResultFindPosition {
        public bool isImpact;
        public Vector3 impact;
    }
}
