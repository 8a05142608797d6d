/*
 * Runs the mech level on top of DrivingManager. Each update sets the mech's speed from the
 * power-up stat. While the track is being extended, robot cars spawn at intervals until the goal
 * is near, and then a single tunnel object spawns. Hitting a car costs power, and passing the goal
 * hands that tunnel object to MechMovement as its target. CreateTunnel must run before
 * onGoalPassed, because that is where _mech gets set.
 */
using System;
using UnityEngine;

public class MechDrivingManager : DrivingManager
{
    public float mechAverageSpeed;
    public float mechAcceleration;
    public float mechMinSpeed;
    public float mechMaxSpeed;
    public MechMovement movement;
    public MechFinale finale;
    public GameObject turretPrefab;
    public int lanes;
    public float minLaneX;

    bool _mechCreated;
    GameObject _mech;
    public TextingInterface Interface;
    public int PrepTextDistance;

    protected override void OnStart()
    {
    }

    bool _textFinaleTriggered = false;
    float additionalSpeed = 0f;

    public override void UpdateAdditional()
    {
        // Mathf.Lerp clamps its factor to 0..1. With powerUp 50 and no extra, the speed sits
        // midway between the limits, and once additionalSpeed pushes the factor past 1 the speed
        // stays at mechMaxSpeed.
        mechAverageSpeed = Mathf.Lerp(mechMinSpeed, mechMaxSpeed, (StatManager.powerUp / 100f) + additionalSpeed);

        if (_textFinaleTriggered)
        {
            // Grows by 0.2 per second once the finale text has triggered, so from any power level
            // the speed reaches the maximum within five seconds.
            additionalSpeed += Time.deltaTime /5f;
        }

        // Fires on the first update where the remaining distance drops below PrepTextDistance; the
        // flag blocks any repeat.
        if (GoalDistance - TravelDistance < PrepTextDistance && !_textFinaleTriggered)
        {
            Interface.HideAfterSuccess = true;
            Interface.FadeOutBatterySprite();
            _textFinaleTriggered = true;
        }
    }

    protected override void onCarEnter(Collision col)
    {
        GameObject hitFlash = GameObject.Find("SpriteFlash");
        hitFlash.GetComponent<SpriteRenderer>().enabled = true;
        hitFlash.renderer.material.color = Color.red;
        iTween.FadeTo(hitFlash, iTween.Hash("amount", 0, "time", 1, "easetype", iTween.EaseType.easeOutCubic));

        NPCCar hitCar = col.rigidbody.GetComponent<NPCCar>();
        hitCar.UnbindFromRoad();
        Destroy(hitCar.gameObject);

        StatManager.bulletsHit += 1;
        movement.ResetCycle();

        //ELECTRIC SHOCK
        iTween.PunchRotation(gameCamera.gameObject, iTween.Hash("y", 30, "x", -20, "time", 1.0f));

        // Below 10 the power halves; otherwise it drops by 5, so 30 becomes 25.
        if (StatManager.powerUp < 10)
            StatManager.powerUp /= 2;
        else
            StatManager.powerUp -= 5;
    }

    public override void checkForItem(Road nextRoad)
    {
        // Once the tiles already queued reach past the goal, robot cars stop and exactly one
        // tunnel object spawns, guarded by _mechCreated.
        if ((roads.Count * roadLength) + TravelDistance > GoalDistance)
        {
            if (!_mechCreated)
            {
                CreateTunnel(nextRoad);
                _mechCreated = true;
            }
        }
        else
        {
            nextItem -= 1;

            if (nextItem < 0)
            {
                NPCCar enemy = CreateRobotCar(nextRoad);
                enemy.BindToRoad(nextRoad);
                enemy.manager = this;
                // The int overload of Random.Range excludes its maximum, so the base is 3 or 4
                // tiles. Speed then scales it by 1 to 2, so 4 at full speed gives 8 tiles.
                nextItem = (int)(UnityEngine.Random.Range(3, 5) * (1f + Mathf.InverseLerp(mechMinSpeed, mechMaxSpeed, mechAverageSpeed)));
            }
        }
    }

    protected override void CheckRoadBounds()
    {
        if (Mathf.Abs(playerXPosition) > (roadWidth / 2f) && !PlayerBumper.isActive)
        {
            // hit! lose!
            Lives = 1;
            PlayerBumper.DoBump(null);
        }
    }

    public override NPCCar CreateRobotCar(Road parentRoad)
    {
        NPCCar car = (NPCCar)Instantiate(carPreFab);

        // Maps a random value in ±lanes/2 onto ±minLaneX. With 10 lanes and minLaneX -25, a raw 3
        // becomes 3 × -5 = -15, and the result is not snapped to a lane.
        float laneIndex = UnityEngine.Random.Range(-lanes / 2f, lanes / 2f);
        laneIndex *= minLaneX / (lanes / 2f);
        car.transform.rotation = parentRoad.transform.rotation;
        car.transform.position = parentRoad.transform.position + parentRoad.transform.forward * roadLength / 2f
            + parentRoad.transform.right * laneIndex;
        car.xOffset = laneIndex;

        return car;
    }

    public override Tunnel CreateTunnel(Road parentRoad)
    {
        Tunnel tunnel = (Tunnel)Instantiate(tunnelPrefab);
        tunnel.transform.localEulerAngles = new Vector3(270f, 280f, 0f);
        // Parenting briefly lets the offset be given in the road tile's local space; unparenting
        // then leaves the object at that world pose when the tile is later destroyed.
        tunnel.transform.parent = parentRoad.transform;
        tunnel.transform.localPosition = new Vector3(0f, -0.25f, 30.5f);
        tunnel.transform.parent = null;
        _mech = tunnel.gameObject;
        return tunnel;
    }

    public void CreateTurrets(Road parentRoad)
    {
        // Make turrets equispaced from x=minLaneX to x=-minLaneX
        for (int i = 0; i < lanes; i++)
        {
            // minLaneX*2 = (lane e.g. -25 to 25, length = 50) / (lanes-1) e.g. (count 10, 9 segments)
            float spacing = Mathf.Abs((minLaneX * 2f) / (lanes - 1));
            GameObject turret = (GameObject)Instantiate(turretPrefab);
            turret.transform.parent = parentRoad.transform;
            turret.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            // Needs at least 2 lanes. With minLaneX -25 and 11 lanes, spacing is 5 and the turrets
            // sit at -25, -20 … 25.
            turret.transform.localPosition = new Vector3(minLaneX + (spacing * i), -1.5f, 0.5f);
        }
    }

    protected override void onGoalPassed()
    {
        // Only the first goal pass acts, because inTransition blocks later calls.
        if (!inTransition)
        {
            inTransition = true;
            movement.TargetMech = _mech;
            movement.InTransition = true;
        }
    }
}
