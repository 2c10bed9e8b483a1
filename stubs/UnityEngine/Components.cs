// Stand-in for Unity's camera, animator, sprites, audio, UI and pointer events. Plain: nothing is
// drawn or heard; each keeps the state that scripts set and read.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The screen size and orthographic size are fixed here, while Unity reads the real screen
        /// size and the camera's own orthographicSize, which scripts can change.
        /// </summary>
        const float orthographicSize = 5, width = 1920, height = 1080;

        /// <summary>
        /// Any object tagged MainCamera counts here, enabled or not, while Unity's Camera.main
        /// takes the first enabled camera with that tag.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Orthographic: the screen's centre is the camera's position; z is the distance from it.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x / width * 2 - 1) * orthographicSize * width / height,
                p.y + (position.y / height * 2 - 1) * orthographicSize, p.z + position.z);
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetBool(string name) => triggers.Contains(name);
    }

    // Blank art: the host makes placeholders with new Sprite().
    public sealed class Sprite : Object { }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        public AudioMixerGroup outputAudioMixerGroup;
        float playedAt = float.NegativeInfinity;

        public void Play() => playedAt = Time.time;
        public bool isPlaying => clip != null && (loop ? playedAt > float.NegativeInfinity : Time.time < playedAt + clip.length);
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixerGroup : Object { }
}

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;
    }

    public sealed class Text : Behaviour
    {
        public string text;
    }

    public sealed class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
