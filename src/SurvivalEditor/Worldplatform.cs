/*
 * Drives the survival editor scene for one spawn event at a time. LoadEvent builds an
 * ElementLocation from the prefab for each saved instance. The event's instance list then stays in
 * step with the scene as elements are created by a Ctrl-click raycast on the world collider or
 * deleted with affectConfig set. Placing elements needs a loaded event, and the player's spawn
 * marker is rebuilt on every unload. Selections go through worldSelections, and area selection
 * filters elements by world X and Z here.
 */
using Survival;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using caltaVia.UI;

namespace SurvivalEditor
{
    public class WorldPlatform : MonoBehaviour
    {
        public WorldSelections worldSelections;
        public ListSurvivalCharacters listSurvivalCharacters;


        public HeroDB HeroDB;
        public AreaSelection  areaSelection;

        public GameObject worldCollider;
        public GameObject worldContainer;
        public ElementLocation element_prefab;
        public ElementLocation element_player;
        /// <summary>
        /// Every ElementLocation placed from the current event; the player marker is kept
        /// separately in element_player.
        /// </summary>
        public List<ElementLocation> list;
        public SurvivalConfig survivalConfig;

        /// <summary>
        /// Store en memoria el evento seleccionado
        /// </summary>
        [System.NonSerialized] GroupInstanceSetting evento;
        public MapModel[] maps;
        /// <summary>
        /// True only while an event is loaded; ImpactWorld and RefreshInstance check it.
        /// </summary>
        public bool isEnable
        {
            get
            {
                return evento != null;
            }
        }

        public float distanceImpact = 500;


        void Start()
        {
            evento = null;

            // Both start hidden. InstanceElement clones the prefab, and UnloadEvent activates the
            // player marker through InitPlayer.
            element_prefab.gameObject.SetActive(false);
            element_player.gameObject.SetActive(false);


        }

        public void SelectAll()
        {
            // Acts as a toggle: when the selection count equals the element count, everything is
            // deselected; otherwise every element is selected.
            if (worldSelections.list.Count == list.Count)
            {
                worldSelections.ClearSelect();
            }
            else
            {
                worldSelections.ClearSelect();
                foreach (var e in list)
                {
                    worldSelections.SelectMultiple(e);
                }
            }
        }

        public void LoadMap()
        {
            foreach (var e in maps)
            {
                e.mapContainer.SetActive(e.idMap == survivalConfig.idMap);
            }
        }

        /// <summary>
        /// Se carga el evento
        /// </summary>
        public void LoadEvent(GroupInstanceSetting evento)
        {

            // Unloading first removes the previous event's objects. A null event leaves nothing
            // loaded and isEnable false.
            UnloadEvent();
            if (evento != null)
            {
                this.evento = evento;
                for (int i = 0; i < evento.instances.Count; i++)
                {
                    InstanceElement(evento.instances[i]);
                }
            }
            else
            {
                Debug.Log("Evento es null");
            }
        }

        public void UnloadEvent()
        {
            // The update step subtracts one and then adds one, so i stays 0. Each pass deletes the
            // first element, Delete removes it from list, and the loop stops once list is empty.
            for (int i = 0; i < list.Count; i--, i++)
            {
                // affectConfig is false, so the event's saved instances are kept and only the
                // scene objects go.
                Delete(list[i], false);
            }
            evento = null;

            element_player.InitPlayer(survivalConfig.player);
        }

        public bool ImpactWorld()
        {
           
            //Si no tenemos activo el evento dejamos de ejecutar
            if (!isEnable)
                return false;
            //Si no seleccionamos ningún personaje dejamos de ejecutar
            if (!listSurvivalCharacters.HasSelected())
                return false;

            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Only a hit on worldCollider within distanceImpact units (500 by default) creates an
            // element; hits on other colliders are ignored.
            if (Physics.Raycast(ray, out hit, distanceImpact))
            {
                Debug.DrawRay(ray.origin, ray.direction * hit.distance, Color.red, 1);
                if (hit.transform.gameObject == worldCollider)
                {
                    CreateElement(hit.point);
                   
                    return true;
                }
            }
            return false;
        }

        public void CreateElement(Vector3 hitPoint)
        {
            Vector3 rotation = new Vector3(0, 0, 0);

            InstanceSetting instance = new InstanceSetting()
            {
                idCharacter = listSurvivalCharacters.elementSelected.characterSetting.idCharacter,
                delaySpawn = 0,
                position = new SimpleVector(hitPoint),
                rotation = new SimpleVector(rotation)

            };
            // The new instance goes into the event's data as well as the scene, with zero rotation
            // and no spawn delay.
            evento.instances.Add(instance);
            InstanceElement(instance);
        }

        public void InstanceElement(InstanceSetting instance)
        {
            var element = Instantiate<ElementLocation>(element_prefab, worldContainer.transform);
            element.Init(instance);
            list.Add(element);
        }

        public void DeleteSelect()
        {
            // Uses the same index pattern as UnloadEvent. Delete unselects the element, which
            // removes it from worldSelections.list, so index 0 always holds the next one.
            for (int i = 0; i < worldSelections.list.Count; i--, i++)
            {
                Delete(worldSelections.list[i], true);
            }
        }

        public void Delete(ElementLocation elemet, bool affectConfig)
        {
    
            // Only with affectConfig set does the instance leave the event's saved list; UnselEct
            // and destruction happen either way.
            if (affectConfig)
                evento.instances.Remove(elemet.instance);
            worldSelections.UnSelect(elemet);
            elemet.Delete();
            list.Remove(elemet);
        }

        public void SelectArea(Vector3 leftStart, Vector3 leftEnd)
        {
            foreach (var e in list)
            {
                // Uses strict bounds on X and Z only, with leftStart as the lower corner on both
                // axes. For corners (0, 0) and (10, 10), an element at x 5, z 5 is added and one
                // at x 10 is not. Earlier selections are kept.
                if (leftStart.x < e.transform.position.x)
                    if (leftEnd.x > e.transform.position.x)
                        if (leftStart.z < e.transform.position.z)
                            if (leftEnd.z > e.transform.position.z)
                                worldSelections.SelectMultiple(e);
            }
        }

        public void RefreshInstance()
        {
            // LoadEvent receives the stored event as its parameter, so it keeps the reference
            // after UnloadEvent nulls the field, and every element is rebuilt from the saved
            // instances.
            if (isEnable)
                LoadEvent(evento);
        } 
         
    }
}
