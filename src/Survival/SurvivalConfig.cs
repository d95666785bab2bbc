/*
 * Editor asset that describes one survival: its id and version, map and info, reward, player
 * placement, the character catalogue, and the wave groups that refer to characters by idCharacter.
 * The helper methods keep those references consistent when characters are added or removed.
 */
using System;
using System.Collections.Generic;
using Coliseo.Personajes.Control;
using UnityEngine;

namespace Survival {

    /// <summary>
    /// Amounts given once a survival is completed; they are copied into a queued SurvivalReward.
    /// </summary>
    [Serializable]
    public class RewardSetting
    {
        public int oro;
        public int diamond;
        public int honor;
    }

    [CreateAssetMenu(fileName = "SurvivalConfig", menuName = "Coliseum/Survival Config")]
    public class SurvivalConfig : ScriptableObject
    {
        [Tooltip("id del survival, se utiliza para identificar cada survival")]
        public string idSurvival; //id configuracion
        
        [Header("(CONTROL DE VERSIONES)")]
        [Tooltip("Version de la compilación a la que corresponde")]
        public int versionSurvival; //verción del survival

        [Tooltip("id del diseño del mapa al que corresponde. Ej: (MapaLava, MapaHielo, ...)")]
        public int idMap; //si corresponde al mapa de lava, tierra, sonic...

        [Header("(DATOS)")]
        public InfoSetting info;

        [Tooltip("Recompensas que se obtendrán por ganar el Survival")]
        public RewardSetting reward;

        [Tooltip("Configuracion del Player")]
        public InstanceSetting player; //Configuracion del player

        [Tooltip("Configuración de los characters, contiene todos los characters que saldrán en el supervivencia")]
        public List<CharacterSetting> characters; //Configuracion de los characters

        [Tooltip("Configuración de los eventos")]
        public EventSetting eventSurvival; //configuracion de los enemigos, eventos, ...

        /// <summary>
        /// Removes the character from every wave group first and then from the catalogue, so no
        /// instance is left pointing at a missing id. An unknown id changes nothing.
        /// </summary>
        public void RemoveCharacter(int idCharacter){
            if(ExistCharacter(idCharacter)){
                foreach (GroupInstanceSetting group in eventSurvival.groups)
                {
                    group.instances.RemoveAll(e => e.idCharacter == idCharacter);
                }
                characters.RemoveAll(e => e.idCharacter == idCharacter);
            }
        }

        /// <summary>
        /// Returns one more than the largest id, or 0 for an empty list; for example, ids 0, 3 and
        /// 1 give 4 (0 becomes 1, then 4, and 1 changes nothing). Gaps left by removals are not
        /// reused.
        /// </summary>
        public int GenerateCharacterId(){
            int idMinimun = 0;
            foreach (var character in characters)
            {
                if (idMinimun <= character.idCharacter){
                    idMinimun = character.idCharacter + 1;
                }                
            }
            return idMinimun; 
        }

        public bool ExistCharacter(int idCharacter){
            return characters.Exists(e => e.idCharacter == idCharacter);
        }

        /// <summary>
        /// Returns the list's default value when no character has that id.
        /// </summary>
        public CharacterSetting GetCharacter(int idCharacter){
            return characters.Find(e => e.idCharacter == idCharacter);
        }

        public void ChangeIdConfig(){
            // The N format gives 32 hex digits with no hyphens.
            idSurvival = System.Guid.NewGuid().ToString("N");
        }
    }
}
