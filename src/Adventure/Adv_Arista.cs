/*
 * Draws and animates the edge between a node and one of its dependencies on the level map.
 * Adv_Tabloide creates it with Init, where root is the node and dep the dependency.
 * Adv_Node.EndBuild calls BuildNodeEnd after setting root.levelUnlocked. Because the class runs in
 * edit mode, LateUpdate keeps the edge placed between its two nodes in the editor as well.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Adventure
{
    [ExecuteInEditMode]
    public class Adv_Arista : MonoBehaviour
    {
        public float distanceFront;
        public float distanceEnd;
        public float widthPoco;

        /// <summary>
        /// Fraction, from 0 to 1, of the free length between the two nodes that the edge covers.
        /// </summary>
        [Range(0, 1)]
        public float porcentDistance;

        public Adv_Node root;
        public Adv_Node dep;

        public UnityEvent startFire;
        public UnityEvent endFire;

        public Animator anim;

        Adv_Tabloide tabloide;
        /// <summary>
        /// Seconds between the end of the popup sequence and the start of the fire animation.
        /// </summary>
        float delay = 0.5f;

        public void Fire()
        {
            anim.Play("fire", 0, 0);
        }

        /// <summary>
        /// Hooks for animation events in the fire clip, forwarded to the UnityEvents assigned in
        /// the scene.
        /// </summary>
        public void OnStartFire()
        {
            startFire.Invoke();
        }

        public void OnEndFire()
        {
            endFire.Invoke();
        }


        public RectTransform RT
        {
            get { return transform as RectTransform; }
        }

        public void Init(Adv_Node root, Adv_Node dep, Adv_Tabloide tabloide)
        {
            this.tabloide = tabloide;

            this.root = root;
            this.dep = dep;

        }

        public void BuildNodeEnd()
        {
            if (Application.isPlaying)
            {
                // When the dependency was just unlocked, the fire animation is deferred until
                // tabloide.endPopup runs and then started after delay. Otherwise the fire state
                // follows whether root is unlocked.
                if (dep != null && dep.dataAppLevel.Length != 0 && dep.dataAppLevel[0].triggerUnloked)
                {
                    tabloide.endPopup += () =>
                    {
                        Invoke("Fire", delay);
                    };
                }
                else if (root.levelUnlocked)
                {
                    anim.SetBool("state_fire", true);
                }
                else
                {
                    anim.SetBool("state_fire", false);
                }
            }

            UpdateState();
        }

        public void Destruir()
        {
            // Destroy is used in play mode. Edit mode needs DestroyImmediate, and the return keeps
            // both from running.
            if (Application.isPlaying)
            {
                Destroy(gameObject);
                return;
            }
            DestroyImmediate(gameObject);
        }

        void LateUpdate()
        {
            UpdateState();
        }

        void UpdateState()
        {
            // Does nothing until both ends are assigned.
            if (this.dep && this.root)
            {
                // Example: dep at (0,0), root at (100,0), distanceFront 10, distanceEnd 10,
                // porcentDistance 0.5 and widthPoco 4 give position (10,0) and a right axis
                // pointing to root. The width is (100-10-10)*0.5+4 = 44, with height 5.
                float fullLength = Vector2.Distance(dep.RT.anchoredPosition, root.RT.anchoredPosition);
                // MoveTowards stops at root if distanceFront is larger than the distance between
                // the nodes.
                RT.anchoredPosition = Vector2.MoveTowards(dep.RT.anchoredPosition, root.RT.anchoredPosition, distanceFront);
                RT.right = root.RT.anchoredPosition - dep.RT.anchoredPosition;

                RT.sizeDelta = new Vector2((fullLength - distanceFront - distanceEnd) * porcentDistance + widthPoco, 5);
            }


        }
    }


}
