// Stand-in for Unity's engine API (UnityEngine): plain components, camera, raycasts and assets.
namespace UnityEngine {
	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	// Nothing is simulated: forces change the velocity, positions are not moved.
	public class Rigidbody2D : Behaviour {
		public bool isKinematic;
		public Vector2 velocity;
		public float angularVelocity, angularDrag, mass = 1;
		public void AddForce(Vector2 force) { velocity += force * Time.deltaTime / mass; }
		public void AddTorque(float torque) { angularVelocity += torque * Time.deltaTime / mass; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D { }

	public class Collider : Behaviour { }

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	// Plays for duration seconds of game time, or until Stop.
	public class ParticleSystem : Behaviour {
		public float duration = 1;
		public bool playing;
		public float startTime;
		public bool isPlaying { get { return playing && Time.time < startTime + duration; } }
		public void Play() { playing = true; startTime = Time.time; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Clear does nothing in this stub; Unity's removes the particles that are alive.
		/// </summary>
		public void Clear() { }
	}

	// Nothing is heard; plays counts Play and PlayOneShot calls for hosts.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		public int plays;
		public void Play() { plays++; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { plays++; }
	}

	// Orthographic, looking along +z.
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public static Camera main {
			get {
				foreach (GameObject go in Engine.SceneObjects()) {
					if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam && cam.enabled) return cam;
				}
				return null;
			}
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x * 2 - 1) * orthographicSize * aspect, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 p = transform.position;
			float vx = ((w.x - p.x) / (orthographicSize * aspect) + 1) / 2, vy = ((w.y - p.y) / orthographicSize + 1) / 2;
			return new Vector3(vx * Screen.width, vy * Screen.height, w.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 pos) {
			return new Ray(ViewportToWorldPoint(new Vector3(pos.x / Screen.width, pos.y / Screen.height, 0)), Vector3.forward);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		// The nearest (by z) enabled BoxCollider on an active GameObject whose box holds the ray's x and y.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (BoxCollider box in go.GetComponents<BoxCollider>()) {
					if (!box.enabled) continue;
					Vector3 p = box.transform.position, s = Vector3.Scale(box.size, box.transform.lossyScale);
					float d = Mathf.Abs(p.z - ray.origin.z);
					// The ray's direction is not used here: a box is hit when it contains the
					// origin's x and y, whatever its z. Unity casts along the direction against
					// every kind of 3D collider.
					if (Mathf.Abs(ray.origin.x - p.x) > Mathf.Abs(s.x) / 2 || Mathf.Abs(ray.origin.y - p.y) > Mathf.Abs(s.y) / 2) continue;
					if (hit.collider && d >= hit.distance) continue;
					hit.collider = box;
					hit.distance = d;
					hit.point = new Vector3(ray.origin.x, ray.origin.y, p.z);
				}
			}
			return hit.collider != null;
		}
	}

	// Made by the host when it delivers a collision.
	public class Collision2D {
		public GameObject gameObject;
		public Vector2 relativeVelocity;
		public Collision2D(GameObject gameObject, Vector2 relativeVelocity) { this.gameObject = gameObject; this.relativeVelocity = relativeVelocity; }
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Rect rect = new Rect(0, 0, 32, 32);
	}

	public class AudioClip : Object { }
}
