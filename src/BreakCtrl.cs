/*
 * Turns the pre-built pieces of a broken box into free physics bodies, throws them outward and
 * removes the container. Each piece is registered in the run's breakBoxlist and reparented before
 * the container is destroyed, so the pieces survive it. ActiveAllBodyNoSpeed only sets mass,
 * collision and spin.
 */
using UnityEngine;

public class BreakCtrl : MonoBehaviour {
    public GameObject[] bodylist;
    public int destroyNumber;
	// Use this for initialization
	void Start () {
	}

    public void ActiveAllBody(float mass, Vector2 speed, Vector2 dis)
    {
        for (int i = 0; i < bodylist.Length; i++)
        {
            bodylist[i].rigidbody2D.mass = mass;
            bodylist[i].collider2D.isTrigger = false;
            bodylist[i].collider2D.enabled = false;
            bodylist[i].collider2D.enabled = true;
            bodylist[i].rigidbody2D.isKinematic = true;
            bodylist[i].rigidbody2D.angularVelocity = Random.Range(-1000, 1000);
            bodylist[i].rigidbody2D.isKinematic = false;
            // Each piece gets the incoming velocity turned by up to 0.5 radians either way, plus
            // an extra 0 to 9 units along that direction. Its spin is an integer from -1000 to
            // 999.
            Vector2 movedir = rotate(speed, Random.Range(-0.5f,0.5f));
            bodylist[i].rigidbody2D.velocity = movedir + movedir.normalized * Random.Range(0, 10);
            Main.GetSingle().gameRunctrl.breakBoxlist.Add(bodylist[i]);
            bodylist[i].transform.parent = transform.parent;
        }
        Main.GetSingle().PlaySoundEffect("boxbreak");
        Destroy(this.gameObject);
    }

    /// <summary>
    /// This is a counterclockwise 2D rotation: (1,0) turned by π/2 gives (0,1).
    /// </summary>
    public Vector2 rotate(Vector2 _vec, float radians) {
        Vector2 tmp = _vec;
        float tmpX = tmp.x * Mathf.Cos(radians) - tmp.y * Mathf.Sin(radians);
        float tmpY = tmp.x * Mathf.Sin(radians) + tmp.y * Mathf.Cos(radians);
        tmp.x = tmpX;
        tmp.y = tmpY;
        return tmp;
    }


    public void ActiveAllBodyNoSpeed(float mass)
    {
        for (int i = 0; i < bodylist.Length; i++)
        {
            bodylist[i].rigidbody2D.mass = mass;
            bodylist[i].collider2D.isTrigger = false;
            bodylist[i].collider2D.enabled = false;
            bodylist[i].collider2D.enabled = true;
            bodylist[i].rigidbody2D.angularVelocity = Random.Range(-1000, 1000);
        }
    }
}
