/*
 * Editor-time setup of what a tree node does. The inspector flags pick one node type, which is
 * mirrored in type_hh. When the choice changes, or the tree owner has update or rebuild set, the
 * node destroys its HH child and instantiates the prefab for that type, or the base prefab when no
 * type is set. The short fields hold the amounts and skill ids that HH subclasses read when
 * bought. In play mode the component disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NodeAction : MonoBehaviour {

    [Header("Skill")]
    public bool isSkill;
    [Range(0,8)]
    public short id_skill;

    [Header("Upgrade Skill")]
    [HideInInspector]
    public bool isUpgradeSkill;
    [HideInInspector]
    //de 11 al 19 = 1,2,3,4,5,6,7,8,9
    //de 21 al 29 = 1,2,3,4,5,6,7,8,9
    [Range(10, 30)]
    public short id_skill_urgrade;

    [Header("Hit Point")]
    public bool isHitPoint;

    [Header("Physical Attack")]
    public bool isPhysicalAttack;

    [Header("Magical Attack")]
    public bool isMagicalAttack;

    [Header("Physical Defense")]
    public bool isPhysicalDefense;

    [Header("Magical Defense")]
    public bool isMagicalDefense;

    [Header("Energy")]
    public bool isEnergy;

    [HideInInspector]
    public bool base_hh;

    public NodeHabilidad nodeHabilidad;
    public HH hh;

    [Range(1, 100)]
    public short hitPoint = 1;
    [Range(0, 99)]
    public short phyAtk = 1;
    [Range(0, 99)]
    public short magAtk = 1;
    [Range(0, 99)]
    public short phyDef = 1;
    [Range(0, 99)]
    public short magDef = 1;
    [Range(1, 100)]
    public short energyPoint = 1;

    [Space(20)]
    public bool[] type_hh = new bool[8];
    public int cost = 1;

    private void Update()
    {
        if (Application.isPlaying)
        {
            enabled = false;
            return;
        }

        UpdateHH();

        if (nodeHabilidad.gh.update || nodeHabilidad.gh.rebuild)
        {
            InstanceHH();
        }
    }

    void InstanceHH()
    {
        if (hh)
        {
            DestroyImmediate(hh.gameObject);
        }

        HH pre = nodeHabilidad.gh.prefabs_base;

        // The last true entry picks the prefab; SetHH leaves at most one entry true.
        for (int i = 0; i < type_hh.Length; i++)
        {
            if (type_hh[i])
            {
                pre = nodeHabilidad.gh.prefabs_hh[i];
            }
        }

        hh = GameObject.Instantiate(pre.gameObject, transform).GetComponent<HH>();
        hh.nodeAction = this;
        hh.Init(false);
        hh.transform.localScale = Vector3.one;
    }

    void UpdateHH()
    {
        // A flag set in the inspector while its type_hh entry is still false means the type was
        // just chosen. If several flags are newly set, the earlier type in this chain wins and
        // SetHH clears the rest.
        if (isSkill && !type_hh[0])
        {
            SetHH(0);
            InstanceHH();
        }
        else if (isUpgradeSkill && !type_hh[1])
        {
            SetHH(1);
            InstanceHH();
        }
        else if (isHitPoint && !type_hh[2])
        {
            SetHH(2);
            InstanceHH();
        }
        else if (isPhysicalAttack && !type_hh[3])
        {
            SetHH(3);
            InstanceHH();
        }
        else if (isMagicalAttack && !type_hh[4])
        {
            SetHH(4);
            InstanceHH();
        }
        else if (isPhysicalDefense && !type_hh[5])
        {
            SetHH(5);
            InstanceHH();
        }
        else if (isMagicalDefense && !type_hh[6])
        {
            SetHH(6);
            InstanceHH();
        }
        else if (isEnergy && !type_hh[7])
        {
            SetHH(7);
            InstanceHH();
        }

        // base_hh stops the base prefab from being re-instantiated every frame once no type is
        // selected.
        if (!isSkill && !isUpgradeSkill && !isHitPoint && !isPhysicalAttack && !isMagicalAttack && !isPhysicalDefense && !isMagicalDefense && !isEnergy && !base_hh)
        {
            SetHH(-1);
            base_hh = true;
            InstanceHH();
        }
    }

    void SetHH(int tipe)
    {
        isSkill = type_hh[0] = tipe == 0;
        isUpgradeSkill = type_hh[1] = tipe == 1;
        isHitPoint = type_hh[2] = tipe == 2;
        isPhysicalAttack = type_hh[3] = tipe == 3;
        isMagicalAttack = type_hh[4] = tipe == 4;
        isPhysicalDefense = type_hh[5] = tipe == 5;
        isMagicalDefense = type_hh[6] = tipe == 6;
        isEnergy = type_hh[7] = tipe == 7;
        base_hh = false;
    }
}
