/*
 * Gives each new player observer its hero's weapon list plus the shared necks and rings. Once the
 * hero is active, the server alone equips the starting items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Moba
{
    public class MobaPlayerItems : MonoBehaviour
    {
        public ItemsSetting itemsSetting;

        private void Start ()
        {
            GameEvent.AddEventInitGame (InitGame);
        }

        private void InitGame ()
        {
            HeroContend.instance.AddEventNewObserver ((NetObserver newObserver) =>
            {
                NetObserverPlayer player = newObserver as NetObserverPlayer;
                if (player)
                {
                    StartCoroutine (PlayerSetting (player));
                }
            });
        }

        IEnumerator PlayerSetting (NetObserverPlayer player)
        {
            // First throws if itemsSetting has no weapons entry for this hero index.
            DataWeapons w = itemsSetting.weapons.First (e => e.idHero == player.ds.index_hero);
            player.SetItemsDB (w.weapons.weapons, itemsSetting.necks.necks, itemsSetting.rings.rings);
            while (true)
            {
                // Stops quietly if the player object is destroyed before its hero becomes active.
                if (player == null) yield break;
                if (player.IsHeroActive ()) break;

                yield return null;
            }
            if (NetworkServer.active)
            {
                player.EquipItems (0, -1, -1, -1);
            }
        }
    }
}
