/*
 * Moves the camera each physics step so it stays within xMargin and yMargin of the player, at a
 * fixed z, and shakes the tk2d camera object through iTween. The car reference is fetched lazily
 * from the run controller. While its boost is active, a looping shake plays that is started once
 * and stopped by name.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public GameObject tkcamera;


    public float xMargin = 1f;
    public float yMargin = 1f;
    public float zFix;

    public Transform player;

    
	// Use this for initialization
	void Start () {
        iTween.Init(tkcamera);
	}

    CarCtrl car;
    
	void FixedUpdate () {
        if (!car)
        {
            if (Main.GetSingle().gameRunctrl.car)
            {
                car = Main.GetSingle().gameRunctrl.car;
            }
        }
        TrackPlayer();
	}

    bool boosting;
    /// <summary>
    /// The boosting flag lets the looping "Boosting" shake start only once per boost. It is stopped
    /// only if it was started.
    /// </summary>
    void BoostShake()
    {
        if (car && car.boostOpen && car.boostTime > 0)
        {
            if (!boosting)
            {
                
                iTween.ShakePosition(tkcamera, iTween.Hash("time", 100, "name", "Boosting", "x", 0.1f, "y", 0.1f, "islocal", true, "looptype", iTween.LoopType.loop));
                
                boosting = true;
            }
            
        }
        else
        {
            if (boosting)
            {
                iTween.StopByName("Boosting");
                boosting = false;
            }
        }
    }

    public void ShakeCamera(float _time = 0.3f, bool _ignoretimescale = false)
    {
        iTween.ShakePosition(tkcamera, iTween.Hash("time", _time, "name", "ShakeCarCamera", "x", 1, "y", 1, "islocal", true, "ignoretimescale", _ignoretimescale));
    }

    void TrackPlayer()
    {
        float x = transform.position.x;
        float y = transform.position.y;

        // The camera is clamped rather than followed: with xMargin 1, a player at x=10 and a
        // camera at 12, the camera moves to 11. Inside the margin it stays put.
        if (x - player.position.x > xMargin)
        {
            x =  player.position.x + xMargin;
        }

        if (x - player.position.x < -xMargin)
        {
            x = player.position.x - xMargin;
        }

        if (y - player.position.y > yMargin)
        {
            y = player.position.y + yMargin;
        }

        if (y - player.position.y < -yMargin)
        {
            y = player.position.y - yMargin;
        }

        transform.position = new Vector3(x, y, zFix);
        
        // car stays null until GameRunCtrl has a car; BoostShake starts no shake until then.
        BoostShake();
	}
}
