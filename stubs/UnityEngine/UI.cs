// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events) and for the
// third-party assets the game uses: TextPic (Unity UI Extensions), UnityEngine.PostProcessing's
// PostProcessingBehaviour and UnityStandardAssets.ImageEffects.DepthOfField. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
    public class Text : Graphic { public virtual string text { get; set; } = ""; }
    /// <summary>
    /// fillAmount is a plain field here and takes any value, whereas Unity's Image.fillAmount
    /// property clamps what is set to the range 0 to 1.
    /// </summary>
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1f; }
    public class RawImage : Graphic { public Texture texture; }

    public class VertexHelper
    {
        readonly List<UIVertex> stream = new List<UIVertex>();
        public void Clear() { stream.Clear(); }
        public void GetUIVertexStream(List<UIVertex> output) { output.Clear(); output.AddRange(stream); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
    }
    public abstract class BaseMeshEffect : EventSystems.UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        /// <summary>
        /// The mesh is left as it is, so neither Shadow nor Outline adds vertices in this stub. In
        /// Unity they append offset copies of the vertices in effectColor.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh) { }
    }
    public class Outline : Shadow { }

    public class InputField : EventSystems.UIBehaviour
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        internal static readonly List<InputField> all = new List<InputField>();
        public string text = "";
        public int characterLimit;
        public ContentType contentType;
        [NonSerialized] bool focused, selectAll;
        public bool isFocused { get { return focused; } }

        public InputField() { all.Add(this); }
        /// <summary>Focuses the field, as a click on it does, its text selected (onFocusSelectAll); the others lose focus.</summary>
        public void ActivateInputField() { foreach (InputField f in all) f.focused = false; focused = selectAll = true; }
        public void DeactivateInputField() { focused = false; }

        internal void Typed(string s)
        {
            if (destroyed) { all.Remove(this); return; }
            if (!focused || !isActiveAndEnabled) return;
            foreach (char c in s)
            {
                if (selectAll && c != '\n' && c != '\r') { selectAll = false; text = ""; if (c == '\b') continue; }
                if (c == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); continue; }
                if (c == '\n' || c == '\r') { focused = false; continue; }
                if (contentType == ContentType.IntegerNumber && !(char.IsDigit(c) || (c == '-' && text.Length == 0))) continue;
                if (characterLimit > 0 && text.Length >= characterLimit) continue;
                text += c;
            }
        }
    }
}

/// <summary>Stand-in for TextPic of Unity UI Extensions: a Text that shows inline icons and links.</summary>
public class TextPic : UnityEngine.UI.Text
{
    public class HrefClickEvent : UnityEngine.Events.UnityEvent<string> { }
    public HrefClickEvent onHrefClick = new HrefClickEvent();
    public void ResetIcons() { }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingModel { public bool enabled; }
    public class AntialiasingModel : PostProcessingModel { }
    public class PostProcessingProfile : Object { public AntialiasingModel antialiasing = new AntialiasingModel(); }
    public class PostProcessingBehaviour : MonoBehaviour { public PostProcessingProfile profile; }
}

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfField : UnityEngine.MonoBehaviour { public float focalLength = 10f, aperture = 0.5f; }
}
