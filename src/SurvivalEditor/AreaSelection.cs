/*
 * Draws a screen-space rectangle while the user drags and, on release, turns its two corners into
 * world points for WorldPlatform.SelectArea. InitSelect records the start, Update follows the
 * mouse while active, and EndSelect hides the rectangle and selects. Each corner is found by a
 * raycast from the main camera that must hit a WorldRegion. The corners are reordered so the first
 * holds the smaller x and z.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SurvivalEditor {
    public class AreaSelection : MonoBehaviour {
        public Canvas canvas;
        public bool active;
        public RectTransform area;
        public Vector2 positionStart;
        public Vector2 positionEnd;
        public WorldPlatform worldPlatform;
        public float distanceImpact = 200;

        private void Start() {
            area.gameObject.SetActive(false);
        }

        public void InitSelect() {
            active = true;

            positionEnd = positionStart = Input.mousePosition;
            UpdateArea();
        }

        public void EndSelect() {
            area.gameObject.SetActive(false);
            active = false;

            positionEnd = Input.mousePosition;

            SelectElements();
        }

        private void SelectElements() {
            ResultFindPosition imp1 = GetPositionWorld(positionStart);
            ResultFindPosition imp2 = GetPositionWorld(positionEnd);

            // If either corner hits no WorldRegion within distanceImpact, nothing is selected.
            if(!imp1.isImpact || !imp2.isImpact) {
                return;
            }

            Vector3[] res = RectificationImpact(imp1.impact, imp2.impact);

            worldPlatform.SelectArea(res[0], res[1]);
        }

        /// <summary>
        /// Example: s=(5,0,1), d=(2,0,4) is the third case; swapping z gives s=(5,0,4), d=(2,0,1),
        /// and d is returned first as the minimum corner. With an equal x or z no case matches and
        /// the input order is kept.
        /// </summary>
        private Vector3[] RectificationImpact(Vector3 s, Vector3 d) {
            if(s.x < d.x && s.z < d.z) {
                return new Vector3[] { s, d };
            }

            if(s.x > d.x && s.z > d.z) {
                return new Vector3[] { d, s };
            }

            if(s.x > d.x && s.z < d.z) {
                float t = s.z;
                s.z = d.z;
                d.z = t;

                return new Vector3[] { d, s };
            }

            if(s.x < d.x && s.z > d.z) {
                float t = s.x;
                s.x = d.x;
                d.x = t;

                return new Vector3[] { d, s };
            }

            return new Vector3[] { s, d };
        }

        public ResultFindPosition GetPositionWorld(Vector2 posMouse) {
            Ray raycat = Camera.main.ScreenPointToRay(posMouse);
            RaycastHit[] hits = Physics.RaycastAll(raycat, distanceImpact);

            if(hits.Length != 0) {
                Debug.DrawRay(raycat.origin, raycat.direction * hits[0].distance, Color.red, 1f);
            }

            // The first WorldRegion in the array's order is used; RaycastAll gives no distance
            // order.
            foreach(RaycastHit hit in hits) {
                if(hit.transform.GetComponent<WorldRegion>()) {
                    return new ResultFindPosition() {
                        isImpact = true,
                        impact = hit.point
                    };
                }
            }

            return new ResultFindPosition() {
                isImpact = false
            };
        }

        private void Update() {
            if(active) {
                positionEnd = Input.mousePosition;

                UpdateArea();
            }
        }

        private void UpdateArea() {
            // Mouse pixels are divided by the canvas scale factor to match anchoredPosition units.
            Vector2 s = positionStart / canvas.scaleFactor;
            Vector2 d = positionEnd / canvas.scaleFactor;

            area.gameObject.SetActive(true);

            // The pivot sits at the start corner so the box grows toward the mouse: start
            // (100,100), end (40,160) is the second case, pivot (1,0), size (60,60). If the points
            // share an x or y the box is hidden.
            if(s.x < d.x && s.y < d.y) {
                UpdateSize(s, new Vector2(0, 0), new Vector2(d.x - s.x, d.y - s.y));
            } else if(s.x > d.x && s.y < d.y) {
                UpdateSize(s, new Vector2(1, 0), new Vector2(s.x - d.x, d.y - s.y));
            } else if(s.x > d.x && s.y > d.y) {
                UpdateSize(s, new Vector2(1, 1), new Vector2(s.x - d.x, s.y - d.y));
            } else if(s.x < d.x && s.y > d.y) {
                UpdateSize(s, new Vector2(0, 1), new Vector2(d.x - s.x, s.y - d.y));
            } else {
                area.gameObject.SetActive(false);
            }
        }

        private void UpdateSize(Vector2 pos, Vector2 pivot, Vector2 sd) {
            area.pivot = pivot;
            area.anchoredPosition = pos;
            area.sizeDelta = sd;
        }
    }
}
