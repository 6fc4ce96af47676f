/*
 * Fires batches of projectiles that arc from the launcher to points chosen around a target object.
 * All the work happens in the ShootProjectiles coroutine. For each shot it picks a target point,
 * solves a launch velocity for the arc and, for a barrel, rotates it first. It then spawns a
 * Projectile, passes it its parameters and waits before the next shot and the next batch. Start
 * launches this coroutine for Static targets, and Fire launches it on demand. For Static targets,
 * Update samples the player's speed so that shots can lead the player's movement.
 */
using System;
using UnityEngine;
using System.Collections;


public class ProjectileLauncher : MonoBehaviour {
    public GameObject projectilePrefab;
    public GameObject player;

    public GameObject cannonShotPS;

    public ProjectileEmissionType emissionType;
    public TargetType targetType;

    public float targetRadius;
	
    public float minIntervalBetweenProjectiles;
    public float maxIntervalBetweenProjectiles;

    public float minIntervalBetweenEmissions;
    public float maxIntervalBetweenEmissions;

    public int minAmountOfProjectiles;
    public int maxAmountOfProjectiles;

    public float waitBeforeEmitting;

    public float scaleMultiplier;

    public LayerMask terrainLayerMask;

    public float fTime;
    public float groundSpeed;

    public float slowDownMultiplier;
    public float slowDownFactor;
    float slowDownInSeconds;
    float functionFTime;

    public float gravity;
    public bool isACannonBarrel;
    public bool shouldPlaySoundForEachCannonBall;

    public bool shouldSlowDown;

    public bool shootOnPeriphery;

    float rotateSpeed = 2f;

    AudioSource audioSource;

    Vector3 previousFramePlayerPosition;
    float playerMovementRadius;
    bool shouldStartCoroutine = true;

    GameObject cannonBallsParent;

    Vector3 previousPlayerPositionForSpeedCheck;

    Quaternion initialbarrelRotation;


    // Use this for initialization
    void Start()
    {
        // Overrides any inspector value, so the flight time always comes from a speed of 100.
        groundSpeed = 100f;
        audioSource = gameObject.GetComponent<AudioSource>();
        cannonBallsParent = new GameObject();
        cannonBallsParent.name = "CannonballsParent";


        initialbarrelRotation = transform.rotation;
		// Turns the percentage into a fraction, so the default of 15 becomes 0.15.
		slowDownFactor = slowDownFactor * 0.01f;
        previousFramePlayerPosition = player.transform.position;
        previousPlayerPositionForSpeedCheck = player.transform.position;
        if(targetType == TargetType.Static)
        {
            StartCoroutine("ShootProjectiles");
            shouldStartCoroutine = false;
        }
    }

    int frameCount = 0;
    Vector3 lastCheckPlayerPosition;
    float timeCounter = 0;

    void Update()
    {
        if (targetType == TargetType.Static)
        {
            frameCount++;
            timeCounter += Time.deltaTime;
            if (frameCount == 10 && shouldStartCoroutine && emissionType != ProjectileEmissionType.EmitByCall)
            {
                playerMovementRadius = (player.transform.position - previousPlayerPositionForSpeedCheck).magnitude * (1 / (timeCounter)) * fTime;
                previousPlayerPositionForSpeedCheck = player.transform.position;
                StartCoroutine("ShootProjectiles");
                shouldStartCoroutine = false;
            }
            if (frameCount == 30)
            {
                // Speed over the window times fTime gives the distance the player would cover in
                // one flight; moving 15 units in 0.5 s with fTime 3 gives 30 * 3 = 90. fTime holds
                // the flight time of the last shot.
                playerMovementRadius = (player.transform.position - previousPlayerPositionForSpeedCheck).magnitude * (1 / (timeCounter)) * fTime;
                previousPlayerPositionForSpeedCheck = player.transform.position;
                frameCount = 0;
                timeCounter = 0;
            }
        }
    }

    void OnDestroy()
    {
        StopCoroutine("ShootProjectiles");
    }

