/*
 * Menu popup that pays out survival rewards queued in DataStore2. Each Init call takes the newest
 * queued reward, shows its amounts, adds them to the user's resources and saves both stores, so
 * older rewards wait for later calls. Hide plays the closing clip, and EndAnim deactivates the
 * popup.
 */
using DataGame;
using UnityEngine;
using UnityEngine.UI;

namespace Survival {
    public class SurvivalRewardPopup : MonoBehaviour {
        public GameObject container;
        public Animator anim;
        public Text honor;
        public Text diamantes;
        public Text monedas;
        public AudioSource audio;

        /// <summary>
        /// Shows the last queued reward and removes it from the queue after granting it.
        /// </summary>
        public void Init(){
            if(DataStore2.SurvivalDataDB.reward.Count == 0) {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            anim.Play("show");
            audio.Play();
            var reward = DataStore2.SurvivalDataDB.reward[DataStore2.SurvivalDataDB.reward.Count - 1];
            honor.text = reward.honor.ToString();
            diamantes.text = reward.diamond.ToString();
            monedas.text = reward.oro.ToString();
            // Diamond is added to diamantes, honor to gloria and oro to monedas. The user data is
            // saved before the reward is taken off the queue.
            DataStore1.dataUser.recursos.diamantes += reward.diamond;
            DataStore1.dataUser.recursos.gloria += reward.honor;
            DataStore1.dataUser.recursos.monedas += reward.oro;
            DataStore1.SaveDataUser();
            DataStore2.SurvivalDataDB.reward.RemoveAt(DataStore2.SurvivalDataDB.reward.Count - 1);
            IOJson.Save(DataStore2.SurvivalDataDB);
            HeroLocalView.UpdateState();
        }

        public void Hide(){
            anim.Play("hide");
        }

        public void EndAnim(){
            gameObject.SetActive(false);
        }
    }
}
