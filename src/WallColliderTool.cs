/*
 * An edit-mode helper that previews collider shapes by giving every collider in its hierarchy a
 * mesh filter and renderer with the chosen mesh and material, or by removing them again. In play
 * mode the component removes itself.
 */
using UnityEngine;

/* Essa classe serve para
 * exibir meshs em objetos com colliders.
 */
[ExecuteInEditMode]
public class WallColliderTool : MonoBehaviour {
  [HideInInspector]
  public bool show = false;
  public Mesh mesh;
  public Material material;

  void Start(){
    if (Application.isPlaying) {
      Destroy (this);
    }
  }

  public void Show () {
    Collider[] colliders = transform.GetComponentsInChildren<Collider> ();
    foreach (Collider col in colliders) {
      // The old filter and renderer are removed first, so repeated Show calls end with a single
      // fresh pair.
      DestroyImmediate (col.GetComponent<MeshFilter> ());
      DestroyImmediate (col.GetComponent<MeshRenderer> ());
      MeshFilter _mf = col.gameObject.AddComponent<MeshFilter> ();
      _mf.mesh = mesh;
      MeshRenderer _mr = col.gameObject.AddComponent<MeshRenderer> ();
      _mr.sharedMaterial = material;
    }
    show = true;
  }

  public void Hide () {
    Collider[] colliders = transform.GetComponentsInChildren<Collider> ();
    foreach (Collider col in colliders) {
      // Removes any filter and renderer on a collider's object, including ones that Show did not
      // add.
      DestroyImmediate (col.GetComponent<MeshFilter> ());
      DestroyImmediate (col.GetComponent<MeshRenderer> ());
    }
    show = false;
  }

}
