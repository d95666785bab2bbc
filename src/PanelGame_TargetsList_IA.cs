/*
 * Holds the AI target panels, cloned from a template under this transform. ResetTarget rebinds the
 * panel whose hero matches and reports whether one was found, letting a caller use AddTargetIa
 * only when it returns false.
 */
using System.Collections.Generic;
using UnityEngine;


public class PanelGame_TargetsList_IA : MonoBehaviour {

    
    public PanelGame_TargetsController panel_game;
    public PanelGame_Target_IA target_prefab_ia;
    
    public List<PanelGame_Target_IA> listTarget;
   

    
  
    public bool ResetTarget(NetObserver hero)
    {
        foreach (PanelGame_Target_IA target_ia in listTarget)
        {
            if (target_ia.hero == hero)
            {
                // Rebinding the same hero re-applies its click action, letter and shield.
                target_ia.SetHero(hero);
                return true;
            }
        }
        return false;
    }

    // Use this for initialization
    void Start () {
        // The template is hidden so it never shows as a target; clones copy its inactive state,
        // and SetHero activates them.
        target_prefab_ia.gameObject.SetActive(false);
    }

    public void AddTargetIa(NetObserverIA players_ia)
    {
        PanelGame_Target_IA t_panel_ia = Instantiate(target_prefab_ia, transform);
        t_panel_ia.SetHero(players_ia);
        listTarget.Add(t_panel_ia);
    }

    public void RemoveTargetIA(PanelGame_Target_IA target_ia)
    {
    }
}
