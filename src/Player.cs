/*
 * Drives the swinging player. A tap or Space casts a ray up and to the right and attaches a
 * HingeJoint2D at the hit, with a LineRenderer as the rope. Releasing detaches, and a fast swipe
 * adds an impulse. Each frame it accumulates the run statistics that MissionManager copies into
 * missions. Death zones spend shield HP or kill, lava triggers start the fire timers and muffle
 * the music, and ResetLevel and ResumeGameplay keep physics off until the counter's callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player : MonoBehaviour {

    private HingeJoint2D HJ;

    
    public GameObject hingeAncor;
    public GameObject deathEffect;
    public ParticleSystem fireEffect;
    public ParticleSystem swipeEffect;
    private Coroutine fireroutine;

    private LineRenderer LR;

    public int coinsCollected = 0;
    private AudioSource coinSound;
    private float coinSoundPitch = 0;
    private float coinPitchResetCounter = 0;
    public AudioSource swipeSound;
    
    public float highSpeedTime = 0;
    public float onFire = 0;
    private bool countOnFire = false;
    public float inLava = 0;
    private bool countInLava = false;
    /// <summary>
    /// airtimeCounter times the current airborne stretch; airTime keeps the longest stretch that
    /// ended by attaching.
    /// </summary>
    public float airtimeCounter = 0;
    public float airTime = 0;

    private bool countAirTime = false;
    
    public float maxVelocity = 0;
    public int circlesBroken = 0;
    public float distanceCleared = 0;
    public int SpecialPickUps = 0;
    public int bounceOnJelly = 0;

    public bool shieldActive = false;
    private int currentShieldHP = 0;
    public GameObject shieldEffect;
    public GameObject shieldBreakEffect;

    public AnimationCurve slowMotionCurve;
    private Coroutine slowMoRoutine;

    public int shieldHP = 1;
    public float highSpeedThreshold = 15f;
    public float swipeEndForcwAmount = 5;
    private bool gameplayActive;

    public Rigidbody2D rb2D;
    private Vector2 prevTouchPos;
    private Vector2 swipeDir;

    void Start ()
    {
        rb2D = GetComponent<Rigidbody2D>();
        HJ = GetComponent<HingeJoint2D>();
        LR = GetComponent<LineRenderer>();
        coinSound = GetComponent<AudioSource>();
        LR.SetPosition(0, transform.position);
        LR.SetPosition(1, hingeAncor.transform.position);
        LR.enabled = false;
    }

    public void StartGameplay ()
    {
        hingeAncor.transform.position = transform.position;
        gameplayActive = true;
        rb2D.simulated = true;
        swipeDir = Vector2.zero;
        StopSlowMo();
    }

    public void ResetLevel ()
    {
        ClearCoins();
        gameObject.SetActive(true);
        // Simulation stays off until the countdown calls StartGameplay.
        rb2D.simulated = false;
        LR.enabled = false;
        HJ.enabled = false;
        FindObjectOfType<LevelGenerator>().Reset();
        transform.position = new Vector3(-7, 3, 0);
        GameManager.Instance.gameplayUI.counter.StartCounter( () => StartGameplay() );
        swipeDir = Vector2.zero;
        ResetMissionData();
        
    }

    private void ResetMissionData ()
    {
        countInLava = false;
        maxVelocity = 0;
        circlesBroken = 0;
        SpecialPickUps = 0;
        airTime = 0;
        airtimeCounter = 0;
        countAirTime = false;

        if (fireroutine != null) { StopCoroutine(fireroutine); }
        countOnFire = false;
        onFire = 0;
        inLava = 0;
        distanceCleared = 0;
        highSpeedTime = 0;
        StopSlowMo();
        bounceOnJelly = 0;
        coinsCollected = 0;
    }

    public void ResumeGameplay()
    {
        LR.enabled = false;
        HJ.enabled = false;
        LevelGenerator levelGenerator = FindObjectOfType<LevelGenerator>();
        // Respawns three pieces from the end of the list, clamped to indices 0 to 3: 5 pieces give
        // index 2, 2 give 0, 9 give 3.
        int respawnPointIndex = Mathf.Clamp(levelGenerator.currentLevelPieces.Count - 3, 0, 3);
        transform.position = levelGenerator.currentLevelPieces.ElementAt(respawnPointIndex).transform.position;
        gameplayActive = true;
        gameObject.SetActive(true);
        rb2D.simulated = false;
        // After the countdown the player is relaunched at velocity (10, 4); distance, coins and
        // best airtime are kept.
        GameManager.Instance.gameplayUI.counter.StartCounter(()=> 
        {
            rb2D.simulated = true;
            rb2D.velocity = Vector2.right * 10 + Vector2.up * 4;
            hingeAncor.transform.position = transform.position;
        });
        inLava = 0;
        StopSlowMo();
        countInLava = false;
        airtimeCounter = 0;
        GameManager.Instance.LvlGenerator.ResumeGame();
    }

    void Update ()
    {
        if (!gameplayActive) { return; }

        // The music cutoff eases toward 400 Hz in lava and 5000 Hz elsewhere, moving 2 * deltaTime
        // of the gap per frame.
        float cutOffValue = countInLava ? 400f : 5000f;
        GameServices.Instance.bgmLowPassFilter.cutoffFrequency = Mathf.Lerp(GameServices.Instance.bgmLowPassFilter.cutoffFrequency, cutOffValue, 2 * Time.deltaTime);

        // The coin pitch ladder restarts after one second without a coin.
        if (coinPitchResetCounter > 0)
        {
            coinPitchResetCounter -= Time.deltaTime;
        }
        else
        {
            coinSoundPitch = 0;
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {

            RaycastHit2D ray;
            ray = Physics2D.Raycast(transform.position, Vector2.up + Vector2.right, 50);

            // A miss leaves the player falling; a hit attaches the joint, ends the airborne
            // stretch and keeps it if it is the longest.
            if (ray.collider != null)
            {
                hingeAncor.transform.position = ray.point;
                HJ.enabled = true;
                LR.enabled = true;

                countAirTime = false;
                
                airTime = Mathf.Max(airTime, airtimeCounter);
                airtimeCounter = 0;
                StopSlowMo();
            }
        }

        if (Input.GetKeyUp (KeyCode.Space) || Input.GetMouseButtonUp(0))
        {
            DetachFromWeb();

            // Only a pointer more than 2 world units ahead of its trailing point counts as a
            // swipe; the particles face away from it.
            if (swipeDir.magnitude > 2f)
            {
                swipeSound.Play();
                rb2D.AddForce(swipeDir.normalized * swipeEndForcwAmount, ForceMode2D.Impulse);
                swipeEffect.transform.forward = new Vector3(-swipeDir.x, -swipeDir.y, 0f).normalized;
                swipeEffect.Play();
            }
            swipeDir = Vector2.zero;
        }

        if (Input.GetMouseButtonDown(0))
        {
            prevTouchPos = GameManager.Instance.GameCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(0))
        {
            GetSwipeDirection();
        }

        LR.SetPosition(0, transform.position);
        LR.SetPosition(1, hingeAncor.transform.position);
        if (countOnFire) { onFire += Time.deltaTime; }
        if (countInLava) { inLava += Time.deltaTime; }
        if (countAirTime) { airtimeCounter += Time.deltaTime; }
        // Distance is the player's x position, never below 0.
        distanceCleared = Mathf.Clamp(transform.position.x, 0, float.MaxValue);
        maxVelocity = Mathf.Max(rb2D.velocity.magnitude, maxVelocity);

        // highSpeedTime is the current stretch above the threshold and drops to 0 below it, so a
        // mission target must be met in one unbroken stretch.
        if (rb2D.velocity.magnitude > highSpeedThreshold)
        {
            highSpeedTime += Time.deltaTime;
        }
        else if (highSpeedTime != 0)
        {
            highSpeedTime = 0;
        }
    }

    public void DetachFromWeb()
    {
        HJ.enabled = false;
        LR.enabled = false;
        countAirTime = true;
    }

    public void AddCoin ()
    {
        GameManager.Instance.AddCoin();
        coinsCollected = GameManager.Instance.currentCoinsCollected;
        coinSound.Play();
        // Pitch climbs by 0.2 per coin; once the stored value passes 2 it restarts at 0, so the
        // next coin plays at 0.2.
        coinSoundPitch +=  0.2f;
        coinSound.pitch = coinSoundPitch;
        coinPitchResetCounter = 1f;

        if (coinSoundPitch > 2f)
        {
            coinSoundPitch = 0;
        }
    }

    private void ClearCoins ()
    {
        GameManager.Instance.ClearCurrentCoins();
    }

    private void GetSwipeDirection ()
    {
        Vector2 currentTouchPos = GameManager.Instance.GameCamera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
        // prevTouchPos closes deltaTime * 10 of its gap to the pointer each frame, so swipeDir is
        // the recent movement rather than the whole drag.
        prevTouchPos = Vector2.Lerp(prevTouchPos, currentTouchPos, Time.deltaTime * 10);
        swipeDir = currentTouchPos - prevTouchPos;
    }

    public void ActivateShield()
    {
        currentShieldHP = shieldHP;
        shieldActive = true;
        shieldEffect.SetActive(true);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "death zone")
        {
            // A shielded hit costs one HP and plays slow motion; the player survives even the hit
            // that breaks the shield.
            if(shieldActive)
            {
                currentShieldHP--;
                StopSlowMo();
                slowMoRoutine = StartCoroutine(SlowMotionEffect());
                
                if (currentShieldHP <= 0)
                {
                    shieldActive = false;
                    shieldEffect.SetActive(false);
                    Instantiate(shieldBreakEffect, transform.position, transform.rotation);
                }
            }
            else
            {
                KillPlayer();
            }
    
        }

        if (coll.gameObject.tag == "lava death zone")
        {
            // Lava death zones kill whether or not the shield is up.
            KillPlayer();
        }
    }

    private void KillPlayer ()
    {
        inLava = 0;
        FindObjectOfType<StartMenu>().PlayerDied();
        if (deathEffect != null)
        {
            Instantiate(deathEffect, transform.position, transform.rotation);
        }
        // Deactivating halts this object's coroutines, so StopSlowMo is needed to put timeScale
        // back to 1.
        gameObject.SetActive(false);
        if (fireroutine != null) { StopCoroutine(fireroutine); }
        countOnFire = false;
        StopSlowMo();
    }

    private void OnTriggerEnter2D (Collider2D other)
    {
        if (other.tag == "lava touching zone")
        {
            // The timer restarts only if not counting, so re-entering lava within the three-second
            // tail continues the same count.
            if (!countOnFire)
            {
                onFire = 0;
            }
            fireEffect.Play();
            countOnFire = true;
            countInLava = true;
            GameServices.Instance.bgmLowPassFilter.cutoffFrequency = 100;
        }
    }

    private void OnTriggerExit2D (Collider2D other)
    {
        if (other.tag == "lava touching zone")
        {
            if (fireroutine != null) { StopCoroutine(fireroutine); }
            // A pending TurnOffFire is replaced, so the three seconds count from the latest exit.
            fireroutine = StartCoroutine(TurnOffFire());
            GameServices.Instance.bgmLowPassFilter.cutoffFrequency = 5000;
            countInLava = false;
        }
    }

    public IEnumerator TurnOffFire ()
    {
        yield return new WaitForSeconds(3);
        fireEffect.Stop();
        countOnFire = false;
    }

    public IEnumerator SlowMotionEffect()
    {
        float duration = 1f;

        // The ratio advances by scaled deltaTime, so slowing time also stretches the effect; the
        // loop leaves timeScale at the last sample until StopSlowMo.
        for(float ratio = 0; ratio <= 1; ratio += Time.deltaTime / duration)
        {
            Time.timeScale = slowMotionCurve.Evaluate(ratio);
            yield return null;
        }
        
    }

    private void StopSlowMo ()
    {
        if (slowMoRoutine != null) { StopCoroutine(slowMoRoutine); }
        Time.timeScale = 1;
    }

}
