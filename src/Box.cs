/*
 * A physics box that sleeps until the car comes near, shatters when hit hard enough, and deletes
 * itself once the camera has passed. To shatter, it spawns the breakBox prefab at its own pose,
 * hands its mass and velocity to that prefab's BreakCtrl, calls the run UI's AddText and destroys
 * itself. Explode does the same on demand. Main.GetSingle().gameRunctrl must supply the car and
 * camera while boxes exist.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Box : MonoBehaviour {
    public bool isActive;
    public float friction = 0.5f;
    public float bounciness = 0.5f;
    public float mass = 0.1f;
    public GameObject breakBox;
    BreakCtrl breakctrl;
    public float destorySpeed = 10f;

    public bool join = true;
    void Awake()
    {
        if (join)
        {
            gameObject.tag = "Box";
        }
    }

	// Use this for initialization
	void Start () {
        // A new material per box carries this box's friction and bounciness to whichever box or
        // polygon collider it has.
        PhysicsMaterial2D pm = new PhysicsMaterial2D();
        renderer.sortingOrder = -10;
        pm.friction = friction;
        pm.bounciness = bounciness;
        if (GetComponent<BoxCollider2D>())
        {
            GetComponent<BoxCollider2D>().sharedMaterial = pm;
        }

        if (GetComponent<PolygonCollider2D>())
        {
            GetComponent<PolygonCollider2D>().sharedMaterial = pm;
        }
        
        if (!isActive)
        {
            collider2D.enabled = false;
            collider2D.enabled = true;
            
        }
        
	}
	
	void FixedUpdate() {
        // Inactive boxes are put to sleep each physics step until they are at most 60 units ahead
        // of the car in x. After that they stay active.
        if (!isActive)
        {
            rigidbody2D.Sleep();
            if (transform.position.x - Main.GetSingle().gameRunctrl.car.transform.position.x > 60)
            {
                return;
            }
            else
            {
                isActive = true;
            }
                
        }
        else
        {
            // Active boxes are destroyed once the camera is more than 50 units past them.
            if (Main.GetSingle().gameRunctrl.carCamera.transform.position.x - transform.position.x > 50)
            {
                Destroy(this.gameObject);
            }
        }

	}

    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.relativeVelocity.magnitude >= destorySpeed)
        {
            breakctrl = ((GameObject)Instantiate(breakBox)).GetComponent<BreakCtrl>();

            breakctrl.gameObject.transform.localScale = transform.localScale;

            breakctrl.gameObject.transform.position = transform.position;

            breakctrl.gameObject.transform.rotation = transform.rotation;

            // The pieces split the mass evenly, so 0.1 over 4 pieces gives 0.025 each. The last
            // argument comes from the car's position when the other object is on layer 13 or 8
            // (CarCtrl puts its wheel and suspension bodies on layer 8), and from the other object
            // otherwise.
            if (coll.gameObject.layer == 13 || coll.gameObject.layer == 8)
            {
                breakctrl.ActiveAllBody(mass / breakctrl.bodylist.Length, rigidbody2D.velocity, Main.GetSingle().gameRunctrl.car.transform.position - transform.position);
            }
            else
            {
                breakctrl.ActiveAllBody(mass / breakctrl.bodylist.Length, rigidbody2D.velocity, coll.gameObject.transform.position - transform.position);
            }

            Main.GetSingle().gameRunctrl.gameRunUi.AddText();

            Destroy(this.gameObject);
        }
    }

    public void Explode(Vector2 dir, float speed)
    {
        breakctrl = ((GameObject)Instantiate(breakBox)).GetComponent<BreakCtrl>();
        
        breakctrl.gameObject.transform.localScale = transform.localScale;
        
        breakctrl.gameObject.transform.position = transform.position;
        
        breakctrl.gameObject.transform.rotation = transform.rotation;

        breakctrl.ActiveAllBody(mass / breakctrl.bodylist.Length, dir.normalized * speed, Vector2.zero);

        Destroy(this.gameObject);
    }
}
