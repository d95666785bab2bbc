/*
 * Stands for one spawn instance of the survival editor in the scene. Init copies the instance's
 * saved position and rotation onto the object and builds a static model of the configured
 * character's hero, or shows an error body when the character is not found. Left-button clicks go
 * to WorldPlatform.worldSelections, which calls Select to toggle the highlight and name label. The
 * Apply methods write moved values back into the instance so the configuration follows the scene.
 */
using Survival;
using UnityEngine;


namespace SurvivalEditor
{
    public class ElementLocation : IRaySelectMouse
    {

        public WorldPlatform worldPlatform;
        public ElementName elementName;
        public GameObject selectObj;
        public InstanceSetting instance;
        public CharacterSetting character;
        public GameObject body;
        public GameObject bodyErro;
        /// <summary>
        /// Forces idCharacter to -1 on the passed instance itself, so the body appears only if a
        /// character with id -1 exists in the config; otherwise the error body is shown.
        /// </summary>
        public void InitPlayer(InstanceSetting instance)
        {
            instance.idCharacter = -1;
            Init(instance);
        }

        public void Init(InstanceSetting instance)
        {
            this.instance = instance;
            // character must be set before elementName.Show below, because the name label reads
            // it.
            this.character = worldPlatform.survivalConfig.GetCharacter(instance.idCharacter);

            selectObj.SetActive(false);
            gameObject.SetActive(true);
            gameObject.transform.position = instance.position.Value;
            gameObject.transform.eulerAngles = instance.rotation.Value;
            InstantiateBody();
            elementName.Show();
        }

        void InstantiateBody()
        {

            bodyErro.SetActive(false);

            var c = worldPlatform.survivalConfig.characters.Find(a => a.idCharacter == instance.idCharacter);
            if (c != null)
            {
                var hero = Instantiate(worldPlatform.HeroDB.AllHero[(int)c.idHero].heroPrefab, body.transform);
                hero.transform.position = instance.position.Value;
                hero.transform.eulerAngles = instance.rotation.Value;
                Inventory inventory = hero.gameObject.GetComponent<Inventory>();
                // The weapon is equipped while the hero's scripts still exist; ClearHero right
                // after destroys them and leaves only the model.
                inventory.ReEquipWeapon((uint)c.weaponEquip, c.idHero);

                ClearHero(hero);
            }
            else
            {
                bodyErro.SetActive(true);
            }
        }

        public override bool FirstInputMouse(int buttonMouse)
        {
            if (buttonMouse != 0)return false;
            return true;
        }

        public override bool UpdateInputMouse()
        {
            // Selection happens when the left button is released; until then this returns true
            // each frame.
            if (Input.GetMouseButtonUp(0))
            {
                worldPlatform.worldSelections.Select(this);
                return false;
            }
            else
                return true;
        }

        public void Select(bool select)
        {
            elementName.Active(select);
            selectObj.SetActive(select);
        }

        /// <summary>
        /// Elimina esta instancia
        /// </summary>
        public void Delete()
        {
            Destroy(this.gameObject);
        }

        public void ApplyPosition(Vector3 pos)
        {
            transform.position = pos;
            instance.position = new SimpleVector(pos);
        }

        
        public void ApplyRotation(Vector3 rot)
        {
            transform.eulerAngles = rot;
            instance.rotation = new SimpleVector(rot);
        }

        /// <summary>
        /// Removes scripts, character controllers and particle systems from the hero and all its
        /// children, so the placed hero neither runs logic nor emits. Unity's Destroy takes effect
        /// at the end of the frame.
        /// </summary>
        public void ClearHero(GameObject hero)
        {
            MonoBehaviour[] c = hero.GetComponentsInChildren<MonoBehaviour>();
            for (int i = 0; i < c.Length; i++)
            {
                Destroy(c[i]);
            }

            CharacterController[] c2 = hero.GetComponentsInChildren<CharacterController>();
            for (int i = 0; i < c2.Length; i++)
            {
                Destroy(c2[i]);
            }

            ParticleSystem[] c3 = hero.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < c3.Length; i++)
            {
                Destroy(c3[i]);
            }

        }
    }
}
