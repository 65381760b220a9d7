// Stand-in for the Unity engine's 2D physics (namespace UnityEngine), plain: a non-kinematic body's
// velocity moves it each fixed step (Engine.Frame), and forces and torques change its velocities.
// Gravity, joints and contacts are not simulated: the host sends collision and trigger messages itself.
namespace UnityEngine {

	public class Rigidbody2D : Component {
		public float mass = 1f, gravityScale = 1f, angularVelocity, angularDrag;
		public Vector2 velocity;
		public bool isKinematic;
		public void Sleep() { velocity = Vector2.zero; angularVelocity = 0; }
		public void AddForce(Vector2 force) { velocity = velocity + force / mass * Time.deltaTime; }
		public void AddTorque(float torque) { angularVelocity += torque / mass * Time.deltaTime; }
	}

	public class PhysicsMaterial2D : Object {
		public float friction, bounciness;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
	}

	public class BoxCollider2D : Collider2D { }

	public class PolygonCollider2D : Collider2D { }

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class Joint2D : Behaviour {
		public Rigidbody2D connectedBody;
		public bool collideConnected;
	}

	public class AnchoredJoint2D : Joint2D {
		public Vector2 connectedAnchor;
	}

	public class SpringJoint2D : AnchoredJoint2D {
		public float distance, frequency, dampingRatio;
	}

	public struct JointTranslationLimits2D {
		public float min, max;
	}

	public class SliderJoint2D : AnchoredJoint2D {
		public JointTranslationLimits2D limits;
		public bool useLimits;
	}

	public struct JointMotor2D {
		public float motorSpeed, maxMotorTorque;
	}

	public class HingeJoint2D : AnchoredJoint2D {
		public bool useMotor;
		public JointMotor2D motor;
	}

	// The host makes one when it sends a collision message.
	public class Collision2D {
		public Vector2 relativeVelocity;
		public GameObject gameObject;
	}
}