	IEnumerator ShootProjectiles ()
    {
        yield return new WaitForSeconds(waitBeforeEmitting);

        float oldAngle = 0f;
		bool isFirstTime = true;

		while (true) {

				// The integer Random.Range excludes the max, so the defaults of 5 and 7 give
				// batches of 5 or 6.
				int amountOfProjectiles = UnityEngine.Random.Range (minAmountOfProjectiles, maxAmountOfProjectiles);
				int xOffset = -(amountOfProjectiles - 1) / 2 * 10;

				// Continuous emission forces a sound per ball at volume 0.1. Otherwise either one
				// sound plays per batch at 0.5, or each ball plays at 0.5 / count, so 5 balls get
				// 0.1 each.
				if (emissionType == ProjectileEmissionType.EmitContinuously) {
		    		shouldPlaySoundForEachCannonBall = true;
		    		GetComponent<AudioSource> ().volume = 0.1f;
				} else {
					if (!shouldPlaySoundForEachCannonBall) {
						audioSource.volume = 0.5f;
						audioSource.PlayOneShot (audioSource.clip); 
					} else {
			    		GetComponent<AudioSource>().volume = 0.5f / amountOfProjectiles;
			   		}
		   		}
	
				for (int i = 0; i < amountOfProjectiles; i++) {

	           		print ("fire");
					// Each shot reads gravity, the target object and the launch position again
					// from VSMode, replacing the inspector values.
					gravity = GetComponent<VSMode>().GetGravity();
	            	player = GetComponent<VSMode>().GetAIPosition();
	            	transform.position = GetComponent<VSMode>().aiPos.transform.position;

					Vector3 playerPosition = player.transform.position;

					Vector3 randomTargetPoint;

					if (targetType == TargetType.Static) {

		    			// The displacement since the previous shot, not a per-second velocity;
		    			// perpendicularVector is that displacement turned 90 degrees in the XZ
		    			// plane. The aim shifts up to half the radius sideways and leads the
		    			// player by one to 1.3 radii; a still player gets the same random offset
		    			// on X and Z.
		    			Vector3 playerVelocity = playerPosition - previousFramePlayerPosition;
		    			previousFramePlayerPosition = playerPosition;
		    			Vector3 perpendicularVector = new Vector3 (-playerVelocity.z, 0, playerVelocity.x);
		    			float random = UnityEngine.Random.Range (-playerMovementRadius / 2, playerMovementRadius / 2);
		
						if (playerVelocity != Vector3.zero)
							{
				    		Vector3 randomPointOnRadius = playerPosition + random * perpendicularVector.normalized;
		            		randomTargetPoint = randomPointOnRadius + playerVelocity.normalized * UnityEngine.Random.Range (playerMovementRadius, playerMovementRadius * 1.3f);
		        		} else {
		            		randomTargetPoint = playerPosition + new Vector3 (random, 0, random);

		            		}
			
					} else {

						// The direction lies in the XZ square. Normalizing it puts the point
						// exactly targetRadius away, while the raw vector can reach about 1.41 *
						// targetRadius at a corner.
						Vector3 randomDirection = new Vector3(UnityEngine.Random.Range (-1f, 1f), 0, UnityEngine.Random.Range (-1f, 1f));
						
						if(shootOnPeriphery)
							randomTargetPoint = playerPosition + randomDirection.normalized * targetRadius;
						else
							randomTargetPoint = playerPosition + randomDirection * targetRadius;
		    		}

		    		randomTargetPoint.y = ProjectileLauncherHelper.SampleLayerHeight (randomTargetPoint, terrainLayerMask);

					// A height of 0 or below counts as no terrain, so the shot is skipped after a
					// single frame.
					if ( randomTargetPoint.y <= 0) { yield return null; continue; }
					
					Vector3 direction = randomTargetPoint - transform.position;
					float flightDistance = direction.magnitude;

					// With a distance of 150 and groundSpeed 100, this gives 1.5 s; shots shorter
					// than 0.4 s are clamped to it.
					fTime = flightDistance / groundSpeed;

					if(fTime < 0.4f) fTime = 0.4f;
					
					// The rise takes half of fTime, and v0y = g * t1 stops the climb at the apex,
					// at height g * t1 * t1 / 2. The fall time t2 comes from the apex height above
					// the target. With g 100, fTime 1.5, launcher at y 10 and target at y 0: t1
					// 0.75, v0y 75, height 28.125, t2 = sqrt(0.7625) ≈ 0.873. When the target sits
					// above the apex the root is NaN, and the fall reuses t1.
					float t1 = fTime / 2;
					float v0y = gravity * t1;
					float height = v0y * t1 - gravity * t1 * t1 / 2;
					float highestPoint = transform.position.y + height;
					float t2 = Mathf.Sqrt(2 * (highestPoint - randomTargetPoint.y) / gravity);
					
					if(float.IsNaN(t2))
						t2 = t1;
					
					float fullTime = t1 + t2;
					
					float vx = flightDistance / fullTime;
					
					// Scaling the 3D unit direction's X and Z by vx gives a horizontal speed of
					// horizontal distance over fullTime.
					Vector3 initialFlightVelocity =
		    			new Vector3(direction.normalized.x * vx, v0y, direction.normalized.z * vx);

					float timeScale1 = 0f;
					float timeScale2 = 0f;
					// The parent first turns to face the target over 1 / rotateSpeed seconds (0.5
					// s on the first shot, 0.2 s after). The barrel then pitches by the change in
					// elevation angle since the last shot.
					if(this.isACannonBarrel){
		    			direction.y = 0;
		
		    		if(isFirstTime){
		        	rotateSpeed = 2f;
		        	isFirstTime = false;
		    		}else{
		        		rotateSpeed = 5f;
		    		}

		    		float currentAngle = Vector3.Angle(direction, initialFlightVelocity);
		    		float rate = 1.0f/rotateSpeed;
		   			Quaternion q = transform.parent.rotation;
		
		    		while (timeScale1 < rate ) {
		        		timeScale1 += Time.deltaTime;

		        		transform.parent.rotation = Quaternion.Slerp(q, Quaternion.LookRotation(direction), timeScale1/rate);
		        		yield return new WaitForEndOfFrame();
		    		}
		
		    		q = transform.rotation;

		
		    		while (timeScale2 < rate ) {
		        		timeScale2 += Time.deltaTime;
		        		transform.rotation = Quaternion.Slerp(q, q * Quaternion.Euler(oldAngle - currentAngle, 0, 0), timeScale2/rate);
		        		yield return new WaitForEndOfFrame();
		    		}
		
		    		oldAngle = currentAngle;
						}
		
		    		GameObject projectile = Instantiate(projectilePrefab, this.transform.position, Quaternion.identity);
		   			projectile.transform.localScale *= scaleMultiplier;
		
		   			// A fraction of the flight time; with the default 0.15 and fTime 1.5, the last
		   			// 0.225 s are slowed.
		   			slowDownInSeconds = slowDownFactor * fTime;
		
		    		Projectile tempProjectile = projectile.GetComponent<Projectile>();
		    		tempProjectile.SetParameters(terrainLayerMask, gravity, initialFlightVelocity, player, randomTargetPoint, fTime, slowDownMultiplier, slowDownInSeconds);
		    		GameObject ps = Instantiate(cannonShotPS, transform.position, Quaternion.identity);
		    		ps.transform.parent = this.transform;
		    		ps.transform.rotation = transform.rotation;
		
		    		xOffset += 10;


		    		if (shouldPlaySoundForEachCannonBall) 
		        	{
		    			audioSource.PlayOneShot (audioSource.clip); 
		    		}
		
					float randomInterval = UnityEngine.Random.Range(minIntervalBetweenProjectiles, maxIntervalBetweenProjectiles);
        
				// Time spent rotating the barrel counts toward the interval between shots. If
				// rotating took longer than the interval, the next shot fires at once.
				if(!this.isACannonBarrel)
					yield return new WaitForSeconds(randomInterval);
				else if(timeScale1 + timeScale2 < randomInterval)
					yield return new WaitForSeconds(randomInterval - (timeScale1 + timeScale2));
				
				}
			// EmitByCall stops after one batch, EmitWithIntervals waits a random time, and
			// EmitContinuously starts the next batch at once.
			if (emissionType == ProjectileEmissionType.EmitByCall) break;
			
			if (emissionType == ProjectileEmissionType.EmitWithIntervals)
				yield return new WaitForSeconds(UnityEngine.Random.Range (minIntervalBetweenEmissions, maxIntervalBetweenEmissions));

		}
	}

