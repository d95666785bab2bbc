/*
 * Shapes obstacle colliders in edit mode. In the editor, every LateUpdate sets all child
 * transforms, and its own, to the same height resting on yPlus. Show and Hide attach or remove a
 * preview mesh on each collider's object. In play mode the component removes itself.
 */
using UnityEngine;

namespace Moba
{
    [ExecuteInEditMode]
    public class ObstacleColliderTool : MonoBehaviour
    {
        [HideInInspector]
        public bool show;
        public Mesh mesh;
        public Material material;

        public float Height;
        public float yPlus;

        void Start ()
        {
            if (Application.isPlaying)
            {
                Destroy (this);
            }
        }

        void LateUpdate ()
        {
            Transform[] ts = transform.GetComponentsInChildren<Transform> ();
            foreach (var t in ts)
            {
                Vector3 v = t.localPosition;
                // Height 4 and yPlus 1 give local y 3 and y scale 4, so a unit-high child spans 1
                // to 5.
                v.y = Height / 2 + yPlus;
                t.localPosition = v;

                Vector3 v2 = t.localScale;
                v2.y = Height;
                t.localScale = v2;
            }
        }

        public void Show ()
        {
            Collider[] cs = transform.GetComponentsInChildren<Collider> ();
            foreach (var c in cs)
            {
                // Existing mesh components are removed first, so repeated Show calls replace them
                // instead of adding more.
                DestroyImmediate (c.GetComponent<MeshFilter> ());
                DestroyImmediate (c.GetComponent<MeshRenderer> ());

                MeshFilter mf = c.gameObject.AddComponent<MeshFilter> ();
                mf.mesh = mesh;
                MeshRenderer mr = c.gameObject.AddComponent<MeshRenderer> ();
                mr.sharedMaterial = material;
            }

            show = true;
        }

        public void Hide ()
        {
            Collider[] cs = transform.GetComponentsInChildren<Collider> ();
            foreach (var c in cs)
            {
                DestroyImmediate (c.GetComponent<MeshFilter> ());
                DestroyImmediate (c.GetComponent<MeshRenderer> ());
            }

            show = false;
        }
    }
}
