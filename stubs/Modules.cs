// Stand-in for the Unity engine, not Unity's code: renderers, camera, audio, gizmos, UI, pointer
// events and TextMesh Pro. There is no screen or sound device here: these keep the values set on
// them and draw nothing; a sound played writes its clip's name to the console.
using System;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public int sortingOrder;
    }

    public sealed class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public sealed class Animator : Behaviour { }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Only the object's active state is checked here; Unity also requires the Camera component
        /// itself to be enabled.
        /// </summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("(sound " + clip?.name + ")");
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.UI
{
    public sealed class Button : Behaviour
    {
        /// <summary>
        /// A plain Action added to with +=, unlike Unity, whose onClick is a UnityEvent that takes
        /// listeners through AddListener.
        /// </summary>
        public Action onClick;
    }

    public sealed class Toggle : Behaviour
    {
        bool value;
        public Action<bool> onValueChanged;

        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public sealed class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft }

    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
        public TextAlignmentOptions alignment;
    }

    public sealed class TextMeshProUGUI : TMP_Text { }
}
