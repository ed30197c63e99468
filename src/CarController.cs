using UnityEngine;
using System.Collections;

/// <summary>
/// Shared car behaviour for player and AI subclasses. Subclasses supply input, physics and per-tick
/// values; this class gates them on the Playing state and applies pickup and collision effects.
/// </summary>
public abstract class CarController : MonoBehaviour
{
    protected abstract void ControlMovement();

    protected abstract void ApplyMovement();

    protected abstract void ControlCarValues();

    protected abstract void ResetCarValues();

    protected float rotationMultiplier = 1;

    protected float effectTime = 5;

    /// <summary>
    /// Boost works by lowering Rigidbody2D mass, so the same forward force gives more acceleration;
    /// 1200 against 1500 is about 25% more.
    /// </summary>
    private float lightMass = 1200;
    private float normalMass = 1500;
    public bool carAI;
    protected Car carScript;
    protected float movementDirection;
    protected bool gameStarted;
    protected bool shieldActive, nosActive;
    protected bool playerInvincible, playerFinished;
    protected PhotonTransformView transformView;
    protected float timeLeftAfterExplosion;
    private float boosterFinishTime, oilFinishTime, shieldFinishTime;


    private void OnEnable()
    {
        EventManager.StateChangeEvent += HandleStateChangeEvent;
    }

    private void OnDisable()
    {
        EventManager.StateChangeEvent -= HandleStateChangeEvent;
    }

