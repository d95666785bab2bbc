/*
 * Settings for graphics quality, music and effects, saved through DataStore1. AudioMixerController
 * sets the exposed EffectVolume parameter to 0 dB when effects are on and to -80 dB to silence
 * them. Start applies the stored preference, and Togle follows the toggle. PanelSetting copies the
 * stored values into its toggles whenever its transition is set up, and saves each change.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AudioMixerController : MonoBehaviour
{
    public AudioMixer EffectAudioMixer;

    public Toggle effectSound;
    void Start()
    {
        MuteAudioMixer();
    }
    void SetVolume(float volume)
    {
        EffectAudioMixer.SetFloat("EffectVolume", volume);
    }
    public void MuteAudioMixer()
    {
        if (DataStore1.dataApp.enableEfectos)
        {
            SetVolume(0);
        }
        else
        {
            SetVolume(-80);
        }
    }
    public void Togle()
    {
        if (effectSound.isOn)
        {
            SetVolume(0);
        }
        else
        {
            SetVolume(-80);
        }
    }
}
public class PanelSetting : TransitionUI {

    public Toggle[] graficos;
    public Toggle musica;
    public Toggle effectos;
    public GameObject block;
    public override void InitTransition(bool show)
    {
        base.InitTransition(show);
        Init();
    }
    void Init()
    {
        // The graphics toggles are indexed by the stored quality level, so that level must be
        // inside the array. Graficos, Effectos and Musica each do nothing when given the value
        // already stored, so copying stored values here saves nothing.
        graficos[DataStore1.dataApp.levelGraphic].isOn = true;
        musica.isOn = DataStore1.dataApp.enableMusca;
        effectos.isOn = DataStore1.dataApp.enableEfectos;
        ApplyQuality(DataStore1.dataApp.levelGraphic);
    }
    public override void OnHide()
    {
        base.OnHide();
        ControllerPrincipal.state = PrincipalState.RuletaSelect;
    }

    public void Graficos(int index)
    {
        // Acts only when the toggle is now on and its index differs from the stored level. Quality
        // then changes and the new level is saved.
        if (graficos[index].isOn)
        {
            if (DataStore1.dataApp.levelGraphic != index)
            {
                StartCoroutine(ChangeQuality(index));
                DataStore1.dataApp.levelGraphic = index;
                DataStore1.SaveDataApp();
            }
        }
    }
    IEnumerator ChangeQuality(int index)
    {
        block.SetActive(true);
        // Waiting a frame lets the block appear on screen before the quality change runs.
        yield return null;
        ApplyQuality(index);
        block.SetActive(false);
    }

    void ApplyQuality(int index)
    {
        // Passing true also applies expensive changes such as anti-aliasing.
        QualitySettings.SetQualityLevel(index,true);
    }

    public void Effectos()
    {
        if (DataStore1.dataApp.enableEfectos == effectos.isOn)
            return;
        DataStore1.dataApp.enableEfectos = effectos.isOn;
        DataStore1.SaveDataApp();
    }
    public void Musica()
    {
        if (DataStore1.dataApp.enableMusca == musica.isOn)
            return;
        DataStore1.dataApp.enableMusca = musica.isOn;
        DataStore1.SaveDataApp();
        // Music also needs MusicManager.UpdateMute to take effect. Effects have no matching call
        // here.
        MusicManager.UpdateMute();
    }
}
