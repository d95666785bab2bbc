/*
 * Lays out and numbers a skill tree in the editor, and records purchases at runtime. While not
 * playing, Update renames the object after the hero. When update or rebuild is set, it renames
 * every child node, clears the visited flags from the base node, and hands out fresh keys while
 * placing nodes in rings. It also recomputes depths breadth-first when asked. At runtime,
 * HHComprado stores a bought node's key in the hero's saved tree.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared counter passed down the tree walk; it starts at -1 so the first IncrementKey returns 0,
/// which becomes the base node's key.
/// </summary>
[System.Serializable]
public class KeyAmount
{
    public int key;

    public KeyAmount()
    {
        key = -1;
    }

    public int IncrementKey()
    {
        return ++key;
    }

    public int Key()
    {
        return key;
    }


}

[ExecuteInEditMode]
public class GraficaHabilidades : MonoBehaviour {

    [HideInInspector]
    public HabilidadDescripcion hd;
    public HeroDB heroDB;
    public int idHero;

    [Header("Node Position")]
    public bool rebuild;
    public bool update;
    public float size_node = 80;
    public float distancia = 80;
    public int angleStart = 90;
    public NodeHabilidad nodo_base;
    public HH prefabs_base;
    public HH[] prefabs_hh;
    public KeyAmount key;
    [HideInInspector]
    public NodeHabilidad node_selected_inspector;

    [Header("Node Depth")]
    public bool showDepth;
    public bool rebuildDepth;
    public bool updateDepth;
    public int allowedDepth = 10;

    private void Update()
    {
        if (!Application.isPlaying)
        {
            //HABILIDADES
            name = "Grafica_habiliadades_" + heroDB.AllHero[idHero].heroName;

            //POSICIONES
            if (update || rebuild)
            {
                // rebuild is a one-shot trigger and is cleared here, while update keeps the layout
                // recomputed on every editor frame.
                rebuild = false;
                var all = gameObject.GetComponentsInChildren<NodeHabilidad>();
                for (int i = 0; i < all.Length; i++)
                {
                    // Every node gets a placeholder name first; afterwards only the base node is
                    // renamed, by appending _base.
                    all[i].name = "n--";
                }

                nodo_base.UpdateReset();
                // A new counter on each rebuild makes keys start again from 0, in traversal order.
                key = new KeyAmount();
                nodo_base.UpdatePosition(key);

                var rTransfo = (nodo_base.transform as RectTransform);
                rTransfo.sizeDelta = new Vector2(size_node, size_node);
                nodo_base.name += "_base";
            }

            if(updateDepth || rebuildDepth)
            {
                rebuildDepth = false;
                UpdateDepth();
            }
        }
    }

    public void UpdateDepth()
    {
        //Actualizar DEPTH

        //Actualizar primero el principal
        nodo_base.DepthReset();
        // Depth is assigned breadth-first. The base gets 0, and each pass returns the
        // not-yet-visited neighbours one level deeper. The loop stops when a pass finds no new
        // nodes, so each node keeps its shortest distance from the base.
        nodo_base.depthTree = 0;
        nodo_base.calculateDepth = true;
        var nodes = nodo_base.UpdateDepthChild();

        while (nodes.Count != 0)
        {
            var sig_nodes = new List<NodeHabilidad>();

            for (int i = 0; i < nodes.Count; i++)
            {
                sig_nodes.AddRange( nodes[i].UpdateDepthChild() );
            }

            nodes = sig_nodes;
        }
    }

    public void HHComprado(HH hh)
    {
        var data = DataStore1.dataUser.GetDataHero(idHero);

        if (!data.tree.tree.Contains((short)hh.GetKey()))
        {
            data.tree.tree.Add((short)hh.GetKey());
            DataStore1.SaveDataUser();
            hh.SetLearned(true);
        }
        else
        {
            Debug.LogError("ERROR: Key repetida!!!!");
        }
    }

    public void EditorResetDataTreeUser()
    {
        DataStore1.dataUser.GetDataHero(idHero).tree = new DataTree();
        DataStore1.SaveDataUser();
    }

    public void EditorSelectedInspector(NodeHabilidad node)
    {
        if (node_selected_inspector)
        {
            node_selected_inspector.isSelectedInspector = false;
        }

        node_selected_inspector = node;

        if (node_selected_inspector)
        {
            node_selected_inspector.isSelectedInspector = true;
        }
    }
}
