/*
 * Builds the adventure level map for one world and coordinates its nodes, edges, details panel and
 * reward popup. MostrarWorld resets the popup and the endPopup callbacks, then calls Rebuild.
 * Rebuild recreates every node from adventureDB, links dependencies, loads icons, builds edges and
 * lets each node finish. Nodes and edges that must animate after the reward popup add lambdas to
 * endPopup. Outside play mode the map is built without saved progress so it can be edited, and
 * SaveChanges writes node edits back to adventureDB.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Adventure
{
    public class Adv_Tabloide : MonoBehaviour
    {
        /// <summary>
        /// Zero-based index of the world into adventureDB.word and the saved world data.
        /// </summary>
        public int indexWord;

        //Datos de iconos
        public Adv_Icons adv_Icons;
        
        public Adv_Detalles detalles;
        public Adv_ScrollView scrollView;

        public AdventureDB adventureDB;
        public Adv_Popup popup;

        /// <summary>
        /// Collects deferred animations added by nodes and edges during EndBuild. It is cleared on
        /// each MostrarWorld and runs from EndPopup, or right after Rebuild when no popup is
        /// showing.
        /// </summary>
        public System.Action endPopup = null;


        public RectTransform contendArista;
        public Adv_Arista aristaPrefab;

        public RectTransform contendNode;
        public Adv_Node nodePrefab;

        public RectTransform contentScroll;


        /// <summary>
        /// Nodes in the same order as the world's levels; dependencies are resolved by position in
        /// this list.
        /// </summary>
        public List<Adv_Node> nodes;

        public Adv_Node nodeSelect;

        /// <summary>
        /// Runs the deferred animations once the popup sequence ends, and does nothing when none
        /// were queued.
        /// </summary>
        public void EndPopup()
        {
            if(endPopup != null)
            {
                endPopup();

            }
        }

        public void MostrarPopup(Adv_Node node)
        {
            StartCoroutine(popup.Mostrar(node));
        }

        public void MostrarWorld(int indexWord)
        {
            popup.Init();
            endPopup = null;

            this.indexWord = indexWord;

            if (Application.isPlaying)
            {
                // Hides the prefabs in play mode, so instances cloned from them start inactive
                // until CreateNode has initialized them.
                aristaPrefab.gameObject.SetActive(false);
                nodePrefab.gameObject.SetActive(false);
            }

            Rebuild();
        }

        public void Rebuild()
        {
            Clear();
            LoadSizeContent();

            //desde la DB persitente cargar la informacion a los nodos.            
            SettingWord xModeInfo = adventureDB.word[indexWord];

            DataAppWorld dataAppWorld = null;
            DataUserWorld dataUserWorld = null;

            if (Application.isPlaying)
            {

                dataAppWorld = DataStore1.dataApp.GetWorld(indexWord);
                dataUserWorld = DataStore1.dataUser.dataAdventure.GetWorld(indexWord);

            }

            if (dataAppWorld == null)
            {
                // A world without saved app data gets a new record, which is added and saved in
                // play mode.
                dataAppWorld = new DataAppWorld(indexWord);
                if (Application.isPlaying)
                {
                    DataStore1.dataApp.worlds.Add(dataAppWorld);
                    DataStore1.SaveDataApp();
                }
            }

            // cargar todos los nodos de la escena.
            for (int i = 0; i < xModeInfo.levels.Length; i++)
            {
                SettingLevel nodeLevel = xModeInfo.levels[i];

                DataUserLevel dataUserLevel = null;

                // User progress is read only in play mode; in the editor every node gets null user
                // data.
                if (Application.isPlaying)
                {
                    dataUserLevel = dataUserWorld.GetLevel(nodeLevel.indexMap);

                }

                CreateNode(nodeLevel, dataAppWorld.GetLevelTrigger(nodeLevel.indexMap), dataUserLevel);

            }



            //Cargar las dependencias.
            LoadDependence();


            //colocar los iconos de los niveles.
            LoadIcon();


            // colocar las aristas.
            BuildAristas();

            // Order matters. Dependencies must exist before edges are built from them, icons must
            // be loaded before EndBuild refreshes them, and edges must exist before the nodes
            // finish them.
            EndBuild();

            if (Application.isPlaying)
            {
                //seleccionar el ultimo nodo
                if (dataAppWorld.lastIndexMap < 0 || dataAppWorld.lastIndexMap >= nodes.Count)
                {
                    // A saved lastIndexMap outside 0..nodes.Count-1 falls back to the first node,
                    // e.g. -1 or 7 with 5 nodes. The world therefore needs at least one level.
                    SelectNode(nodes[0]);
                }
                else
                {
                    SelectNode(nodes[dataAppWorld.lastIndexMap]);
                }

                //posicionar el scroll
                scrollView.SetPosition(dataAppWorld.scrollPosition);

                //logica del popup.
                if (!popup.showPopup)
                {
                    // MostrarPopup already ran during EndBuild and set showPopup synchronously. So
                    // when no popup started, the deferred animations run now; otherwise they wait
                    // for EndPopup.
                    if (endPopup != null)
                    {
                        endPopup();
                    }

                }


            }
        }


        #region Datos

        void CreateNode(SettingLevel level, DataAppLevel dataAppLevel, DataUserLevel dataUserLevel)
        {
            Adv_Node localAristaDependenci = Instantiate(nodePrefab, contendNode);

            localAristaDependenci.Init(level, dataAppLevel, dataUserLevel, this);
            localAristaDependenci.SetPosition(level.position);

            // Activated only after Init and positioning.
            localAristaDependenci.gameObject.SetActive(true);

            nodes.Add(localAristaDependenci);
        }

        

        /// <summary>
        /// Resets each node with its level and no app or user data, then saves. nodes must hold at
        /// least as many entries as the world has levels.
        /// </summary>
        public void ClearAndCreateDB()
        {
            SettingWord xModeInfo = adventureDB.word[indexWord];
            for (int i = 0; i < xModeInfo.levels.Length; i++) 
            {
                nodes[i].Init(xModeInfo.levels[i], null, null ,this);
            }
            SaveChanges();
        }

        /// <summary>
        /// Also records the selection as lastIndexMap and saves, so the next Rebuild selects the
        /// same level.
        /// </summary>
        public void SelectNode(Adv_Node node)
        {
            if (nodeSelect)
            {
                nodeSelect.SelectNode(false);
            }

            DataAppWorld dataAppWorld = DataStore1.dataApp.GetWorld(indexWord);
            dataAppWorld.lastIndexMap = node.settingLevel.indexMap;
            DataStore1.SaveDataApp();


            nodeSelect = node;

            nodeSelect.SelectNode(true);
            detalles.SelectNode(node, indexWord);
        }
        #endregion


        #region Aristas y Nodos
        /// <summary>
        /// Writes editor changes into adventureDB: dependencies, positions, node types and the
        /// content size.
        /// </summary>
        public void SaveChanges()
        {
            SaveDependences();
            SavePosition();
            SaveType();
            SaveSizeContent();
        }

        void SaveDependences()
        {
            foreach (var node in nodes)
            {
                node.SaveDependence();
            }
        }

        void SaveType()
        {
            foreach (var node in nodes)
            {
                node.SaveType();
            }
        }

        void SaveSizeContent()
        {
            adventureDB.word[indexWord].sizeDelta = contentScroll.sizeDelta;
        }

        void SavePosition()
        {
            foreach (var node in nodes)
            {
                node.SavePosition();
            }
        }

        void BuildAristas()
        {
            foreach (var node in nodes)
            {
                foreach (var dep in node.depende)
                {
                    CreateArista(node, dep);
                }
            }
        }

        void CreateArista(Adv_Node root, Adv_Node dep)
        {
            // Each edge is owned by its root node, which destroys it in Destruir.
            Adv_Arista arista = Instantiate(aristaPrefab, contendArista);

            arista.Init(root, dep, this);
            root.aristas.Add(arista);

            arista.gameObject.SetActive(true);
        }


        void LoadDependence()
        {
            foreach (var node in nodes)
            {
                node.LoadDependence(nodes);
            }
        }

        void LoadIcon()
        {
            foreach (var node in nodes)
            {
                node.LoadIconsDB();
            }
        }

        void EndBuild()
        {
            foreach (var node in nodes)
            {
                node.EndBuild();
            }
        }

        void LoadSizeContent()
        {
            contentScroll.sizeDelta = adventureDB.word[indexWord].sizeDelta;
        }

        public void Clear()
        {
            foreach (var node in nodes)
            {
                // Destroyed entries are skipped. Destruir also removes each node's edges.
                if (node)
                {
                    node.Destruir();
                }
            }
            nodes.Clear();
        }

        #endregion


    }

}
