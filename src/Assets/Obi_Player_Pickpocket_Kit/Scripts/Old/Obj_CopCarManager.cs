/*
 * Runs a police car's arrival and departure through an Animator plus siren audio and two
 * flickering lights. TriggerCarArrival starts the siren and one FlickerLight coroutine per light,
 * then plays a normal or demo-speed start. TriggerCarDeparture stops the siren and plays Depart.
 * ResetCarArrival stops the coroutines, turns both lights off and plays Reset. CopsDepartureEvent
 * clears the Apartment_Manager.copsArrivalState flag that holds Obj_CarManager cars in Waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obj_CopCarManager : MonoBehaviour
{
    /// <summary>
    /// The numeric values are sent to the Animator's integer parameter CarAnimation, so the
    /// controller's conditions go by these numbers.
    /// </summary>
    public enum CarAnimation
    {
        Reset = 1,
        Start = 2,
        StartFast = 3,
        Depart = 4
    }

    private Manager manager;

    public Light lightRed;
    public Light lightBlue;
    public LensFlare flareRed;
    public LensFlare flareBlue;
    public AudioObject audioInstance;

    /// <summary>
    /// Both flicker loops poll this flag, so clearing it ends them after their current wait.
    /// </summary>
    private bool enableFlickerLights = false;
    private IEnumerator copLightRedCoroutine;
    private IEnumerator copLightBlueCoroutine;

    private AudioObject activeCopSirenAudioObject;

    private void Awake()
    {
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
        manager.onAwakeAnimatedObjectList.Add(GetComponent<Animator>());

        // The lights and flares start off and only toggle once arrival begins.
        lightRed.enabled = false;
        lightBlue.enabled = false;
        flareRed.enabled = false;
        flareBlue.enabled = false;
    }

    public void TriggerCarArrival(bool demoMode)
    {
        // The siren handle is kept so that TriggerCarDeparture can stop this same instance.
        activeCopSirenAudioObject = manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.PoliceSiren, gameObject, true);
        
        enableFlickerLights = true;
        
        // The coroutine instances are stored so ResetCarArrival can stop exactly these two.
        copLightRedCoroutine = FlickerLight(lightRed, flareRed);
        copLightBlueCoroutine = FlickerLight(lightBlue, flareBlue);
        
        StartCoroutine(copLightRedCoroutine);
        StartCoroutine(copLightBlueCoroutine);
        
        if (demoMode)
        {
            PlayCarAnimation(CarAnimation.StartFast);
        }
        else
        {
            PlayCarAnimation(CarAnimation.Start);
        }
    }

    public void TriggerCarDeparture()
    {
        ToolsAudio.StopAudioEvent(activeCopSirenAudioObject, false);
        activeCopSirenAudioObject = null;
        manager.apartmentManager.copCarManager.PlayCarAnimation(CarAnimation.Depart);
        manager.sfxInteractions.PlayOneShotWorldEventInstance(OneShotEvent.CarDeparture, gameObject, true);
    }

    private void PlayCarAnimation(CarAnimation targetAnimation)
    {
        Animator animator = GetComponent<Animator>();

        // The integer is set before firing the trigger, so the transition taken by doAction sees
        // the chosen animation.
        animator.SetInteger("CarAnimation", (int)targetAnimation);
        animator.SetTrigger("doAction");
    }

    public void ResetCarArrival()
    {
        // The null checks cover a reset called before any arrival has started a coroutine.
        if (copLightRedCoroutine != null)
        {
            StopCoroutine(copLightRedCoroutine);
        }

        if (copLightBlueCoroutine != null)
        {
            StopCoroutine(copLightBlueCoroutine);
        }

        enableFlickerLights = false;
        lightRed.enabled = false;
        lightBlue.enabled = false;
        flareRed.enabled = false;
        flareBlue.enabled = false;

        PlayCarAnimation(CarAnimation.Reset);
        activeCopSirenAudioObject = null;
    }

    /// <summary>
    /// Every pass waits a random 0.1 to 0.4 seconds, then flips the light and its flare together so
    /// they stay in step. Red and blue run on their own random timings. While the world is paused
    /// or the main menu shows, the loop keeps running but skips the flips.
    /// </summary>
    public IEnumerator FlickerLight(Light selectedLight, LensFlare selectedFlare)
    {
        float min = 0.1f;
        float max = 0.4f;

        while (enableFlickerLights)
        {
            yield return new WaitForSeconds(Random.Range(min, max));
            
            if (!manager.worldInteractions.worldIsPaused && !manager.worldInteractions.showingMainMenu)
            {
                selectedLight.enabled = !selectedLight.enabled;
                selectedFlare.enabled = !selectedFlare.enabled;
            }
        }
    }

    /* EVENTS */

    private void CopsArrivalEvent()
    {
        manager.storyWorld.copsHaveArrived.state = true;
        
        manager.apartmentManager.StartBabyCry();
    }

    private void CopsDepartureEvent()
    {
        // Clearing this flag lets cars held in Waiting resume their countdown.
        Apartment_Manager.copsArrivalState = false;
    }

    public void PlaySfx(string oneShotEventName)
    {
        // Turns the event name into a OneShotEvent and plays it from this car's position.
        manager.sfxInteractions.PlayOneShotWorldEventInstance(ToolsAudio.GetOneShotEventFromString(oneShotEventName), gameObject, true);
    }
}