    protected void HandleStateChangeEvent(EventManager.States newState)
    {
        // Any state other than Playing stops Update and FixedUpdate from driving the car.
        gameStarted = newState == EventManager.States.Playing;

        if (newState == EventManager.States.Finished)
        {
            // Only the local human car reports its own finish; remote copies and AI cars skip this
            // so the finish RPC is sent once per player.
            if (carScript.photonView.isMine && !carScript.carAI)
            {
                // Zeroing the synchronized velocity keeps remote copies from extrapolating the car
                // past the line.
                transformView.SetSynchronizedValues(Vector3.zero, 0);
                SoundManager.Instance.PlaySFX_FinishWin();
                RaceFinishManager.Instance.PlayerMeFinishedRace();
                playerFinished = true;
                ResetCarValues();
                FinishGameCountdown.Instance.PlayerFinishedRace(true);
                carScript.photonView.RPC(Constants.RPCs.PlayerFinishedRace, PhotonTargets.All);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameStarted)
        {
            return;
        }

        ControlMovement();
    }

    void FixedUpdate()
    {
        if (!gameStarted)
        {
            return;
        }

        ApplyMovement();
        ControlCarValues();
    }

    #region Trigger Collider Special Effects
    /// <summary>
    /// Returns the hit car's name for kill reporting, or null when the hit is deflected so no kill
    /// is counted.
    /// </summary>
    public string CollideEffect_Mine()
    {
        if (shieldActive || playerInvincible || playerFinished)
        {
            SoundManager.Instance.PlaySFX_ShieldDeflect();
            return null;
        }
        else
        {
            SoundManager.Instance.PlaySFX_MineExplosion();
            _ExplodeCar();
            // The name is stored per car under "CarName_" plus the view ID, so one owner can hold
            // entries for several cars.
            return (string)carScript.photonView.owner.customProperties[Constants.CustomProperties.CarName + "_" + carScript.photonView.viewID];
        }
    }

    public string CollideEffect_Rocket(int rocketOwnerCarViewId)
    {
        // A rocket never hits the car that fired it.
        if (carScript.photonView.viewID == rocketOwnerCarViewId)
        {
            return null;
        }

        if (shieldActive || playerInvincible || playerFinished)
        {
            SoundManager.Instance.PlaySFX_ShieldDeflect();
            return null;
        }
        else
        {
            _ExplodeCar();
            return (string)carScript.photonView.owner.customProperties[Constants.CustomProperties.CarName + "_" + carScript.photonView.viewID];
        }
    }

    public void CollideEffect_Meteor(Car meteorOwner, string meteorOwnerName)
    {
        StartCoroutine(_ExplodeCarWithMeteor(meteorOwnerName));
    }

    IEnumerator _ExplodeCarWithMeteor(string meteorOwnerName)
    {
        // Waits until just before the meteor's action time ends, so the explosion lines up with
        // the impact.
        yield return new WaitForSeconds(Meteor.MeteorActionTime - .1F);

        // The kill is reported only if the explosion was not deflected.
        if (_ExplodeCar())
        {
            KillsManager.KillReportAI(meteorOwnerName, (string)carScript.photonView.owner.customProperties[Constants.CustomProperties.CarName + "_" + carScript.photonView.viewID], BonusPickupController.Pickups.Meteor);
        }
    }

    /// <summary>
    /// Returns false when a shield, invincibility or a finished race blocks the hit.
    /// </summary>
    bool _ExplodeCar()
    {
        if (shieldActive || playerInvincible || playerFinished)
        {
            SoundManager.Instance.PlaySFX_ShieldDeflect();
            return false;
        }
        else
        {
            PhotonNetwork.Instantiate(Constants.Prefabs.Explosion, transform.position, transform.rotation, 0);
            GetComponent<PhotonView>().RPC(Constants.RPCs.ActivateCarSpriteFlash, PhotonTargets.All);
            timeLeftAfterExplosion = 1.5F;
            // Invincibility for 1.5 s stops a second hit from chaining; the same value pauses
            // steering in subclasses through timeLeftAfterExplosion.
            playerInvincible = true;
            Invoke("DisableInvincibility", timeLeftAfterExplosion);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
            // After clearing motion, the car is knocked backwards at 10 units per second along its
            // facing.
            GetComponent<Rigidbody2D>().velocity = transform.up * -10F;
            transformView.SetSynchronizedValues(Vector3.zero, 0);
            return true;
        }
    }

    public void DraftBoost()
    {
        GetComponent<Rigidbody2D>().mass = lightMass;
    }

    public void DisableDraftBoost()
    {
        // Keeps the light mass while a booster is running, so leaving a draft does not cancel
        // nitro.
        if (!nosActive)
        {
            GetComponent<Rigidbody2D>().mass = normalMass;
        }
    }

    public void BonusItemEffect_Booster()
    {
        SoundManager.Instance.ToggleNosLoop(true);
        GetComponent<Rigidbody2D>().mass = lightMass;
        nosActive = true;
        // Stacks boosts: a pickup during an active boost adds 5 s to the end time instead of
        // restarting it.
        if (Time.time > boosterFinishTime)
        {
            boosterFinishTime = Time.time + effectTime;
        }
        else
        {
            boosterFinishTime += effectTime;
        }
        // Each pickup queues its own check; early checks see the extended end time and poll again
        // every second until it passes.
        Invoke("_DisableBooster", effectTime);
    }

    void _DisableBooster()
    {
        if (Time.time > boosterFinishTime)
        {
            SoundManager.Instance.ToggleNosLoop(false);
            GetComponent<Rigidbody2D>().mass = normalMass;
            nosActive = false;
        }
        else
        {
            // Retries once per second, so the effect can end up to 1 s after its finish time.
            Invoke("_DisableBooster", 1);
        }
    }

    public void CollideEffect_Oil()
    {
        if (shieldActive || playerInvincible || playerFinished)
        {
            SoundManager.Instance.PlaySFX_ShieldDeflect();
            return;
        }

        const float OilRotationForce = 1000;
        // Range(-1, 2) gives -1, 0 or 1; 0 is mapped to 1, so the spin is -1 or 1 with 1 twice as
        // likely.
        int rnd = Random.Range(-1, 2);
        rnd = rnd == 0 ? 1 : rnd;
        Vector2 rotationForce = new Vector2(-GetComponent<Rigidbody2D>().velocity.x, GetComponent<Rigidbody2D>().velocity.y * rnd * OilRotationForce);
        GetComponent<Rigidbody2D>().AddForce(rotationForce, ForceMode2D.Impulse);

        // Oil makes steering 1.5 times as fast for the effect time.
        rotationMultiplier = 1.5F;
        // A new oil hit moves the end time to now plus 5 s; unlike the booster it does not add up.
        oilFinishTime = Time.time + effectTime;
        Invoke("_DisableOil", effectTime);
    }

    void _DisableOil()
    {
        if (Time.time > oilFinishTime)
        {
            rotationMultiplier = 1;
        }
        else
        {
            Invoke("_DisableOil", 1);
        }
    }

    public void BonusItemEffect_Shield()
    {
        shieldActive = true;
        shieldFinishTime = Time.time + effectTime;
        Invoke("_DisableShield", effectTime);
    }

    void _DisableShield()
    {
        if (Time.time > shieldFinishTime)
        {
            shieldActive = false;
        }
        else
        {
            Invoke("_DisableShield", 1);
        }
    }
    #endregion
    protected void DisableInvincibility()
    {
        playerInvincible = false;
    }
}
