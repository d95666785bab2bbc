/*
 * One node of the skill tree graph, linked to its neighbours through nodos. UpdatePosition walks
 * the graph depth-first from the base, giving each node the next key and placing unvisited
 * neighbours on a circle around it. The reseted flags mark visited nodes, and UpdateReset clears
 * them beforehand. calculateDepth plays the same role for the breadth-first depth pass.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class NodeHabilidad : MonoBehaviour {

    public int node_key;
    [HideInInspector]
    public bool isSelectedInspector;
    public GraficaHabilidades gh;
    public bool reseted;
    public NodeHabilidad[] nodos = new NodeHabilidad[6];
    public Transform guia;

    public NodeAction node_action;

    public uint depthTree;
    public bool calculateDepth;

    public void DepthReset()
    {
        for (int i = 0; i < nodos.Length; i++)
        {
            // Only flagged neighbours are recursed into. Each flag is cleared before the recursive
            // call, so cycles in the graph do not loop.
            if (nodos[i])
            {
                if (nodos[i].calculateDepth)
                {
                    nodos[i].calculateDepth = false;
                    nodos[i].DepthReset();
                }
            }
        }
    }

    public void UpdateReset()
    {
        for (int i = 0; i < nodos.Length; i++)
        {
            if (nodos[i])
            {
                if (nodos[i].reseted)
                {
                    nodos[i].reseted = false;
                    nodos[i].UpdateReset();
                }
            }
        }

        node_action = GetComponent<NodeAction>();
    }

    public List<NodeHabilidad> UpdateDepthChild()
    {
        var rt_nodes = new List<NodeHabilidad>();

        for (int i = 0; i < nodos.Length; i++)
        {
            if (nodos[i])
            {
                if (!nodos[i].calculateDepth)
                {
                    nodos[i].depthTree = depthTree + 1;
                    nodos[i].calculateDepth = true;
                    rt_nodes.Add(nodos[i]);
                }
            }
        }

        return rt_nodes;
    }

    public void UpdatePosition(KeyAmount KeyAmount)
    {
        node_key = KeyAmount.IncrementKey();
        reseted = true;

        if (nodos.Length > 0)
        {
            // Neighbours are spread evenly by slot index. With six slots the angle is 60, so slots
            // sit at angleStart, angleStart-60 and so on, with empty slots still taking their
            // turn. The node rotates itself so that its guia child, placed distancia out, lands on
            // each slot's spot.
            int angle = 360 / nodos.Length;

            int angleTemp = gh.angleStart;

            for (int i = 0; i < nodos.Length; i++)
            {
                if (nodos[i])
                {
                    if (!nodos[i].reseted)
                    {
                        var rTransfo = (nodos[i].transform as RectTransform);
                        rTransfo.sizeDelta = new Vector2(gh.size_node, gh.size_node);
                        transform.eulerAngles = new Vector3(0, 0, angleTemp);
                        guia.transform.localPosition = new Vector3(gh.distancia, 0, 0);
                        nodos[i].transform.position = guia.transform.position;
                        nodos[i].UpdatePosition(KeyAmount);
                    }
                }

                angleTemp -= angle;
            }

            // The rotation is undone so only the neighbours' placement remains.
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
}
