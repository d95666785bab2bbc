/*
 * Builds one entry of the hero picker list. Init takes an index into the owning
 * ListSurvivalInstances' ia list and instantiates that hero's prefab under containerBody as a
 * preview. It labels the entry with the hero name and uses ClearHero to strip the copy down to a
 * still model. State switches between a hover look, with the rotating animation and the highlight
 * object shown, and a stopped one. Add passes this entry back to the owning list, which turns its
 * idHero and indexElement into a new character of the map.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace SurvivalEditor
{
    public class ElementInstance : MonoBehaviour
    {
        public ListSurvivalInstances listSurvivalInstances;
        public GameObject containerBody;
        public GameObject selected; //Efecto cuando el mouse esta encima
        public Animator anim;
        
        public int indexElement;
        public int idHero;
        public Button b_add;
        public TextMeshProUGUI name;
        public void Init(int indexElement, int idHero) {
            this.indexElement = indexElement;
            this.idHero = idHero;

            gameObject.SetActive(true);
            GameObject hero = Instantiate(listSurvivalInstances.ia[indexElement].heroPrefab, containerBody.transform);
            name.text = listSurvivalInstances.ia[indexElement].heroName;
 

            // Resetting the local transform puts the preview exactly at containerBody's origin at
            // its own scale, whatever the prefab's root transform held.
            hero.transform.localPosition = Vector3.zero;
            hero.transform.localEulerAngles = Vector3.zero;
            hero.transform.localScale = Vector3.one;

            ClearHero(hero);
            State(false);
        }
       
        public void State(bool select) {
            if (select) {
                anim.Play("idleRotate");
                selected.SetActive(true);
            } else {
                anim.Play("stop");
                selected.SetActive(false);
            }
        }

        public void Add() {
            listSurvivalInstances.Add(this);
        }
        public void ClearHero(GameObject hero) {
          
            //Destruir MonoBehaviours
            MonoBehaviour[] monos = hero.GetComponentsInChildren<MonoBehaviour>();
            // Removing every script keeps the hero's gameplay code from running inside the editor
            // list. CharacterControllers are removed separately because they are not
            // MonoBehaviours.
            foreach (MonoBehaviour m in monos) {
                Destroy(m);
            }
            CharacterController[] characters = hero.GetComponentsInChildren<CharacterController>();
            foreach (CharacterController c in characters) {
                Destroy(c);
            }
           
            //Forzar todos los extremos al mismo Layer 
            Renderer[] renders = hero.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renders) {
                r.gameObject.layer = gameObject.layer;
            }
            //Destruir todos los sistemas de particulas
            ParticleSystem[] particles = hero.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particles) {
                Destroy(p);
            }
        }
    }
}
