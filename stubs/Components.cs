// Stand-in for the Unity engine: Animator, renderers, audio, camera, GUI, UI, and the 2D and 3D
// physics members that the game scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float length;
        public float normalizedTime;

        public bool IsName(string stateName)
        {
            return name == stateName;
        }
    }

    public class Animator : Behaviour
    {
        static Dictionary<int, string> names = new Dictionary<int, string>();
        public string entryState = "Idle";
        public float defaultLength = 0.5f;
        public Dictionary<string, float> lengths = new Dictionary<string, float>();
        string state;
        int framesInState;

        internal override void AfterCopy(Dictionary<Object, Object> map)
        {
            state = null;
            framesInState = 0;
        }

        public string currentState
        {
            get { return state ?? entryState; }
        }

        float Length(string stateName)
        {
            return lengths.TryGetValue(stateName, out float l) ? l : defaultLength;
        }

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            names[hash] = name;
            return hash;
        }

        public void Play(int stateNameHash)
        {
            string next = names[stateNameHash];
            if (next != currentState)
            {
                state = next;
                framesInState = 0;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = Length(currentState);
            return new AnimatorStateInfo { name = currentState, length = length, normalizedTime = framesInState * Engine.frameTime / length };
        }

        // A state that reaches its end goes back to the entry state.
        internal void Advance(float deltaTime)
        {
            framesInState++;
            if (framesInState * deltaTime >= Length(currentState) - 1e-5f)
            {
                state = entryState;
                framesInState = 0;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Both play methods are empty in this stub, so no sound plays, unlike Unity, which plays
        /// the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Play()
        {
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the texture in the given rectangle
        /// during a repaint.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public enum EventType
    {
        Layout, Repaint
    }

    public class Event
    {
        public static Event current;
        public EventType type;
    }

    public struct Box
    {
        public float minX, maxX, minY, maxY;

        public bool Overlaps(Box o)
        {
            return minX < o.maxX && o.minX < maxX && minY < o.maxY && o.minY < maxY;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // The world box follows the object's position and scale, a negative x scale included.
        public Box bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.position + Vector3.Scale(offset, s);
                float w = Math.Abs(size.x * s.x) / 2, h = Math.Abs(size.y * s.y) / 2;
                return new Box { minX = c.x - w, maxX = c.x + w, minY = c.y - h, maxY = c.y + h };
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x / mass * Engine.frameTime, velocity.y + force.y / mass * Engine.frameTime);
        }

        internal void Simulate(float deltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            velocity.y -= 9.81f * gravityScale * deltaTime;
            transform.position += (Vector3)velocity * deltaTime;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 normal;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Vector3.Normalize(direction);
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which pushes the body at that point.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
        }
    }

    public class CapsuleCollider : Component
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Rigidbody rigidbody;
    }

    // The stand-in has no 3D colliders, so a ray never hits.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