    /// <summary>
    /// Editor defaults; slowDownFactor is a percentage here and becomes a fraction in Start.
    /// </summary>
    void Reset () {

	    scaleMultiplier = 1;
	    gravity = 100 ;

	    groundSpeed = 100f;
	    fTime = 3;


	    shouldSlowDown = true;
	    slowDownFactor = 15;
	    
	    waitBeforeEmitting = 0.1f;

    	minIntervalBetweenProjectiles = 0.1f;
	    maxIntervalBetweenProjectiles = 0.15f;

	    minIntervalBetweenEmissions = 5;
	    maxIntervalBetweenEmissions = 7;

	    minAmountOfProjectiles = 5;
	    maxAmountOfProjectiles = 7;

        print("rees");

        emissionType = ProjectileEmissionType.EmitWithIntervals;
        targetType = TargetType.Static;
        targetRadius = 20;

        shouldSlowDown = true;
        slowDownMultiplier = 2;
        slowDownFactor = 15;

		shouldPlaySoundForEachCannonBall = false;
		isACannonBarrel = false;
		shootOnPeriphery = true;
		
    }

    /// <summary>
    /// Each call starts a new instance of the coroutine, so calls made during a running batch
    /// produce overlapping batches.
    /// </summary>
    public void Fire() {
       	StartCoroutine ("ShootProjectiles");
    }
}
