// Stand-in for Unity's value types, Random, media and UI, not Unity itself: maths as Unity defines it,
// and media that only remember what they were told (nothing is drawn or heard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 one => new Vector2(1, 1);

        public float sqrMagnitude => x * x + y * y;

        public Vector2 normalized => sqrMagnitude > 1e-10f ? this * (1 / MathF.Sqrt(sqrMagnitude)) : zero;

        public void Set(float newX, float newY)
        {
            x = newX;
            y = newY;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target + current * -1;
            float distance = MathF.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z);
            return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Gizmos
    {
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
        }
    }

    public class Animation : Behaviour
    {
        private string playing;

        public bool isPlaying => playing != null;

        public void Play()
        {
            playing = "default";
        }

        public void Play(string animation)
        {
            playing = animation;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value ? 1 : 0;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = 1;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0;
        }

        public float GetFloat(string name)
        {
            return parameters.GetValueOrDefault(name);
        }

        public void Play(string stateName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
