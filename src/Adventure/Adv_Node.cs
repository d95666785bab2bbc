/*
 * One level on the adventure map. It holds the level's configuration, its optional app and user
 * data, its dependencies and the edges drawn from it, and drives its icon and unlock animations.
 * Adv_Tabloide calls Init, LoadDependence and LoadIconsDB, then EndBuild once edges are built.
 * EndBuild computes levelUnlocked, queues animations on tabloide.endPopup when a popup must play
 * first, and finishes its edges. The Save methods write editor changes back into settingLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Adventure
{
    public class Adv_Node : MonoBehaviour
    {
        Adv_Tabloide tabloide;

        /// <summary>
        /// Edges whose root is this node, one per dependency, filled by Adv_Tabloide.CreateArista.
        /// </summary>
        public List<Adv_Arista> aristas;
        /// <summary>
        /// Nodes this level depends on. Beating any one of them unlocks this level.
        /// </summary>
        public List<Adv_Node> depende;

        [HideInInspector]
        public SettingLevel settingLevel;

        /// <summary>
        /// These arrays hold zero or one element, so Length != 0 means the data is present. Init
        /// wraps a non-null argument into a one-element array.
        /// </summary>
        public DataAppLevel[] dataAppLevel;
        public DataUserLevel[] dataUserLevel;

        public TypeNode typeNode;

        public GameObject smoll;
        public Image smoll_icon;
        public Image smoll_icon_color;
        public Image smoll_arums;
        public Animator smoll_anim;

        public GameObject big;
        public Image big_icon;
        public Image big_icon_color;
        public Image big_arums;
        public Animator big_anim;

        //cargar sprites del back
        public Sprite[] icons;
        public Sprite[] arums;

        //animador para alternar los iconos.
        public Animator anim;
        /// <summary>
        /// Computed in EndBuild in play mode. Edges read it to choose their fire state.
        /// </summary>
        public bool levelUnlocked;
        /// <summary>
        /// Set true by Init whenever user data for the level exists.
        /// </summary>
        public bool levelVictory;

        public bool selected;



        /// <summary>
        /// Animator bool that shows the node in color when it is unlocked.
        /// </summary>
        string VarAnimColor = "color";

        public RectTransform RT
        {
            get { return transform as RectTransform; }
        }

        public void Init(SettingLevel level, DataAppLevel dataAppLevel ,DataUserLevel dataUserLevel, Adv_Tabloide tabloide)
        {
            this.tabloide = tabloide;

            // A null argument leaves the current array unchanged.
            if (dataAppLevel != null)
            {
                this.dataAppLevel = new DataAppLevel[] { dataAppLevel };
            }

            if (dataUserLevel != null)
            {
                levelVictory = true;
                this.dataUserLevel = new DataUserLevel[] { dataUserLevel };
            }

            settingLevel = level;
        }

         public void SelectNode(bool select)
        {
            this.selected = select;
            UpdateStateAnimator();

        }

        void UpdateStateAnimator()
        {
          
            // Only level nodes use the small animator; every other type uses the big one.
            switch (typeNode)
            {
                case TypeNode.level:
                    smoll_anim.SetBool("selected", selected);
                    break;
                default:
                    big_anim.SetBool("selected", selected);
                    break;
            }
        }


        public bool IsVictory()
        {
            return levelVictory;
        }

        public bool IsTriggerUnloked()
        {
            if (dataAppLevel.Length != 0)
            {
                if (dataAppLevel[0].triggerUnloked)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsTriggerVictory()
        {
            if (dataAppLevel.Length != 0)
            {
                if (dataAppLevel[0].triggerVictory)
                {
                    return true;
                }
            }

            return false;
        }

        public void EndBuild()
        {
            if (Application.isPlaying) //soporte para mostrar la mapa en el editor.
            {
                // Starts the popup coroutine, which sets popup.showPopup before returning, so
                // Adv_Tabloide knows to wait for the sequence.
                if (IsTriggerVictory())
                {
                    tabloide.MostrarPopup(this);
                }

                levelUnlocked = false;

                // A node with no dependencies is unlocked. Otherwise at least one won dependency
                // is needed.
                if (depende.Count == 0)
                {
                    // es de lvl0 el primer node
                    levelUnlocked = true;
                    anim.SetBool(VarAnimColor, levelUnlocked);
                }
                else
                {
                    bool triggerPopup = false;

                    foreach (var n in depende)
                    {
                        if (n.IsVictory())
                        {
                            //es cuando hay al menos un node dependiente
                            levelUnlocked = true;
                            break;
                        }
                    }

                    // If any dependency was just unlocked, the color animation plays only when
                    // tabloide.endPopup runs, after the popup sequence. Otherwise the color bool
                    // is set at once.
                    foreach (var n in depende)
                    {
                        if (n.IsTriggerUnloked())
                        {
                            triggerPopup = true;
                            break;
                        }
                    }

                    if (triggerPopup)
                    {
                        tabloide.endPopup += () =>
                        {
                            anim.Play("color", 0, 0);
                        };
                    }
                    else
                    {
                        anim.SetBool(VarAnimColor, levelUnlocked);
                    }
                }

            }

            RefreshIcons();
            // Edges are finished after levelUnlocked is set because BuildNodeEnd reads it.
            foreach (var arista in aristas)
            {
                arista.BuildNodeEnd();
            }



        }

        public void Destruir()
        {
            // Destroys this node's edges first, then the node itself, using DestroyImmediate
            // outside play mode.
            for (int i = 0; i < aristas.Count; i++)
            {
                aristas[i].Destruir();
            }

            if (Application.isPlaying)
            {
                Destroy(gameObject);
                return;
            }

            DestroyImmediate(gameObject);
        }


        #region Save - Load DB
        public void SetPosition(Vector2 levelPosition)
        {
            RT.anchoredPosition = levelPosition;
        }

        public void SavePosition()
        {
            settingLevel.position = RT.anchoredPosition;
        }

        public void LoadDependence(List<Adv_Node> nodes)
        {
            // Converts stored level indices into node references by position in nodes, logging and
            // skipping any index past the end. When the stored list is empty, the method returns
            // early and leaves depende as it was.
            List<int> indexDepend = settingLevel.levelDepende;

            if(indexDepend.Count == 0)
            {
                return;
            }

            List<Adv_Node> localDepenConvert = new List<Adv_Node>();

            for (int i = 0; i < indexDepend.Count; i++)
            {
                if(indexDepend[i] < nodes.Count)
                {
                    localDepenConvert.Add(nodes[indexDepend[i]]); 
                }
                else
                {
                    Debug.Log("La dependencia" + indexDepend[i] +  " no existe");
                }

            }

            this.depende = localDepenConvert;
        }

        public void SaveType()
        {
            settingLevel.typeNode = this.typeNode;
        }

        /// <summary>
        /// Carga los iconos del nodo
        /// </summary>
        public void LoadIconsDB()
        {
            // Both visuals start hidden, and LoadIcons later activates the one matching typeNode.
            // The sprites come from the tabloide's tables for the current world.
            smoll.SetActive(false);
            big.SetActive(false);

            typeNode = settingLevel.typeNode;
            icons = tabloide.adv_Icons.GetIcons(tabloide.indexWord, typeNode);
            arums = tabloide.adv_Icons.GetArums(tabloide.indexWord, typeNode);
        }

        public void RefreshIcons()
        {
            LoadIcons(typeNode, icons, arums);
        }



        void LoadIcons(TypeNode typeNode, Sprite[] icons, Sprite[] arums)
        {
            // Level nodes use the small visuals, and boss and bossSpecial use the big ones; any
            // other type shows nothing. icons needs at least two sprites: index 1 fills the icon
            // and index 0 the color overlay.
            switch (typeNode)
            {
                case TypeNode.level:
                    smoll.SetActive(true);
                    smoll_icon.sprite = icons[1];
                    smoll_icon_color.sprite = icons[0];
                    smoll_arums.sprite = GetArum();

                    break;
                case TypeNode.boss:
                    big.SetActive(true);

                    big_icon.sprite = icons[1];
                    big_icon_color.sprite = icons[0];
                    big_arums.sprite = GetArum();

                    break;
                case TypeNode.bossSpecial:
                    big.SetActive(true);

                    big_icon.sprite = icons[1];
                    big_icon_color.sprite = icons[0];
                    big_arums.sprite = GetArum();

                    break;

            }
        }

        Sprite GetIcon()
        {
            if(Application.isPlaying)
            {
                if (levelUnlocked)
                {
                    return icons[0];
                }
                else
                {
                    return icons[1];
                }
            }
               

            return icons[0];

            
        }

        Sprite GetArum()
        {
            // Uses the user star count as the index into arums, or 0 without user data. For
            // example, 3 stars needs at least four sprites.
            return arums[dataUserLevel.Length != 0 ? dataUserLevel[0].stars : 0];

        }


        public void SaveDependence()
        {
            // Writes each dependency's indexMap back. Destroyed entries compare as false and are
            // removed, and i-- makes the loop recheck the element that moved into slot i, so [A,
            // missing, B] keeps A and B. Loading reads these values as positions in the nodes
            // list, so the round trip holds only while each node's position equals its indexMap.
            settingLevel.levelDepende.Clear();
            for (int i = 0; i < depende.Count; i++)
            {
                if (depende[i])
                {
                    settingLevel.levelDepende.Add(depende[i].settingLevel.indexMap);

                }
                else
                {
                    depende.RemoveAt(i);
                    i--;
                }
            }

        }

        #endregion

        public void OnValidate()
        {
            // In the editor the GameObject is renamed to its node type, so a boss node becomes
            // "boss".
            string n = typeNode.ToString();
            if (!name.Equals(n))
            {
                name = n;
            }
        }

        void OnDrawGizmos()
        {
            // Draws a magenta line to each dependency so the links are visible in the scene view.
            foreach (var d in depende)
            {
                Debug.DrawLine(transform.position, d.transform.position, Color.magenta);
            }
        }

    }

}
