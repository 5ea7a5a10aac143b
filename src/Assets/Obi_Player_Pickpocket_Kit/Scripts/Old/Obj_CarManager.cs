/*
 * Moves one car from startPos to endPos each frame through a small state machine: InQueue, then
 * Waiting, then Driving, then back to InQueue (snapped to the start) or held AtRedLight. A car can
 * follow parentCarManager, reading that car's state and positions, and brakes when near the
 * parent's minDistanceTrigger. The shared static flags Apartment_Manager.redLightState and
 * copsArrivalState gate the changes, and time comes from World_Interactions.worldDeltaTime. Awake
 * resets the car, and only the car marked isFirstCar starts out Driving.
 */
using UnityEngine;

public class Obj_CarManager : MonoBehaviour
{
    public enum CarState
    {
        InQueue,
        Waiting,
        Driving,
        AtRedLight
    }

    public Transform startPos;  
    public Transform endPos;
    public GameObject lightsParent;

    public Obj_CarManager parentCarManager;

    public CarState currentCarState;

    public Transform minDistanceTrigger;

    public bool isFirstCar;
    private float maxSpeed = 10f;
    /// <summary>
    /// Holds the current speed handed to MoveTowards, in units per second of world time. It changes
    /// by 0.4 per frame when braking or speeding up.
    /// </summary>
    private float acceleration;

    private float minWaitTime = 1f;
    private float maxWaitTime = 5f;
    /// <summary>
    /// Set to a random 1 to 5 seconds when the car leaves the queue, then counted down while
    /// Waiting.
    /// </summary>
    private float currentWaitTime;


    private void Awake()
    {
        ResetCarTravel();

        if (isFirstCar)
        {
            currentCarState = CarState.Driving;
        }
        else
        {
            currentCarState = CarState.InQueue;
        }
    }

    /// <summary>
    /// Snaps the car to startPos and sets its speed to 10, which equals maxSpeed, so a respawned
    /// car leaves at full speed. It also turns the lights off; they come back on when the car
    /// leaves the queue.
    /// </summary>
    public void ResetCarTravel()
    {
        transform.position = startPos.position;
        transform.rotation = startPos.rotation;
        acceleration = 10f;

        SetLightsState(false);
    }

    private void SetLightsState(bool desiredState)
    {
        if (lightsParent != null)
        {
            lightsParent.SetActive(desiredState);
        } 
    }

    private void Update()
    {

        if (currentCarState == CarState.Driving)
        {
            Vector3 targetPos;

            // The parent counts as ahead only while it is moving or held at the light, and only
            // while it is nearer its endPos than this car is to its own endPos.
            bool followingParent = parentCarManager != null
                && (parentCarManager.currentCarState == CarState.Driving || parentCarManager.currentCarState == CarState.AtRedLight)
                && Vector3.Distance(parentCarManager.transform.position, parentCarManager.endPos.position) < Vector3.Distance(transform.position, endPos.position);

            if (followingParent)
            {
                targetPos = parentCarManager.minDistanceTrigger.position;

                // Within 10 units of the parent's trigger, speed drops by 0.4 per frame, about 25
                // frames from 10 down to 0. Farther away, the speed is left as it is.
                if (Vector3.Distance(transform.position, targetPos) < 10)
                {
                    if (acceleration > 0)
                    {
                        acceleration -= 0.4f;
                    }
                    else
                    {
                        acceleration = 0;
                    }
                }
            }
            else
            {
                // With no car ahead, speed climbs 0.4 per frame back toward maxSpeed, about 25
                // frames from 0.
                if (acceleration < maxSpeed)
                {
                    acceleration += 0.4f;
                }

                targetPos = endPos.position;
            }
            
            // MoveTowards never passes its target, so the car can land exactly on endPos.
            transform.position = Vector3.MoveTowards(transform.position, targetPos, 
                acceleration * World_Interactions.worldDeltaTime);

            // Only arrival at endPos ends a run; reaching the parent's trigger does not.
            if (transform.position == endPos.position)
            {
                if (Apartment_Manager.redLightState)
                {
                    currentCarState = CarState.AtRedLight;
                }
                else
                {
                    currentCarState = CarState.InQueue;
                    ResetCarTravel();
                }
            }
        }
        else if (currentCarState == CarState.AtRedLight)
        {
            // Once the light clears, the car respawns at the start and queues again.
            if (!Apartment_Manager.redLightState)
            {
                currentCarState = CarState.InQueue;
                ResetCarTravel();
            }
            else
            {
                return;
            }
        }
        else if (currentCarState == CarState.InQueue)
        {
            // Leaves the queue when cops are arriving, when there is no parent, or when the parent
            // is driving and its trigger-to-end distance is no larger than its start-to-end
            // distance.
            if (Apartment_Manager.copsArrivalState 
                || parentCarManager == null 
                || (parentCarManager != null 
                    && parentCarManager.currentCarState == CarState.Driving
                    && Vector3.Distance(parentCarManager.endPos.position, parentCarManager.minDistanceTrigger.position)
                    <= Vector3.Distance(parentCarManager.startPos.position, parentCarManager.endPos.position)))
            {
                currentCarState = CarState.Waiting;
                currentWaitTime = Random.Range(minWaitTime, maxWaitTime);

                SetLightsState(true);
            }
        }
        else if (currentCarState == CarState.Waiting)
        {
            // While copsArrivalState is set, the countdown is frozen, so cars pushed out of the
            // queue by the cops wait until it clears.
            if (!Apartment_Manager.copsArrivalState)
            {
                currentWaitTime -= World_Interactions.worldDeltaTime;

                if (currentWaitTime <= 0)
                {
                    currentCarState = CarState.Driving;
                }
            }
        }
    }
}
