// Stand-in for the Unity engine: the members that the plug-in calls, and a frame step in game time.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public static class ImageConversion
    {
        // Reads the width and height from the PNG's header into the texture
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            if (data.Length < 24 || !data.AsSpan(1, 3).SequenceEqual("PNG"u8))
            {
                return false;
            }
            tex.width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            tex.height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class MonoBehaviour : Object
    {
        private static float time;
        private static readonly List<(IEnumerator Routine, float ResumeAt)> waiting = new();

        // Runs the coroutine up to its first wait
        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        private static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((routine, time + ((routine.Current as WaitForSeconds)?.Seconds ?? 0)));
            }
        }

        // The engine's frame step: advances game time and resumes each coroutine whose wait is over
        public static void Step(float seconds)
        {
            time += seconds;
            foreach (var entry in waiting.ToArray())
            {
                if (entry.ResumeAt <= time)
                {
                    waiting.Remove(entry);
                    Resume(entry.Routine);
                }
            }
        }
    }
}
