/*
 * Binds each stat control of the instance settings panel to a named field on the character copy
 * held by PanelSettingInstance. Load must run after characterCopy has been set, as Show does, and
 * it re-targets every control at the current copy. Edits therefore reach the original only when
 * the panel's Ok runs.
 */
using UnityEngine;

using Resultado.Meg.SO6a;
namespace SurvivalEditor {
    public class InfoInstance : MonoBehaviour {
        public PanelSettingInstance settingInstance;
        public InputText i_maxHitPoint;
        public InputText i_maxEnergyPoint;
        public InputText i_runSpeed;

        public InputSlider i_hitPoint;
        public InputSlider i_energyPoint;
        public InputSlider i_phyAtk;
        public InputSlider i_magAtk;
        public InputSlider i_phyDef;
        public InputSlider i_magDef;
        public InputSlider i_phyReduction;
        public InputSlider i_magReduction;

        public InputText i_characterTeam;
        public void Load() {
            CharacterSetting setting = settingInstance.characterCopy;
            i_maxHitPoint.Init(setting, "maxHitPoint", TypeData.Int);
            i_maxEnergyPoint.Init(setting, "maxEnergyPoint", TypeData.Int);
            i_runSpeed.Init(setting, "runSpeed", TypeData.Float);
            // Hit and energy points use a 1 to 100 slider, shown with no decimals and stored as
            // short. Attack and defence use 0 to 99, stored as float.
            i_hitPoint.Init(setting, "hitPoint", 1, 100, "0", TypeData.Short);
            i_energyPoint.Init(setting, "energyPoint", 1, 100, "0", TypeData.Short);
            i_phyAtk.Init(setting, "phyAtk", 0, 99, "0", TypeData.Float);
            i_magAtk.Init(setting, "magAtk", 0, 99, "0", TypeData.Float);
            i_phyDef.Init(setting, "phyDef", 0, 99, "0", TypeData.Float);
            i_magDef.Init(setting, "magDef", 0, 99, "0", TypeData.Float);
            i_phyReduction.Init(setting, "phyReduction", 0, 1, "0.00", TypeData.Float);
            i_magReduction.Init(setting, "magReduction", 0, 1, "0.00", TypeData.Float);
            i_characterTeam.Init(setting, "characterTeam", TypeData.Short);
        }
    }
}
