/*
 * Spawns a hero from a prefab chosen by index and leaves it inactive, with one subclass for AI
 * heroes and one for player heroes. The shared four-argument overload builds the hero and then
 * hands the observer to its controller. The player version of the five-argument overload instead
 * wires the controller to the observer and the marionette, while the AI version ignores the
 * marionette.
 */
using UnityEngine;
using UnityEngine.Networking;

public abstract partial class InstantiateHero : MonoBehaviour {
  public abstract Hero Hero ();
  protected abstract void Instance (NetObserver observer, short index_hero, Vector3 start_pos, Quaternion start_rotation);
  public abstract void IntantiateHero (NetObserver observer, MarionetaPlayer marioneta, short index_hero, Vector3 start_pos, Quaternion start_rotation);
  /// <summary>
  /// Instance must set the hero field before this line runs, because the controller is read through
  /// Hero() right after it.
  /// </summary>
  public void IntantiateHero (NetObserver observer, short index_hero, Vector3 start_pos, Quaternion start_rotation) {
    Instance (observer, index_hero, start_pos, start_rotation);
    Hero ().Controller ().ApplyObserver (observer);
  }
}

public class InstantiateHeroIA : InstantiateHero {

  public HeroIA _hero;

  public override void IntantiateHero (NetObserver observer, MarionetaPlayer marioneta, short index_hero, Vector3 start_pos, Quaternion start_rotation) {
    Instance (observer, index_hero, start_pos, start_rotation);
  }

  protected override void Instance (NetObserver observer, short index_hero, Vector3 start_pos, Quaternion start_rotation) {
    GameObject prefab = observer.HeroPrefab (index_hero);
    _hero = Instantiate (prefab, start_pos, start_rotation).GetComponent<HeroIA> ();
    _hero.gameObject.SetActive (false);
  }

  public override Hero Hero () {
    return _hero;
  }

}

public class InstantiateHeroPlayer : InstantiateHero {

  public HeroPlayer _hero;

  public override void IntantiateHero (NetObserver observer, MarionetaPlayer marioneta, short index_hero, Vector3 start_pos, Quaternion start_rotation) {
    Instance (observer, index_hero, start_pos, start_rotation);
    (_hero.Controller () as HeroControllerPlayer).ApplyMarioneta (observer, marioneta);
  }

  protected override void Instance (NetObserver observer, short index_hero, Vector3 start_pos, Quaternion start_rotation) {
    // The prefab comes from the local observer rather than from the observer passed in, unlike the
    // AI version.
    GameObject prefab = NetObserver.localObserver.HeroPrefab (index_hero);
    _hero = Instantiate (prefab, start_pos, start_rotation).GetComponent<HeroPlayer> ();
    _hero.gameObject.SetActive (false);
  }

  public override Hero Hero () {
    return _hero;
  }

}
