/*
 * Base behaviour for one purchasable node of the skill tree, reached through its NodeAction and
 * that node's NodeHabilidad and tree owner. On Start it reads the hero's saved key list to mark
 * itself learned, and learning a node marks every linked neighbour ready to learn. UpdateState
 * turns the learned and ready flags into the icon's opacity and lock overlays. Subclasses supply
 * the name, description, label setup and purchase effect.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class HH : MonoBehaviour
{
    public Button button;
    public bool learned;
    public bool ready_to_learn;
    public Image img_hh;
    public GameObject img_loked;
    public GameObject img_unloked;
    public GameObject prefab_selected;
    GameObject obj_selected;
    public NodeAction nodeAction;

    public ushort GetDepthTreeElement()
    {
        // The node's depth in the tree doubles as its diamond price; depthTree is cast down to
        // ushort.
        return (ushort)nodeAction.nodeHabilidad.depthTree;
    }

    public void Selected(bool selected)
    {
        if (selected)
        {
            // Only one selection marker is created; repeated calls with true reuse it.
            if (!obj_selected)
            {
                obj_selected = GameObject.Instantiate(prefab_selected, transform);
                obj_selected.transform.localScale = Vector3.one;
                obj_selected.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            if (obj_selected)
            {
                Destroy(obj_selected);
                obj_selected = null;
            }
        }
    }

    public bool PuedeComprarse()
    {
        return !learned && ready_to_learn;
    }

    public void Comprado()
    {
        nodeAction.nodeHabilidad.gh.HHComprado(this);
    }

    private void Awake()
    {
        // Awake runs before Start, so a learned neighbour's Start can still mark this node ready
        // afterwards.
        SetReadyToLearn(false);
    }

    public int GetKey()
    {
        return nodeAction.nodeHabilidad.node_key;
    }

    private void Start()
    {
        var data = DataStore1.dataUser.GetDataHero(nodeAction.nodeHabilidad.gh.idHero);
        if (data.tree.tree.Contains((short)GetKey()))
        {
            SetLearned(true);
        }
        else
        {
            SetLearned(false);
        }

        Init(true);
    }

    public void ReadyToLearnAdyacentes()
    {
        for (int i = 0; i < nodeAction.nodeHabilidad.nodos.Length; i++)
        {
            if (nodeAction.nodeHabilidad.nodos[i])
            {
                nodeAction.nodeHabilidad.nodos[i].node_action.hh.SetReadyToLearn(true);
            }
        }
    }

    public void SetReadyToLearn(bool ready_to_learn)
    {
        this.ready_to_learn = ready_to_learn;
        UpdateState();
    }

    public void SetLearned(bool learned)
    {
        this.learned = learned;

        if (learned)
        {
            ReadyToLearnAdyacentes();
        }

        UpdateState();
    }

    public void UpdateState()
    {
        // Learned gives full opacity and no overlay. Ready gives full opacity with the unlocked
        // overlay. Otherwise the icon drops to 40% opacity with the locked overlay.
        Color color = img_hh.color;

        if (learned)
        {
            color.a = 1;
            img_loked.SetActive(false);
            img_unloked.SetActive(false);
        }
        else
        {
            if (ready_to_learn)
            {
                color.a = 1;
                img_loked.SetActive(false);
                img_unloked.SetActive(true);
            }
            else
            {
                color.a = 0.4f;
                img_loked.SetActive(true);
                img_unloked.SetActive(false);
            }
        }

        img_hh.color = color;
    }

    public void OnClick()
    {
        ShowDescripcion();
    }

    public void ShowDescripcion()
    {
        nodeAction.nodeHabilidad.gh.hd.ShowDescripcion(this);
    }

    public abstract void Comprar(uint diamantes);
    public abstract void Init(bool isPlaying);
    public abstract string GetName();
    public abstract string GetDescripcion();
}
