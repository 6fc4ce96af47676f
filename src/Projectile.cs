/*
 * Flies one launched projectile along a ballistic arc toward a target point, marking that point
 * with a shadow plane until it lands. SetParameters must run before Update and FixedUpdate do
 * anything, because both check wasInitialized. Start puts a translucent plane at the target,
 * tilted to the terrain normal, and Update darkens and shrinks it over the flight time.
 * FixedUpdate applies gravity and velocity, slowing them near the end, and detects landing near
 * the target. Landing, found either there or through _OnTriggerEnter on certain layers, destroys
 * the plane and the projectile.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
	public float collisionRadius;
	
	public AudioClip explosionAC;
	public GameObject explosionPS;

	float gravity;
	float drag;
	Vector3 velocity;
	Vector3 targetPoint;
	Vector3 randomRotation;
	Vector2 xzDir;

	float xzSpeed;
	float timeCounter;
	float flightTime;
	float slowDownTime;
	float slowDownMultiplier;

	GameObject shadowPlane;
	GameObject shadowPlanePrefab;

	bool wasLanded = false;
	bool wasCoroutineCalled = false;

	GameObject player;

	float planeSize;
	float initialAlpha = 0.2f;

	Material planeMaterial;

	private bool wasPlaneDestroyed = false;

    private Vector3 terrainNormal;

    private Vector3 positionInXSeconds = Vector3.zero;

	private Vector3 previousPosition;
	private float previousDistanceToTarget;

    private LayerMask terrainLayerMask;

	private bool wasInitialized = false;

	private float currentDistance;

	/// <summary>
	/// ProjectileLauncher calls SetParameters right after Instantiate, before Start runs, so
	/// targetPoint and terrainLayerMask are already set here.
	/// </summary>
	void Start() {
		shadowPlanePrefab = Resources.Load ("PlanePrefab") as GameObject;
		planeSize = GetComponent<Renderer> ().bounds.size.y * 2;
		shadowPlane = Instantiate (shadowPlanePrefab, new Vector3 (targetPoint.x, targetPoint.y + 0.1f, targetPoint.z), Quaternion.identity);
        terrainNormal = ProjectileLauncherHelper.SampleLayerNormal(targetPoint, this.terrainLayerMask);
        shadowPlane.transform.rotation = Quaternion.FromToRotation(Vector3.up, terrainNormal);
		shadowPlane.transform.parent = transform.parent;
		planeMaterial = shadowPlane.GetComponent<Renderer> ().material;
		planeMaterial.SetColor ("_Color", new Color (0, 0, 0, initialAlpha));
		shadowPlane.transform.localScale = new Vector3 (planeSize * 2,1, planeSize * 2);
	}

    void Update() {
		if (!wasPlaneDestroyed && wasInitialized) {
			// Alpha rises by (1 - 0.2) / flightTime per second, so it goes from 0.2 to about 1
			// across the flight; with flightTime 2 that is 0.4 per second. Scale shrinks by 0.7 *
			// planeSize / flightTime per second, from 2 * planeSize to about 1.3 * planeSize.
			planeMaterial.SetColor ("_Color", new Color(0,0,0, planeMaterial.color.a + Time.deltaTime * (1-initialAlpha) / flightTime));
			shadowPlane.transform.localScale = new Vector3 (shadowPlane.transform.localScale.x - (planeSize / flightTime * Time.deltaTime * 0.7f), 1, shadowPlane.transform.localScale.z - Time.deltaTime * planeSize / flightTime * 0.7f);
		}
	}

    void FixedUpdate()
    {
        if (!this.wasLanded && wasInitialized)
        {
            float tempSlowdown = 1;
            // During the last slowDownTime seconds, motion and the flight clock both scale by 1 /
            // slowDownMultiplier, so a multiplier of 2 halves the speed; a multiplier of zero
            // skips the slowdown instead of dividing by zero.
            if (timeCounter > flightTime - slowDownTime && this.slowDownMultiplier != 0)
            {
                tempSlowdown = 1 / this.slowDownMultiplier;
            }
				
            this.velocity.y -= this.gravity * Time.deltaTime * tempSlowdown;
            this.transform.Translate(velocity * Time.deltaTime * tempSlowdown, Space.World);
            this.transform.Rotate(this.randomRotation * 5f);
			
			currentDistance = (this.transform.position - this.targetPoint).sqrMagnitude;
			// The squared distance 25 means within 5 units; once the distance starts growing
			// again, the projectile snaps back to the closest point it recorded and counts as
			// landed.
			if (currentDistance < 25) {
				if (currentDistance > previousDistanceToTarget) {
					wasLanded = true;
					transform.position = previousPosition;
				} else {
					previousDistanceToTarget = currentDistance;
					previousPosition = transform.position;
				}
			}

            this.timeCounter += Time.deltaTime * tempSlowdown;
		    
        }else if(!this.wasCoroutineCalled){
            ProjectileLanded(false);
        }
    }

    public void SetParameters(LayerMask _terrainLayerMask, float _gravity, Vector3 _velocity, GameObject _player, Vector3 _targetPoint,  float _fTime, float _sdMultiplier, float _sdTime)
    {
        this.terrainLayerMask = _terrainLayerMask;
        this.flightTime = _fTime;
        this.gravity = _gravity;
        this.velocity = _velocity;
        this.player = _player;
        this.targetPoint = _targetPoint;
        this.slowDownMultiplier = _sdMultiplier;
        this.slowDownTime = _sdTime;
        this.randomRotation = new Vector3(Random.value - 0.5f, Random.value - 0.5f, Random.value - 0.5f);

        this.xzDir = new Vector2(_velocity.x,_velocity.z);
        this.xzSpeed = xzDir.magnitude;
        this.xzDir.Normalize();

		// Seeds the closest-approach tracking so that the first comparison in FixedUpdate is made
		// against the launch point.
		this.previousPosition = transform.position;
		this.previousDistanceToTarget = (this.transform.position - this.targetPoint).sqrMagnitude;

		wasInitialized = true;
    }

    public void _OnTriggerEnter(Collider _collider)
    {
	    //condition that will protect against cannonballs groundhitting when they're going above the desired target radius
		if ((this.transform.position - this.targetPoint).sqrMagnitude > 400) return;
		
		GameObject objectHit = _collider.gameObject;

		// Layers 4, 12 and 30 end the flight early; any other layer is ignored.
		switch(objectHit.layer){

	   		case 4 :
				if(!wasCoroutineCalled) ProjectileLanded(true);
           	break;
			case 12 :
				if(!wasCoroutineCalled) ProjectileLanded(true);
			break;
			case 30 :
				if(!wasCoroutineCalled) ProjectileLanded(true);
            break;
			default :
	       	break;
		}
    }

    void ProjectileLanded(bool wasTriggerCollisionCalled)
    {
		// Set before destruction so that Update stops writing to the plane's material.
		wasPlaneDestroyed = true;

		Destroy (shadowPlane);
		Destroy (gameObject);
    }

    void ProjectileCollided()
    {
		
    }

     /// <summary>
     /// Unity calls Reset when the component is added or reset in the editor.
     /// </summary>
     void Reset () {
	    collisionRadius = 6;
    }
}
